/*
 * Exercises LocalDatabaseAccess directly on a fresh database file. It covers settings kept across
 * CloseInstance, the activity query's filters, paging and order, bookmarks that outlast a re-sync,
 * removal of activities with their files, the viewer-licence rule and clearing an account.
 * Activities are built by Act at whole hours after one fixed UTC day, so their order and time
 * bounds can be read from the hour argument. GlobalSettings and Instance reopen from the file
 * after CloseInstance, which is how persistence is checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RenteRo.Tests
{
    /// <summary>
    /// The local database through LocalDatabaseAccess, each test on a fresh database file.
    /// </summary>
    [Collection("DependencyService")]
    public class LocalDatabaseAccessTests : FreshFolderTest
    {
        /// <summary>
        /// A fixed UTC base, so ordering and range bounds depend neither on the clock nor on the
        /// local zone.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 10, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Defaults to device 1, no title and TypeExtension 0; the hour sets the time stamp and,
        /// through it, the position in sorted results.
        /// </summary>
        private static ActivityObject Act(long id, ActivityType type, int hour, string title = null, long device = 1, int ext = 0)
        {
            return new ActivityObject { Id = id, DeviceId = device, Type = (int)type, TimeStamp = Day.AddHours(hour), Title = title, TypeExtension = ext };
        }

        [Fact]
        public void SettingsSurviveANewInstance()
        {
            LocalDatabaseAccess.GlobalSettings.PollingPeriod = 15;
            LocalDatabaseAccess.GlobalSettings.HideArchiveDevices = true;
            LocalDatabaseAccess.GlobalSettings.MediaStoragePath = _folder;
            // Only what was set before SaveGlobalSettings persists: WiFiOnly changes afterwards,
            // and the reopened settings read it back as false.
            LocalDatabaseAccess.Instance.SaveGlobalSettings();
            LocalDatabaseAccess.GlobalSettings.WiFiOnly = true;

            LocalDatabaseAccess.CloseInstance();

            var settings = LocalDatabaseAccess.GlobalSettings;
            Assert.Equal(15, settings.PollingPeriod);
            Assert.True(settings.HideArchiveDevices);
            Assert.Equal(_folder, settings.MediaStoragePath);
            Assert.False(settings.WiFiOnly);
        }

        [Fact]
        public void ActivityQueryFiltersPagesAndOrders()
        {
            var db = LocalDatabaseAccess.Instance;
            // Device 1 holds messages 1, 3 and 2 at hours 1, 2 and 3, call 4 at hour 4 and contact
            // 6 at hour 0; message 5 belongs to device 2 and never appears in these device-1
            // queries.
            db.SaveActivities(new[]
            {
                Act(1, ActivityType.Message, 1, "hello", ext: 1), Act(2, ActivityType.Message, 3, "50% off"),
                Act(3, ActivityType.Message, 2, "500 off"), Act(4, ActivityType.Call, 4, "hello"),
                Act(5, ActivityType.Message, 5, "hello", device: 2),
                new ContactObject { Id = 6, DeviceId = 1, Type = (int)ActivityType.Contact, TimeStamp = Day, Src = "SIM" }
            });
            db.SaveAttachments(new[] { new AttachmentObject { Id = 9, ActivityId = 2, DeviceId = 1, FileName = "a.jpg" } });

            // A local helper over GetActivities for device 1 with favourites-only off, returning
            // ids in result order.
            List<long> Ids(ActivityType type, string text = null, DateTime? lower = null, DateTime? upper = null,
                Dictionary<string, object> extra = null, bool newestFirst = true, int skip = 0, int take = 10) =>
                db.GetActivities(1, type, text, lower, upper, false, extra, newestFirst, skip, take).Select(a => a.Id).ToList();

            // Newest first, the messages run 2 (hour 3), 3 (hour 2), 1 (hour 1): take 2 gives 2
            // and 3, and skip 2 leaves 1.
            Assert.Equal(new long[] { 2, 3 }, Ids(ActivityType.Message, take: 2));
            Assert.Equal(new long[] { 1 }, Ids(ActivityType.Message, skip: 2, take: 2));
            Assert.Equal(new long[] { 1, 3, 2 }, Ids(ActivityType.Message, newestFirst: false));
            // All types in descending time: 4, 2, 3, 1, then the contact at hour 0.
            Assert.Equal(new long[] { 4, 2, 3, 1, 6 }, Ids(ActivityType.All));
            // Text matching ignores case and finds hello in the titles of message 1 and call 4,
            // but not in device 2's message.
            Assert.Equal(new long[] { 4, 1 }, Ids(ActivityType.All, "HELLO"));
            // A typed % is a plain character, not a wildcard.
            Assert.Equal(new long[] { 2 }, Ids(ActivityType.All, "50%"));
            // Both bounds are inclusive: hours 2 and 3 are the edges, and both records come back.
            Assert.Equal(new long[] { 2, 3 }, Ids(ActivityType.All, lower: Day.AddHours(2), upper: Day.AddHours(3)));
            // Extra filters map a column name to a value; TypeExtension 1 matches only message 1.
            Assert.Equal(new long[] { 1 }, Ids(ActivityType.Message, extra: new Dictionary<string, object> { ["TypeExtension"] = 1 }));
            // A key that is not a plain column name throws ArgumentException.
            Assert.Throws<ArgumentException>(() => Ids(ActivityType.All, extra: new Dictionary<string, object> { ["1=1; --"] = 1 }));

            var all = db.GetActivities(1, ActivityType.All, null, null, null, false, null, true, 0, 10);
            // Contact rows come back as ContactObject with their Src, and each activity carries
            // its saved attachments, an empty list when it has none.
            Assert.Equal("SIM", Assert.IsType<ContactObject>(all.Single(a => a.Id == 6)).Src);
            Assert.Equal(9, all.Single(a => a.Id == 2).Attachments.Single().Id);
            Assert.Empty(all.Single(a => a.Id == 3).Attachments);
        }

        [Fact]
        public async Task BookmarksSurviveTheSyncAndRemovalTakesTheFiles()
        {
            var db = LocalDatabaseAccess.Instance;
            db.SaveActivities(new[] { Act(1, ActivityType.Chat, 1), Act(2, ActivityType.Chat, 2) });
            // Sorted oldest first, index 0 is activity 1.
            var first = db.GetActivities(1, ActivityType.Chat, null, null, null, false, null, false, 0, 10)[0];
            db.SetBookmark(new[] { first }, true);
            // The server sends the record again; the user's bookmark stays.
            db.SaveActivities(new[] { Act(1, ActivityType.Chat, 1, "edited") });

            // Favourites-only returns activity 1 with the re-sent title, so the save updated the
            // row without clearing its bookmark.
            var favorites = db.GetActivities(1, ActivityType.Chat, null, null, null, true, null, false, 0, 10);
            Assert.Equal("edited", Assert.Single(favorites).Title);

            var attachment = new AttachmentObject { Id = 7, ActivityId = 1, DeviceId = 1, FileName = "x.jpg" };
            db.SaveAttachments(new[] { attachment });
            LocalDatabaseAccess.GlobalSettings.MediaStoragePath = _folder;
            // The file path is derived from the media storage path, so the path is set before
            // asking for it, and the directory is created because it may not exist yet.
            string file = db.GetAttachmentFilePath(attachment);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "x");
            db.SetAttachmentLocalFile(attachment, file);

            // Removing the bookmarked activity also deletes its attachment file and its attachment
            // record, so nothing is left to load.
            await db.RemoveActivitiesAsync(favorites);

            Assert.Equal(new long[] { 2 }, db.GetActivities(1, ActivityType.All, null, null, null, false, null, false, 0, 10).Select(a => a.Id));
            Assert.False(File.Exists(file));
            Assert.Empty(db.GetAttachmentsToLoad(10));
        }

        [Fact]
        public void ViewerLicenceComesOnlyFromAValidSyncedLicence()
        {
            var db = LocalDatabaseAccess.Instance;
            // A viewer licence needs IsViewerLicense, IsActivated, a ValidThrough in the future
            // and IsExpired unset; each save below breaks one of these conditions.
            var valid = new LicenseObject { Id = 1, IsViewerLicense = true, IsActivated = true, ValidThrough = DateTime.UtcNow.AddDays(30) };
            Assert.False(db.HasViewerLicense);

            db.SaveLicenses(new[] { new LicenseObject { Id = 2, IsViewerLicense = false, IsActivated = true, ValidThrough = valid.ValidThrough } });
            Assert.False(db.HasViewerLicense);
            // Id 1 with a term that ended yesterday does not count.
            db.SaveLicenses(new[] { new LicenseObject { Id = 1, IsViewerLicense = true, IsActivated = true, ValidThrough = DateTime.UtcNow.AddDays(-1) } });
            Assert.False(db.HasViewerLicense);
            // Saving under the same id replaces the ended term with the valid one, so the flag
            // turns true.
            db.SaveLicenses(new[] { valid });
            Assert.True(db.HasViewerLicense);
            // IsExpired set on an otherwise valid licence turns the flag off again.
            valid.IsExpired = true;
            db.SaveLicenses(new[] { valid });
            Assert.False(db.HasViewerLicense);

            // A term's end with an offset, read as the sync reads it, ended an hour ago east of UTC too.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // Sets TZ to a zone ahead of UTC and clears the cached zone data so .NET reads it
            // again; the finally block restores both.
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // Json.NET turns this offset time into local time, eight hours ahead of the UTC
                // clock in Tokyo (−1 + 9 = +8), so the assert holds only if the stored term is
                // compared as an instant.
                string ended = DateTime.UtcNow.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ss") + "+00:00";
                db.SaveLicenses(new[] { JObject.Parse("{Id: 1, IsViewerLicense: true, IsActivated: true, ValidThrough: '" + ended + "'}").ToObject<LicenseObject>() });
                Assert.False(db.HasViewerLicense);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public async Task ClearAllUserDataLeavesNothingOfTheAccount()
        {
            var db = LocalDatabaseAccess.Instance;
            LocalDatabaseAccess.GlobalSettings.PollingPeriod = 60;
            db.SaveGlobalSettings();
            // One record in every table the account fills, so each empty result below shows that
            // table was cleared, while the saved polling period shows settings were left alone.
            db.SaveDevices(new[] { new DeviceObject { Id = 1, Name = "phone", IsActive = true } });
            db.SaveActivities(new[] { Act(1, ActivityType.Call, 1) });
            db.SaveAttachments(new[] { new AttachmentObject { Id = 1, ActivityId = 1, DeviceId = 1 } });
            db.SaveCalendarEvents(new[] { new CalendarObject { Id = 1, DeviceId = 1, StartDate = Day, EndDate = Day.AddHours(1) } });
            db.SaveNotifications(new[] { new NotificationObject { Id = 1, Notification = "n" } });
            db.SaveLicenses(new[] { new LicenseObject { Id = 1, IsViewerLicense = true, IsActivated = true, ValidThrough = DateTime.UtcNow.AddDays(1) } });
            db.SaveLocations(new[] { new LocationObject { Id = 1, DeviceId = 1, TimeStamp = Day } });

            await db.ClearAllUserData();

            Assert.Empty(db.GetDevices(false, false));
            Assert.Empty(db.GetActivities(1, ActivityType.All, null, null, null, false, null, true, 0, 10));
            Assert.Empty(db.GetAttachmentsToLoad(10));
            Assert.Empty(db.GetCalendarEvents(1, DateTime.MinValue, DateTime.MaxValue));
            Assert.Empty(db.GetNotifications());
            Assert.Empty(db.GetLicenses());
            Assert.False(db.HasViewerLicense);
            Assert.Empty(db.GetLocations(1, DateTime.MinValue, DateTime.MaxValue));
            Assert.Equal(60, LocalDatabaseAccess.GlobalSettings.PollingPeriod);
        }
    }
}
