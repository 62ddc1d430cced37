using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Helpers;
using RenteRo.Resx;
using Serilog;
using Xamarin.Forms;

namespace DataLayer.Services
{
    /// <summary>
    /// Moves the downloaded media files to another media folder.
    /// </summary>
    public class StorageRelocationService
    {
        private static readonly Lazy<StorageRelocationService> _instance = new Lazy<StorageRelocationService>(() => new StorageRelocationService());

        public static StorageRelocationService Instance => _instance.Value;

        /// <summary>
        /// Raised when a relocation ends, however it ends.
        /// </summary>
        public event EventHandler Finished;

        private static ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

        /// <summary>
        /// Moves the media files from srcPath to dstPath on a worker thread, keeping each device
        /// folder, and points the attachments at their new places file by file, so a move that
        /// breaks off leaves every record right. When all are moved, dstPath becomes the media
        /// folder.
        /// </summary>
        public Task RunRelocateStorage(string srcPath, string dstPath)
        {
            return Task.Run(() =>
            {
                try
                {
                    Relocate(srcPath, dstPath);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Media relocation {0} -> {1} failed", srcPath, dstPath);
                }
                finally
                {
                    Finished?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        private static void Relocate(string srcPath, string dstPath)
        {
            var db = LocalDatabaseAccess.Instance;
            var notifications = DependencyService.Get<ISysNotificationManager>();
            string source = Path.GetFullPath(srcPath).TrimEnd(Path.DirectorySeparatorChar);
            // Moving a folder onto itself has nothing to move.
            var files = source == Path.GetFullPath(dstPath).TrimEnd(Path.DirectorySeparatorChar) ? new List<string>() : LocalDatabaseAccess.GetMediaFiles(srcPath);
            Logger.Information("Media relocation {0} -> {1}: {2} files", srcPath, dstPath, files.Count);

            for (int i = 0; i < files.Count; i++)
            {
                notifications.MakeCopyProgressNotification(string.Format(AppResources._StringCopyingProcessStart, 100 * i / files.Count,
                    " " + string.Format(AppResources._StringCopyingProcess_p2, i + 1, files.Count)), i, files.Count);

                string target = Path.Combine(dstPath, Path.GetFullPath(files[i]).Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(files[i], target);
                db.ChangeAttachmentLocalPath(files[i], target);
            }

            // The emptied device folders go; anything else in the old folder stays.
            foreach (string folder in files.Select(Path.GetDirectoryName).Distinct().Where(f => !Directory.EnumerateFileSystemEntries(f).Any()))
                Directory.Delete(folder);

            LocalDatabaseAccess.GlobalSettings.MediaStoragePath = dstPath;
            db.SaveGlobalSettings();
            Logger.Information("Media relocation finished");
        }
    }
}
