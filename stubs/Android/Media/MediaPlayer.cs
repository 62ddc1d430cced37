// Replacement for the Android host (no Android SDK here): android.media.MediaPlayer for local
// files. Nothing is heard: the length comes from the file's header (WAV), and the position moves
// with the main thread's clock while playing; Completion is raised on the main thread at the end.
using System;
using System.IO;
using Android.OS;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private string _path;
        private int _duration;
        private int _position;
        private TimeSpan _startedAt;
        private bool _playing;
        private object _completionToken;

        public event EventHandler Completion;

        public int Duration => _duration;

        public bool IsPlaying => _playing;

        public int CurrentPosition
        {
            get
            {
                if (!_playing)
                {
                    return _position;
                }
                return (int)Math.Min(_duration, _position + (MainLooper.Now - _startedAt).TotalMilliseconds);
            }
        }

        public void SetDataSource(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                throw new Java.IO.IOException("setDataSource failed: " + path);
            }
            _path = path;
        }

        /// <summary>
        /// Only RIFF/WAVE headers are accepted here, read synchronously, whereas Android's Prepare
        /// decodes many formats.
        /// </summary>
        public void Prepare()
        {
            _duration = ReadWaveDuration(_path);
            _position = 0;
        }

        public void Start()
        {
            // No state is checked here, so before Prepare the length is zero and Completion is
            // posted with no delay, whereas Android reports an illegal state.
            if (_playing)
            {
                return;
            }
            if (_position >= _duration)
            {
                _position = 0;
            }
            _startedAt = MainLooper.Now;
            _playing = true;
            _completionToken = MainLooper.PostDelayed(Complete, TimeSpan.FromMilliseconds(_duration - _position));
        }

        public void Pause()
        {
            if (!_playing)
            {
                return;
            }
            _position = CurrentPosition;
            Halt();
        }

        public void Stop()
        {
            // Start works again straight away here, whereas Android requires Prepare after Stop
            // before Start.
            Halt();
            _position = 0;
        }

        public void SeekTo(int msec)
        {
            bool playing = _playing;
            Halt();
            _position = Math.Max(0, Math.Min(_duration, msec));
            if (playing)
            {
                Start();
            }
        }

        public void Release()
        {
            // Later calls are not refused here, whereas on Android a released player raises an
            // error when used.
            Halt();
            _path = null;
        }

        private void Halt()
        {
            if (_completionToken != null)
            {
                MainLooper.RemoveCallbacks(_completionToken);
                _completionToken = null;
            }
            _playing = false;
        }

        private void Complete()
        {
            _completionToken = null;
            _playing = false;
            _position = _duration;
            Completion?.Invoke(this, EventArgs.Empty);
        }

        // The length in milliseconds of a RIFF/WAVE file: the data chunk's size over the byte rate.
        private static int ReadWaveDuration(string path)
        {
            using (var reader = new BinaryReader(System.IO.File.OpenRead(path)))
            {
                if (new string(reader.ReadChars(4)) != "RIFF")
                {
                    throw new Java.IO.IOException("Prepare failed: unsupported format");
                }
                reader.ReadInt32();
                if (new string(reader.ReadChars(4)) != "WAVE")
                {
                    throw new Java.IO.IOException("Prepare failed: unsupported format");
                }
                int byteRate = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        reader.ReadInt32();
                        reader.ReadInt32();
                        byteRate = reader.ReadInt32();
                        reader.BaseStream.Seek(size - 12, SeekOrigin.Current);
                    }
                    else if (id == "data" && byteRate > 0)
                    {
                        return (int)(size * 1000L / byteRate);
                    }
                    else
                    {
                        reader.BaseStream.Seek(size, SeekOrigin.Current);
                    }
                }
                throw new Java.IO.IOException("Prepare failed: no audio data");
            }
        }
    }
}
