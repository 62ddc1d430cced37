// Replacement for the Android host (no Android SDK here): android.os.Bundle (saved state is never restored here).
namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }
}
