// Replacement for the Android host (no Android SDK here): android.content.res.Configuration: locale, orientation and screen size in dp.
namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
        }

        public Java.Util.Locale Locale { get; set; }

        public Orientation Orientation { get; set; }

        public int ScreenWidthDp { get; set; }

        public int ScreenHeightDp { get; set; }
    }
}
