using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Helpers;
using DataLayer.Models;
using SQLite;
using Xamarin.Forms;

namespace DataLayer.Services
{
    /// <summary>
    /// The local SQLite database: the account's synced records and the app's settings. One
    /// instance serves the app, and every call on it is serialized on one lock. Times are stored
    /// in UTC; the range arguments may be local and are converted.
    /// </summary>
    public class LocalDatabaseAccess
    {
        public const string DatabaseFileName = "hwviewer.db3";

        private static readonly object _instanceLock = new object();
        private static LocalDatabaseAccess _instance;

        // Indexes of the lists' queries: activities of a device by type and time, attachments of
        // an activity, calendar events and locations of a device by time.
        private static readonly DBIndex[] _indexes =
        {
            NewIndex("IX_Activity_Device", "ActivityObject", "DeviceId", "Type", "TimeStamp"),
            NewIndex("IX_Attachment_Activity", "AttachmentObject", "ActivityId"),
            NewIndex("IX_Calendar_Device", "CalendarObject", "DeviceId", "StartDate"),
            NewIndex("IX_Location_Device", "LocationObject", "DeviceId", "TimeStamp")
        };

        // Columns that the activity text search looks in.
        private static readonly string[] _textColumns = { "Title", "Text", "URL", "ContactName", "PhoneNumber", "AppName" };

        private readonly object _lock = new object();
        private readonly SQLiteConnection _db;
        private readonly GlobalSettingsObject _settings;

