// Replacement for the Android host (no Android SDK here): android.os.StatFs, read from the file system that holds the path.
using System;
using System.IO;

namespace Android.OS
{
    public class StatFs : Java.Lang.Object
    {
        private readonly DriveInfo _drive;

        public StatFs(string path)
        {
            if (!Directory.Exists(path) && !File.Exists(path))
            {
                throw new ArgumentException("Invalid path: " + path);
            }
            _drive = new DriveInfo(Path.GetFullPath(path));
        }

        public long TotalBytes => _drive.TotalSize;

        public long FreeBytes => _drive.TotalFreeSpace;
    }
}
