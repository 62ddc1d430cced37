// Replacement for the Android host (no Android SDK here): android.os.Build.VERSION_CODES.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        O = 26,
        Q = 29
    }
}
