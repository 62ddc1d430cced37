// Replacement for the Android host (no Android SDK here): android.webkit.WebSettings.
namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        internal WebSettings()
        {
        }

        public bool JavaScriptEnabled { get; set; }
    }
}
