// Replacement for the Android host (no Android SDK here): Forms' Android platform's ContextExtensions.
using Android.App;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public static class ContextExtensions
    {
        public static Activity GetActivity(this Context self)
        {
            return self as Activity;
        }
    }
}
