/*
 * Drives the Android head through the emulated ActivityThread and MainLooper, then checks what it
 * leaves behind: registered alarms, notifications keyed by id, running services, started
 * activities and written files. The constructor resets the process, closes the database and
 * deletes its file, points DataRequestService at the fixture's server app and drops any saved
 * access token, so every test starts signed out with no data. Dispose closes the database and
 * resets again. Broadcasts and launches take effect only when the looper runs, so each send is
 * followed by RunPending, and the alarm test polls RunUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using DataLayerPCL;
using Plugin.SecureStorage;
using RenteRo.Resx;
using RenteRo.Views;
using Xamarin.Forms;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The Android head's background work as the host drives it: alarms, broadcasts and the sync
    /// service, against the server stand-in, on a fresh process and database each time.
    /// </summary>
    [Collection("Server")]
    public class AndroidHeadTests : IDisposable
    {
        /// <summary>
        /// Ids the head posts notifications under, looked up as keys of ActiveNotifications:
        /// progress while a sync runs, status after it, and the storage prompt.
        /// </summary>
        private const int ProgressNotice = 10000;
        private const int StatusNotice = 10001;
        private const int StorageNotice = 10002;

        /// <summary>
        /// One 30-second budget per test, shared by login and sync calls, so a hung server call
        /// fails the test instead of blocking the run.
        /// </summary>
        private readonly CancellationToken _ct = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
        /// <summary>
        /// Set as the storage path only in tests that need storage to count as configured.
        /// </summary>
        private readonly string _media = Path.Combine(ActivityThread.DataFolder, "media");

        public AndroidHeadTests(ServerClientTests.Server server)
        {
            // Resetting and deleting the database file leaves no alarm, notice, service or stored
            // record from an earlier test; the next Instance starts empty.
            ActivityThread.Reset();
            LocalDatabaseAccess.CloseInstance();
            File.Delete(Path.Combine(ActivityThread.DataFolder, LocalDatabaseAccess.DatabaseFileName));
            // Every network call of the sync goes to the fixture's server app, and the deleted
            // token keeps the process signed out until LoginAsync runs.
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(server.App);
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
            // The app's process is up, as after any of its components started.
            Forms.Init(ActivityThread.Application, null);
        }

        public void Dispose()
        {
            LocalDatabaseAccess.CloseInstance();
            ActivityThread.Reset();
        }

        private static GlobalSettingsObject Settings => LocalDatabaseAccess.GlobalSettings;

        /// <summary>
        /// Signs in through the server API, which stores the access token in secure storage, where
        /// the boot receiver and the sync look for it.
        /// </summary>
        private Task LoginAsync() => DataRequestService.ServerAPI.ReceiveAccessToken(_ct, "parent@example.com", "Parent2024");

        private static void Broadcast(string action, Android.Net.Uri data = null)
        {
            // SendBroadcast only queues delivery, and running the pending looper work lets the
            // receivers act before the caller checks the result.
            ActivityThread.Application.SendBroadcast(new Intent(action, data));
            MainLooper.RunPending();
        }

        [Fact]
        public async Task AlarmTickRunsOneSyncAndTheServiceStopsOnFinished()
        {
            await LoginAsync();
            Settings.MediaStoragePath = _media;
            // Starting the background service registers exactly one repeating alarm, which is
            // still registered after the sync, as the last assert checks.
            Assert.True(DependencyService.Get<IBackgroundService>().StartBackgroundService(Settings.PollingPeriod));

            // Firing the alarm starts the sync service asynchronously, so the loop below keeps
            // running the looper for up to 30 seconds.
            Assert.Single(ActivityThread.AlarmManager.Alarms).Fire();
            bool started = false, progress = false;
            // The flags are sticky because each condition holds only for a while: the progress
            // notice exists only during the sync, and completion means the service count rose
            // above zero and then fell back to zero.
            Assert.True(MainLooper.RunUntil(() =>
            {
                progress |= ActivityThread.NotificationManager.ActiveNotifications.ContainsKey(ProgressNotice);
                started |= ActivityThread.Services.Count > 0;
                return started && ActivityThread.Services.Count == 0;
            }, TimeSpan.FromSeconds(30)));

            Assert.True(progress);
            // 39 unseen activities for device 1 show that one full sync ran.
            Assert.Equal(39, LocalDatabaseAccess.Instance.CountActivities(1, ActivityType.All, true));
            var notices = ActivityThread.NotificationManager.ActiveNotifications;
            // After the sync the progress notice is withdrawn and the status notice carries the
            // end-of-load title.
            Assert.False(notices.ContainsKey(ProgressNotice));
            Assert.Equal(AppResources._StringLoadingProcessEnd_p1, notices[StatusNotice].ContentTitle);
            Assert.Single(ActivityThread.AlarmManager.Alarms);
        }

        [Fact]
        public async Task BootRestartsTheAlarmOnlyWithATokenAndAStoragePathAndNotWhilePaused()
        {
            // Sent four times with changing state; only the last send, with a token, a storage
            // path and the service not paused, registers an alarm.
            const string boot = "android.intent.action.BOOT_COMPLETED";
            // With no token yet, boot registers no alarm.
            Broadcast(boot);
            Assert.Empty(ActivityThread.AlarmManager.Alarms);

            // Signed in without a media folder: the user is asked to configure the storage.
            await LoginAsync();
            Broadcast(boot);
            Assert.Empty(ActivityThread.AlarmManager.Alarms);
            Assert.Equal(AppResources._StringNeed2ConfigStorage, ActivityThread.NotificationManager.ActiveNotifications[StorageNotice].ContentTitle);

            Settings.MediaStoragePath = _media;
            // Storage is now set, so pausing alone is what keeps boot from registering the alarm.
            Settings.ServiceIsPaused = true;
            Broadcast(boot);
            Assert.Empty(ActivityThread.AlarmManager.Alarms);

            Settings.ServiceIsPaused = false;
            Broadcast(boot);
            // With fresh settings the interval is 30 minutes in milliseconds: 30 × 60 × 1000 =
            // 1,800,000.
            Assert.Equal(30 * 60 * 1000, Assert.Single(ActivityThread.AlarmManager.Alarms).IntervalMillis);
        }

        [Fact]
        public void UnmountedStoragePausesTheServiceAndPostsTheStorageNotice()
        {
            // The media folder cannot be made where a file stands, as on a removed card.
            string card = Path.Combine(ActivityThread.DataFolder, "removed-card");
            // An empty file at the configured path makes creating the media directory there fail.
            File.WriteAllText(card, string.Empty);
            Settings.MediaStoragePath = card;

            // The unmount broadcast names the storage path as a file URI; receiving it pauses the
            // service and posts the storage notice with a single Reload action.
            Broadcast("android.intent.action.MEDIA_UNMOUNTED", Android.Net.Uri.Parse("file://" + card));

            Assert.True(Settings.ServiceIsPaused);
            var notice = ActivityThread.NotificationManager.ActiveNotifications[StorageNotice];
            Assert.Equal(AppResources._StringSDCardNotFound, notice.ContentTitle);
            Assert.Equal(AppResources._StringReload, Assert.Single(notice.Actions).Title);
        }

        [Fact]
        public void AFileWrittenAgainHoldsTheNewContentAlone()
        {
            var files = DependencyService.Get<IFileHelper>();
            string path = Path.Combine(ActivityThread.DataFolder, "notes", "note.txt");
            // The longer first content is what gives the check meaning: a shorter write into the
            // same file must not leave the old tail behind.
            files.WriteToFile(path, new MemoryStream(Encoding.UTF8.GetBytes("a longer note")));

            // WriteToFile returns the number of bytes written, 5 for "short" in UTF-8, and the
            // file then holds only those bytes.
            Assert.Equal(5, files.WriteToFile(path, new MemoryStream(Encoding.UTF8.GetBytes("short"))));
            Assert.Equal("short", File.ReadAllText(path));
        }

        [Fact]
        public void AnEmailWithAttachmentsSendsTheirListAsSendMultiple()
        {
            // The attachment paths are never created; only the shape of the started intent is
            // checked.
            DependencyService.Get<IShareable>().OpenEmailIntentWithAttachments("parent@example.com", "Files", "Two files",
                new[] { Path.Combine(_media, "a.png"), Path.Combine(_media, "b.png") });

            var mail = ActivityThread.StartedActivities.Last();
            Assert.Equal(Intent.ActionSendMultiple, mail.Action);
            // Two paths give a stream extra holding two parcelables.
            Assert.Equal(2, ((ICollection<Android.OS.IParcelable>)mail.Extras[Intent.ExtraStream]).Count);
        }

        [Fact]
        public void AFormLaunchedWithNamedParametersOpensInTheFullScreenActivity()
        {
            // Launching by page name with a parameter dictionary queues an activity start;
            // RunPending lets the activity be created and its page set.
            DependencyService.Get<ILaunchActivity>().LaunchActivity("NotificationsPage", new Dictionary<string, string> { ["from"] = "test" });
            MainLooper.RunPending();

            Assert.IsType<RenteRo.Droid.FullScreenActivity>(ActivityThread.Activities.Last());
            Assert.IsType<NotificationsPage>(Xamarin.Forms.Application.Current.MainPage);
        }
    }
}
