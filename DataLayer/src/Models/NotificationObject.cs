using System;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// An in-app notification, from the server or made on this phone.
    /// </summary>
    public class NotificationObject
    {
        [PrimaryKey]
        public long Id { get; set; }

        public NotificationType Type { get; set; }

        public int Category { get; set; }

        public string Notification { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool CanDismiss { get; set; }
    }
}
