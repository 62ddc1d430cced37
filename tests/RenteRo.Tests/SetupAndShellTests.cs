/*
 * Drives the app end to end against the shared server fixture. Each test starts a running app
 * through RunningApp.Start, stops it on Dispose and goes through setup with AndroidHost.Program.
 * It then taps menu rows, buttons and entries found by name. Work that resumes on the UI is posted
 * through MainLooper and followed by RunningApp.Drain, given the condition the step waits for, so
 * asserts see the state after the page's awaits. Settle lets the host fire the alarm the login
 * set, and Answer accepts a dialog and returns it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.App;
using Android.Content;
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

        /// <summary>
        /// The fixture's server is handed to the app. xUnit builds this class per test, so each
        /// test gets a newly started app.
        /// </summary>
        public SetupAndShellTests(ServerClientTests.Server server) => RunningApp.Start(server);

        public void Dispose() => RunningApp.Stop();

        [Fact]
        public void FirstRunWalksTheWizardToTheParentUiAndANewStartKeepsIt()
        {
            // Setup runs the whole first-run wizard with the sample account, and the parent UI is
            // expected afterwards.
            AndroidHost.Program.Setup(Email, Password);
            var settings = LocalDatabaseAccess.GlobalSettings;
            Assert.False(string.IsNullOrEmpty(settings.MediaStoragePath));
            Assert.IsType<MainMenuPage>(RunningApp.Root.Master);
            // The login already found no viewer licence: the licences page is the start page,
            // with the account's licences.
            var licences = (UserLicensesViewModel)RunningApp.WaitFor<UserLicensesPage>().BindingContext;
            // Items is null until the licences load, hence the null-conditional. The account has
            // two licences, and neither is a viewer licence.
            RunningApp.Drain(() => licences.Items?.Count == 2);
            Assert.False(licences.HasViewerLicense);

            // A new process on the same folder reads the saved type and settings.
            RunningApp.Restart();
            RunningApp.WaitFor<UserLicensesPage>();
            // A single page on the detail stack means the licences page is the root, not pushed
            // over another page.
            Assert.Single(RunningApp.Root.Detail.Navigation.NavigationStack);
            // After the restart the stored ApplicationType must still read 0, the value the setup
            // above left.
            Assert.Equal(0, Xamarin.Forms.Application.Current.Properties["ApplicationType"]);
            Assert.Equal(settings.MediaStoragePath, LocalDatabaseAccess.GlobalSettings.MediaStoragePath);
            Assert.Equal(settings.MediaStorageMaxSize, LocalDatabaseAccess.GlobalSettings.MediaStorageMaxSize);
        }

        [Fact]
        public void ChildSetupGoesFromTheLoginToTheDeviceNameAndTheChildsStartPage()
        {
            // Choosing the child device at sign-in leads to the device name page instead of the
            // parent wizard.
            AndroidHost.Program.SignIn(AppResources._StringChildDevice, Email, Password);
            var name = RunningApp.WaitFor<DeviceNamePage>();
            var next = RunningApp.Named<Button>(name, "btnNext");
            // An empty name keeps Next disabled, and filling the name enables it so it can be
            // tapped.
            RunningApp.Named<Entry>(name, "device").Text = "";
            Assert.False(next.IsEnabled);
            RunningApp.Named<Entry>(name, "device").Text = "Kid's phone";
            Tap(next);

            Tap(RunningApp.Named<Button>(RunningApp.WaitFor<InstFinishPage>(), "btnFinish"));
            // The finish page is modal. Waiting for an empty modal stack makes sure the wizard has
            // closed before the title is read.
            RunningApp.Drain(() => RunningApp.Root.Navigation.ModalStack.Count == 0);
            Assert.Equal("Child's device", RunningApp.Top.Title);
        }

        [Fact]
        public void LogoutClearsTheAccountsDataAndANewLoginSyncsTheNewAccount()
        {
            // The host fires the alarm that the login set, and the sync brings the account's data.
            AndroidHost.Program.Setup(Email, Password);
            AndroidHost.Program.Settle();
            var db = LocalDatabaseAccess.Instance;
            string media = LocalDatabaseAccess.GlobalSettings.MediaStoragePath;
            // Device ids are kept before logout, so activities can still be counted per id after
            // the devices themselves are gone.
            var ids = db.GetDevices(false, false).Select(d => d.Id).ToList();
            // The sync of the sample account stores two media files.
            Assert.Equal(2, LocalDatabaseAccess.GetMediaFiles(media).Count);
            Assert.NotEqual(0, ids.Sum(id => db.CountActivities(id, ActivityType.All, false)));

            var login = LogOut();
            // Logout clears the data asynchronously, so the wait covers both the devices and the
            // media files.
            RunningApp.Drain(() => db.GetDevices(false, false).Count == 0 && LocalDatabaseAccess.GetMediaFiles(media).Count == 0);
            Assert.Equal(0, ids.Sum(id => db.CountActivities(id, ActivityType.All, false)));

            RunningApp.Named<Entry>(login, "email").Text = "other@example.com";
            RunningApp.Named<Entry>(login, "password").Text = "Other2024";
            Tap(RunningApp.Named<Button>(login, "btnLogin"));
            // A second Settle lets the new login's alarm sync the other account.
            AndroidHost.Program.Settle();
            TapMenu(AppResources._PageTitleDevices);
            var devices = (DevicesViewModel)RunningApp.WaitFor<DevicesPage>().BindingContext;
            // The other account owns exactly one device. SequenceEqual also proves that nothing
            // from the first account is left.
            RunningApp.Drain(() => devices.Devices.Select(d => d.Name).SequenceEqual(new[] { "Office laptop" }));
        }

        [Fact]
        public void OptionsMoveTheMediaToTheRemovableVolume()
        {
            AndroidHost.Program.Setup(Email, Password);
            AndroidHost.Program.Settle();
            string media = LocalDatabaseAccess.GlobalSettings.MediaStoragePath;
            TapMenu(AppResources._PageTitleOptions);
            var mark = RunningApp.Named<Label>(RunningApp.WaitFor<OptionsPage>(), "lblExternalMark");
            // The mark's tap goes through the main looper like Tap, and Answer(true) then accepts
            // the confirmation the tap raises.
            MainLooper.Post(() => ((TapGestureRecognizer)mark.GestureRecognizers.Single()).SendTapped(mark));
            RunningApp.Answer(true);

            // The path changes only when the relocation finishes, and the service list is empty
            // once the background service has stopped. Both are awaited.
            RunningApp.Drain(() => LocalDatabaseAccess.GlobalSettings.MediaStoragePath != media && ActivityThread.Services.Count == 0);
            string moved = LocalDatabaseAccess.GlobalSettings.MediaStoragePath;
            // In this host the removable volume is the sdcard1 directory under the data folder.
            Assert.StartsWith(Path.Combine(ActivityThread.DataFolder, "sdcard1"), moved);
            Assert.Equal(2, LocalDatabaseAccess.GetMediaFiles(moved).Count);
            // The old folder must hold no media afterwards: the files were moved, not copied.
            Assert.Empty(LocalDatabaseAccess.GetMediaFiles(media));
        }

        [Fact]
        public void HelpsBugReportMailsTheZippedLogsWithTheVersion()
        {
            AndroidHost.Program.Setup(Email, Password);
            TapMenu(AppResources._MenuHelp);
            IMenuItemController report = RunningApp.WaitFor<WebViewPage>().ToolbarItems.First(t => t.Text == AppResources.BugReportSendAction);
            report.Activate();

            Intent mail = null;
            // The assignment inside the lambda keeps the last send intent found, so mail is set
            // once Drain returns.
            RunningApp.Drain(() => (mail = ActivityThread.StartedActivities.LastOrDefault(i => i.Action == Intent.ActionSend)) != null);
            Assert.StartsWith("BugReport for HW Viewer (" + ActivityThread.VersionName + ", ", (string)mail.Extras[Intent.ExtraSubject]);
            Assert.StartsWith("Build version: " + ActivityThread.VersionName + ".", (string)mail.Extras[Intent.ExtraText]);
            string zip = mail.Extras[Intent.ExtraStream].ToString();
            // The stream extra is a URI. Skipping to IndexOf("/root/") + 5 keeps the slash after
            // root, so ".../root/tmp/r.zip" becomes "/tmp/r.zip", a file path ZipFile can open.
            zip = zip.Substring(zip.IndexOf("/root/") + 5);
            using var archive = ZipFile.OpenRead(zip);
            // The log0_ entries are the app's own logs, while the logcat entry holds the system
            // log with the startup line.
            Assert.Contains(archive.Entries, e => e.Name.StartsWith("log0_"));
            using var logcat = new StreamReader(archive.Entries.Single(e => e.Name.StartsWith("logcat")).Open());
            Assert.Contains("D/RenteRo.Droid.MainActivity: Init XF", logcat.ReadToEnd());
            // The zipped files were closed again: the system log opens for writing alone.
            using (File.Open(Directory.GetFiles(Path.GetDirectoryName(zip), "logcat*.txt").Single(), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }

        [Fact]
        public void WrongPasswordShowsTheWrongLoginErrorAndKeepsNoToken()
        {
            AndroidHost.Program.Setup(Email, Password);
            // LogOut returns the login page, and the wrong password is tried there.
            var login = LogOut();
            RunningApp.Named<Entry>(login, "email").Text = Email;
            RunningApp.Named<Entry>(login, "password").Text = "Wrong2024";
            Tap(RunningApp.Named<Button>(login, "btnLogin"));

            // The refusal shows in the welcome label inside the logo template, not in a dialog.
            var error = RunningApp.Named<Label>(RunningApp.Named<WelcomeLogoTemplate>(login, "logo"), "lblWelcome");
            RunningApp.Drain(() => error.Text == AppResources._StringWrongLogin);
            // A refused login must leave no token stored.
            Assert.False(DataRequestService.HasAccessToken);
        }

        [Fact]
        public void SignUpWithATakenEmailShowsTheServersMessage()
        {
            AndroidHost.Program.Setup(Email, Password);
            // Tapping the description label under the logo opens the registration page. This tap
            // is sent directly, not posted through MainLooper.
            var logo = RunningApp.Named<WelcomeLogoTemplate>(LogOut(), "logo");
            var description = RunningApp.Named<Label>(logo, "lblDescription");
            ((TapGestureRecognizer)description.GestureRecognizers[0]).SendTapped(description);

            var signUp = RunningApp.WaitFor<RegistrationPage>();
            RunningApp.Named<Entry>(signUp, "email").Text = Email;
            // The chained assignment fills both password fields with one valid value, so only the
            // taken email can be refused.
            RunningApp.Named<Entry>(signUp, "password1").Text = RunningApp.Named<Entry>(signUp, "password2").Text = "Another2024";
            Tap(RunningApp.Named<Button>(signUp, "btnRegister"));

            var error = RunningApp.Named<Label>(RunningApp.Named<WelcomeLogoTemplate>(signUp, "logo"), "lblWelcome");
            // The server's field error text is shown as it came.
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
            // Answer accepts the dialog and returns it, and its title tells which outcome the
            // check took.
            Assert.Equal(AppResources._StringNoNeedToUpdate, RunningApp.Answer(true).Title);

            string data = Path.Combine(ActivityThread.DataFolder, "newer.json");
            File.WriteAllText(data, "{\"app_version\": {\"version\": \"1.0.10\", \"download_link\": \"http://127.0.0.1:9/hwviewer.apk\"}}");
            // A second server on its own free port serves the newer data file, and using disposes
            // it when the test ends.
            using var newer = WarehouseServer.Program.BuildApp(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning", data });
            newer.StartAsync().GetAwaiter().GetResult();
            // Replacing ServerAPI sends later checks to the newer server without restarting the
            // app. ClientFor also points HWVIEWER_SERVER at it.
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(newer);
            check.Activate();
            // Accepting the offer opens the download link, which shows up in OpenedUris.
            var offer = RunningApp.Answer(true);
            Assert.Equal(AppResources._StringUpdateAvailable, offer.Title);
            Assert.Contains("1.0.10", offer.Message);
            Assert.Contains(new Uri("http://127.0.0.1:9/hwviewer.apk"), ActivityThread.OpenedUris);
        }

        [Fact]
        public void ANewPollingPeriodSetsTheAlarmAgainAtOnce()
        {
            AndroidHost.Program.Setup(Email, Password);
            // Setup leaves one repeating alarm at 30 minutes: 30 × 60 × 1000 = 1,800,000 ms.
            Assert.Equal(30 * 60 * 1000, ActivityThread.AlarmManager.Alarms.Single().IntervalMillis);
            TapMenu(AppResources._PageTitleOptions);
            var options = RunningApp.WaitFor<OptionsPage>();
            // The picker has no name, so it is found by its ItemsSource being the view model's
            // PollingPeriods list.
            var periods = options.Descendants().OfType<Picker>().Single(p => p.ItemsSource == ((SettingsViewModel)options.BindingContext).PollingPeriods);
            // Index 0 is the 5-minute period, as the later assert shows (5 × 60 × 1000 = 300,000
            // ms).
            periods.SelectedIndex = 0;

            // Leaving the page with Back saves the options and sets the alarm again.
            RunningApp.Root.SendBackButtonPressed();
            RunningApp.Drain(() => !(RunningApp.Top is OptionsPage));
            // Single also proves the old alarm was replaced rather than joined by a second one.
            Assert.Equal(5 * 60 * 1000, ActivityThread.AlarmManager.Alarms.Single().IntervalMillis);
        }

        // Logs out from the side menu and returns the login page that asks for a new login.
        private static SimpleLoginPage LogOut()
        {
            TapMenu(AppResources._MenuLogout);
            var login = RunningApp.WaitFor<SimpleLoginPage>();
            // The login page can appear before the token is gone, so the token's removal is
            // awaited separately.
            RunningApp.Drain(() => !DataRequestService.HasAccessToken);
            return login;
        }

        // A tap comes on the main thread, where the page's awaits come back.
        private static void Tap(Button button)
        {
            MainLooper.Post(() => ((IButtonController)button).SendClicked());
            // Drain with no condition lets the posted click and the work it starts run before the
            // caller goes on.
            RunningApp.Drain();
        }

        private static void TapMenu(string title)
        {
            var menu = RunningApp.Named<ListView>(RunningApp.Root.Master, "MenuList");
            // Row positions match the order of ItemsSource, so a title's index in this list is its
            // row index.
            var items = menu.ItemsSource.Cast<MainMenuPage.MenuEntry>().ToList();
            // NotifyRowTapped with that index raises the same tap event a user's tap on the row
            // would.
            menu.NotifyRowTapped(items.FindIndex(i => i.Title == title), null);
            RunningApp.Drain();
        }
    }
}
