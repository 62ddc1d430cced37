using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using DataLayerPCL;
using Plugin.SecureStorage;
using RenteRo.Helpers;
using Xamarin.Forms;
using Xunit;
using State = RenteRo.AttachmentsViewModel.AttachmentFileState;

namespace RenteRo.Tests
{
    /// <summary>
    /// The attachments' download from the server stand-in and their audio playback, each test on a
    /// fresh database and media folder.
    /// </summary>
    [Collection("Server")]
    public class AttachmentsViewModelTests : IDisposable
    {
        private readonly string _folder;
        private readonly CancellationToken _ct = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

        public AttachmentsViewModelTests(ServerClientTests.Server server)
        {
            _folder = TestPlatform.UseFreshFolder();
            LocalDatabaseAccess.CloseInstance();
            LocalDatabaseAccess.GlobalSettings.MediaStoragePath = Path.Combine(_folder, "media");
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(server.App);
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
        }

        public void Dispose()
        {
            LocalDatabaseAccess.CloseInstance();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task ImageIsDownloadedIntoTheMediaFolderOnceTheServerLetsIt()
        {
            var photo = new AttachmentObject { Id = 5001, DeviceId = 1, ActivityId = 1038, FileName = "photo.png", MimeType = "image/png" };
            LocalDatabaseAccess.Instance.SaveAttachments(new[] { photo });
            var model = new AttachmentsViewModel(new List<AttachmentObject> { photo });
            int loaded = 0;
            model.AttachmentLoaded += (s, e) => loaded++;

            // Without a login the server refuses: nothing is recorded and the button stays.
            await model.LoadAttachmentsAsync(_ct);
            Assert.Equal(0, loaded);
            Assert.Equal(State.ATTACH_NOT_LOADED, model.PrimaryImageState);
            Assert.True(model.HasNotLoadedAttachments);

            await DataRequestService.ServerAPI.ReceiveAccessToken(_ct, "parent@example.com", "Parent2024");
            await model.LoadAttachmentsAsync(_ct);

            Assert.Equal(1, loaded);
            Assert.Equal(State.ATTACH_GOOD, model.PrimaryImageState);
            Assert.False(model.HasNotLoadedAttachments);
            Assert.StartsWith(Path.Combine(_folder, "media", "1"), model.PrimaryImage);
            Assert.Equal(0x89, File.ReadAllBytes(model.PrimaryImage)[0]);
            Assert.Equal(new[] { model.PrimaryImage }, model.ImageFiles);
            Assert.Empty(LocalDatabaseAccess.Instance.GetAttachmentsToLoad(10));
        }

        [Fact]
        public void AudioPlaysPausesSeeksAndStopsAtItsEnd()
        {
            DependencyService.Register<IAudioPlayer, TestPlayer>();
            var voice = new AttachmentObject { Id = 5002, DeviceId = 1, FileName = "voice.wav", MimeType = "audio/wav" };
            var model = new AttachmentsViewModel(new List<AttachmentObject> { voice });
            double length = 0, position = -1;
            model.PlaybackStarted += (s, e) => length = e;
            model.PlaybackPosChanged += (s, e) => position = e;
            string playGlyph = model.PlaybackCmdName;

            // A file that is not loaded is not played.
            model.StartStopPlaybackCommand.Execute(null);
            Assert.False(model.IsPlaying);

            voice.LocalPath = Path.Combine(_folder, "voice.wav");
            model.StartStopPlaybackCommand.Execute(null);
            var player = TestPlayer.Last;
            Assert.Equal(voice.LocalPath, player.Path);
            Assert.True(model.IsPlaying && player.IsPlaying);
            Assert.Equal(10, length);
            Assert.Equal(10, model.PlaybackLeft);
            Assert.NotEqual(playGlyph, model.PlaybackCmdName);

            Assert.False(model.PlaybackSeekPosition(12));
            Assert.True(model.PlaybackSeekPosition(6));
            Assert.Equal(6, position);
            Assert.Equal(4, model.PlaybackLeft);

            model.StartStopPlaybackCommand.Execute(null);
            Assert.False(model.IsPlaying || player.IsPlaying);
            Assert.Equal(playGlyph, model.PlaybackCmdName);

            model.StartStopPlaybackCommand.Execute(null);
            player.End();
            Assert.False(model.IsPlaying);
            Assert.Equal(0, position);
            Assert.Null(player.Path);
            Assert.False(model.PlaybackSeekPosition(1));
        }

        /// <summary>
        /// A player of a 10-second file.
        /// </summary>
        public class TestPlayer : IAudioPlayer
        {
            public static TestPlayer Last { get; private set; }

            public TestPlayer() => Last = this;

            public event EventHandler Completion;

            public string Path { get; private set; }
            public bool IsPlaying { get; private set; }
            public double Duration => 10;
            public double Position { get; private set; }

            public bool Open(string path)
            {
                Path = path;
                return true;
            }

            public void Play() => IsPlaying = true;
            public void Pause() => IsPlaying = false;

            public bool Seek(double position)
            {
                Position = position;
                return position <= Duration;
            }

            public void Close()
            {
                Path = null;
                IsPlaying = false;
            }

            public void End()
            {
                Position = Duration;
                Completion?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
