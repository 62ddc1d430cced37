using Android.Content;
using DataLayer.Helpers;
using Xamarin.Forms;

[assembly: Dependency(typeof(RenteRo.Droid.PackageInfo))]

namespace RenteRo.Droid
{
    public class PackageInfo : IApplicationInfo
    {
        private static Context AppContext => Android.App.Application.Context;

        public string GetAppName()
        {
            return AppContext.PackageName;
        }

        public string GetAppVersion()
        {
            // Flags 0 asks for basic package data; the empty string covers a null result.
            var info = AppContext.PackageManager.GetPackageInfo(AppContext.PackageName, 0);
            if (info != null)
                return info.VersionName;

            return string.Empty;
        }

        /// <summary>
        /// This option for user is "Remove animation" in "Developer Options"
        /// </summary>
        /// <returns>If animations are disabled, false otherwise</returns>
        public bool AreAnimationsDisabled()
        {
            // Power-save mode counts as animations disabled; if reading it throws, the check falls
            // through to the animator setting.
            if (AppContext.GetSystemService(Context.PowerService) is Android.OS.PowerManager power)
            {
                try
                {
                    if (power.IsPowerSaveMode)
                    {
                        return true;
                    }
                }
                catch {}
            }
            // The default of 1 means a missing setting is read as animations enabled; only a scale
            // of exactly 0 counts as disabled.
            var scale = Android.Provider.Settings.Global.GetFloat(AppContext.ContentResolver,
                                                                  Android.Provider.Settings.Global.AnimatorDurationScale,
                                                                  1);
            return scale == 0;
        }
    }
}
