// Replacement for the Android host (no Android SDK here): Android.Runtime.ResourceIdManager; no library resources are merged here, so ids keep their values.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
