// Replacement for the Android host (no Android SDK here): android.util.AndroidRuntimeException.
using System;

namespace Android.Util
{
    public class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }
}
