// Small replacement for the FFImageLoading library (not served by the registry).
namespace FFImageLoading.Work
{
    /// <summary>
    /// Where a loaded picture came from.
    /// </summary>
    public enum LoadingResult
    {
        MemoryCache,
        Disk,
    }
}
