// Replacement for the Android host (no Android SDK here): android.os.SystemClock.
namespace Android.OS
{
    public static class SystemClock
    {
        // Milliseconds since boot: the host machine's uptime.
        public static long ElapsedRealtime()
        {
            return System.Environment.TickCount64;
        }
    }
}
