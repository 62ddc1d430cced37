// Small replacement for the FFImageLoading library (not served by the registry).
using System;
using System.Collections.Concurrent;
using System.IO;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        // What was read from each file, kept until InvalidateMemoryCache.
        private readonly ConcurrentDictionary<string, ImageInformation> _memoryCache = new ConcurrentDictionary<string, ImageInformation>();

        public static ImageService Instance { get; } = new ImageService();

        public TaskParameter LoadFile(string path) => new TaskParameter(this, path);

        public void InvalidateMemoryCache() => _memoryCache.Clear();

        /// <summary>
        /// The picture's size from the cache or else from its file; null when it can't be read.
        /// </summary>
        internal ImageInformation Load(string path, out LoadingResult result)
        {
            result = LoadingResult.MemoryCache;
            if (path != null && _memoryCache.TryGetValue(path, out var cached))
            {
                return cached;
            }

            result = LoadingResult.Disk;
            try
            {
                var info = ImageHeader.Read(path);
                if (info != null)
                {
                    _memoryCache[path] = info;
                }
                return info;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return null;
            }
        }
    }
}
