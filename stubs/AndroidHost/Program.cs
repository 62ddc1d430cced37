// Replacement for the Android device that runs the app: it does the host's part of the start on
// the Android host replacement (stubs/Android). The app's files go to HWVIEWER_DATA and it finds
// the server through HWVIEWER_SERVER.
//
//   AndroidHost [boot] [setup EMAIL PASSWORD]
//
// It makes the application object, with "boot" sends the boot and media-mounted broadcasts as
// after a device start, starts the launcher activity and drains the main thread; with "setup" it
// walks the first-run wizard as a parent would. While it runs, it fires the alarms as they fall
// due, as the phone does, and waits until the services they start have stopped. Last it prints
// the screen: the page titles of the navigation and modal stacks, and the notifications.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using RenteRo;
using RenteRo.Resx;
using Xamarin.Forms;

namespace AndroidHost
{
    public static class Program
    {
        private static readonly TimeSpan StartTime = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan ServiceTime = TimeSpan.FromSeconds(60);
        private static readonly Dictionary<int, string> s_shown = new Dictionary<int, string>();

        public static int Main(string[] args)
        {
            Console.WriteLine("Data folder: " + ActivityThread.DataFolder);
            var context = ActivityThread.Application;
            if (args.Contains("boot"))
            {
                context.SendBroadcast(new Intent("android.intent.action.BOOT_COMPLETED"));
                var storage = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                context.SendBroadcast(new Intent("android.intent.action.MEDIA_MOUNTED", Android.Net.Uri.Parse("file://" + storage)));
                Drain(() => false, TimeSpan.Zero);
            }
            if (HasLauncher())
            {
                ActivityThread.LaunchMainActivity();
                Settle();
            }
            else
            {
                Console.WriteLine("The app has no launcher activity.");
            }
            int setup = Array.IndexOf(args, "setup");
            if (setup >= 0 && setup + 2 < args.Length)
            {
                Setup(args[setup + 1], args[setup + 2]);
                Settle();
            }
            PrintScreen();
            return 0;
        }

        /// <summary>
        /// Walks the first-run wizard with the pages' own buttons, as a parent does: the
        /// walkthrough, the parent device, the licence read to its end, the login, the storage
        /// and licence steps and Finish; returns once the parent UI shows.
        /// </summary>
        public static void Setup(string email, string password)
        {
            SignIn(AppResources._StringParentDevice, email, password);
            Tap(Await<InstallSettingsPage>().FindByName<Button>("btnNext"));
            var licences = Await<InstallUserLicensesPage>().FindByName<Button>("btnNext");
            Until(() => licences.IsEnabled);
            Tap(licences);
            Tap(Await<InstFinishPage>().FindByName<Button>("btnFinish"));
            Until(() => Xamarin.Forms.Application.Current.MainPage is FlyoutPage root && root.Flyout is MainMenuPage && root.Navigation.ModalStack.Count == 0);
        }

        /// <summary>
        /// Walks the first-run wizard from the walkthrough through the device type that the
        /// button's text names and the licence read to its end, and logs in.
        /// </summary>
        public static void SignIn(string deviceType, string email, string password)
        {
            var hello = Await<HelloPage>();
            for (int step = 0; step < hello.Children.Count; step++)
            {
                Tap(ButtonOf(hello.CurrentPage, AppResources.StringNext));
            }
            Tap(ButtonOf(Await<InstallTypePage>(), deviceType));
            // The licence button pages down through the text until its end was seen.
            var accept = Await<LicensePage>().FindByName<Button>("btnAccept");
            Until(() => accept.Text == AppResources.StringNext || Tap(accept));
            Tap(accept);
            var login = Await<SimpleLoginPage>();
            login.FindByName<Entry>("email").Text = email;
            login.FindByName<Entry>("password").Text = password;
            Tap(login.FindByName<Button>("btnLogin"));
        }

        private static T Await<T>() where T : Page
        {
            Until(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is T);
            return (T)Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Last();
        }

