using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Activity = global::Android.App.Activity;
using Configuration = global::Android.Content.Res.Configuration;

namespace Xtension.Android
{
    /// <summary>
    /// The Android side of Xtension: registers the app's strings and keeps the platform instance's
    /// culture and screen in step with the device's configuration.
    /// </summary>
    public static class Core
    {
        // Android counts a screen whose shorter side has 600 dp or more as a tablet.
        private const int TabletMinWidthDp = 600;

        /// <summary>
        /// Registers the ResourceManager of resourceBaseName in resourceAssembly, and sets the
        /// culture and the screen from the activity's configuration (the app passes an empty
        /// culture name: the configuration's locale decides).
        /// </summary>
        public static void Init(Activity activity, Assembly resourceAssembly, string resourceBaseName, string cultureName)
        {
            Xtension.Core.PlatformInstance.CultureService.ResourceManager = new ResourceManager(resourceBaseName, resourceAssembly);
            NotifyConfigurationChanged(activity.Resources.Configuration);
        }

        /// <summary>
        /// Takes the configuration's locale as the culture and its size as the screen; each
        /// service tells its listeners only when its value changed.
        /// </summary>
        public static void NotifyConfigurationChanged(Configuration configuration)
        {
            var culture = ToCulture(configuration.Locale);
            if (culture != null)
            {
                Xtension.Core.PlatformInstance.CultureService.SetCulture(culture);
            }
            var idiom = Math.Min(configuration.ScreenWidthDp, configuration.ScreenHeightDp) >= TabletMinWidthDp
                ? TargetIdiom.Tablet
                : TargetIdiom.Phone;
            Xtension.Core.PlatformInstance.DeviceOrientationService.SetScreen(
                new Size(configuration.ScreenWidthDp, configuration.ScreenHeightDp), idiom);
        }

        // A locale the runtime does not know leaves the culture as it is.
        private static CultureInfo ToCulture(global::Java.Util.Locale locale)
        {
            if (locale == null || string.IsNullOrEmpty(locale.Language))
            {
                return null;
            }
            try
            {
                return new CultureInfo(locale.Country.Length == 0 ? locale.Language : locale.Language + "-" + locale.Country);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
