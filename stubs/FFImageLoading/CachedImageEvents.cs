// Small replacement for the FFImageLoading library (not served by the registry).
using System;

namespace FFImageLoading.Forms
{
    public static class CachedImageEvents
    {
        public class FinishEventArgs : EventArgs
        {
        }
    }
}
