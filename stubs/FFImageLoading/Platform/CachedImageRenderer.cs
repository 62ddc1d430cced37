// Small replacement for the FFImageLoading library (not served by the registry).
namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        /// <summary>
        /// The library registers its Android renderer here; this replacement draws through the
        /// Forms Image, so there is nothing to register.
        /// </summary>
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
