using System;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// The app's settings; the database keeps them in one row.
    /// </summary>
    public class GlobalSettingsObject : ObservableModel
    {
        private string _mediaStoragePath = string.Empty;
        private int _mediaStorageMaxSize = 1024;
        private bool? _serviceIsPaused;
        private int _pollingPeriod = 30;
        private int _syncDepth = 7;
        private bool _syncDepthUnlocked;
        private int _storagePeriod = 30;
        private int _loggingLevel = 2;
        private bool _wiFiOnly;
        private bool _showNewRecordsNotification = true;
        private bool _hideArchiveDevices;
        private bool _hideInactiveDevices;

        /// <summary>
        /// Key of the one settings row.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; } = 1;

        /// <summary>
        /// Folder for downloaded attachments; empty until storage is configured.
        /// </summary>
        public string MediaStoragePath { get => _mediaStoragePath; set => SetProperty(ref _mediaStoragePath, value); }

        /// <summary>
        /// Space allowed to media files, in megabytes.
        /// </summary>
        public int MediaStorageMaxSize { get => _mediaStorageMaxSize; set => SetProperty(ref _mediaStorageMaxSize, value); }

        /// <summary>
        /// True while the sync is held, e.g. because the media storage is unavailable.
        /// </summary>
        public bool? ServiceIsPaused { get => _serviceIsPaused; set => SetProperty(ref _serviceIsPaused, value); }

        /// <summary>
        /// Minutes between two syncs.
        /// </summary>
        public int PollingPeriod { get => _pollingPeriod; set => SetProperty(ref _pollingPeriod, value); }

        /// <summary>
        /// Days of history that a sync fetches.
        /// </summary>
        public int SyncDepth { get => _syncDepth; set => SetProperty(ref _syncDepth, value); }

        /// <summary>
        /// Whether the user may change SyncDepth; false unless the account's data grants it.
        /// </summary>
        public bool SyncDepthUnlocked { get => _syncDepthUnlocked; set => SetProperty(ref _syncDepthUnlocked, value); }

        /// <summary>
        /// Days that downloaded media files are kept.
        /// </summary>
        public int StoragePeriod { get => _storagePeriod; set => SetProperty(ref _storagePeriod, value); }

        /// <summary>
        /// Serilog LogEventLevel value of the app's logs.
        /// </summary>
        public int LoggingLevel { get => _loggingLevel; set => SetProperty(ref _loggingLevel, value); }

        public bool WiFiOnly { get => _wiFiOnly; set => SetProperty(ref _wiFiOnly, value); }

        public bool ShowNewRecordsNotification { get => _showNewRecordsNotification; set => SetProperty(ref _showNewRecordsNotification, value); }

        public bool HideArchiveDevices { get => _hideArchiveDevices; set => SetProperty(ref _hideArchiveDevices, value); }

        public bool HideInactiveDevices { get => _hideInactiveDevices; set => SetProperty(ref _hideInactiveDevices, value); }

        /// <summary>
        /// Local time of the last check for a newer app version; not a user's setting.
        /// </summary>
        public DateTime LastVersionCheck { get; set; }

        /// <summary>
        /// Copies the user's settings of source into this object, so views bound to it see the
        /// new values. SyncDepthUnlocked is left as it is: it is granted, not chosen.
        /// </summary>
        public void CopySettings(GlobalSettingsObject source)
        {
            MediaStoragePath = source.MediaStoragePath;
            MediaStorageMaxSize = source.MediaStorageMaxSize;
            ServiceIsPaused = source.ServiceIsPaused;
            PollingPeriod = source.PollingPeriod;
            SyncDepth = source.SyncDepth;
            StoragePeriod = source.StoragePeriod;
            LoggingLevel = source.LoggingLevel;
            WiFiOnly = source.WiFiOnly;
            ShowNewRecordsNotification = source.ShowNewRecordsNotification;
            HideArchiveDevices = source.HideArchiveDevices;
            HideInactiveDevices = source.HideInactiveDevices;
        }
    }
}
