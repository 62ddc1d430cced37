using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayerPCL;
using Newtonsoft.Json.Linq;
using Plugin.SecureStorage;
using RenteRo.Resx;
using Serilog;
using Xamarin.Forms;

namespace DataLayer.Services
{
    /// <summary>
    /// The app's exchange with the data server: the sync that fills the local database, the
    /// login state, and the events that tell the UI what a sync met. Events are raised on the
    /// sync's thread.
    /// </summary>
    public class DataRequestService
    {
        private static readonly Lazy<DataRequestService> _instance = new Lazy<DataRequestService>(() => new DataRequestService());

        // The viewer licence's presence at the last report; null until the first one, so the
        // first licence update of a process always reports it.
        private bool? _licensePresence;

        public static DataRequestService Instance => _instance.Value;

        /// <summary>
        /// The server client; tests point it at their own server.
        /// </summary>
        public static WareHouseHttpServiceClient ServerAPI { get; internal set; } = new WareHouseHttpServiceClient();

        /// <summary>
        /// True while a login token is stored; the secure storage may be read from any thread.
        /// </summary>
        public static bool HasAccessToken => CrossSecureStorage.Current.HasKey(WareHouseHttpServiceClient.AccessTokenKey);

        public bool HasConnection => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// The server refused the token: the user must log in again.
        /// </summary>
        public event EventHandler<MessagingCenterAlert> NeedLogin;

        public event EventHandler<MessagingCenterAlert> MediaStorageUnavailable;

        /// <summary>
        /// Whether a valid viewer licence is present, raised when that changes.
        /// </summary>
        public event EventHandler<bool> LicensePresenceChanged;

        /// <summary>
        /// Raised when a sync ends, however it ends.
        /// </summary>
        public event EventHandler Finished;

        private static ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

        private static ISysNotificationManager Notifications => DependencyService.Get<ISysNotificationManager>();

        public DateTime GetLastVersionCheck()
        {
            return LocalDatabaseAccess.GlobalSettings.LastVersionCheck;
        }

        public void UpdateLastVersionCheck()
        {
            LocalDatabaseAccess.GlobalSettings.LastVersionCheck = DateTime.Now;
            LocalDatabaseAccess.Instance.SaveGlobalSettings();
        }

