// Replacement for the Android host (no Android SDK here): android.os.Build; the device is a phone on Android 10 (API 29).
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }
}
