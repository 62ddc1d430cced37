// Replacement for the Android host (no Android SDK here): the network types of
// android.net.ConnectivityManager, with Android's values.
namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }
}
