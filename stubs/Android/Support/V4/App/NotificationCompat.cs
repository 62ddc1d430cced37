// Replacement for the Android host (no Android SDK here): the support library's NotificationCompat (builder, big-text style, actions).
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            internal string Text { get; private set; }

            public BigTextStyle BigText(string cs)
            {
                Text = cs;
                return this;
            }
        }

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly string _channelId;
            private readonly List<Action> _actions = new List<Action>();
            private string _title;
            private string _text;
            private int _smallIcon;
            private PendingIntent _contentIntent;
            private PendingIntent _deleteIntent;
            private int _progressMax;
            private int _progress;
            private bool _indeterminate;
            private bool _autoCancel;
            /// <summary>
            /// This starts at zero here, whereas Android's builder starts with the time it was
            /// created unless SetWhen is called.
            /// </summary>
            private long _when;
            private bool _showWhen = true;
            private Style _style;

            public Builder(Context context, string channelId)
            {
                // The context is ignored here, whereas Android's builder keeps it.
                _channelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _text = text;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                _smallIcon = icon;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _contentIntent = intent;
                return this;
            }

            public Builder SetDeleteIntent(PendingIntent intent)
            {
                _deleteIntent = intent;
                return this;
            }

            public Builder SetProgress(int max, int progress, bool indeterminate)
            {
                _progressMax = max;
                _progress = progress;
                _indeterminate = indeterminate;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _autoCancel = autoCancel;
                return this;
            }

            public Builder SetWhen(long when)
            {
                _when = when;
                return this;
            }

            public Builder SetShowWhen(bool show)
            {
                _showWhen = show;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                _style = style;
                return this;
            }

            public Builder AddAction(Action action)
            {
                _actions.Add(action);
                return this;
            }

            public Notification Build()
            {
                // Only a BigTextStyle's text is carried into the Notification, and any other style
                // is dropped.
                return new Notification
                {
                    ChannelId = _channelId,
                    ContentTitle = _title,
                    ContentText = _text,
                    BigText = (_style as BigTextStyle)?.Text,
                    SmallIcon = _smallIcon,
                    ContentIntent = _contentIntent,
                    DeleteIntent = _deleteIntent,
                    Actions = _actions.ToArray(),
                    ProgressMax = _progressMax,
                    Progress = _progress,
                    ProgressIndeterminate = _indeterminate,
                    AutoCancel = _autoCancel,
                    When = _when,
                    ShowWhen = _showWhen
                };
            }
        }
    }
}
