using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using DataLayer.Services;
using DataLayerPCL;
using Plugin.SecureStorage;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The app as Android starts it: a new process on an empty data folder, talking to the server
    /// stand-in, with MainActivity launched and the main thread drained. Tests then act on the
    /// shown pages as a user would.
    /// </summary>
    internal static class RunningApp
    {
        public static void Start(ServerClientTests.Server server)
        {
            ActivityThread.Reset();
            LocalDatabaseAccess.CloseInstance();
            System.Environment.SetEnvironmentVariable("HWVIEWER_DATA", Path.Combine(Path.GetTempPath(), "hwviewer-tests", Guid.NewGuid().ToString("N")));
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(server.App);
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
            Launch();
        }

        /// <summary>
        /// A new process on the same folder: the old one ends as Stop ends it.
        /// </summary>
        public static void Restart()
        {
            Stop();
            Launch();
        }

        private static void Launch()
        {
            // A new process has not run the sync yet.
            RenteRo.Droid.AlarmReceiver.lastLaunchTime = DateTime.MinValue;
            ActivityThread.LaunchMainActivity();
            Drain();
        }

        /// <summary>
        /// Ends the process. The devices list reads the database off the main thread: the
        /// database closes after that. The parent UI listens to the data service's events, the
        /// shown pages' notification strips to their shared model, and pages to the screen's
        /// changes, which outlive the app in a test process (a new process would start without
        /// them): the subscriptions end and the pages are collected here.
        /// </summary>
        public static void Stop()
        {
            if (Xamarin.Forms.Application.Current?.MainPage is RootPage root)
            {
                Drain(() => !((root.Detail as NavigationPage)?.RootPage.BindingContext is DevicesViewModel { IsBusy: true }));
                root.UnsubscribeGlobalEvents();
                foreach (var page in root.Detail.Navigation.NavigationStack.Concat(root.Navigation.ModalStack).OfType<IDisposable>())
                    page.Dispose();
            }
            LocalDatabaseAccess.CloseInstance();
            ActivityThread.Reset();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Runs the main thread until the condition holds (at most ten seconds of real time), or
        /// only what is due when there is none.
        /// </summary>
        public static void Drain(Func<bool> condition = null)
        {
            Assert.True(MainLooper.RunUntil(condition ?? (() => true), TimeSpan.FromSeconds(10)), "The app did not get there in time.");
        }

        public static RootPage Root => (RootPage)Xamarin.Forms.Application.Current.MainPage;

        /// <summary>
        /// The page on top: the last modal, else the detail's current page.
        /// </summary>
        public static Page Top => Root.Navigation.ModalStack.LastOrDefault() ?? ((NavigationPage)Root.Detail).CurrentPage;

        /// <summary>
        /// Waits for a page of the type on top and returns it.
        /// </summary>
        public static T WaitFor<T>() where T : Page
        {
            Drain(() => Top is T);
            return (T)Top;
        }

        public static T Named<T>(Element page, string name) => page.FindByName<T>(name);

        public static void Tap(Button button)
        {
            ((IButtonController)button).SendClicked();
            Drain();
        }

        /// <summary>
        /// Waits for an alert, answers it and returns it.
        /// </summary>
        public static AlertArguments Answer(bool accept)
        {
            Drain(() => Platform.Alerts.Count > 0);
            var alert = Platform.Alerts.Last();
            alert.SetResult(accept);
            Drain();
            return alert;
        }
    }
}
