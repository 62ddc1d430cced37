using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DataLayer.Models;
using DataLayer.Services;
using RenteRo.Resx;
using Xamarin.Forms;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// The devices list: the account's devices from the local database, with archived and
    /// inactive ones hidden as the settings say, their new-record counts and the licence state.
    /// </summary>
    public class DevicesViewModel : ObservableObject, IDisposable
    {
        private bool _isBusy;
        private bool _hasNoLicense;
        private bool _hasArchiveDevices;
        private bool _hasInactiveDevices;

        public DevicesViewModel()
        {
            LoadDevicesCommand = new Command(() => _ = LoadDevicesAsync());
            ReadCountersCommand = new Command(() => _ = ReadCountersAsync());
            UpdateDevicesCommand = new Command(() => _ = UpdateDevicesAsync());
        }

        public ObservableCollection<DeviceObject> Devices { get; } = new ObservableCollection<DeviceObject>();

        public ICommand LoadDevicesCommand { get; }

        public ICommand ReadCountersCommand { get; }

        /// <summary>
        /// Syncs with the server now, then shows the devices it brought.
        /// </summary>
        public ICommand UpdateDevicesCommand { get; }

        public string UpdateCommandName => AppResources._StringUpdate;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public bool HasNoLicense
        {
            get => _hasNoLicense;
            set => SetProperty(ref _hasNoLicense, value);
        }

        /// <summary>
        /// Whether the database holds archived devices, shown or not, so their toggle stays
        /// reachable while they are hidden.
        /// </summary>
        public bool HasArchiveDevices
        {
            get => _hasArchiveDevices;
            set => SetProperty(ref _hasArchiveDevices, value);
        }

        public bool HasInactiveDevices
        {
            get => _hasInactiveDevices;
            set => SetProperty(ref _hasInactiveDevices, value);
        }

        /// <summary>
        /// Reads the devices that the hide settings leave, with their counters, and shows them on
        /// the main thread.
        /// </summary>
        public async Task LoadDevicesAsync()
        {
            IsBusy = true;
            var settings = LocalDatabaseAccess.GlobalSettings;
            var db = LocalDatabaseAccess.Instance;
            var (all, shown, hasLicense) = await Task.Run(() =>
            {
                var devices = db.GetDevices(settings.HideArchiveDevices, settings.HideInactiveDevices);
                foreach (var device in devices)
                    device.Badge = db.CountActivities(device.Id, ActivityType.All, true);
                return (db.GetDevices(false, false), devices, db.HasViewerLicense);
            });
            await Device.InvokeOnMainThreadAsync(() =>
            {
                Devices.Clear();
                foreach (var device in shown)
                    Devices.Add(device);
                HasArchiveDevices = all.Any(d => d.IsDeleted);
                HasInactiveDevices = all.Any(d => !d.IsActive);
                HasNoLicense = !hasLicense;
                IsBusy = false;
            });
        }

        /// <summary>
        /// Rereads the new-record counts of the listed devices and the licence state.
        /// </summary>
        public async Task ReadCountersAsync()
        {
            var db = LocalDatabaseAccess.Instance;
            var devices = Devices.ToList();
            var (counts, hasLicense) = await Task.Run(() => (devices.Select(d => db.CountActivities(d.Id, ActivityType.All, true)).ToList(), db.HasViewerLicense));
            await Device.InvokeOnMainThreadAsync(() =>
            {
                for (int i = 0; i < devices.Count; i++)
                    devices[i].Badge = counts[i];
                HasNoLicense = !hasLicense;
            });
        }

        public async Task UpdateDevicesAsync()
        {
            IsBusy = true;
            await DataRequestService.Instance.SynchronizationTask(CancellationToken.None);
            await LoadDevicesAsync();
        }

        /// <summary>
        /// Reloads the list after every sync, the background ones included, until unsubscribed.
        /// </summary>
        public void Subscribe2Updates()
        {
            DataRequestService.Instance.Finished -= Sync_Finished;
            DataRequestService.Instance.Finished += Sync_Finished;
        }

        public void Unsubscribe2Updates()
        {
            DataRequestService.Instance.Finished -= Sync_Finished;
        }

        public void Dispose()
        {
            Unsubscribe2Updates();
        }

        private void Sync_Finished(object sender, EventArgs e)
        {
            _ = LoadDevicesAsync();
        }
    }
}
