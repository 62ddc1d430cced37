using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using RenteRo.Resx;
using Xamarin.Forms;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// The account's licences as the local database holds them, for the setup's licences step
    /// and the My Licenses page.
    /// </summary>
    public class UserLicensesViewModel : ObservableObject, IDisposable
    {
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private IList<LicenseObject> _items = new List<LicenseObject>();
        private bool _hasViewerLicense;
        private bool _isBusy;

        public UserLicensesViewModel()
        {
            LoadItemsCommand = new Command(async () => await LoadAsync(false));
            UpdateItemsCommand = new Command(async () => await LoadAsync(true));
            _hasViewerLicense = LocalDatabaseAccess.Instance.HasViewerLicense;
        }

        public IList<LicenseObject> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }

        /// <summary>
        /// Whether a valid viewer licence is in the local database.
        /// </summary>
        public bool HasViewerLicense
        {
            get => _hasViewerLicense;
            private set => SetProperty(ref _hasViewerLicense, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            private set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Reads the licences from the local database.
        /// </summary>
        public ICommand LoadItemsCommand { get; }

        /// <summary>
        /// Fetches the account's base data (devices and licences) from the server, then reads
        /// the licences again.
        /// </summary>
        public ICommand UpdateItemsCommand { get; }

        public string UpdateCommandName => AppResources._StringReload;

        public string LicenseHint => AppResources._StringOrderLicense;

        public void Dispose()
        {
            _cts.Cancel();
        }

        private async Task LoadAsync(bool fromServer)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                if (fromServer)
                    await DataRequestService.Instance.ManualBaseInfoUpdateTask(_cts.Token, false);

                var db = LocalDatabaseAccess.Instance;
                Items = db.GetLicenses();
                HasViewerLicense = db.HasViewerLicense;
            }
            catch (Exception ex)
            {
                // A failed refresh leaves the list as it was.
                DependencyService.Get<ILogProvider>().GetLogger().Error(ex, "Loading the licences failed");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
