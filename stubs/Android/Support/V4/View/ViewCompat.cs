// Replacement for the Android host (no Android SDK here): the support library's ViewCompat (nothing of it is called).
namespace Android.Support.V4.View
{
    public static class ViewCompat
    {
    }
}
