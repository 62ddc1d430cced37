// Replacement for the Android host (no Android SDK here): android.view.MotionEvent.
namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; }

        public float RawX { get; }

        public float RawY { get; }
    }
}
