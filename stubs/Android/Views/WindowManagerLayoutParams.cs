// Replacement for the Android host (no Android SDK here): android.view.WindowManager.LayoutParams.
namespace Android.Views
{
    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; set; }
    }
}
