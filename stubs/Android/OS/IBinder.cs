// Replacement for the Android host (no Android SDK here): android.os.IBinder.
namespace Android.OS
{
    public interface IBinder
    {
    }
}