        /// <summary>
        /// One sync on a worker thread: devices and licences, then each device's new activities,
        /// attachment records and locations, then the attachment files. A paused service skips
        /// it, and a missing media folder pauses the service.
        /// </summary>
        public Task SynchronizationTask(CancellationToken ct)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await SynchronizeAsync(ct);
                }
                catch (OperationCanceledException)
                {
                    Logger.Information("Sync cancelled");
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Sync failed");
                }
                finally
                {
                    Finished?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// Refreshes the devices and licences; notify also reports the licence state through the
        /// system notifications.
        /// </summary>
        public async Task ManualBaseInfoUpdateTask(CancellationToken ct, bool notify)
        {
            Succeeded(await UpdateBaseInfoAsync(ct, notify, new List<DeviceObject>()).ConfigureAwait(false));
        }

        /// <summary>
        /// Pauses the sync until the user answers, and tells the user and the UI.
        /// </summary>
        public void OnStorageUnavailable()
        {
            Logger.Warning("Media storage unavailable: the sync is paused");
            LocalDatabaseAccess.GlobalSettings.ServiceIsPaused = true;
            LocalDatabaseAccess.Instance.SaveGlobalSettings();
            NotificationsManager.CreateStorageAvailabilatyNotification(false);
            MediaStorageUnavailable?.Invoke(this, new MessagingCenterAlert
            {
                Title = AppResources._StringStorageUnavailable,
                Message = AppResources._StringStorageUnavailableMessage
            });
        }

        private async Task SynchronizeAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var settings = LocalDatabaseAccess.GlobalSettings;
            var db = LocalDatabaseAccess.Instance;
            if (settings.ServiceIsPaused.GetValueOrDefault())
            {
                Logger.Information("Sync skipped: the service is paused");
                return;
            }
            if (!db.CheckMediaPath())
            {
                OnStorageUnavailable();
                return;
            }
            // The storage is back: the notices that it was gone are taken away.
            if (db.GetNotifications().Any(n => n.Id == NotificationsManager.StorageNotificationId))
                await NotificationsManager.CreateStorageAvailabilatyNotification(true);
            // Wi-Fi only: over another connection nothing is loaded, and the user is told why.
            if (settings.WiFiOnly && !DependencyService.Get<IConnectionInfo>().IsWiFiConnected())
            {
                Logger.Information("Sync skipped: no Wi-Fi connection");
                Notifications.MakeNoWiFiNotification();
                return;
            }

            var devices = new List<DeviceObject>();
            if (!Succeeded(await UpdateBaseInfoAsync(ct, true, devices)))
                return;

            devices = devices.Where(d => !d.IsDeleted).ToList();
            int newCount = 0;
            for (int i = 0; i < devices.Count; i++)
            {
                ct.ThrowIfCancellationRequested();
                Notifications.MakeProgressNotification(string.Format(AppResources._StringLoadingProcessStart, 100 * i / devices.Count,
                    string.Format(AppResources._StringLoadingProcess_p1, i + 1, devices.Count)), i, devices.Count);

                long id = devices[i].Id;
                int added = 0;
                RequestStatus status = await ReceivePagesAsync(ct, ServerAPI.ReceiveActivitiesAsync(ct, id, db.GetLastId<ActivityObject>(id)), records =>
                {
                    // Contacts keep their address-book fields; calendar events also fill the calendar.
                    db.SaveActivities(records.Select(r => (int?)r["Type"] == (int)ActivityType.Contact ? r.ToObject<ContactObject>() : r.ToObject<ActivityObject>()).ToList());
                    db.SaveCalendarEvents(records.Where(r => (int?)r["Type"] == (int)ActivityType.Calendar).Select(r => r.ToObject<CalendarObject>()).ToList());
                    added += records.Count;
                });
                if (status == RequestStatus.Success)
                {
                    status = await ReceivePagesAsync(ct, ServerAPI.ReceiveAttachmentsAsync(ct, id, db.GetLastId<AttachmentObject>(id)),
                        records => db.SaveAttachments(records.Select(r => r.ToObject<AttachmentObject>()).ToList()));
                }
                if (status == RequestStatus.Success)
                {
                    status = await ReceivePagesAsync(ct, ServerAPI.ReceiveLocationsAsync(ct, id, db.GetLastId<LocationObject>(id)),
                        records => db.SaveLocations(records.Select(r => r.ToObject<LocationObject>()).ToList()));
                }
                newCount += added;

                // A device the server no longer knows is skipped; other failures end the sync.
                if (status == RequestStatus.InvalidData)
                    Logger.Warning("Sync of device {0} refused", id);
                else if (!Succeeded(status))
                    return;
            }

            if (!Succeeded(await LoadAttachmentFilesAsync(ct)))
                return;

            Logger.Information("Sync finished: {0} new records", newCount);
            if (settings.ShowNewRecordsNotification && newCount > 0)
                Notifications.MakeStatusNotification(DateTime.Now, newCount, devices.Sum(d => db.CountActivities(d.Id, ActivityType.All, true)));
        }

        /// <summary>
        /// Stores the devices (also into devices) and the licences, and reports the viewer
        /// licence's presence.
        /// </summary>
        private async Task<RequestStatus> UpdateBaseInfoAsync(CancellationToken ct, bool notify, List<DeviceObject> devices)
        {
            var db = LocalDatabaseAccess.Instance;
            RequestResponse answer = await ServerAPI.ReceiveDevicesAsync(ct).ConfigureAwait(false);
            if (answer.ret_code != RequestStatus.Success)
                return answer.ret_code;
            devices.AddRange(answer.content.Select(d => JObject.Parse(d).ToObject<DeviceObject>()));
            db.SaveDevices(devices);

            answer = await ServerAPI.ReceiveLicensesAsync(ct).ConfigureAwait(false);
            if (answer.ret_code != RequestStatus.Success)
                return answer.ret_code;
            db.SaveLicenses(answer.content.Select(l => JObject.Parse(l).ToObject<LicenseObject>()).ToList());

            bool presence = db.HasViewerLicense;
            if (notify)
            {
                if (presence)
                    Notifications.CancelLicenseErrorNotification();
                else
                    Notifications.MakeLicenseErrorNotification();
            }
            if (_licensePresence != presence)
            {
                _licensePresence = presence;
                LicensePresenceChanged?.Invoke(this, presence);
            }
            return RequestStatus.Success;
        }

