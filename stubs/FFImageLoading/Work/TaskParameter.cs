// Small replacement for the FFImageLoading library (not served by the registry).
using System;

namespace FFImageLoading.Work
{
    /// <summary>
    /// One load of a picture, set up by chained calls and started by Preload.
    /// </summary>
    public class TaskParameter
    {
        private readonly ImageService _service;
        private Action<ImageInformation, LoadingResult> _success;

        internal TaskParameter(ImageService service, string path)
        {
            _service = service;
            Path = path;
        }

        public string Path { get; }

        public TaskParameter Success(Action<ImageInformation, LoadingResult> action)
        {
            _success = action;
            return this;
        }

        /// <summary>
        /// Reads the picture without showing it and calls the success action with its size; a
        /// file that is missing or not a PNG or JPEG calls nothing. It completes before returning.
        /// </summary>
        public void Preload()
        {
            var info = _service.Load(Path, out var result);
            if (info != null)
            {
                _success?.Invoke(info, result);
            }
        }
    }
}
