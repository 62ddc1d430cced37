// Replacement for the Android host (no Android SDK here): java.util.zip.ZipOutputStream written with System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace Java.Util.Zip
{
    public class ZipOutputStream : Java.Lang.Object
    {
        private readonly ZipArchive _archive;
        private Stream _entry;

        public ZipOutputStream(Stream stream)
        {
            _archive = new ZipArchive(stream, ZipArchiveMode.Create, false);
        }

        public void PutNextEntry(ZipEntry entry)
        {
            CloseEntry();
            _entry = _archive.CreateEntry(entry.Name).Open();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _entry.Write(buffer, offset, count);
        }

        public void CloseEntry()
        {
            _entry?.Dispose();
            _entry = null;
        }

        // Writes the archive's central directory and closes the underlying stream.
        public void Close()
        {
            CloseEntry();
            _archive.Dispose();
        }
    }
}
