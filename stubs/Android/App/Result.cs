// Replacement for the Android host (no Android SDK here): android.app.Activity result codes.
namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }
}
