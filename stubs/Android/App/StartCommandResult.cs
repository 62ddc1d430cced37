// Replacement for the Android host (no Android SDK here): android.app.Service start results.
namespace Android.App
{
    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2,
    }
}
