// Replacement for the Android host (no Android SDK here): android.webkit.ValueCallback.
namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }
}
