// Replacement for the Android host (no Android SDK here): android.content.Context. Every context of the process shares the
// system state that ActivityThread keeps.
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string NotificationService = "notification";
        public const string PowerService = "power";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual string PackageName => ActivityThread.PackageName;

        public virtual PackageManager PackageManager => ActivityThread.PackageManager;

        public virtual ContentResolver ContentResolver => ActivityThread.ContentResolver;

        public virtual Resources Resources => ActivityThread.Resources;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return ActivityThread.GetSystemService(name);
        }

        public virtual ComponentName StartService(Intent service)
        {
            return ActivityThread.StartService(service);
        }

        public virtual ComponentName StartForegroundService(Intent service)
        {
            // This is handled exactly as StartService here, while on Android the started service
            // must also call StartForeground within a few seconds.
            return ActivityThread.StartService(service);
        }

        public virtual bool StopService(Intent name)
        {
            return ActivityThread.StopService(name);
        }

        // Outside an activity a new task is needed, as Android 9 and later insist.
        public virtual void StartActivity(Intent intent)
        {
            if ((intent.Flags & ActivityFlags.NewTask) == 0)
            {
                throw new AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            }
            ActivityThread.StartActivity(intent, null, -1);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            ActivityThread.SendBroadcast(intent);
        }

        // The app's private files: the data folder.
        public virtual Java.IO.File FilesDir => new Java.IO.File(ActivityThread.DataFolder);

        public virtual Java.IO.File[] GetExternalFilesDirs(string type)
        {
            return ActivityThread.GetExternalFilesDirs(type);
        }
    }
}
