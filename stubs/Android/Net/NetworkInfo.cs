// Replacement for the Android host (no Android SDK here): android.net.NetworkInfo, the type of a
// network.
namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type)
        {
            Type = type;
        }

        public ConnectivityType Type { get; }
    }
}
