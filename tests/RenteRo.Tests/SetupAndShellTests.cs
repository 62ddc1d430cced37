using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using DataLayer.Models;
using DataLayer.Services;
using RenteRo.Resx;
using Xamarin.Forms;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The first-run setup, login, sign-up, logout and the update check, as a user meets them in
    /// the running app.
    /// </summary>
    [Collection("Server")]
    public class SetupAndShellTests : IDisposable
    {
        private const string Email = "parent@example.com";
        private const string Password = "Parent2024";

        public SetupAndShellTests(ServerClientTests.Server server) => RunningApp.Start(server);

        // The devices list reads the database off the main thread: the database closes after
        // that. The parent UI listens to the data service's events, and closed pages to the
        // screen's changes, which outlive the app in a test process (a new process would start
        // without them): the subscriptions end and the pages are collected here.
        public void Dispose()
        {
            RunningApp.Drain(() => !((RunningApp.Root.Detail as NavigationPage)?.RootPage.BindingContext is DevicesViewModel { IsBusy: true }));
            RunningApp.Root.UnsubscribeGlobalEvents();
            RunningApp.Stop();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        [Fact]
        public void FirstRunWalksTheWizardToTheParentUiAndANewStartKeepsIt()
        {
            AndroidHost.Program.Setup(Email, Password);
            var settings = LocalDatabaseAccess.GlobalSettings;
            Assert.False(string.IsNullOrEmpty(settings.MediaStoragePath));
            Assert.IsType<MainMenuPage>(RunningApp.Root.Master);

            // A new process on the same folder reads the saved type and settings.
            RunningApp.Root.UnsubscribeGlobalEvents();
            LocalDatabaseAccess.CloseInstance();
            ActivityThread.Reset();
            ActivityThread.LaunchMainActivity();
            RunningApp.WaitFor<DevicesPage>();
            Assert.Equal(0, Xamarin.Forms.Application.Current.Properties["ApplicationType"]);
            Assert.Equal(settings.MediaStoragePath, LocalDatabaseAccess.GlobalSettings.MediaStoragePath);
            Assert.Equal(settings.MediaStorageMaxSize, LocalDatabaseAccess.GlobalSettings.MediaStorageMaxSize);
        }

        [Fact]
        public void LogoutClearsTheAccountsDataAndAsksForLogin()
        {
            AndroidHost.Program.Setup(Email, Password);
            var db = LocalDatabaseAccess.Instance;
            string media = LocalDatabaseAccess.GlobalSettings.MediaStoragePath;
            var ids = db.GetDevices(false, false).Select(d => d.Id).ToList();
            ActivityThread.AlarmManager.Alarms.Single().Fire();
            RunningApp.Drain(() => ActivityThread.Services.Count == 0 && LocalDatabaseAccess.GetMediaFiles(media).Count > 0);
            Assert.NotEqual(0, ids.Sum(id => db.CountActivities(id, ActivityType.All, false)));

            LogOut();
            RunningApp.Drain(() => db.GetDevices(false, false).Count == 0 && LocalDatabaseAccess.GetMediaFiles(media).Count == 0);
            Assert.Equal(0, ids.Sum(id => db.CountActivities(id, ActivityType.All, false)));
            Assert.IsType<SimpleLoginPage>(RunningApp.Top);
        }

        [Fact]
        public void WrongPasswordShowsTheWrongLoginErrorAndKeepsNoToken()
        {
            AndroidHost.Program.Setup(Email, Password);
            var login = LogOut();
            RunningApp.Named<Entry>(login, "email").Text = Email;
            RunningApp.Named<Entry>(login, "password").Text = "Wrong2024";
            Tap(RunningApp.Named<Button>(login, "btnLogin"));

            var error = RunningApp.Named<Label>(RunningApp.Named<WelcomeLogoTemplate>(login, "logo"), "lblWelcome");
            RunningApp.Drain(() => error.Text == AppResources._StringWrongLogin);
            Assert.False(DataRequestService.HasAccessToken);
        }

        [Fact]
        public void SignUpWithATakenEmailShowsTheServersMessage()
        {
            AndroidHost.Program.Setup(Email, Password);
            var logo = RunningApp.Named<WelcomeLogoTemplate>(LogOut(), "logo");
            var description = RunningApp.Named<Label>(logo, "lblDescription");
            ((TapGestureRecognizer)description.GestureRecognizers[0]).SendTapped(description);

            var signUp = RunningApp.WaitFor<RegistrationPage>();
            RunningApp.Named<Entry>(signUp, "email").Text = Email;
            RunningApp.Named<Entry>(signUp, "password1").Text = RunningApp.Named<Entry>(signUp, "password2").Text = "Another2024";
            Tap(RunningApp.Named<Button>(signUp, "btnRegister"));

            var error = RunningApp.Named<Label>(RunningApp.Named<WelcomeLogoTemplate>(signUp, "logo"), "lblWelcome");
            RunningApp.Drain(() => error.Text == "A user with that email already exists.");
        }

        [Fact]
        public void AnUpdateIsOfferedOnlyForAHigherVersion()
        {
            AndroidHost.Program.Setup(Email, Password);
            TapMenu(AppResources._MenuHelp);
            IMenuItemController check = RunningApp.WaitFor<WebViewPage>().ToolbarItems.First(t => t.Text == AppResources._StringCheckForUpdate);

            // The sample data names the app's own version.
            check.Activate();
            Assert.Equal(AppResources._StringNoNeedToUpdate, RunningApp.Answer(true).Title);

            string data = Path.Combine(ActivityThread.DataFolder, "newer.json");
            File.WriteAllText(data, "{\"app_version\": {\"version\": \"1.0.10\", \"download_link\": \"http://127.0.0.1:9/hwviewer.apk\"}}");
            using var newer = WarehouseServer.Program.BuildApp(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning", data });
            newer.StartAsync().GetAwaiter().GetResult();
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(newer);
            check.Activate();
            var offer = RunningApp.Answer(true);
            Assert.Equal(AppResources._StringUpdateAvailable, offer.Title);
            Assert.Contains("1.0.10", offer.Message);
            Assert.Contains(new Uri("http://127.0.0.1:9/hwviewer.apk"), ActivityThread.OpenedUris);
        }

        [Fact]
        public void ANewPollingPeriodSetsTheAlarmAgainAtOnce()
        {
            AndroidHost.Program.Setup(Email, Password);
            Assert.Equal(30 * 60 * 1000, ActivityThread.AlarmManager.Alarms.Single().IntervalMillis);
            TapMenu(AppResources._PageTitleOptions);
            var options = RunningApp.WaitFor<OptionsPage>();
            var periods = options.Descendants().OfType<Picker>().Single(p => p.ItemsSource == ((SettingsViewModel)options.BindingContext).PollingPeriods);
            periods.SelectedIndex = 0;

            RunningApp.Root.SendBackButtonPressed();
            RunningApp.Drain(() => !(RunningApp.Top is OptionsPage));
            Assert.Equal(5 * 60 * 1000, ActivityThread.AlarmManager.Alarms.Single().IntervalMillis);
        }

        // Logs out from the side menu and returns the login page that asks for a new login.
        private static SimpleLoginPage LogOut()
        {
            TapMenu(AppResources._MenuLogout);
            var login = RunningApp.WaitFor<SimpleLoginPage>();
            RunningApp.Drain(() => !DataRequestService.HasAccessToken);
            return login;
        }

        // A tap comes on the main thread, where the page's awaits come back.
        private static void Tap(Button button)
        {
            MainLooper.Post(() => ((IButtonController)button).SendClicked());
            RunningApp.Drain();
        }

        private static void TapMenu(string title)
        {
            var menu = RunningApp.Named<ListView>(RunningApp.Root.Master, "MenuList");
            var items = menu.ItemsSource.Cast<MainMenuPage.MenuEntry>().ToList();
            menu.NotifyRowTapped(items.FindIndex(i => i.Title == title), null);
            RunningApp.Drain();
        }
    }
}
