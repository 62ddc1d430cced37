// Replacement for the Android host (no Android SDK here): the process that hosts the app. It makes the application object,
// creates activities, services and broadcast receivers and drives their lifecycles on the main
// thread (MainLooper), as Android does, and records what the app asked of the system so a host or
// a test can look at it: started activities, opened addresses, notifications
// (NotificationManager) and alarms (AlarmManager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    public static class ActivityThread
    {
        private static readonly object s_lock = new object();
        private static readonly List<Activity> s_activities = new List<Activity>();
        private static readonly Dictionary<Type, Service> s_services = new Dictionary<Type, Service>();
        private static readonly HashSet<Type> s_requestedServices = new HashSet<Type>();
        private static readonly List<Intent> s_startedActivities = new List<Intent>();
        private static readonly List<System.Uri> s_openedUris = new List<System.Uri>();
        private static Application s_application;
        private static Configuration s_configuration = DefaultConfiguration();
        private static NotificationManager s_notificationManager = new NotificationManager();
        private static AlarmManager s_alarmManager = new AlarmManager();
        private static ClipboardManager s_clipboardManager = new ClipboardManager();
        private static string s_packageName;
        private static string s_versionName;
        private static Type[] s_appTypes;
        private static int s_appTypesAssemblyCount;
        private static bool s_preloaded;
        private static int s_startId;

        // The folder for the app's files: HWVIEWER_DATA, or a folder under the temp folder.
        public static string DataFolder
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("HWVIEWER_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "hwviewer");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The manifest's package name, else the application assembly's name in lower case.
        public static string PackageName
        {
            get
            {
                if (s_packageName == null)
                {
                    ReadManifest();
                }
                return s_packageName;
            }
            set => s_packageName = value;
        }

        public static string VersionName
        {
            get
            {
                if (s_versionName == null)
                {
                    ReadManifest();
                }
                return s_versionName;
            }
        }

        // The application object; the process starts (and runs its OnCreate) on first use.
        public static Application Application
        {
            get
            {
                lock (s_lock)
                {
                    if (s_application == null)
                    {
                        var type = AppTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t)
                            && t.IsDefined(typeof(ApplicationAttribute), false));
                        s_application = type == null ? new Application() : (Application)Activator.CreateInstance(type);
                        // The application object is only made here, on first use and inside the
                        // lock, and its OnCreate runs then, while Android makes it when the
                        // process starts, before any activity, service or receiver.
                        s_application.OnCreate();
                    }
                    return s_application;
                }
            }
        }

        public static Configuration Configuration => s_configuration;

        public static NotificationManager NotificationManager => s_notificationManager;

        public static AlarmManager AlarmManager => s_alarmManager;

        // The activities of the task, the one on top last.
        public static IReadOnlyList<Activity> Activities => Snapshot(s_activities);

        public static IReadOnlyList<Service> Services
        {
            get
            {
                lock (s_lock)
                {
                    return s_services.Values.ToArray();
                }
            }
        }

        public static IReadOnlyList<Intent> StartedActivities => Snapshot(s_startedActivities);

        public static IReadOnlyList<System.Uri> OpenedUris => Snapshot(s_openedUris);

        // The loaded assemblies; the app's assemblies are all loaded at the start, as
        // Xamarin.Android preloads them.
        public static Assembly[] Assemblies
        {
            get
            {
                Preload();
                return AppDomain.CurrentDomain.GetAssemblies();
            }
        }

        internal static PackageManager PackageManager { get; } = new PackageManager();

        internal static ContentResolver ContentResolver { get; } = new ContentResolver();

        internal static Resources Resources => new Resources(s_configuration);

        private static Activity Top
        {
            get
            {
                lock (s_lock)
                {
                    return s_activities.LastOrDefault();
                }
            }
        }

        // Starts the activity marked MainLauncher, as the launcher does.
        public static void LaunchMainActivity()
        {
            var type = AppTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(new Intent(Application, type).AddFlags(ActivityFlags.NewTask), null, -1);
        }

        // Forgets the process: application, components, records, pending work and Forms' start.
        public static void Reset()
        {
            lock (s_lock)
            {
                s_application = null;
                s_activities.Clear();
                s_services.Clear();
                s_requestedServices.Clear();
                s_startedActivities.Clear();
                s_openedUris.Clear();
                s_configuration = DefaultConfiguration();
                s_notificationManager = new NotificationManager();
                s_alarmManager = new AlarmManager();
                s_clipboardManager = new ClipboardManager();
            }
            PendingIntent.Clear();
            MainLooper.Reset();
            Xamarin.Forms.Forms.Reset();
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            // Only these names are known: any other service, such as the window or layout inflater
            // service, gives null here, where Android returns a manager for it.
            switch (name)
            {
                case Context.ActivityService:
                    return new ActivityManager();
                case Context.AlarmService:
                    return s_alarmManager;
                case Context.ClipboardService:
                    return s_clipboardManager;
                case Context.ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case Context.NotificationService:
                    return s_notificationManager;
                case Context.PowerService:
                    return new PowerManager();
                default:
                    return null;
            }
        }

        // Two external storage volumes, the internal one and a removable card (folder "sdcard1" of
        // the data folder), with the app's folder on each.
        internal static Java.IO.File[] GetExternalFilesDirs(string type)
        {
            return new[] { Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Path.Combine(DataFolder, "sdcard1") }.Select(volume =>
            {
                string path = Path.Combine(volume, "Android", "data", PackageName, "files", type ?? string.Empty);
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }).ToArray();
        }

        // The Java class name of a component: its manifest name, else one made from its namespace.
        internal static string JavaName(Type type)
        {
            return type.GetCustomAttribute<ActivityAttribute>()?.Name
                ?? type.GetCustomAttribute<ServiceAttribute>()?.Name
                ?? type.GetCustomAttribute<BroadcastReceiverAttribute>()?.Name
                ?? type.Namespace?.ToLowerInvariant() + "." + type.Name;
        }

        internal static void OpenUri(System.Uri uri)
        {
            Record(s_openedUris, uri);
            StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())).AddFlags(ActivityFlags.NewTask), null, -1);
        }

        // An intent without a component would go to another app (a chooser, a mail client, a
        // browser); it is only recorded.
        internal static void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            Record(s_startedActivities, intent);
            var type = intent.ComponentType;
            if (type != null)
            {
                var copy = new Intent(intent);
                MainLooper.Post(() => Launch(type, copy, caller, requestCode));
            }
        }

        internal static void Finish(Activity activity)
        {
            // An activity that finishes inside OnCreate is ended by Launch.
            if (activity.State != Activity.LifecycleState.Initialized)
            {
                MainLooper.Post(() => Remove(activity));
            }
        }

        internal static void Recreate(Activity activity)
        {
            MainLooper.Post(() => RecreateNow(activity));
        }

        internal static ComponentName StartService(Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
            {
                return null;
            }
            lock (s_lock)
            {
                s_requestedServices.Add(type);
            }
            var copy = new Intent(intent);
            MainLooper.Post(() =>
            {
                Service service;
                lock (s_lock)
                {
                    s_services.TryGetValue(type, out service);
                }
                if (service == null)
                {
                    _ = Application;
                    service = (Service)Activator.CreateInstance(type);
                    lock (s_lock)
                    {
                        s_services[type] = service;
                    }
                    service.OnCreate();
                }
                // The start id counts across all services and survives Reset, while Android
                // numbers start requests separately for each service.
                service.OnStartCommand(copy, 0, ++s_startId);
            });
            return intent.Component;
        }

        // True when the service was started; it is destroyed on the main thread.
        internal static bool StopService(Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null)
            {
                return false;
            }
            bool started;
            lock (s_lock)
            {
                started = s_requestedServices.Remove(type);
            }
            MainLooper.Post(() => DestroyService(type, null));
            return started;
        }

        internal static void StopSelf(Service service)
        {
            var type = service.GetType();
            lock (s_lock)
            {
                s_requestedServices.Remove(type);
            }
            MainLooper.Post(() => DestroyService(type, service));
        }

        // An explicit broadcast goes to its receiver; any other goes to each receiver whose
        // [IntentFilter] names its action (and the scheme of its data, when the filter names one).
        internal static void SendBroadcast(Intent intent)
        {
            var copy = new Intent(intent);
            MainLooper.Post(() =>
            {
                var receivers = copy.ComponentType != null
                    ? new[] { copy.ComponentType }
                    : AppTypes().Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => Matches(f, copy))).ToArray();
                foreach (var type in receivers)
                {
                    var attribute = type.GetCustomAttribute<BroadcastReceiverAttribute>();
                    if (typeof(BroadcastReceiver).IsAssignableFrom(type) && attribute != null && attribute.Enabled)
                    {
                        var receiver = (BroadcastReceiver)Activator.CreateInstance(type);
                        receiver.OnReceive(Application, copy);
                    }
                }
            });
        }

        private static bool Matches(IntentFilterAttribute filter, Intent intent)
        {
            // Only the action and the data scheme are compared. Categories, MIME types, hosts and
            // paths named by the filter are ignored. An intent that carries data still matches a
            // filter naming no scheme, although Android rejects such an intent.
            return filter.Actions.Contains(intent.Action)
                && (filter.DataScheme == null || intent.Data?.Scheme == filter.DataScheme);
        }

        private static void Launch(Type type, Intent intent, Activity caller, int requestCode)
        {
            _ = Application;
            var top = Top;
            if ((intent.Flags & (ActivityFlags.NewTask | ActivityFlags.ClearTask)) == (ActivityFlags.NewTask | ActivityFlags.ClearTask))
            {
                // The task is cleared before the new activity starts.
                foreach (var activity in Activities.Reverse())
                {
                    End(activity);
                }
                top = null;
            }
            // Only SingleTask and SingleInstance are looked at. A SingleTop activity already on
            // top gets a second instance here, where Android would hand it the intent through
            // OnNewIntent. The intent's SingleTop and ClearTop flags are ignored too, and a
            // SingleInstance activity shares the one stack instead of getting a task of its own.
            var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
            if (mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance)
            {
                // The one instance comes to the front and gets the intent; activities above it end.
                var existing = Activities.FirstOrDefault(a => a.GetType() == type);
                if (existing != null)
                {
                    Pause(top);
                    foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse())
                    {
                        End(above);
                    }
                    existing.PerformNewIntent(intent);
                    Show(existing);
                    return;
                }
            }
            Pause(top);
            var created = (Activity)Activator.CreateInstance(type);
            created.Intent = intent;
            if (requestCode >= 0)
            {
                created.ResultTo = caller;
                created.RequestCode = requestCode;
            }
            lock (s_lock)
            {
                s_activities.Add(created);
            }
            created.PerformCreate();
            if (created.IsFinishing)
            {
                Remove(created);
                return;
            }
            created.PerformStart(false);
            created.PerformResume();
            Stop(top);
        }

        // A finished activity pauses, the one below gets its result and comes back, then the
        // finished one stops and is destroyed.
        private static void Remove(Activity activity)
        {
            bool wasTop;
            lock (s_lock)
            {
                wasTop = s_activities.LastOrDefault() == activity;
                if (!s_activities.Remove(activity))
                {
                    return;
                }
            }
            Pause(activity);
            var caller = activity.ResultTo;
            if (caller != null && Activities.Contains(caller))
            {
                // The result arrives before the caller restarts, whereas Android calls
                // OnActivityResult after OnStart, just before OnResume.
                caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            }
            if (wasTop && Top != null)
            {
                Show(Top);
            }
            Stop(activity);
            activity.PerformDestroy();
        }

        private static void End(Activity activity)
        {
            lock (s_lock)
            {
                s_activities.Remove(activity);
            }
            Pause(activity);
            Stop(activity);
            activity.PerformDestroy();
        }

        private static void RecreateNow(Activity activity)
        {
            int index;
            lock (s_lock)
            {
                index = s_activities.IndexOf(activity);
            }
            if (index < 0)
            {
                return;
            }
            bool wasResumed = activity.State == Activity.LifecycleState.Resumed;
            Pause(activity);
            Stop(activity);
            activity.PerformDestroy();
            var fresh = (Activity)Activator.CreateInstance(activity.GetType());
            fresh.Intent = activity.Intent;
            fresh.ResultTo = activity.ResultTo;
            fresh.RequestCode = activity.RequestCode;
            lock (s_lock)
            {
                s_activities[index] = fresh;
            }
            fresh.PerformCreate();
            fresh.PerformStart(false);
            if (wasResumed)
            {
                fresh.PerformResume();
            }
        }

        private static void Show(Activity activity)
        {
            if (activity.State == Activity.LifecycleState.Stopped)
            {
                activity.PerformStart(true);
            }
            if (activity.State == Activity.LifecycleState.Started || activity.State == Activity.LifecycleState.Paused)
            {
                activity.PerformResume();
            }
        }

        private static void Pause(Activity activity)
        {
            if (activity?.State == Activity.LifecycleState.Resumed)
            {
                activity.PerformPause();
            }
        }

        private static void Stop(Activity activity)
        {
            if (activity?.State == Activity.LifecycleState.Paused || activity?.State == Activity.LifecycleState.Started)
            {
                activity.PerformStop();
            }
        }

        // A destroyed service takes its foreground notification with it.
        private static void DestroyService(Type type, Service only)
        {
            Service service;
            lock (s_lock)
            {
                if (!s_services.TryGetValue(type, out service) || (only != null && service != only))
                {
                    return;
                }
                s_services.Remove(type);
            }
            service.StopForeground(true);
            service.OnDestroy();
        }

        private static void Record<T>(List<T> list, T item)
        {
            lock (s_lock)
            {
                list.Add(item);
            }
        }

        private static T[] Snapshot<T>(List<T> list)
        {
            lock (s_lock)
            {
                return list.ToArray();
            }
        }

        /// <summary>
        /// A fixed portrait screen of 360 by 640 dp in the default locale, whatever the host's
        /// display, where Android reads these values from the device.
        /// </summary>
        private static Configuration DefaultConfiguration()
        {
            return new Configuration
            {
                Locale = Java.Util.Locale.Default,
                Orientation = Orientation.Portrait,
                ScreenWidthDp = 360,
                ScreenHeightDp = 640
            };
        }

        private static void Preload()
        {
            if (s_preloaded)
            {
                return;
            }
            s_preloaded = true;
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    if (loaded.Add(name.Name))
                    {
                        Assembly.Load(name);
                    }
                }
                catch (Exception)
                {
                    // Native libraries are no assemblies.
                }
            }
        }

        // The classes of the app's assemblies (the framework's are left out).
        private static Type[] AppTypes()
        {
            var assemblies = Assemblies;
            lock (s_lock)
            {
                if (s_appTypes == null || s_appTypesAssemblyCount != assemblies.Length)
                {
                    s_appTypesAssemblyCount = assemblies.Length;
                    s_appTypes = assemblies.Where(a => !IsFramework(a.GetName().Name)).SelectMany(LoadableTypes)
                        .Where(t => t.IsClass && !t.IsAbstract).ToArray();
                }
                return s_appTypes;
            }
        }

        private static bool IsFramework(string name)
        {
            return name == "mscorlib" || name == "netstandard" || name == "System" || name.StartsWith("System.")
                || name.StartsWith("Microsoft.") || name.StartsWith("Xamarin.") || name.StartsWith("xunit");
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static void ReadManifest()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (File.Exists(path))
            {
                var root = XDocument.Load(path).Root;
                s_packageName ??= (string)root.Attribute("package");
                s_versionName ??= (string)root.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android"));
            }
            var appAssembly = Application.GetType().Assembly;
            s_packageName ??= appAssembly.GetName().Name.ToLowerInvariant();
            s_versionName ??= appAssembly.GetName().Version?.ToString(3) ?? string.Empty;
        }
    }
}
