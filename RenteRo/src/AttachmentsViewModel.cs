using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using RenteRo.Helpers;
using RenteRo.Resx;
using Xamarin.Forms;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// The attachments of one activity for the attachment views: the state and file of its first
    /// image, its images for the preview, their download from the server into the media folder,
    /// and playback of its first audio file on the device's player.
    /// </summary>
    public class AttachmentsViewModel : ObservableObject
    {
        public enum AttachmentFileState
        {
            /// <summary>Downloaded (the file may since have gone from the storage).</summary>
            ATTACH_GOOD,
            ATTACH_NOT_LOADED,
            /// <summary>Removed from this phone and not to be loaded again.</summary>
            ATTACH_UNLOADED,
            ATTACH_NONE
        }

        // Play and pause glyphs of the player buttons' icon font.
        private const string PlayGlyph = "\uf215";
        private const string PauseGlyph = "\uf210";

        private readonly List<AttachmentObject> _attachments;
        private IAudioPlayer _player;
        private bool _isLoading;
        private bool _isPlaying;
        private bool _timerRunning;
        private double _playbackCurrent;
        private double _playbackLeft;

        public AttachmentsViewModel(List<AttachmentObject> attachments)
        {
            _attachments = attachments ?? new List<AttachmentObject>();
            LoadAttachmentsCommand = new Command(async () => await LoadAttachmentsAsync(CancellationToken.None));
            StartStopPlaybackCommand = new Command(StartStopPlayback);
            StopPlaybackCommand = new Command(StopPlayback);
        }

        /// <summary>
        /// Raised on the main thread each time a file has been downloaded.
        /// </summary>
        public event EventHandler AttachmentLoaded;

        /// <summary>
        /// Raised when a file starts playing from its start, with its length.
        /// </summary>
        public event EventHandler<double> PlaybackStarted;

        /// <summary>
        /// Raised with the position while the file plays, and with 0 when it stops.
        /// </summary>
        public event EventHandler<double> PlaybackPosChanged;

        public bool HasImage => PrimaryImageAttachment != null;

        public bool HasAudio => AudioAttachment != null;

        public bool HasNotLoadedAttachments => _attachments.Any(a => StateOf(a) == AttachmentFileState.ATTACH_NOT_LOADED);

        /// <summary>
        /// The first image's local file; null while it is not loaded.
        /// </summary>
        public string PrimaryImage => PrimaryImageAttachment?.LocalPath;

        public AttachmentFileState PrimaryImageState => StateOf(PrimaryImageAttachment);

        public AttachmentFileState AudioFileState => StateOf(AudioAttachment);

        /// <summary>
        /// The local files of the loaded images.
        /// </summary>
        public List<string> ImageFiles => _attachments.Where(a => IsOfKind(a, "image/") && a.LocalPath != null).Select(a => a.LocalPath).ToList();

        public string DownloadCmdCaption => FontAwesomeFont.Download;

        public string PlaybackCmdName => IsPlaying ? PauseGlyph : PlayGlyph;

        public bool IsPlaying
        {
            get => _isPlaying;
            private set
            {
                if (SetProperty(ref _isPlaying, value))
                    OnPropertyChanged(nameof(PlaybackCmdName));
            }
        }

        public double PlaybackCurrent
        {
            get => _playbackCurrent;
            private set => SetProperty(ref _playbackCurrent, value);
        }

        /// <summary>
        /// Seconds left to play.
        /// </summary>
        public double PlaybackLeft
        {
            get => _playbackLeft;
            private set => SetProperty(ref _playbackLeft, value);
        }

        public ICommand LoadAttachmentsCommand { get; }

        /// <summary>
        /// Plays the audio file, or pauses it while it plays.
        /// </summary>
        public ICommand StartStopPlaybackCommand { get; }

        public ICommand StopPlaybackCommand { get; }

        private AttachmentObject PrimaryImageAttachment => _attachments.FirstOrDefault(a => IsOfKind(a, "image/"));

        private AttachmentObject AudioAttachment => _attachments.FirstOrDefault(a => IsOfKind(a, "audio/"));

        /// <summary>
        /// Downloads the files not loaded yet into the media folder, one after another; each one
        /// is recorded in the local database as it arrives. One download runs at a time.
        /// </summary>
        public async Task LoadAttachmentsAsync(CancellationToken ct)
        {
            if (_isLoading)
                return;
            _isLoading = true;
            try
            {
                foreach (var attachment in _attachments.Where(a => StateOf(a) == AttachmentFileState.ATTACH_NOT_LOADED).ToList())
                {
                    string path = LocalDatabaseAccess.Instance.GetAttachmentFilePath(attachment);
                    var status = await DataRequestService.ServerAPI.DownloadAttachmentAsync(ct, attachment.Id, path).ConfigureAwait(false);
                    if (status != RequestStatus.Success)
                    {
                        DependencyService.Get<ILogProvider>()?.GetLogger().Warning("Attachment {Id} not loaded: {Status}", attachment.Id, status);
                        continue;
                    }
                    LocalDatabaseAccess.Instance.SetAttachmentLocalFile(attachment, path);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Every state and file member may have changed.
                        OnPropertyChanged(string.Empty);
                        AttachmentLoaded?.Invoke(this, EventArgs.Empty);
                    });
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<ILogProvider>()?.GetLogger().Error(ex, "Loading attachments failed");
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Moves playback to position (seconds); false when nothing plays or the player refuses.
        /// </summary>
        public bool PlaybackSeekPosition(double position)
        {
            if (_player == null || !_player.Seek(position))
                return false;
            UpdatePosition();
            return true;
        }

        private void StartStopPlayback()
        {
            if (IsPlaying)
            {
                _player.Pause();
                IsPlaying = false;
                return;
            }
            if (_player == null)
            {
                var audio = AudioAttachment;
                var player = DependencyService.Get<IAudioPlayer>(DependencyFetchTarget.NewInstance);
                if (StateOf(audio) != AttachmentFileState.ATTACH_GOOD || player == null || !player.Open(audio.LocalPath))
                    return;
                _player = player;
                _player.Completion += Player_Completion;
                // Leaving the activity list pauses the playback, for as long as the file is open.
                MessagingCenter.Subscribe<string>(this, AppResources._constPlaybackPaused, _ => { if (IsPlaying) StartStopPlayback(); });
                PlaybackStarted?.Invoke(this, _player.Duration);
            }
            _player.Play();
            IsPlaying = true;
            UpdatePosition();
            if (!_timerRunning)
            {
                _timerRunning = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () => _timerRunning = UpdatePosition() && IsPlaying);
            }
        }

        private void StopPlayback()
        {
            if (_player != null)
            {
                _player.Completion -= Player_Completion;
                MessagingCenter.Unsubscribe<string>(this, AppResources._constPlaybackPaused);
                _player.Close();
                _player = null;
            }
            IsPlaying = false;
            PlaybackCurrent = PlaybackLeft = 0;
            PlaybackPosChanged?.Invoke(this, 0);
        }

        private void Player_Completion(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(StopPlayback);
        }

        /// <summary>
        /// Reads the position from the player; false when no file is open.
        /// </summary>
        private bool UpdatePosition()
        {
            if (_player == null)
                return false;
            PlaybackCurrent = _player.Position;
            PlaybackLeft = Math.Max(0, _player.Duration - PlaybackCurrent);
            PlaybackPosChanged?.Invoke(this, PlaybackCurrent);
            return true;
        }

        private static AttachmentFileState StateOf(AttachmentObject attachment)
        {
            if (attachment == null)
                return AttachmentFileState.ATTACH_NONE;
            if (attachment.LocalPath != null)
                return AttachmentFileState.ATTACH_GOOD;
            return attachment.IsUnloaded ? AttachmentFileState.ATTACH_UNLOADED : AttachmentFileState.ATTACH_NOT_LOADED;
        }

        private static bool IsOfKind(AttachmentObject attachment, string kind)
        {
            return attachment.MimeType != null && attachment.MimeType.StartsWith(kind, StringComparison.OrdinalIgnoreCase);
        }
    }
}
