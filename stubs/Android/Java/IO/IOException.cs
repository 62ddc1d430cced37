// Replacement for the Android host (no Android SDK here): java.io.IOException.
namespace Java.IO
{
    public class IOException : System.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }
}
