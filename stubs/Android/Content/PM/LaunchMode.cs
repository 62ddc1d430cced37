// Replacement for the Android host (no Android SDK here): android:launchMode values.
namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTask = 2,
        SingleInstance = 3
    }
}
