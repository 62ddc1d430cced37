using System;
using System.Threading.Tasks;
using DataLayer.Helpers;
using DataLayer.Models;
using RenteRo.Resx;
using Xamarin.Forms;

namespace DataLayer.Services
{
    /// <summary>
    /// Keeps the app's own notices: the in-app notification list and the system notices that go
    /// with it.
    /// </summary>
    public static class NotificationsManager
    {
        /// <summary>
        /// Id of the in-app storage notice; ids below zero are made on this phone, so they never
        /// clash with the server's.
        /// </summary>
        public const long StorageNotificationId = -1;

        /// <summary>
        /// Sets the storage notices to the media storage's state: unavailable adds an in-app
        /// notice that stays until the storage is back and posts the system notice; available
        /// removes both.
        /// </summary>
        public static Task CreateStorageAvailabilatyNotification(bool available)
        {
            var db = LocalDatabaseAccess.Instance;
            var system = DependencyService.Get<ISysNotificationManager>();
            if (available)
            {
                db.RemoveNotification(StorageNotificationId);
                system.CancelStorageUnavailableNotification();
            }
            else
            {
                db.SaveNotifications(new[]
                {
                    new NotificationObject
                    {
                        Id = StorageNotificationId,
                        Type = NotificationType.Storage,
                        Notification = AppResources._StringStorageUnavailable,
                        // Local time, as the notifications page shows the stored value.
                        TimeStamp = DateTime.Now,
                        CanDismiss = false
                    }
                });
                system.MakeStorageUnavailableNotification();
            }
            return Task.CompletedTask;
        }
    }
}
