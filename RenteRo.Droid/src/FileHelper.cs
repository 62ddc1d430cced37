/*
 * Gives shared code file-system access on Android through the IFileHelper contract, registered
 * with the Xamarin.Forms dependency service so callers reach it through DependencyService.Get.
 * Most methods wrap a Java.IO.File or StatFs built from a path string, and no state is kept
 * between calls. Paths come from three roots: the app's private files folder, a per-package folder
 * under the public Documents directory, and the app-specific external folders. ReadTextFromFile
 * resolves its name under the Documents folder, while ReadFromFile and WriteToFile take full
 * paths.
 */
using Android.Content;
using Android.Webkit;
using DataLayer.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(RenteRo.Droid.FileHelper))]

namespace RenteRo.Droid
{
    class FileHelper: IFileHelper
    {
        public string GetLocalFilePath(string filename)
        {
            return Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, filename);
        }

        /// <summary>
        /// Builds Documents/&lt;package name&gt;, creating it and any missing parents on first use.
        /// The path is returned whatever Mkdirs reports. An empty filename yields the folder
        /// itself, because Path.Combine ignores an empty second part.
        /// </summary>
        public string GetExternalDocumentPath(string filename)
        {
            var path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments).AbsolutePath;
            path = Path.Combine(path, Android.App.Application.Context.PackageName);
            var dir = new Java.IO.File(path);
            if (!dir.Exists())
                dir.Mkdirs();
            return Path.Combine(dir.AbsolutePath, filename);
        }

        public string GetExternalStorage()
        {
            return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
        }

        /// <summary>
        /// GetExternalFilesDirs returns one entry per storage volume, with the primary volume
        /// first. An entry is null when its volume is unavailable, so nulls are skipped and the
        /// list can be shorter than the array, or empty.
        /// </summary>
        public List<string> GetExternalStoragePaths()
        {
            List<string> extPaths = new List<string>();
            var files = Android.App.Application.Context.GetExternalFilesDirs(null);
            foreach (var file in files)
            {
                if(file != null)
                {
                    extPaths.Add(file.AbsolutePath);
                    try
                    {
                        Android.OS.Environment.GetExternalStorageState(file);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return extPaths;
        }

        public string GetLocalStorage()
        {
            return Android.OS.Environment.DataDirectory.AbsolutePath;
        }

        /// <summary>
        /// A path that StatFs cannot read gives 0 rather than an exception.
        /// </summary>
        public long GetStorageSize(string path)
        {
            try
            {
                StatFs stat = new StatFs(path);
                if (stat != null)
                {
                    return stat.TotalBytes;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }
        /// <summary>
        /// There is no try block here, so a path that StatFs cannot read throws to the caller.
        /// </summary>
        public long GetFreeStorageSize(string path)
        {
            StatFs stat = new StatFs(path);
            return stat.FreeBytes;
        }

        public bool FileExists(string filepath)
        {
            Java.IO.File f = new Java.IO.File(filepath);
            return f.Exists();
        }

        /// <summary>
        /// Returns true when the directory already exists and false when a plain file has that
        /// name. Otherwise it returns the Mkdirs result, and Mkdirs also creates missing parents.
        /// </summary>
        public bool CreateDirectory(string path)
        {
            Java.IO.File f = new Java.IO.File(path);
            if (f.Exists())
            {
                if (f.IsDirectory)
                    return true;
                else
                    return false;
            }
            return f.Mkdirs();
        }

        public bool IsDirectory(string filepath)
        {
            Java.IO.File f = new Java.IO.File(filepath);
            if (f.IsDirectory)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns null, not an empty array, for a missing path or a plain file. Names come back
        /// bare, without the directory prefix.
        /// </summary>
        public async Task<string[]> ListFilesAsync(string path)
        {
            Java.IO.File dir = new Java.IO.File(path);
            if (!dir.Exists() || !dir.IsDirectory)
                return null;
            return await dir.ListAsync();
        }

        public bool RemoveFile(string filepath)
        {
            Java.IO.File f = new Java.IO.File(filepath);
            return f.Delete();
        }

        public async Task<bool> RemoveDirAsync(string dirpath)
        {
            Java.IO.File f = new Java.IO.File(dirpath);
            return await RemoveDirectory(f);
        }

        /// <summary>
        /// Deletes depth-first, removing every child file and subfolder before the folder itself,
        /// because Delete fails on a non-empty directory. Results of the inner deletes are ignored,
        /// so only the final Delete decides the result, and any leftover child makes it false.
        /// </summary>
        private async Task<bool> RemoveDirectory(Java.IO.File dir)
        {
            if (!dir.Exists() || !dir.IsDirectory)
                return false;
            Java.IO.File[] files = await dir.ListFilesAsync();
            if(files != null)
            {
                for(int i = 0; i < files.Length; ++i)
                {
                    if(files[i].IsDirectory)
                    {
                        await RemoveDirectory(files[i]);
                    }
                    else
                    {
                        files[i].Delete();
                    }
                    
                }
            }
            return dir.Delete();
        }


        public StreamReader ReadTextFromFile(string filename)
        {
            string filepath = GetExternalDocumentPath(filename);
            return File.OpenText(filepath);
        }
        public Stream ReadFromFile(string filepath)
        {
            return File.OpenRead(filepath);
        }
        /// <summary>
        /// Creates missing parent folders before opening. Create empties an existing file first,
        /// so the file and the returned length are the new content alone.
        /// </summary>
        public long WriteToFile(string filepath, Stream source)
        {
            long sz;
            string dirPath = Path.GetDirectoryName(filepath);
            Java.IO.File dir = new Java.IO.File(dirPath);
            if (!dir.Exists())
                dir.Mkdirs();
            using (FileStream fstream = File.Create(filepath))
            {
                source.CopyTo(fstream);
                sz = fstream.Length;
            }
            return sz;
        }
    }
}
