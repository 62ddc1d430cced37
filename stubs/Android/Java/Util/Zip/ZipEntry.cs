// Replacement for the Android host (no Android SDK here): java.util.zip.ZipEntry.
namespace Java.Util.Zip
{
    public class ZipEntry : Java.Lang.Object
    {
        public ZipEntry(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
