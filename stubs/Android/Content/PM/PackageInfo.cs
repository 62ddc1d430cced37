// Replacement for the Android host (no Android SDK here): android.content.pm.PackageInfo.
namespace Android.Content.PM
{
    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo(string packageName, string versionName)
        {
            PackageName = packageName;
            VersionName = versionName;
        }

        public string PackageName { get; }

        public string VersionName { get; }
    }
}
