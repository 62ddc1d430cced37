/*
 * Runs a real storage relocation from an "old" to a "new" folder and checks the files, the
 * database records and the settings. An attachment record and its file are made in the source
 * media layout, next to a log.txt that is not an attachment. NotificationRecorder catches the
 * notification calls. After RunRelocateStorage, Finished must have fired once and the attachment
 * must be stored at its new path. Its device folder must be gone from the source, while the log
 * stays.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using Xunit;

namespace RenteRo.Tests
{
    [Collection("DependencyService")]
    public class StorageRelocationServiceTests : FreshFolderTest
    {
        [Fact]
        public async Task RelocationMovesTheMediaAndPointsTheRecordsAtIt()
        {
            var notifications = NotificationRecorder.Register();
            var db = LocalDatabaseAccess.Instance;
            string src = Path.Combine(_folder, "old"), dst = Path.Combine(_folder, "new");
            LocalDatabaseAccess.GlobalSettings.MediaStoragePath = src;
            var attachment = new AttachmentObject { Id = 5, ActivityId = 7, DeviceId = 1, FileName = "a.png" };
            db.SaveActivities(new[] { new ActivityObject { Id = 7, DeviceId = 1 } });
            db.SaveAttachments(new[] { attachment });
            // The path is built from the current media folder, src here. The expected
            // dst\1\5_a.png shows the layout: a folder per device id, then the attachment id and
            // file name.
            string file = db.GetAttachmentFilePath(attachment);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "png");
            // log.txt belongs to no record, so it must stay in src after the move.
            File.WriteAllText(Path.Combine(src, "log.txt"), "log");
            db.SetAttachmentLocalFile(attachment, file);
            int finished = 0;
            // Finished is counted to prove it fires exactly once per relocation run.
            StorageRelocationService.Instance.Finished += (s, e) => finished++;

            await StorageRelocationService.Instance.RunRelocateStorage(src, dst);

            Assert.Equal(1, finished);
            // The attachment is read back through the database, so the asserted path is the stored
            // one, not the in-memory object's.
            string moved = db.GetActivities(1, ActivityType.All, null, null, null, false, null, false, 0, 1).Single().Attachments.Single().LocalPath;
            Assert.Equal(Path.Combine(dst, "1", "5_a.png"), moved);
            Assert.Equal("png", File.ReadAllText(moved));
            Assert.False(Directory.Exists(Path.Combine(src, "1")));
            Assert.True(File.Exists(Path.Combine(src, "log.txt")));
            Assert.Equal(dst, LocalDatabaseAccess.GlobalSettings.MediaStoragePath);
            Assert.Contains(nameof(ISysNotificationManager.MakeCopyProgressNotification), notifications.Calls);
        }
    }
}
