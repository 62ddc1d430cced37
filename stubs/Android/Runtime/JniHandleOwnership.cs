// Replacement for the Android host (no Android SDK here): Android.Runtime.JniHandleOwnership.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
    }
}
