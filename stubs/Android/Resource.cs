// Replacement for the Android host (no Android SDK here): the system resources (android.R) that the app names.
namespace Android
{
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcMenuRevert = 17301560;
            public const int IcPopupSync = 17301603;
        }
    }
}
