// Replacement for the Android host (no Android SDK here): android.content.ClipboardManager; the clip stays for the process.
namespace Android.Content
{
    public class ClipboardManager : Java.Lang.Object
    {
        internal ClipboardManager()
        {
        }

        public ClipData PrimaryClip { get; set; }
    }
}
