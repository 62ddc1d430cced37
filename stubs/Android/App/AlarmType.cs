// Replacement for the Android host (no Android SDK here): android.app.AlarmManager alarm types.
namespace Android.App
{
    public enum AlarmType
    {
        ElapsedRealtimeWakeup = 2,
    }
}
