// Replacement for the Android host (no Android SDK here): android.content.ComponentCallbacks2 trim levels.
namespace Android.Content
{
    public enum TrimMemory
    {
        RunningModerate = 5,
        RunningLow = 10,
        RunningCritical = 15,
        UiHidden = 20,
        Background = 40,
        Moderate = 60,
        Complete = 80
    }
}
