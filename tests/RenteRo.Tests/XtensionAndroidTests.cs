/*
 * Checks that Xtension.Android.Core.Init registers the app's string resources and the starting
 * screen with the shared platform services. NotifyConfigurationChanged must then pass a new locale
 * and screen size on to them. The test runs in the "PlatformInstance" collection because those
 * services are shared statics, and it puts the culture back at the end.
 */
using System.Globalization;
using Android.App;
using Android.Content.Res;
using RenteRo.Resx;
using Xamarin.Forms;
using Xtension.Core;
using Xunit;

namespace RenteRo.Tests
{
    [Collection("PlatformInstance")]
    public class XtensionAndroidTests
    {
        [Fact]
        public void InitRegistersTheStringsAndConfigurationChangesSetCultureAndScreen()
        {
            var cultures = PlatformInstance.CultureService;
            var screen = PlatformInstance.DeviceOrientationService;
            var original = cultures.CurrentCulture;
            // ActivityThread is reset before Init, so the screen values asserted below come from a
            // fresh host.
            ActivityThread.Reset();
            Xtension.Android.Core.Init(new Activity(), typeof(AppResources).Assembly, "RenteRo.Resx.AppResources", "");
            Assert.Equal("HW Viewer", cultures.GetString(nameof(AppResources._BrandAppName)));
            Assert.Equal(new Size(360, 640), screen.SceenSize);
            Assert.Equal(TargetIdiom.Phone, screen.Idiom);

            CultureInfo changed = null;
            cultures.CurrentCultureChanged += (s, e) => changed = e.NewCulture;
            // 1280 by 800 dp is wider than tall, which reads as landscape, and the size reads as a
            // tablet.
            Xtension.Android.Core.NotifyConfigurationChanged(new Configuration
            {
                Locale = new Java.Util.Locale("de", "DE"),
                ScreenWidthDp = 1280,
                ScreenHeightDp = 800
            });
            Assert.Equal("de-DE", changed?.Name);
            Assert.True(screen.IsLandscape);
            Assert.Equal(TargetIdiom.Tablet, screen.Idiom);
            // The culture is put back so later tests in the collection start from the same
            // culture.
            cultures.SetCulture(original);
        }
    }
}
