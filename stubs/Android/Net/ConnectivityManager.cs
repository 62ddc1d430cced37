// Replacement for the Android host (no Android SDK here): android.net.ConnectivityManager. The
// device's active network is a Wi-Fi one unless a test sets another type, or none (null).
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        public static ConnectivityType? ActiveNetworkType { get; set; } = ConnectivityType.Wifi;

        public NetworkInfo ActiveNetworkInfo => ActiveNetworkType is ConnectivityType type ? new NetworkInfo(type) : null;
    }
}