        private static void Until(Func<bool> condition)
        {
            if (!MainLooper.RunUntil(condition, StartTime + StartTime))
            {
                var top = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault();
                throw new InvalidOperationException("The wizard stopped at " + (top?.GetType().Name ?? "no page") + ".");
            }
        }

        // Clicks the button on the main thread, as a tap comes, and runs what is due; false, so a
        // wait can tap until it holds.
        private static bool Tap(Button button)
        {
            MainLooper.Post(() => ((IButtonController)button).SendClicked());
            MainLooper.RunPending();
            return false;
        }

        // The page's button with this text.
        private static Button ButtonOf(Element element, string text)
        {
            return element is Button button && button.Text == text ? button
                : ((IElementController)element).LogicalChildren.Select(e => ButtonOf(e, text)).FirstOrDefault(b => b != null);
        }

        private static bool HasLauncher()
        {
            return ActivityThread.Assemblies.Where(a => a.GetName().Name == "RenteRo.Droid")
                .SelectMany(a => a.GetTypes())
                .Any(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        }

        /// <summary>
        /// Runs the main thread for the start's time, and on while a service runs or an alarm
        /// falls due within that time, so the work that the start or a login set off ends.
        /// </summary>
        public static void Settle()
        {
            var watch = Stopwatch.StartNew();
            bool ran = false;
            bool settled = Drain(() =>
            {
                ran |= ActivityThread.Services.Count > 0;
                return watch.Elapsed >= StartTime && ActivityThread.Services.Count == 0
                    && ActivityThread.AlarmManager.Alarms.All(a => a.TriggerAtMillis > SystemClock.ElapsedRealtime() + StartTime.TotalMilliseconds);
            }, ServiceTime);
            if (ran || !settled)
            {
                Console.WriteLine(settled ? "The services have stopped." : "Services still running: " + ActivityThread.Services.Count);
            }
        }

        // Runs the main thread until the condition holds or the time is over, fires the alarms
        // that fall due (the app sets them on the time since boot), and reports each
        // notification as it is posted or changed.
        private static bool Drain(Func<bool> condition, TimeSpan timeout)
        {
            return MainLooper.RunUntil(() =>
            {
                foreach (var alarm in ActivityThread.AlarmManager.Alarms.Where(a => a.TriggerAtMillis <= SystemClock.ElapsedRealtime()))
                {
                    alarm.Fire();
                }
                foreach (var notice in ActivityThread.NotificationManager.ActiveNotifications)
                {
                    string text = notice.Value.ToString();
                    if (!s_shown.TryGetValue(notice.Key, out string shown) || shown != text)
                    {
                        s_shown[notice.Key] = text;
                        Console.WriteLine("Posted " + notice.Key + ": " + text);
                    }
                }
                return condition();
            }, timeout);
        }

        private static void PrintScreen()
        {
            var page = Xamarin.Forms.Application.Current?.MainPage;
            if (page != null)
            {
                Console.WriteLine("Navigation stack:");
                foreach (var shown in Stack(page))
                {
                    Console.WriteLine("  " + Title(shown));
                }
                Console.WriteLine("Modal stack:");
                foreach (var shown in page.Navigation.ModalStack.SelectMany(Stack))
                {
                    Console.WriteLine("  " + Title(shown));
                }
            }
            Console.WriteLine("Notifications:");
            foreach (var notice in ActivityThread.NotificationManager.ActiveNotifications)
            {
                Console.WriteLine("  " + notice.Key + ": " + notice.Value);
            }
        }

        // The page and the pages it shows: a flyout's detail, a navigation page's stack, a tabbed
        // page's current tab.
        private static IEnumerable<Page> Stack(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                    return new[] { page }.Concat(Stack(flyout.Detail));
                case NavigationPage navigation:
                    return navigation.Navigation.NavigationStack.SelectMany(Stack);
                case TabbedPage tabbed when tabbed.CurrentPage != null:
                    return new[] { page }.Concat(Stack(tabbed.CurrentPage));
                default:
                    return new[] { page };
            }
        }

        private static string Title(Page page)
        {
            return string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title + " (" + page.GetType().Name + ")";
        }
    }
}
