using System;
using System.Collections.Generic;
using System.Linq;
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
    /// The notifications that every page's strip shows: the stored ones that were not dismissed
    /// from a strip since the app started. One instance serves all strips; it rereads the database
    /// when it is made, after each sync or storage loss and when the notifications page loads or
    /// clears them.
    /// </summary>
    public class BriefNotificationViewModel : ObservableObject
    {
        public static BriefNotificationViewModel GlobalInstance { get; } = new BriefNotificationViewModel();

        // Dismissed in a strip; the notifications page still lists them.
        private readonly HashSet<long> _reset = new HashSet<long>();
        private string _title = string.Empty;

        private BriefNotificationViewModel()
        {
            ResetActiveNotificationCommand = new Command<int>(id => Device.BeginInvokeOnMainThread(() =>
            {
                _reset.Add(id);
                NotificationsArray = NotificationsArray.Where(n => n.Id != id).ToList();
                ItemsLoaded?.Invoke(this, EventArgs.Empty);
            }));
            // A sync and a lost storage may post notices; their events come on the poster's
            // thread, which reads the database at once.
            DataRequestService.Instance.Finished += (s, e) => LoadNotifications();
            DataRequestService.Instance.MediaStorageUnavailable += (s, e) => LoadNotifications();
            _ = LoadNotificationsAsync();
        }

        /// <summary>
        /// Raised on the main thread when NotificationsArray has changed.
        /// </summary>
        public event EventHandler ItemsLoaded;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public IList<NotificationObject> NotificationsArray { get; private set; } = new List<NotificationObject>();

        /// <summary>
        /// Takes the notification with the given id (an int) off the strips.
        /// </summary>
        public ICommand ResetActiveNotificationCommand { get; }

        /// <summary>
        /// Rereads the notifications from the local database; ItemsLoaded follows on the main thread.
        /// </summary>
        public Task LoadNotificationsAsync()
        {
            return Task.Run(LoadNotifications);
        }

        private void LoadNotifications()
        {
            try
            {
                var stored = LocalDatabaseAccess.Instance.GetNotifications();
                Device.BeginInvokeOnMainThread(() =>
                {
                    NotificationsArray = stored.Where(n => !_reset.Contains(n.Id)).ToList();
                    ItemsLoaded?.Invoke(this, EventArgs.Empty);
                });
            }
            catch (Exception ex)
            {
                DependencyService.Get<ILogProvider>()?.GetLogger().Error(ex, "Loading the notifications failed");
            }
        }
    }
}
