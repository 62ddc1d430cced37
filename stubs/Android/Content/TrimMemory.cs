// Replacement for the Android host (no Android SDK here): android.content.ComponentCallbacks2 trim levels.
namespace Android.Content
{
    public enum TrimMemory
    {
    }
}
