// Replacement for the Android host (no Android SDK here): android.os.PowerManager; the phone is not in power-save mode.
namespace Android.OS
{
    public class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public bool IsPowerSaveMode => false;
    }
}
