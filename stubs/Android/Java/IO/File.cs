// Replacement for the Android host (no Android SDK here): java.io.File over System.IO; paths are plain file-system paths.
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        private readonly string _path;

        public File(string pathname)
        {
            _path = pathname;
        }

        public string AbsolutePath => System.IO.Path.GetFullPath(_path);

        public bool IsDirectory => Directory.Exists(_path);

        public bool Exists()
        {
            return System.IO.File.Exists(_path) || Directory.Exists(_path);
        }

        // As in Java, true only when this call created the folder.
        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }
            try
            {
                Directory.CreateDirectory(_path);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        // A folder is deleted only when it is empty, as in Java.
        public bool Delete()
        {
            try
            {
                if (Directory.Exists(_path))
                {
                    if (Directory.EnumerateFileSystemEntries(_path).Any())
                    {
                        return false;
                    }
                    Directory.Delete(_path);
                    return true;
                }
                if (System.IO.File.Exists(_path))
                {
                    System.IO.File.Delete(_path);
                    return true;
                }
            }
            catch (System.Exception)
            {
            }
            return false;
        }

        // Names of the entries, or null when this is not a folder.
        public Task<string[]> ListAsync()
        {
            string[] names = IsDirectory
                ? Directory.EnumerateFileSystemEntries(_path).Select(System.IO.Path.GetFileName).ToArray()
                : null;
            return Task.FromResult(names);
        }

        public Task<File[]> ListFilesAsync()
        {
            File[] files = IsDirectory
                ? Directory.EnumerateFileSystemEntries(_path).Select(p => new File(p)).ToArray()
                : null;
            return Task.FromResult(files);
        }
    }
}
