// Replacement for the Android host (no Android SDK here): android.view.MotionEvent actions.
namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
    }
}
