// Replacement for the Android host (no Android SDK here): android.app.Notification lock-screen visibility.
namespace Android.App
{
    public enum NotificationVisibility
    {
        Secret = -1,
        Public = 1
    }
}
