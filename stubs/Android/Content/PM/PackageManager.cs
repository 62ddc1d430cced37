// Replacement for the Android host (no Android SDK here): android.content.pm.PackageManager; only this app is installed.
using Android.App;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != ActivityThread.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo(packageName, ActivityThread.VersionName);
        }

        public class NameNotFoundException : System.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}
