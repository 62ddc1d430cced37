using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Net;
using Android.OS;
using DataLayer.Models;
using DataLayer.Services;
using DataLayerPCL;
using Newtonsoft.Json.Linq;
using Plugin.SecureStorage;
using RenteRo.Resx;
using Xamarin.Forms;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// An activity's row, its attachments and the notifications as the running app shows them to a
    /// signed-in parent, with the data that the app's own sync brings from the server stand-in.
    /// </summary>
    [Collection("Server")]
    public class AttachmentAndNotificationViewTests : IDisposable
    {
        private const int StatusNotice = 10001;
        private const int StorageNotice = 10002;
        private const int AuthNotice = 10005;

        private readonly string _media;

        public AttachmentAndNotificationViewTests(ServerClientTests.Server server)
        {
            RunningApp.Start(server);
            _media = Path.Combine(ActivityThread.DataFolder, "media");
        }

        public void Dispose() => RunningApp.Stop();

        private static GlobalSettingsObject Settings => LocalDatabaseAccess.GlobalSettings;

        /// <summary>
        /// The process starts again as the setup and a login leave it: a parent's app with a token
        /// and a media folder, whose RootPage sets the sync alarm. Then the sync runs.
        /// </summary>
        private void RestartSignedInAndSync(Action beforeSync = null)
        {
            Xamarin.Forms.Application.Current.Properties["ApplicationType"] = (int)InstallationType.ParentDevice;
            var saved = Xamarin.Forms.Application.Current.SavePropertiesAsync();
            RunningApp.Drain(() => saved.IsCompleted);
            Settings.MediaStoragePath = _media;
            // No files come with the sync: the user loads them from the activity.
            Settings.MediaStorageMaxSize = 0;
            LocalDatabaseAccess.Instance.SaveGlobalSettings();
            DataRequestService.ServerAPI.ReceiveAccessToken(CancellationToken.None, "parent@example.com", "Parent2024").Wait();
            RunningApp.Restart();
            RunningApp.Drain(() => ActivityThread.AlarmManager.Alarms.Count == 1);
            beforeSync?.Invoke();
            Sync();
        }

        /// <summary>
        /// The alarm fires once and the sync runs to its end.
        /// </summary>
        private static void Sync()
        {
            int finished = 0;
            EventHandler done = (s, e) => Interlocked.Increment(ref finished);
            DataRequestService.Instance.Finished += done;
            ActivityThread.AlarmManager.Alarms.Single().Fire();
            RunningApp.Drain(() => finished == 1 && ActivityThread.Services.Count == 0);
            DataRequestService.Instance.Finished -= done;
            // Without a viewer licence the licences page may replace the devices page.
            RunningApp.Drain(() => RunningApp.Root.Detail.Navigation.NavigationStack.Count == 1);
        }

        /// <summary>
        /// The list page of device 1 and the type, pushed on the detail navigation; returns the
        /// activity's row once it shows.
        /// </summary>
        private static EventContainerView ShowActivity(ActivityType type, long id)
        {
            var device = LocalDatabaseAccess.Instance.GetDevices(false, false).Single(d => d.Id == 1);
            RunningApp.Root.Detail.Navigation.PushAsync(new ToolbarPage(device, type));
            var page = RunningApp.WaitFor<ToolbarPage>();
            EventContainerView Row() => page.Descendants().OfType<EventContainerView>().SingleOrDefault(r => ((ActivityObject)r.BindingContext).Id == id);
            RunningApp.Drain(() => Row() != null);
            return Row();
        }

        private static string[] Texts(View view) => view.Descendants().OfType<Label>().Select(l => l.Text).ToArray();

        [Fact]
        public void CalendarRecordShowsItsEventInItsRow()
        {
            RestartSignedInAndSync();
            var texts = Texts(ShowActivity(ActivityType.Calendar, 1035));
            Assert.Contains("Football practice", texts);
            Assert.Contains("Bring boots", texts);
            Assert.Contains("Location: School field", texts);
            Assert.Contains("1:30:00", texts);

            // The view options switch to the month calendar. A calendar whose context goes within
            // its refresh delay loads nothing.
            var page = RunningApp.Top;
            var calendar = RunningApp.Named<CalendarListView>(page, "CalendarView");
            var options = RunningApp.Named<OptionSelector>(page, "ViewOptions");
            void Choose(int index)
            {
                var option = ((StackLayout)options.Content).Children[index];
                MainLooper.Post(() => ((TapGestureRecognizer)option.GestureRecognizers.Single()).SendTapped(option));
                RunningApp.Drain();
            }
            Choose(1);
            Assert.True(calendar.IsVisible);
            var month = calendar.BindingContext;
            MainLooper.Post(() =>
            {
                calendar.BindingContext = null;
                calendar.BindingContext = month;
                calendar.BindingContext = null;
            });
            MainLooper.RunUntil(() => false, TimeSpan.FromMilliseconds(500));

            // Options shorter than the kept choice still switch back to the list.
            options.ItemsSource = new[] { "list" };
            Choose(0);
            Assert.False(calendar.IsVisible);
        }

        [Fact]
        public void ActionRowsNameTheAppElseTheTitle()
        {
            RestartSignedInAndSync();
            Assert.Contains("Camera", Texts(ShowActivity(ActivityType.AppAction, 1005)));
            Assert.Contains("Phone restarted", Texts(ShowActivity(ActivityType.SystemAction, 1031)));
        }

        [Fact]
        public void ForwardedMessageAndNoticeShowTheLocalTime()
        {
            // Pacific time, where a time left in UTC reads eight hours off.
            string zone = System.Environment.GetEnvironmentVariable("TZ");
            System.Environment.SetEnvironmentVariable("TZ", "America/Los_Angeles");
            TimeZoneInfo.ClearCachedData();
            try
            {
                RestartSignedInAndSync();
                // A forwarded SMS, stored as the sync stores the server's record.
                LocalDatabaseAccess.Instance.SaveActivities(new[] { JObject.Parse("{Id: 1100, DeviceId: 1, Type: 2, TimeStamp: '2026-12-10T12:00:00Z', OriginalTime: '2026-12-09T20:15:00Z'}").ToObject<ActivityObject>() });
                var sent = new DateTime(2026, 12, 9, 20, 15, 0, DateTimeKind.Utc).ToLocalTime();
                Assert.Contains("Message Time: " + sent.ToString("g"), Texts(ShowActivity(ActivityType.Message, 1100)));

                NotificationsManager.CreateStorageAvailabilatyNotification(false);
                var menu = RunningApp.Named<ListView>(RunningApp.Root.Master, "MenuList");
                menu.NotifyRowTapped(((System.Collections.IList)menu.ItemsSource).Count - 3);
                var page = RunningApp.WaitFor<NotificationsPage>();
                RunningApp.Drain(() => ((FullNotificationsViewModel)page.BindingContext).Notifications.Count == 1);
                // The list's row as its template makes it.
                var row = ((ITemplatedItemsView<Cell>)page.Descendants().OfType<ListView>().Single()).TemplatedItems[0];
                var shown = DateTime.Parse(Texts(((ViewCell)row).View).Last());
                Assert.InRange(shown, DateTime.Now.AddMinutes(-2), DateTime.Now);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void ImageShowsNotLoadedDownloadsAndOpensInThePreview()
        {
            RestartSignedInAndSync();
            var view = ShowActivity(ActivityType.Message, 1038).Descendants().OfType<AttachmentView>().Single();
            var image = RunningApp.Named<FFImageLoading.Forms.CachedImage>(view, "ImgPreview");
            var placeholder = ((App)Xamarin.Forms.Application.Current).appResources.GetManifestResourceStream("RenteRo.Resx.file_not_loaded.png");
            var shown = ((StreamImageSource)image.Source).Stream(CancellationToken.None).Result;
            Assert.Equal(ReadAll(placeholder), ReadAll(shown));

            var model = (AttachmentsViewModel)view.BindingContext;
            RunningApp.Tap(view.Descendants().OfType<Button>().Single(b => b.Command == model.LoadAttachmentsCommand));
            RunningApp.Drain(() => image.Source is FileImageSource);
            string file = ((FileImageSource)image.Source).File;
            Assert.StartsWith(Path.Combine(_media, "1"), file);
            Assert.Equal(0x89, File.ReadAllBytes(file)[0]);

            // A tap on the picture opens the preview on it; its close button leaves it.
            ((TapGestureRecognizer)image.GestureRecognizers.Single()).SendTapped(image);
            var preview = RunningApp.WaitFor<ImagePreviewPage>();
            Assert.Equal(file, RunningApp.Named<ZoomableImagePreview>(preview, "ImgView").CurrentImage);
            var close = preview.Descendants().OfType<Label>().Last(l => l.GestureRecognizers.Count > 0);
            ((TapGestureRecognizer)close.GestureRecognizers.Single()).SendTapped(close);
            RunningApp.WaitFor<ToolbarPage>();
            Assert.Empty(RunningApp.Root.Navigation.ModalStack);
        }

        [Fact]
        public void VoiceMessagePlaysFollowingTheClockAndStopsAtItsEnd()
        {
            RestartSignedInAndSync();
            var view = ShowActivity(ActivityType.Chat, 1039).Descendants().OfType<AttachmentView>().Single();
            var model = (AttachmentsViewModel)view.BindingContext;
            var play = RunningApp.Named<Button>(view, "playBtn");
            var slider = RunningApp.Named<Slider>(view, "playPosition");
            // The play button is dimmed until the file is loaded.
            Assert.True(play.Opacity < 1);
            RunningApp.Tap(view.Descendants().OfType<Button>().Single(b => b.Command == model.LoadAttachmentsCommand));
            RunningApp.Drain(() => play.Opacity == 1);
            string playGlyph = play.Text;

            var positions = new System.Collections.Generic.List<double>();
            slider.ValueChanged += (s, e) => positions.Add(e.NewValue);
            RunningApp.Tap(play);
            // The voice file lasts a quarter of a second (2000 bytes at 8000 a second).
            Assert.Equal(0.25, slider.Maximum);
            Assert.True(model.IsPlaying && slider.IsEnabled);
            Assert.NotEqual(playGlyph, play.Text);

            MainLooper.RunFor(TimeSpan.FromMilliseconds(250));
            Assert.Equal(new[] { 0.25, 0 }, positions);
            Assert.False(model.IsPlaying || slider.IsEnabled);
            Assert.Equal(playGlyph, play.Text);
        }

        [Fact]
        public void VoiceMessagePausesWhenItsListIsLeft()
        {
            RestartSignedInAndSync();
            var view = ShowActivity(ActivityType.Chat, 1039).Descendants().OfType<AttachmentView>().Single();
            var model = (AttachmentsViewModel)view.BindingContext;
            var play = RunningApp.Named<Button>(view, "playBtn");
            RunningApp.Tap(view.Descendants().OfType<Button>().Single(b => b.Command == model.LoadAttachmentsCommand));
            RunningApp.Drain(() => play.Opacity == 1);
            RunningApp.Tap(play);

            RunningApp.Root.SendBackButtonPressed();
            RunningApp.Drain(() => !(RunningApp.Top is ToolbarPage));
            MainLooper.RunFor(TimeSpan.FromMilliseconds(500));
            // Paused, not played to its end.
            Assert.False(model.IsPlaying);
            Assert.True(model.PlaybackLeft > 0);
        }

        [Fact]
        public void StorageNoticesGoWithTheNextSyncOnceTheStorageIsBack()
        {
            RestartSignedInAndSync(() =>
            {
                Directory.Delete(_media, true);
                File.WriteAllText(_media, string.Empty);
            });
            // Continue: the paused sync goes on at the next alarm, where the card is back.
            RunningApp.Answer(true);
            File.Delete(_media);
            Sync();
            Assert.DoesNotContain(LocalDatabaseAccess.Instance.GetNotifications(), n => n.Id == NotificationsManager.StorageNotificationId);
            Assert.False(ActivityThread.NotificationManager.ActiveNotifications.ContainsKey(StorageNotice));
        }

        [Fact]
        public void RefusedTokenInTheAlarmsSyncPostsTheLoginWarning()
        {
            RestartSignedInAndSync(() =>
            {
                string token = CrossSecureStorage.Current.GetValue(WareHouseHttpServiceClient.AccessTokenKey);
                DataRequestService.ServerAPI.RevokeAccessToken().Wait();
                CrossSecureStorage.Current.SetValue(WareHouseHttpServiceClient.AccessTokenKey, token);
            });
            Assert.Equal(AppResources._StringNeedAuth, ActivityThread.NotificationManager.ActiveNotifications[AuthNotice].ContentTitle);
        }

        [Fact]
        public void WiFiOnlyOnMobileDataLoadsNothingAndSaysSo()
        {
            try
            {
                RestartSignedInAndSync(() =>
                {
                    Settings.WiFiOnly = true;
                    ConnectivityManager.ActiveNetworkType = ConnectivityType.Mobile;
                });
            }
            finally
            {
                ConnectivityManager.ActiveNetworkType = ConnectivityType.Wifi;
            }
            Assert.Empty(LocalDatabaseAccess.Instance.GetDevices(false, false));
            Assert.Equal(AppResources._StringNoWiFi, ActivityThread.NotificationManager.ActiveNotifications[StatusNotice].ContentTitle);
        }

        [Fact]
        public void SyncNoticeShowsInTheStripASwipeDismissesAndClearAllLeavesWhatMustStay()
        {
            const long storage = NotificationsManager.StorageNotificationId;
            RestartSignedInAndSync(() =>
            {
                // A notice left from earlier, and a media folder that cannot be made where a file
                // stands, as on a removed card: the sync posts the storage notice.
                LocalDatabaseAccess.Instance.SaveNotifications(new[] { new NotificationObject { Id = 902, Type = NotificationType.NewRecords, Notification = "New records", TimeStamp = DateTime.UtcNow, CanDismiss = true } });
                Directory.Delete(_media, true);
                File.WriteAllText(_media, string.Empty);
            });
            var strip = RunningApp.Top.Descendants().OfType<BriefNotificationView>().Single();
            ActiveNotificationTemplate Banner(long id) => strip.Descendants().OfType<ActiveNotificationTemplate>().SingleOrDefault(b => ((NotificationObject)b.BindingContext).Id == id);
            RunningApp.Drain(() => Banner(storage) != null && Banner(902) != null);

            // A swipe past a third of the width takes a notice off, telling its handlers on the
            // main thread; the storage notice only follows the finger a little and comes back.
            bool? dismissedOnMainThread = null;
            Banner(902).NotificationDismissed += (s, id) => dismissedOnMainThread = MainLooper.IsMainThread;
            Swipe(Banner(storage), 200);
            Swipe(Banner(902), 200);
            RunningApp.Drain(() => Banner(902) == null);
            Assert.True(dismissedOnMainThread);
            Assert.NotNull(Banner(storage));
            Assert.Equal(0, Banner(storage).Content.TranslationX);

            // The side menu opens the notifications page, which lists the dismissed notice too.
            var menu = RunningApp.Named<ListView>(RunningApp.Root.Master, "MenuList");
            menu.NotifyRowTapped(((System.Collections.IList)menu.ItemsSource).Count - 3);
            var page = RunningApp.WaitFor<NotificationsPage>();
            var listed = (FullNotificationsViewModel)page.BindingContext;
            RunningApp.Drain(() => listed.Notifications.Count == 2);
            ((IMenuItemController)page.ToolbarItems.Single(i => i.Text == "Clear All")).Activate();
            RunningApp.Drain(() => listed.Notifications.Count == 1 && !listed.IsBusy);
            Assert.Equal(storage, listed.Notifications.Single().Id);
        }

        /// <summary>
        /// A one-finger horizontal drag over the banner, as Forms reports it, and the time its
        /// animation takes.
        /// </summary>
        private static void Swipe(View banner, double distance)
        {
            IPanGestureController pan = banner.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            pan.SendPanStarted(banner, 1);
            for (double x = 20; x <= distance; x += 20)
                pan.SendPan(banner, x, 0, 1);
            pan.SendPanCompleted(banner, 1);
            MainLooper.RunFor(TimeSpan.FromMilliseconds(300));
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
