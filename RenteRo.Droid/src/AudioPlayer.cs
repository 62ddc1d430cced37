using System;
using Android.Media;
using RenteRo.Droid;
using RenteRo.Helpers;
using Xamarin.Forms;

[assembly: Dependency(typeof(AudioPlayer))]
namespace RenteRo.Droid
{
    /// <summary>
    /// Android implementation of IAudioPlayer on the system MediaPlayer; one instance plays one
    /// file. Android counts in milliseconds, the interface in seconds.
    /// </summary>
    public class AudioPlayer : IAudioPlayer
    {
        private MediaPlayer _player;

        public event EventHandler Completion;

        public bool IsPlaying => _player != null && _player.IsPlaying;

        public double Duration => _player == null ? 0 : _player.Duration / 1000.0;

        public double Position => _player == null ? 0 : _player.CurrentPosition / 1000.0;

        public bool Open(string path)
        {
            Close();
            var player = new MediaPlayer();
            try
            {
                player.SetDataSource(path);
                // The file is local, so it is prepared at once rather than in the background.
                player.Prepare();
            }
            catch (Exception)
            {
                player.Release();
                return false;
            }
            player.Completion += Player_Completion;
            _player = player;
            return true;
        }

        public void Play()
        {
            _player?.Start();
        }

        public void Pause()
        {
            _player?.Pause();
        }

        public bool Seek(double position)
        {
            if (_player == null || position < 0 || position > Duration)
                return false;
            _player.SeekTo((int)(position * 1000));
            return true;
        }

        public void Close()
        {
            if (_player == null)
                return;
            _player.Completion -= Player_Completion;
            _player.Stop();
            _player.Release();
            _player = null;
        }

        private void Player_Completion(object sender, EventArgs e)
        {
            Completion?.Invoke(this, EventArgs.Empty);
        }
    }
}
