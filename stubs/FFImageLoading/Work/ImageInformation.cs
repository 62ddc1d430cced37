// Small replacement for the FFImageLoading library (not served by the registry).
namespace FFImageLoading.Work
{
    public class ImageInformation
    {
        internal ImageInformation(int originalWidth, int originalHeight)
        {
            OriginalWidth = originalWidth;
            OriginalHeight = originalHeight;
        }

        /// <summary>
        /// The picture's width in pixels, as stored in the file.
        /// </summary>
        public int OriginalWidth { get; }

        public int OriginalHeight { get; }
    }
}
