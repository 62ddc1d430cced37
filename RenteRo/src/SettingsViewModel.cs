using System;
using System.Collections.Generic;
using System.Linq;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using RenteRo.Resx;
using Serilog.Events;
using Xamarin.Forms;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// The app's settings as the setup's storage step (InstallSettingsPage) and OptionsPage show
    /// them. A picker choice goes straight into Settings, so the setup, which copies Settings
    /// itself, keeps it without SaveSettings; the media location and size are held here until
    /// SaveSettings or the page writes them.
    /// </summary>
    public class SettingsViewModel : ObservableObject, IDisposable
    {
        // Values behind the pickers' items, in the items' order.
        private static readonly int[] _syncDepthDays = { 1, 2, 3, 7, 14, 30 };
        private static readonly int[] _pollingPeriodMinutes = { 5, 10, 15, 30, 60 };
        private static readonly int[] _storagePeriodDays = { 7, 14, 30, 60, 90, 182, 365 };

        private const long MegaByte = 1024 * 1024;

        private readonly IFileHelper _files = DependencyService.Get<IFileHelper>();
        private string _selectedPath;
        private int _selectedMaxSize;
        private int _mediaStorageMaxSizePercent;
        private bool _isStorageMoving;
        // The polling period that the alarm was set with, to see a new one on saving.
        private int _pollingPeriod;

        public SettingsViewModel(GlobalSettingsObject settings)
        {
            Settings = settings;

            SyncIntervals = new List<string>
            {
                AppResources.PredefinedPeriod1Day, AppResources.PredefinedPeriod2Days, AppResources.PredefinedPeriod3Days,
                AppResources.PredefinedPeriod7Days, AppResources.PredefinedPeriod2Weeks, AppResources.PredefinedPeriod1Month
            };
            PollingPeriods = new List<string>
            {
                AppResources.PredefinedPeriod5Minutes, AppResources.PredefinedPeriod10Minutes, AppResources.PredefinedPeriod15Minutes,
                AppResources.PredefinedPeriod30Minutes, AppResources.PredefinedPeriod1Hour
            };
            StoragePeriods = new List<string>
            {
                AppResources.PredefinedPeriod7Days, AppResources.PredefinedPeriod2Weeks, AppResources.PredefinedPeriod1Month,
                AppResources.PredefinedPeriod2Months, AppResources.PredefinedPeriod3Months, AppResources.PredefinedPeriodHalfYear,
                AppResources.PredefinedPeriod1Year
            };
            // The index of a name is the Serilog level's value.
            LoggingLevels = Enum.GetNames(typeof(LogEventLevel)).ToList();

            // The primary app folder counts as internal storage and a second one (an SD card) as
            // external; both are the folders of the app's own files, where the logs are kept too.
            var paths = _files.GetExternalStoragePaths();
            InternalPath = paths.Count > 0 ? paths[0] : string.Empty;
            ExternalPath = paths.Count > 1 ? paths[1] : string.Empty;
            FreeSpaceInt = GetFreeSpace(InternalPath);
            FreeSpaceExt = GetFreeSpace(ExternalPath);

            // No media folder yet: the internal one is offered.
            _selectedPath = string.IsNullOrEmpty(settings.MediaStoragePath) ? InternalPath : settings.MediaStoragePath;
            _selectedMaxSize = settings.MediaStorageMaxSize;
            _mediaStorageMaxSizePercent = FreeSpace > 0 ? (int)Math.Min(100, 100L * _selectedMaxSize / FreeSpace) : 0;
            _pollingPeriod = settings.PollingPeriod;
        }

        public GlobalSettingsObject Settings { get; }

        public IList<string> SyncIntervals { get; }

        public int SelectedSyncIntervalIndex
        {
            get => Array.IndexOf(_syncDepthDays, Settings.SyncDepth);
            set => SetChoice(_syncDepthDays, value, v => Settings.SyncDepth = v);
        }

        public IList<string> PollingPeriods { get; }

        public int SelectedPollingPeriodIndex
        {
            get => Array.IndexOf(_pollingPeriodMinutes, Settings.PollingPeriod);
            set => SetChoice(_pollingPeriodMinutes, value, v => Settings.PollingPeriod = v);
        }

        public IList<string> StoragePeriods { get; }

        public int SelectedStoragePeriodIndex
        {
            get => Array.IndexOf(_storagePeriodDays, Settings.StoragePeriod);
            set => SetChoice(_storagePeriodDays, value, v => Settings.StoragePeriod = v);
        }

        public IList<string> LoggingLevels { get; }

        public int SelectedLoggingLevelIndex
        {
            get => Settings.LoggingLevel;
            set
            {
                if (value >= 0 && value < LoggingLevels.Count)
                    Settings.LoggingLevel = value;
            }
        }

        public string InternalPath { get; }

        public string ExternalPath { get; }

        public bool HasExternalStorage => ExternalPath.Length > 0;

        /// <summary>
        /// Free megabytes of the internal location.
        /// </summary>
        public int FreeSpaceInt { get; private set; }

        /// <summary>
        /// Free megabytes of the external location.
        /// </summary>
        public int FreeSpaceExt { get; private set; }

        /// <summary>
        /// Free megabytes of the selected location.
        /// </summary>
        public int FreeSpace => HasExternalStorage && SelectedPath == ExternalPath ? FreeSpaceExt : FreeSpaceInt;

        /// <summary>
        /// The chosen media folder; empty, never null, when there is none.
        /// </summary>
        public string SelectedPath
        {
            get => _selectedPath ?? string.Empty;
            private set
            {
                if (SetProperty(ref _selectedPath, value))
                    OnPropertyChanged(nameof(FreeSpace));
            }
        }

        /// <summary>
        /// Megabytes allowed to media files.
        /// </summary>
        public int SelectedMaxSize
        {
            get => _selectedMaxSize;
            set => SetProperty(ref _selectedMaxSize, value);
        }

        /// <summary>
        /// SelectedMaxSize as a percent of the selected location's free space, as the slider
        /// shows it.
        /// </summary>
        public int MediaStorageMaxSizePercent
        {
            get => _mediaStorageMaxSizePercent;
            set => SetProperty(ref _mediaStorageMaxSizePercent, value);
        }

        /// <summary>
        /// True from the start of a media relocation to its end.
        /// </summary>
        public bool IsStorageMoving
        {
            get => _isStorageMoving;
            private set => SetProperty(ref _isStorageMoving, value);
        }

        /// <summary>
        /// Selects the external or the internal location; the allowed size keeps its percent of
        /// the new location's free space.
        /// </summary>
        public void SetLocationOnExtStorage(bool external)
        {
            SelectedPath = external ? ExternalPath : InternalPath;
            SelectedMaxSize = (int)(MediaStorageMaxSizePercent * (long)FreeSpace / 100);
        }

        /// <summary>
        /// Writes the choices into Settings, applies the logging level and saves the app's
        /// settings. A first media folder is taken at once; a new one gets the media moved there
        /// in the background, and the relocation makes it the media folder when it ends.
        /// </summary>
        public void SaveSettings()
        {
            Settings.MediaStorageMaxSize = SelectedMaxSize;
            DependencyService.Get<ILogProvider>().SetLoggingLevel((LogEventLevel)Settings.LoggingLevel);

            if (SelectedPath.Length > 0 && SelectedPath != Settings.MediaStoragePath)
            {
                if (string.IsNullOrEmpty(Settings.MediaStoragePath))
                    Settings.MediaStoragePath = SelectedPath;
                else if (!IsStorageMoving)
                {
                    // The service is listened to while it moves the media only, so a page that
                    // never moves them is not kept by it.
                    StorageRelocationService.Instance.Finished += Relocation_Finished;
                    IsStorageMoving = DependencyService.Get<IBackgroundService>().StartBackgroundStorageRelocationService(Settings.MediaStoragePath, SelectedPath);
                }
            }

            LocalDatabaseAccess.Instance.SaveGlobalSettings();

            // A new period takes effect at once: the alarm, where it is set, is set again with it.
            var background = DependencyService.Get<IBackgroundService>();
            if (Settings.PollingPeriod != _pollingPeriod && background.IsBackgroundServiceRunnning())
                background.StartBackgroundService(Settings.PollingPeriod, false);
            _pollingPeriod = Settings.PollingPeriod;
        }

        public void Dispose()
        {
            StorageRelocationService.Instance.Finished -= Relocation_Finished;
        }

        private void SetChoice(int[] values, int index, Action<int> store)
        {
            if (index >= 0 && index < values.Length)
                store(values[index]);
        }

        private int GetFreeSpace(string path)
        {
            try
            {
                return path.Length > 0 ? (int)(_files.GetFreeStorageSize(path) / MegaByte) : 0;
            }
            catch (Exception)
            {
                // A location that cannot be queried has no space to offer.
                return 0;
            }
        }

        private void Relocation_Finished(object sender, EventArgs e)
        {
            StorageRelocationService.Instance.Finished -= Relocation_Finished;
            // The relocation ends on a worker thread; the pages bound here are updated on the
            // main thread. Whatever folder the relocation left set is the selected one.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!string.IsNullOrEmpty(Settings.MediaStoragePath))
                    SelectedPath = Settings.MediaStoragePath;
                IsStorageMoving = false;
            });
        }
    }
}
