using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using DataLayer.Helpers;
using DataLayer.Models;
using DataLayer.Services;
using Xamarin.Forms;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// The notifications page: every stored notification, newest first, and Clear All, which
    /// deletes those the user may dismiss.
    /// </summary>
    public class FullNotificationsViewModel : ObservableObject
    {
        private bool _isBusy;
        private string _title;

        public FullNotificationsViewModel()
        {
            LoadNotificationsCommand = new Command(async () => await LoadNotificationsAsync());
            ClearNotificationsCommand = new Command(async () => await ClearNotificationsAsync());
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public ObservableCollection<NotificationObject> Notifications { get; } = new ObservableCollection<NotificationObject>();

        /// <summary>
        /// True while the list is being read; pull-to-refresh shows its spinner until it goes false.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public ICommand LoadNotificationsCommand { get; }

        public ICommand ClearNotificationsCommand { get; }

        public Task LoadNotificationsAsync()
        {
            return RunAsync(() => { });
        }

        /// <summary>
        /// Deletes the notifications the user may dismiss; those that must stay are listed again.
        /// </summary>
        public Task ClearNotificationsAsync()
        {
            return RunAsync(() => LocalDatabaseAccess.Instance.ClearNotifications());
        }

        /// <summary>
        /// Runs the database change, then reloads this list and the strips' list.
        /// </summary>
        private async Task RunAsync(Action change)
        {
            IsBusy = true;
            try
            {
                var stored = await Task.Run(() =>
                {
                    change();
                    return LocalDatabaseAccess.Instance.GetNotifications();
                }).ConfigureAwait(false);
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    Notifications.Clear();
                    foreach (var notification in stored)
                        Notifications.Add(notification);
                }).ConfigureAwait(false);
                await BriefNotificationViewModel.GlobalInstance.LoadNotificationsAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DependencyService.Get<ILogProvider>()?.GetLogger().Error(ex, "Loading the notifications failed");
            }
            Device.BeginInvokeOnMainThread(() => IsBusy = false);
        }
    }
}
