// Replacement for the Android host (no Android SDK here): android.widget.Toast; a shown toast is written to the log.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Log.Info("Toast", _text);
        }
    }
}
