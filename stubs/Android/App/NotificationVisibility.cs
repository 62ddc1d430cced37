// Replacement for the Android host (no Android SDK here): android.app.Notification lock-screen visibility.
namespace Android.App
{
    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1
    }
}
