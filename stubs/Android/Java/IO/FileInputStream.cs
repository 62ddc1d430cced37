// Replacement for the Android host (no Android SDK here): java.io.FileInputStream over a FileStream.
using System.IO;

namespace Java.IO
{
    public class FileInputStream : Java.Lang.Object
    {
        private readonly FileStream _stream;

        public FileInputStream(string name)
        {
            _stream = System.IO.File.OpenRead(name);
        }

        // Java answers -1 at the end of the file.
        public int Read(byte[] buffer)
        {
            int read = _stream.Read(buffer, 0, buffer.Length);
            return read == 0 ? -1 : read;
        }

        public void Close()
        {
            _stream.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            _stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
