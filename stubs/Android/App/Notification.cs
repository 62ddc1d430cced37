// Replacement for the Android host (no Android SDK here): android.app.Notification, the content a builder put together.
using System.Collections.Generic;
using Android.Support.V4.App;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        internal Notification()
        {
        }

        public string ChannelId { get; internal set; }

        public string ContentTitle { get; internal set; }

        public string ContentText { get; internal set; }

        public string BigText { get; internal set; }

        public int SmallIcon { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public PendingIntent DeleteIntent { get; internal set; }

        public IReadOnlyList<NotificationCompat.Action> Actions { get; internal set; }

        public int ProgressMax { get; internal set; }

        public int Progress { get; internal set; }

        public bool ProgressIndeterminate { get; internal set; }

        public bool AutoCancel { get; internal set; }

        public long When { get; internal set; }

        public bool ShowWhen { get; internal set; }

        /// <summary>
        /// Gives the title and text for display, unlike Android's Notification, whose ToString
        /// lists the channel, flags and other fields.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(ContentText) ? ContentTitle : ContentTitle + ": " + ContentText;
        }
    }
}