        /// <summary>
        /// Loads the files of the attachments of activities within the storage depth
        /// (StoragePeriod days), oldest first, while the media files stay within the quota
        /// (MediaStorageMaxSize megabytes). Nothing is loaded until a media folder is set.
        /// </summary>
        private async Task<RequestStatus> LoadAttachmentFilesAsync(CancellationToken ct)
        {
            var settings = LocalDatabaseAccess.GlobalSettings;
            var db = LocalDatabaseAccess.Instance;
            if (string.IsNullOrEmpty(settings.MediaStoragePath))
                return RequestStatus.Success;

            long quota = settings.MediaStorageMaxSize * 1024L * 1024L;
            long used = LocalDatabaseAccess.GetMediaFiles(settings.MediaStoragePath).Sum(f => new FileInfo(f).Length);
            var attachments = db.GetAttachmentsToLoad(int.MaxValue, DateTime.UtcNow.AddDays(-settings.StoragePeriod));
            for (int i = 0; i < attachments.Count; i++)
            {
                AttachmentObject attachment = attachments[i];
                if (used + attachment.FileSize > quota)
                    continue;
                Notifications.MakeProgressNotification(string.Format(AppResources._StringLoadingFilesProcessStart, AppResources._StringSynchronization,
                    100 * i / attachments.Count, " " + string.Format(AppResources._StringLoadingFilesProcess_p2, i + 1, attachments.Count)), i, attachments.Count);

                string path = db.GetAttachmentFilePath(attachment);
                RequestStatus status = await ServerAPI.DownloadAttachmentAsync(ct, attachment.Id, path).ConfigureAwait(false);
                if (status == RequestStatus.InvalidData)
                {
                    Logger.Warning("Attachment {0} refused", attachment.Id);
                    continue;
                }
                if (status != RequestStatus.Success)
                    return status;
                db.SetAttachmentLocalFile(attachment, path);
                used += new FileInfo(path).Length;
            }
            return RequestStatus.Success;
        }

        /// <summary>
        /// Reads every page of a paged answer and hands each page's records to save, so a broken
        /// sync keeps what it stored and the next one goes on from there.
        /// </summary>
        private static async Task<RequestStatus> ReceivePagesAsync(CancellationToken ct, Task<RequestResponse> first, Action<List<JObject>> save)
        {
            RequestResponse response = await first.ConfigureAwait(false);
            while (response.ret_code == RequestStatus.Success)
            {
                save(response.content.Select(JObject.Parse).ToList());
                response.content.Clear();
                if (string.IsNullOrEmpty(response.next_url))
                    break;
                await ServerAPI.ReceiveNextPageAsync(ct, response).ConfigureAwait(false);
            }
            return response.ret_code;
        }

        /// <summary>
        /// True for a success; a refused token also asks the UI for a login.
        /// </summary>
        private bool Succeeded(RequestStatus status)
        {
            if (status == RequestStatus.Success)
                return true;
            Logger.Warning("Server exchange stopped: {0}", status);
            if (status == RequestStatus.NeedLogin)
            {
                // The system notice tells it when no screen is open to ask.
                Notifications.MakeUnauthorizedWarning();
                NeedLogin?.Invoke(this, new MessagingCenterAlert
                {
                    Title = AppResources._constNeedLogin,
                    Message = AppResources._StringNeedAuth
                });
            }
            return false;
        }
    }
}
