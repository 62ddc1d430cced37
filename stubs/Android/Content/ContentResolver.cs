// Replacement for the Android host (no Android SDK here): android.content.ContentResolver (settings are read through it).
namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }
    }
}
