// Replacement for the Android host (no Android SDK here): android.app.ActivityManager.
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager()
        {
        }

        /// <summary>
        /// Lists only this app's services, each with the package name as its process, while Android
        /// reports the process the manifest gives the service.
        /// </summary>
        public IList<RunningServiceInfo> GetRunningServices(int maxNum)
        {
            var list = new List<RunningServiceInfo>();
            foreach (var service in ActivityThread.Services)
            {
                if (list.Count == maxNum)
                {
                    break;
                }
                var component = new ComponentName(ActivityThread.PackageName, ActivityThread.JavaName(service.GetType()));
                list.Add(new RunningServiceInfo(ActivityThread.PackageName, component));
            }
            return list;
        }

        public class RunningServiceInfo : Java.Lang.Object
        {
            internal RunningServiceInfo(string process, ComponentName service)
            {
                Process = process;
                Service = service;
            }

            public string Process { get; }

            public ComponentName Service { get; }
        }
    }
}
