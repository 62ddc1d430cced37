// Replacement for the Android host (no Android SDK here): android.app.NotificationManager. It keeps the posted notifications
// by id, so the host can list them, and the channels they are posted on.
using System.Collections.Generic;
using Android.Util;

namespace Android.App
{
    public class NotificationManager : Java.Lang.Object
    {
        private readonly object _lock = new object();
        private readonly Dictionary<int, Notification> _posted = new Dictionary<int, Notification>();
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        internal NotificationManager()
        {
        }

        public IReadOnlyDictionary<int, Notification> ActiveNotifications
        {
            get
            {
                lock (_lock)
                {
                    return new Dictionary<int, Notification>(_posted);
                }
            }
        }

        // Creating a channel that exists leaves it as it is.
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_lock)
            {
                if (!_channels.ContainsKey(channel.Id))
                {
                    _channels[channel.Id] = channel;
                }
            }
        }

        // From Android 8 a notification on a channel that was never created is not shown.
        public void Notify(int id, Notification notification)
        {
            lock (_lock)
            {
                if (!_channels.ContainsKey(notification.ChannelId ?? string.Empty))
                {
                    Log.Error("NotificationService", $"No Channel found for id={id}, channel={notification.ChannelId}");
                    return;
                }
                _posted[id] = notification;
            }
        }

        public void Cancel(int id)
        {
            lock (_lock)
            {
                _posted.Remove(id);
            }
        }
    }
}
