/*
 * Runs DataRequestService's sync against the fixture's server on a fresh database and checks what
 * it stores, which files it downloads under the quota, and how it ends on a revoked token, a
 * cancelled token or a stopped server. The constructor records system notifications, points the
 * API at the server, drops the saved token and subscribes to the singleton's Finished and
 * NeedLogin events. Every sync, whatever its outcome, raises Finished once, and the tests count
 * those raises.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using DataLayerPCL;
using Microsoft.AspNetCore.Builder;
using Plugin.SecureStorage;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The sync against the server stand-in, each test on a fresh database.
    /// </summary>
    [Collection("Server")]
    public class DataRequestServiceTests : FreshFolderTest
    {
        /// <summary>
        /// Records, by method name, which ISysNotificationManager calls the sync makes.
        /// </summary>
        private readonly NotificationRecorder _notifications;
        private readonly CancellationToken _ct = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
        /// <summary>
        /// Counted with Interlocked so that an increment made on another thread is not lost.
        /// </summary>
        private int _finished;
        /// <summary>
        /// Holds the last alert, and stays null unless the sync asks for a login.
        /// </summary>
        private MessagingCenterAlert _needLogin;

        public DataRequestServiceTests(ServerClientTests.Server server)
        {
            _notifications = NotificationRecorder.Register();
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(server.App);
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
            DataRequestService.Instance.Finished += OnFinished;
            DataRequestService.Instance.NeedLogin += OnNeedLogin;
        }

        public override void Dispose()
        {
            // The service is a shared instance, so handlers left attached would count later tests'
            // syncs into this finished test object.
            DataRequestService.Instance.Finished -= OnFinished;
            DataRequestService.Instance.NeedLogin -= OnNeedLogin;
            base.Dispose();
        }

        private void OnFinished(object sender, EventArgs e) => Interlocked.Increment(ref _finished);

        private void OnNeedLogin(object sender, MessagingCenterAlert alert) => _needLogin = alert;

        private static Task LoginAsync(CancellationToken ct) =>
            DataRequestService.ServerAPI.ReceiveAccessToken(ct, "parent@example.com", "Parent2024");

        [Fact]
        public async Task SyncFillsTheDatabaseAndLoadsTheFilesThatFitTheQuota()
        {
            await LoginAsync(_ct);
            var settings = LocalDatabaseAccess.GlobalSettings;
            settings.MediaStoragePath = Path.Combine(_folder, "media");
            // A quota of 1 together with a very long storage period, so no synced record falls
            // outside it.
            settings.MediaStorageMaxSize = 1;
            settings.StoragePeriod = 36500;
            // Leaves room in the 1 MB quota for the 151-byte photo, not for the 2 KB voice file.
            Directory.CreateDirectory(Path.Combine(settings.MediaStoragePath, "2"));
            // Fills the quota to 1000 bytes short of 1 MiB: 1,048,576 − 1000 = 1,047,576 bytes
            // used, leaving 1000, enough for the 151-byte photo but not the 2 KB file.
            File.WriteAllBytes(Path.Combine(settings.MediaStoragePath, "2", "old.bin"), new byte[1024 * 1024 - 1000]);

            // The devices page's Update runs the sync, then lists what it brought.
            var devices = new DevicesViewModel();
            // UpdateDevicesAsync runs the full sync and then reloads the device list, so exactly
            // one Finished is expected.
            await devices.UpdateDevicesAsync();

            var db = LocalDatabaseAccess.Instance;
            Assert.Equal(1, _finished);
            Assert.Equal(new[] { "Jamie's phone", "Robin's tablet" }, devices.Devices.Select(d => d.Name));
            // The first device's badge of 39 equals its count of unseen activities, which the
            // second sync below leaves at zero.
            Assert.Equal(new[] { 39, 4 }, devices.Devices.Select(d => d.Badge));
            Assert.True(devices.HasNoLicense);
            // Device 1's single contact comes back as a ContactObject with its source field kept.
            var contact = Assert.IsType<ContactObject>(db.GetActivities(1, ActivityType.Contact, null, null, null, false, null, false, 0, 1).Single());
            Assert.Equal("Phone", contact.Src);
            Assert.Equal(2, db.GetCalendarEvents(1, DateTime.MinValue, DateTime.MaxValue).Count);
            Assert.Equal(2, db.GetLocations(1, DateTime.MinValue, DateTime.MaxValue).Count);
            Assert.Equal(2, db.GetLicenses().Count);

            // No viewer licence is ever valid, so the licence error is posted.
            Assert.False(db.HasViewerLicense);
            Assert.Contains(nameof(ISysNotificationManager.MakeLicenseErrorNotification), _notifications.Calls);
            Assert.Contains(nameof(ISysNotificationManager.MakeStatusNotification), _notifications.Calls);

            var photo = new AttachmentObject { Id = 5001, DeviceId = 1, FileName = "photo.png" };
            // The photo was downloaded in full to the path the database derives for it.
            Assert.Equal(151, new FileInfo(db.GetAttachmentFilePath(photo)).Length);
            // The file with id 5002 did not fit, and it is the only attachment left to load.
            Assert.Equal(5002, db.GetAttachmentsToLoad(10).Single().Id);

            // A second sync goes on after the stored records and brings nothing new.
            db.MarkActivitiesSeen(1, ActivityType.All);
            await DataRequestService.Instance.SynchronizationTask(_ct);
            Assert.Equal(0, db.CountActivities(1, ActivityType.All, true));
            Assert.Equal(39, db.CountActivities(1, ActivityType.All, false));
        }

        [Fact]
        public async Task RevokedTokenAsksForLoginAndEndsTheSync()
        {
            await LoginAsync(_ct);
            string token = CrossSecureStorage.Current.GetValue(WareHouseHttpServiceClient.AccessTokenKey);
            // Revoking on the server and then restoring the old token locally leaves the client
            // holding a token the server rejects.
            await DataRequestService.ServerAPI.RevokeAccessToken();
            CrossSecureStorage.Current.SetValue(WareHouseHttpServiceClient.AccessTokenKey, token);

            // The rejected token makes the sync raise NeedLogin with a titled alert, still raise
            // Finished, and store no device.
            await DataRequestService.Instance.SynchronizationTask(_ct);

            Assert.NotNull(_needLogin?.Title);
            Assert.Equal(1, _finished);
            Assert.Empty(LocalDatabaseAccess.Instance.GetDevices(false, false));
        }

        [Fact]
        public async Task StoppedServerOrCancellationEndsTheSyncWithoutChanges()
        {
            await LoginAsync(_ct);
            var cancelled = new CancellationTokenSource();
            // An already-cancelled token ends the sync without storing anything, and Finished is
            // still raised.
            cancelled.Cancel();
            await DataRequestService.Instance.SynchronizationTask(cancelled.Token);

            // A second server app is started only to be stopped and disposed, so the client points
            // at a server that no longer answers.
            WebApplication app = await ServerClientTests.Server.StartAsync();
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(app);
            await app.StopAsync();
            await app.DisposeAsync();
            await DataRequestService.Instance.SynchronizationTask(_ct);

            // A stopped server is told apart from a refused login, so the login page says so.
            Assert.Equal(RequestStatus.ServiceUnavailable, await DataRequestService.ServerAPI.ReceiveAccessToken(_ct, "parent@example.com", "Parent2024"));
            // One Finished for each of the two syncs, no login request, and no devices stored.
            Assert.Equal(2, _finished);
            Assert.Null(_needLogin);
            Assert.Empty(LocalDatabaseAccess.Instance.GetDevices(false, false));
        }
    }
}