        private LocalDatabaseAccess()
        {
            string path = DependencyService.Get<IFileHelper>().GetLocalFilePath(DatabaseFileName);
            _db = new SQLiteConnection(path);
            _db.CreateTable<GlobalSettingsObject>();
            _db.CreateTable<DeviceObject>();
            _db.CreateTable<ActivityObject>();
            // Adds the address-book columns to the activity table, which holds the contacts too.
            _db.CreateTable<ContactObject>();
            _db.CreateTable<CalendarObject>();
            _db.CreateTable<AttachmentObject>();
            _db.CreateTable<NotificationObject>();
            _db.CreateTable<LicenseObject>();
            _db.CreateTable<LocationObject>();
            foreach (var index in _indexes)
            {
                if (_db.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'index' AND name = ?", index.Name) == 0)
                    _db.Execute(index.GetCreateSQL());
            }
            _settings = _db.Find<GlobalSettingsObject>(1) ?? new GlobalSettingsObject();
            // The saved logging level holds from the moment the settings are read, in any start.
            DependencyService.Get<ILogProvider>().SetLoggingLevel((Serilog.Events.LogEventLevel)_settings.LoggingLevel);
            DependencyService.Get<ILogProvider>().GetLogger().Debug("Opening database {0}", path);
        }

        public static LocalDatabaseAccess Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    return _instance ?? (_instance = new LocalDatabaseAccess());
                }
            }
        }

        /// <summary>
        /// The app's settings, read from the database when the instance opens it.
        /// </summary>
        public static GlobalSettingsObject GlobalSettings => Instance._settings;

        /// <summary>
        /// Closes the database; the next use of Instance opens it again and rereads the settings.
        /// </summary>
        internal static void CloseInstance()
        {
            lock (_instanceLock)
            {
                _instance?._db.Close();
                _instance = null;
            }
        }

        public void SaveGlobalSettings()
        {
            lock (_lock)
            {
                _db.InsertOrReplace(_settings);
            }
        }

        /// <summary>
        /// False when the configured media folder is not there and cannot be made (e.g. the SD
        /// card is out). No configured folder is not a missing one.
        /// </summary>
        public bool CheckMediaPath()
        {
            string path = _settings.MediaStoragePath;
            return string.IsNullOrEmpty(path) || DependencyService.Get<IFileHelper>().CreateDirectory(path);
        }

        /// <summary>
        /// True when the server reported an activated viewer licence that has not expired and is
        /// still valid now.
        /// </summary>
        public bool HasViewerLicense
        {
            get
            {
                DateTime now = DateTime.UtcNow;
                lock (_lock)
                {
                    return _db.Table<LicenseObject>()
                        .Where(l => l.IsViewerLicense && l.IsActivated && !l.IsExpired && l.ValidThrough > now)
                        .Count() > 0;
                }
            }
        }

        /// <summary>
        /// Removes every record of the account; the app's settings stay.
        /// </summary>
        public Task ClearAllUserData()
        {
            return Task.Run(() =>
            {
                lock (_lock)
                {
                    _db.RunInTransaction(() =>
                    {
                        _db.DeleteAll<DeviceObject>();
                        _db.DeleteAll<ActivityObject>();
                        _db.DeleteAll<CalendarObject>();
                        _db.DeleteAll<AttachmentObject>();
                        _db.DeleteAll<NotificationObject>();
                        _db.DeleteAll<LicenseObject>();
                        _db.DeleteAll<LocationObject>();
                    });
                }
            });
        }

        /// <summary>
        /// Deletes the downloaded media files: the device folders (named by device id) in the
        /// media folder. Other files there, such as logs, stay.
        /// </summary>
        public async Task ClearMediaStorageAsync()
        {
            string path = _settings.MediaStoragePath;
            var files = DependencyService.Get<IFileHelper>();
            if (string.IsNullOrEmpty(path))
                return;
            var names = await files.ListFilesAsync(path) ?? new string[0];
            foreach (var name in names.Select(Path.GetFileName).Where(n => n.Length > 0 && n.All(char.IsDigit)))
            {
                await files.RemoveDirAsync(Path.Combine(path, name));
            }
        }

        /// <summary>
        /// The downloaded media files under mediaPath: the files in its device folders.
        /// </summary>
        internal static List<string> GetMediaFiles(string mediaPath)
        {
            if (string.IsNullOrEmpty(mediaPath) || !Directory.Exists(mediaPath))
                return new List<string>();
            return Directory.EnumerateDirectories(mediaPath)
                .Where(d => Path.GetFileName(d).All(char.IsDigit))
                .SelectMany(d => Directory.EnumerateFiles(d, "*", SearchOption.AllDirectories))
                .ToList();
        }

        /// <summary>
        /// Marks every attachment as not loaded, so it is loaded again into the media folder.
        /// </summary>
        public Task ResetLoadedAttachmentsAsync()
        {
            return Task.Run(() =>
            {
                lock (_lock)
                {
                    _db.Execute("UPDATE AttachmentObject SET LocalPath = ?, IsUnloaded = ?", null, false);
                }
            });
        }

        public List<DeviceObject> GetDevices(bool hideArchive, bool hideInactive)
        {
            lock (_lock)
            {
                var query = _db.Table<DeviceObject>();
                if (hideArchive)
                    query = query.Where(d => !d.IsDeleted);
                if (hideInactive)
                    query = query.Where(d => d.IsActive);
                return query.OrderBy(d => d.Name).ToList();
            }
        }

        public void SaveDevices(IEnumerable<DeviceObject> devices)
        {
            SaveAll(devices);
        }

        /// <summary>
        /// One page of a device's activities. type All takes every type; text is looked for in
        /// the text columns; lower and upper bound the time (both included); extraParams maps an
        /// ActivityObject property name to the value it must have. Contacts come as
        /// ContactObject, and every record with its attachments.
        /// </summary>
        public List<ActivityObject> GetActivities(long deviceId, ActivityType type, string text, DateTime? lower, DateTime? upper,
            bool favoritesOnly, IDictionary<string, object> extraParams, bool newestFirst, int skip, int take)
        {
            var where = new List<string> { "DeviceId = ?" };
            var args = new List<object> { deviceId };
            if (type != ActivityType.All)
            {
                where.Add("Type = ?");
                args.Add((int)type);
            }
            if (!string.IsNullOrEmpty(text))
            {
                // LIKE wildcards typed by the user are matched as plain characters.
                string pattern = "%" + text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
                where.Add("(" + string.Join(" OR ", _textColumns.Select(c => c + " LIKE ? ESCAPE '\\'")) + ")");
                args.AddRange(_textColumns.Select(c => pattern));
            }
            if (lower.HasValue)
            {
                where.Add("TimeStamp >= ?");
                args.Add(lower.Value.ToUniversalTime());
            }
            if (upper.HasValue)
            {
                where.Add("TimeStamp <= ?");
                args.Add(upper.Value.ToUniversalTime());
            }
            if (favoritesOnly)
            {
                where.Add("IsBookmark = ?");
                args.Add(true);
            }
            lock (_lock)
            {
                var mapping = _db.GetMapping<ContactObject>();
                foreach (var param in extraParams ?? new Dictionary<string, object>())
                {
                    // Only a column of the table may be named; its value is a parameter.
                    var column = mapping.FindColumnWithPropertyName(param.Key)
                        ?? throw new ArgumentException("No activity column " + param.Key, nameof(extraParams));
                    where.Add("[" + column.Name + "] = ?");
                    args.Add(param.Value);
                }
                string order = newestFirst ? "DESC" : "ASC";
                args.Add(take);
                args.Add(skip);
                var items = _db.Query<ActivityObject>("SELECT * FROM ActivityObject WHERE " + string.Join(" AND ", where)
                    + $" ORDER BY TimeStamp {order}, Id {order} LIMIT ? OFFSET ?", args.ToArray());

                // Address-book rows are read again as ContactObject, the type the contact view binds.
                var contactIds = items.Where(a => a.Type == (int)ActivityType.Contact).Select(a => (object)a.Id).ToArray();
                if (contactIds.Length > 0)
                {
                    var contacts = _db.Query<ContactObject>("SELECT * FROM ActivityObject WHERE Id IN (" + Placeholders(contactIds.Length) + ")", contactIds)
                        .ToDictionary(c => c.Id);
                    items = items.Select(a => contacts.TryGetValue(a.Id, out var c) ? c : a).ToList();
                }
                if (items.Count > 0)
                {
                    var ids = items.Select(a => (object)a.Id).ToArray();
                    var attachments = _db.Query<AttachmentObject>("SELECT * FROM AttachmentObject WHERE ActivityId IN (" + Placeholders(ids.Length) + ") ORDER BY Id", ids)
                        .ToLookup(a => a.ActivityId);
                    foreach (var item in items)
                        item.Attachments = attachments[item.Id].ToList();
                }
                return items;
            }
        }

        /// <summary>
        /// Count of a device's activities of one type (All: every type), or of the new ones only.
        /// </summary>
        public int CountActivities(long deviceId, ActivityType type, bool onlyNew)
        {
            lock (_lock)
            {
                var query = _db.Table<ActivityObject>().Where(a => a.DeviceId == deviceId);
                if (type != ActivityType.All)
                    query = query.Where(a => a.Type == (int)type);
                if (onlyNew)
                    query = query.Where(a => a.IsNew);
                return query.Count();
            }
        }

        /// <summary>
        /// Clears the new mark of a device's activities of one type (All: every type).
        /// </summary>
        public void MarkActivitiesSeen(long deviceId, ActivityType type)
        {
            lock (_lock)
            {
                _db.Execute("UPDATE ActivityObject SET IsNew = ? WHERE DeviceId = ? AND (? = 0 OR Type = ?)", false, deviceId, (int)type, (int)type);
            }
        }

        public void SetBookmark(IEnumerable<ActivityObject> activities, bool isBookmark)
        {
            lock (_lock)
            {
                _db.RunInTransaction(() =>
                {
                    foreach (var activity in activities)
                    {
                        _db.Execute("UPDATE ActivityObject SET IsBookmark = ? WHERE Id = ?", isBookmark, activity.Id);
                        activity.IsBookmark = isBookmark;
                    }
                });
            }
        }

        /// <summary>
        /// Deletes activities with their attachments and the attachments' files.
        /// </summary>
        public Task RemoveActivitiesAsync(IEnumerable<ActivityObject> activities)
        {
            var files = DependencyService.Get<IFileHelper>();
            var list = activities.ToList();
            return Task.Run(() =>
            {
                lock (_lock)
                {
                    _db.RunInTransaction(() =>
                    {
                        foreach (var activity in list)
                        {
                            foreach (var attachment in _db.Table<AttachmentObject>().Where(a => a.ActivityId == activity.Id).ToList())
                            {
                                if (!string.IsNullOrEmpty(attachment.LocalPath) && files.FileExists(attachment.LocalPath))
                                    files.RemoveFile(attachment.LocalPath);
                                _db.Delete(attachment);
                            }
                            _db.Delete<ActivityObject>(activity.Id);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Stores synced activities (ContactObject for contacts). A record already stored keeps
        /// its bookmark and its new mark; a record not yet stored is new.
        /// </summary>
        public void SaveActivities(IEnumerable<ActivityObject> activities)
        {
            lock (_lock)
            {
                _db.RunInTransaction(() =>
                {
                    foreach (var activity in activities)
                    {
                        var stored = _db.Query<ActivityObject>("SELECT IsBookmark, IsNew FROM ActivityObject WHERE Id = ?", activity.Id).FirstOrDefault();
                        activity.IsBookmark = stored?.IsBookmark ?? false;
                        activity.IsNew = stored?.IsNew ?? true;
                        _db.InsertOrReplace(activity);
                    }
                });
            }
        }

        /// <summary>
        /// Highest server id of a device's records of type T (0 when there is none), from which
        /// a sync goes on. T is a table with Id and DeviceId columns.
        /// </summary>
        public long GetLastId<T>(long deviceId) where T : class
        {
            lock (_lock)
            {
                return _db.ExecuteScalar<long>($"SELECT IFNULL(MAX(Id), 0) FROM [{_db.GetMapping<T>().TableName}] WHERE DeviceId = ?", deviceId);
            }
        }

        /// <summary>
        /// A device's calendar events that overlap [lower, upper), by start time.
        /// </summary>
        public List<CalendarObject> GetCalendarEvents(long deviceId, DateTime lower, DateTime upper)
        {
            DateTime from = lower.ToUniversalTime(), to = upper.ToUniversalTime();
            lock (_lock)
            {
                return _db.Table<CalendarObject>()
                    .Where(c => c.DeviceId == deviceId && c.StartDate < to && c.EndDate > from)
                    .OrderBy(c => c.StartDate)
                    .ToList();
            }
        }

        /// <summary>
        /// The calendar event that the calendar activity record with this id brought, or null.
        /// </summary>
        public CalendarObject GetCalendarEvent(long id)
        {
            lock (_lock)
            {
                return _db.Find<CalendarObject>(id);
            }
        }

        public void SaveCalendarEvents(IEnumerable<CalendarObject> events)
        {
            SaveAll(events);
        }

        /// <summary>
        /// Stores synced attachments; one already stored keeps its local file state.
        /// </summary>
        public void SaveAttachments(IEnumerable<AttachmentObject> attachments)
        {
            lock (_lock)
            {
                _db.RunInTransaction(() =>
                {
                    foreach (var attachment in attachments)
                    {
                        var stored = _db.Find<AttachmentObject>(attachment.Id);
                        attachment.LocalPath = stored?.LocalPath;
                        attachment.IsUnloaded = stored?.IsUnloaded ?? false;
                        _db.InsertOrReplace(attachment);
                    }
                });
            }
        }

        /// <summary>
        /// Attachments whose files are still to be loaded, oldest first; with since, only those
        /// of activities from that time on.
        /// </summary>
        public List<AttachmentObject> GetAttachmentsToLoad(int max, DateTime? since = null)
        {
            lock (_lock)
            {
                if (!since.HasValue)
                {
                    return _db.Table<AttachmentObject>()
                        .Where(a => a.LocalPath == null && !a.IsUnloaded)
                        .OrderBy(a => a.Id)
                        .Take(max)
                        .ToList();
                }
                return _db.Query<AttachmentObject>("SELECT * FROM AttachmentObject WHERE LocalPath IS NULL AND IsUnloaded = ?"
                    + " AND ActivityId IN (SELECT Id FROM ActivityObject WHERE TimeStamp >= ?) ORDER BY Id LIMIT ?",
                    false, since.Value.ToUniversalTime(), max);
            }
        }

        /// <summary>
        /// Where an attachment's file goes: a folder per device in the media folder.
        /// </summary>
        public string GetAttachmentFilePath(AttachmentObject attachment)
        {
            return Path.Combine(_settings.MediaStoragePath, attachment.DeviceId.ToString(), attachment.Id + "_" + Path.GetFileName(attachment.FileName));
        }

        /// <summary>
        /// Records that an attachment's file was loaded to localPath.
        /// </summary>
        public void SetAttachmentLocalFile(AttachmentObject attachment, string localPath)
        {
            lock (_lock)
            {
                _db.Execute("UPDATE AttachmentObject SET LocalPath = ?, IsUnloaded = ? WHERE Id = ?", localPath, false, attachment.Id);
            }
            attachment.LocalPath = localPath;
            attachment.IsUnloaded = false;
        }

        /// <summary>
        /// Points the attachments loaded at oldPath at the file's new place.
        /// </summary>
        public void ChangeAttachmentLocalPath(string oldPath, string newPath)
        {
            lock (_lock)
            {
                _db.Execute("UPDATE AttachmentObject SET LocalPath = ? WHERE LocalPath = ?", newPath, oldPath);
            }
        }

        /// <summary>
        /// Notifications, newest first.
        /// </summary>
        public List<NotificationObject> GetNotifications()
        {
            lock (_lock)
            {
                return _db.Table<NotificationObject>().OrderByDescending(n => n.TimeStamp).ToList();
            }
        }

        public void SaveNotifications(IEnumerable<NotificationObject> notifications)
        {
            SaveAll(notifications);
        }

        public void RemoveNotification(long id)
        {
            lock (_lock)
            {
                _db.Delete<NotificationObject>(id);
            }
        }

        /// <summary>
        /// Deletes the notifications that the user may dismiss.
        /// </summary>
        public void ClearNotifications()
        {
            lock (_lock)
            {
                _db.Execute("DELETE FROM NotificationObject WHERE CanDismiss = ?", true);
            }
        }

        public List<LicenseObject> GetLicenses()
        {
            lock (_lock)
            {
                return _db.Table<LicenseObject>().OrderBy(l => l.Id).ToList();
            }
        }

        /// <summary>
        /// Replaces the stored licences with the server's list, which is complete, so a licence
        /// it no longer reports is dropped. A term's end given with an offset is stored as UTC,
        /// as HasViewerLicense compares it with UTC.
        /// </summary>
        public void SaveLicenses(IEnumerable<LicenseObject> licenses)
        {
            licenses = licenses.ToList();
            foreach (var license in licenses.Where(l => l.ValidThrough.Kind == DateTimeKind.Local))
                license.ValidThrough = license.ValidThrough.ToUniversalTime();
            lock (_lock)
            {
                _db.RunInTransaction(() =>
                {
                    _db.DeleteAll<LicenseObject>();
                    _db.InsertAll(licenses);
                });
            }
        }

        /// <summary>
        /// A device's locations within [lower, upper], oldest first.
        /// </summary>
        public List<LocationObject> GetLocations(long deviceId, DateTime lower, DateTime upper)
        {
            DateTime from = lower.ToUniversalTime(), to = upper.ToUniversalTime();
            lock (_lock)
            {
                return _db.Table<LocationObject>()
                    .Where(l => l.DeviceId == deviceId && l.TimeStamp >= from && l.TimeStamp <= to)
                    .OrderBy(l => l.TimeStamp)
                    .ToList();
            }
        }

        public void SaveLocations(IEnumerable<LocationObject> locations)
        {
            SaveAll(locations);
        }

        private void SaveAll<T>(IEnumerable<T> items)
        {
            lock (_lock)
            {
                _db.RunInTransaction(() =>
                {
                    foreach (var item in items)
                        _db.InsertOrReplace(item);
                });
            }
        }

        private static string Placeholders(int count)
        {
            return string.Join(", ", Enumerable.Repeat("?", count));
        }

        private static DBIndex NewIndex(string name, string table, params string[] columns)
        {
            return new DBIndex
            {
                Name = name,
                Table = table,
                Fields = columns.Select(c => new DBPair { Key = c, Val = "ASC" }).ToArray()
            };
        }
    }
}
