// Replacement for the Android host (no Android SDK here): android.app.NotificationManager importance levels.
namespace Android.App
{
    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
    }
}
