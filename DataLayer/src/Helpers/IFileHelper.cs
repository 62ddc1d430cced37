using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DataLayer.Helpers
{
    /// <summary>
    /// File system access of the platform; all paths are full paths unless a member says
    /// otherwise.
    /// </summary>
    public interface IFileHelper
    {
        /// <summary>
        /// Path of filename in the app's private local folder.
        /// </summary>
        string GetLocalFilePath(string filename);

        /// <summary>
        /// Path of filename in the app's public documents folder.
        /// </summary>
        string GetExternalDocumentPath(string filename);

        string GetExternalStorage();

        List<string> GetExternalStoragePaths();

        string GetLocalStorage();

        long GetStorageSize(string path);

        long GetFreeStorageSize(string path);

        bool FileExists(string filepath);

        bool CreateDirectory(string path);

        bool IsDirectory(string filepath);

        /// <summary>
        /// Names of the entries of a folder; null when the folder is missing.
        /// </summary>
        Task<string[]> ListFilesAsync(string path);

        bool RemoveFile(string filepath);

        Task<bool> RemoveDirAsync(string dirpath);

        StreamReader ReadTextFromFile(string filename);

        Stream ReadFromFile(string filepath);

        long WriteToFile(string filepath, Stream source);
    }
}
