// Replacement for the Android host (no Android SDK here): android.view.Window; it keeps its flags and status bar colour.
namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        private WindowManagerLayoutParams _attributes = new WindowManagerLayoutParams();

        internal Window()
        {
        }

        // Android hands out a copy; a change counts once it is assigned back.
        public WindowManagerLayoutParams Attributes
        {
            get => new WindowManagerLayoutParams { Flags = _attributes.Flags };
            set => _attributes = new WindowManagerLayoutParams { Flags = value.Flags };
        }

        public Android.Graphics.Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Android.Graphics.Color color)
        {
            StatusBarColor = color;
        }
    }
}
