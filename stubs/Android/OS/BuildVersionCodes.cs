// Replacement for the Android host (no Android SDK here): android.os.Build.VERSION_CODES.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29
    }
}
