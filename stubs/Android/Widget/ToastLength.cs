// Replacement for the Android host (no Android SDK here): android.widget.Toast durations.
namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
    }
}
