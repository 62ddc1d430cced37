// Replacement for the Android host (no Android SDK here): android.os.Environment; the device's storage lies in folders of the data folder.
using System.IO;
using Android.App;

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDocuments = "Documents";
        public const string MediaMounted = "mounted";
        public const string MediaUnknown = "unknown";

        public static Java.IO.File ExternalStorageDirectory => Folder("sdcard");

        public static Java.IO.File DataDirectory => Folder("data");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(Path.Combine(ExternalStorageDirectory.AbsolutePath, type));
        }

        public static string GetExternalStorageState(Java.IO.File path)
        {
            // Any existing path counts as mounted here, whereas Android answers by the storage
            // volume that holds the path.
            return path.Exists() ? MediaMounted : MediaUnknown;
        }

        private static Java.IO.File Folder(string name)
        {
            string path = Path.Combine(ActivityThread.DataFolder, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
