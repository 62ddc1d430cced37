/*
 * Builds, posts and cancels the app's Android system notices, and is registered with the
 * Xamarin.Forms DependencyService as the ISysNotificationManager. The two progress builders are
 * created lazily, cached per instance and then changed and posted again under a fixed id, so each
 * post replaces the notice already shown. The status builder is also lazy but is reset before each
 * status notice. The auth, storage and license notices get a new builder on every call, on a
 * shared alarm channel. DataExchangeService uses ProgressBuilder for its foreground notice, and
 * the storage notice's dismiss and Reload actions start that service again with an action to
 * handle.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using DataLayer.Helpers;
using DataLayer.Services;
using RenteRo.Resx;
using Serilog.Core;
using Xamarin.Forms;
using Android.Support.V4.App;
using Application = Android.App.Application;

[assembly: Dependency(typeof(RenteRo.Droid.SysNotificationManager))]

namespace RenteRo.Droid
{
    /// <summary>
    /// Builds and posts every system notification of the app; each notice kind has its own fixed id
    /// from Constants.
    /// </summary>
    public class SysNotificationManager : ISysNotificationManager
    {
        /// <summary>
        /// Opens MainActivity when a notice is tapped; it is created in the constructor before any
        /// builder uses it.
        /// </summary>
        PendingIntent pendingIntent;
        /// <summary>
        /// Starts DataExchangeService with ACTION_STOP_SERVICE, which makes that service leave the
        /// foreground and stop itself; it is built once in the constructor.
        /// </summary>
        PendingIntent stopServicePendingIntent;

        /// <summary>
        /// Cached sync progress builder, created on first access of ProgressBuilder and kept for
        /// the life of this instance.
        /// </summary>
        private NotificationCompat.Builder prgrs_builder;
        /// <summary>
        /// Cached copy progress builder, filled on first access of CopyProgressBuilder.
        /// </summary>
        private NotificationCompat.Builder copy_prgrs_builder;
        /// <summary>
        /// Cached status builder; MakeStatusNotification and MakeNoWiFiNotification set it to null
        /// so the next access builds a fresh one.
        /// </summary>
        private NotificationCompat.Builder status_builder;
        /// <summary>
        /// When not null, AlarmChannelId returns this value at once.
        /// </summary>
        private string _alarm_Id;


        /// <summary>
        /// Looked up through DependencyService on every access, so Xamarin.Forms must already be
        /// initialised when it is used.
        /// </summary>
        private static Logger Logger => DependencyService.Get<ILogProvider>().GetLogger();

        /// <summary>
        /// Built once per instance and then reused, so later calls only change progress and text on
        /// the same builder.
        /// </summary>
        public NotificationCompat.Builder ProgressBuilder
        {
            get
            {
                if (prgrs_builder == null)
                {
                    var id = "";
                    // Notification channels exist only from Android O; on older versions the empty
                    // channel id is ignored.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        // Low importance gives a silent notice, and Secret visibility hides it
                        // from the lock screen.
                        var channel = new NotificationChannel("hw.viewer.data_progress", "Data Receiving", Android.App.NotificationImportance.Low)
                        {
                            #pragma warning disable CA1416
                            LightColor = (int)Android.Graphics.Color.Blue,
                            LockscreenVisibility = NotificationVisibility.Secret,
                            #pragma warning restore CA1416
                            Description = "Activity indicator"
                        };
                        // Registering a channel whose id already exists does not change its
                        // importance, so calling this again on a later instance is harmless.
                        var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
                        notificationManager.CreateNotificationChannel(channel);
                        // The builder is then tied to the registered channel.
                        id = channel.Id;
                    }
                    // On versions before O the id stays empty.
                    prgrs_builder = new NotificationCompat.Builder(AppContext, id);
                    prgrs_builder.SetContentTitle(AppResources._StringSynchronization);
                    prgrs_builder.SetSmallIcon(Android.Resource.Drawable.IcPopupSync);
                    // Tapping the progress notice opens MainActivity through the PendingIntent
                    // made in the constructor.
                    prgrs_builder.SetContentIntent(pendingIntent);

                    // Indeterminate progress until the first MakeProgressNotification with a max
                    // above zero.
                    prgrs_builder.SetProgress(0, 0, true);
                }
                return prgrs_builder;
            }
        }

        /// <summary>
        /// Follows the same lazy pattern as ProgressBuilder, but on its own channel with Default
        /// importance, so copy progress is shown more prominently than sync progress.
        /// </summary>
        public NotificationCompat.Builder CopyProgressBuilder
        {
            get
            {
                if (copy_prgrs_builder == null)
                {
                    var id = "";
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        var channel = new NotificationChannel("hw.viewer.copy_progress", "File Copying", Android.App.NotificationImportance.Default)
                        {
                            #pragma warning disable CA1416
                            LockscreenVisibility = NotificationVisibility.Secret,
                            #pragma warning restore CA1416
                            Description = "Activity indicator"
                        };
                        var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
                        notificationManager.CreateNotificationChannel(channel);
                        id = channel.Id;
                    }

                    // Shares the pending intent and sync icon with the sync progress notice and
                    // differs only in its title and channel.
                    copy_prgrs_builder = new NotificationCompat.Builder(AppContext, id);
                    copy_prgrs_builder.SetContentTitle(AppResources._StringCopyInProgress);
                    copy_prgrs_builder.SetSmallIcon(Android.Resource.Drawable.IcPopupSync);
                    copy_prgrs_builder.SetContentIntent(pendingIntent);
                    copy_prgrs_builder.SetProgress(0, 0, true);
                }
                return copy_prgrs_builder;
            }
        }

        /// <summary>
        /// Builder for outcome notices after a sync; unlike the progress builders, it gets no fixed
        /// title here because each caller sets its own.
        /// </summary>
        public NotificationCompat.Builder StatusBuilder
        {
            get
            {
                if (status_builder == null)
                {
                    var id = "";
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        // Public visibility lets this notice show in full on the lock screen.
                        var channel = new NotificationChannel("hw.viewer.new_items", "New Records", Android.App.NotificationImportance.Low)
                        {
#pragma warning disable CA1416
                            LockscreenVisibility = Android.App.NotificationVisibility.Public,
#pragma warning restore CA1416
                            Description = ""
                        };
                        var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
                        notificationManager.CreateNotificationChannel(channel);
                        id = channel.Id;
                    }

                    status_builder = new NotificationCompat.Builder(AppContext, id);
                    status_builder.SetSmallIcon(Resource.Drawable.ExchgStatus);
                    status_builder.SetContentIntent(pendingIntent);
                    // Auto-cancel removes the notice once the user taps it.
                    status_builder.SetAutoCancel(true);
                }
                return status_builder;
            }
        }

        /// <summary>
        /// Each call builds new PendingIntents with request code 0; UpdateCurrent replaces the
        /// extras of any matching intent already there.
        /// </summary>
        public SysNotificationManager()
        {
            // The explicit component makes sure the tap reaches MainActivity, whatever the action
            // constant holds.
            var resultIntent = new Intent(AppContext, typeof(MainActivity));
            resultIntent.SetAction(Constants.ACTION_MAIN_ACTIVITY);

            /*in order to start main activity even in the case when it was created*/
            resultIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);

            // Request code 0 with UpdateCurrent means every instance shares one PendingIntent for
            // this intent, refreshed with its latest extras.
            pendingIntent = PendingIntent.GetActivity(AppContext, 0, resultIntent, PendingIntentFlags.UpdateCurrent);

            var stopServiceIntent = new Intent(AppContext, typeof(DataExchangeService));
            stopServiceIntent.SetAction(Constants.ACTION_STOP_SERVICE);
            // Flags of 0 create this PendingIntent or reuse the one that exists without changing
            // it.
            stopServicePendingIntent = PendingIntent.GetService(AppContext, 0, stopServiceIntent, 0);
        }

        /// <summary>
        /// The application context is used because this class has no activity of its own.
        /// </summary>
        private static Context AppContext => Application.Context;

        /// <summary>
        /// With max of 0 or less, the bar is indeterminate; otherwise num of max, for example 3 of
        /// 10 shows 30%.
        /// </summary>
        public void MakeProgressNotification(string text, int num, int max)
        {
            // The system service is fetched on every call and not cached.
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);

            // The timestamp is set again on each update, so the notice shows the time of the
            // latest progress step.
            ProgressBuilder.SetWhen(DateTimeConverter.DateTimeToUnixTime(DateTime.UtcNow));
            ProgressBuilder.SetShowWhen(true);
            if (max > 0)
            {
                // Android shows num against max, so a caller passing 3 and 10 sees the bar at 30%.
                ProgressBuilder.SetProgress(max, num, false);
            }
            else
            {
                ProgressBuilder.SetProgress(0, 0, true);
            }
            ProgressBuilder.SetContentText(text);

            // Build the notification:
            notificationManager.Notify(Constants.SERVICE_RUNNING_NOTIFICATION_ID, ProgressBuilder.Build());
        }

        public void CancelProgressNotification()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
            // DataExchangeService calls this from OnDestroy, so the progress notice does not stay
            // behind once the service is gone.
            notificationManager.Cancel(Constants.SERVICE_RUNNING_NOTIFICATION_ID);
        }

        public void MakeStatusNotification(DateTime lastUpdate, int lastNewCnt, int totalNewCnt)
        {
            try
            {
                var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);

                // Dropping the cached builder makes a fresh notice each time, so text from an
                // earlier call is never kept.
                status_builder = null;
                // The title reports only the count from the last run.
                StatusBuilder.SetContentTitle(string.Format(AppResources._StringLoadingProcessEnd_p1, lastNewCnt));
                // The second line is shown only when more new records exist in total than in the
                // last run, for example 5 of 12.
                if (lastNewCnt < totalNewCnt)
                {
                    // Example: lastNewCnt 5 and totalNewCnt 12 give a second line that shows both
                    // numbers; when they are equal, only the title is shown.
                    StatusBuilder.SetContentText(string.Format(AppResources._StringLoadingProcessEnd2_p1, lastNewCnt, totalNewCnt));
                }
                // Build the notification:

                notificationManager.Notify(Constants.NEW_RECORDS_NOTIFICATION_ID, StatusBuilder.Build());
            }
            catch (Exception ex)
            {
                // The message and stack trace go to the log as one string, and the error is not
                // thrown again.
                Logger.Error(ex.Message + " " + ex.StackTrace);
            }
        }

        public void CancelStatusNotification()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
            // Removes either the new-records notice or the no-WiFi notice, since both use this id.
            notificationManager.Cancel(Constants.NEW_RECORDS_NOTIFICATION_ID);
        }

        /// <summary>
        /// Takes the place of the new-records notice, as the outcome of the last sync.
        /// </summary>
        public void MakeNoWiFiNotification()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
            status_builder = null;
            StatusBuilder.SetContentTitle(AppResources._StringNoWiFi);
            // Only a title is set, so the fresh builder carries no text left over from an earlier
            // status notice.
            notificationManager.Notify(Constants.NEW_RECORDS_NOTIFICATION_ID, StatusBuilder.Build());
        }

        /// <summary>
        /// _alarm_Id is never assigned, so the channel is created again on each access; creating an
        /// existing channel leaves it as it is.
        /// </summary>
        private string AlarmChannelId
        {
            get
            {
                // When the cache holds a value, no channel work is done.
                if (_alarm_Id != null) return _alarm_Id;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // Low importance keeps the alarm notices silent, even though they report
                    // errors.
                    var channel = new NotificationChannel("hw.viewer.alarm",
                    "Alarm",
                    Android.App.NotificationImportance.Low)
                    {
                        LockscreenVisibility = NotificationVisibility.Secret
                    };

                    var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
                    notificationManager.CreateNotificationChannel(channel);
                    return channel.Id;
                }
                // Before Android O the empty id is passed to the builder, which ignores it.
                return string.Empty;
            }
        }

        public void MakeUnauthorizedWarning()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);

            // A new builder on every call means no settings carry over between different alarm
            // notices.
            var builder = new NotificationCompat.Builder(AppContext, AlarmChannelId);
            builder.SetSmallIcon(Resource.Drawable.ExchgStatErr);
            builder.SetContentIntent(pendingIntent);
            builder.SetAutoCancel(true);
            builder.SetContentTitle(AppResources._StringNeedAuth);

            // A separate id keeps this warning next to the storage and license notices rather than
            // replacing them.
            notificationManager.Notify(Constants.AUTH_ERROR_NOTIFICATION_ID, builder.Build());
        }


        /// <summary>
        /// Dismissing the notice sends ACTION_CONTINUE_SERVICE, and the Reload button sends
        /// ACTION_RELOAD_ATTACHMENTS to DataExchangeService.
        /// </summary>
        public void MakeStorageUnavailableNotification()
        {
            var title = AppResources._StringSDCardNotFound;
            var text = AppResources._StringSDCardNotFound_RELOAD_OR_CONTINUE_N;
            var reloadText = AppResources._StringReload;

            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);

            // No content intent is set here, so tapping the body does nothing and the user has to
            // choose an action or dismiss the notice.
            var builder = new NotificationCompat.Builder(AppContext, AlarmChannelId);
            builder.SetSmallIcon(Resource.Drawable.ExchgStatErr);
            builder.SetContentTitle(title);
            builder.SetContentText(text);

            var bigTextStyle = new NotificationCompat.BigTextStyle();
            // BigTextStyle lets the longer reload-or-continue text be read in full when the notice
            // is expanded.
            builder.SetStyle(bigTextStyle.BigText(text));

            var continueServiceIntent = new Intent(AppContext, typeof(DataExchangeService));
            continueServiceIntent.SetAction(Constants.ACTION_CONTINUE_SERVICE);
            // Both PendingIntents use request code 0 but have different actions, so Android keeps
            // them apart.
            var continueServicePendingIntent = PendingIntent.GetService(AppContext, 0, continueServiceIntent, 0);
            // Swiping the notice away starts DataExchangeService with ACTION_CONTINUE_SERVICE,
            // which clears the paused flag so the sync can go on.
            builder.SetDeleteIntent(continueServicePendingIntent);

            var reloadAttachmentsIntent = new Intent(AppContext, typeof(DataExchangeService));
            reloadAttachmentsIntent.SetAction(Constants.ACTION_RELOAD_ATTACHMENTS);
            var reloadAttachmentsPendingIntent = PendingIntent.GetService(AppContext, 0, reloadAttachmentsIntent, 0);
            // The Reload button restarts MainActivity through the service's
            // ACTION_RELOAD_ATTACHMENTS handler.
            var reloadAction = new NotificationCompat.Action(Android.Resource.Drawable.IcMenuRevert, reloadText, reloadAttachmentsPendingIntent);
            builder.AddAction(reloadAction);

            notificationManager.Notify(Constants.STORAGE_ERROR_NOTIFICATION_ID, builder.Build());
        }

        /// <summary>
        /// Internal, so only code in this assembly can post this warning.
        /// </summary>
        internal void MakeUnconfiguredStorageWarning()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);

            var builder = new NotificationCompat.Builder(AppContext, AlarmChannelId);
            builder.SetSmallIcon(Resource.Drawable.ExchgStatErr);
            builder.SetContentIntent(pendingIntent);
            builder.SetAutoCancel(true);
            builder.SetContentTitle(AppResources._StringNeed2ConfigStorage);

            // Uses the same id as the storage-unavailable notice, so only one storage notice shows
            // at a time.
            notificationManager.Notify(Constants.STORAGE_ERROR_NOTIFICATION_ID, builder.Build());
        }

        public void CancelStorageUnavailableNotification()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
            // DataExchangeService calls this before handling both reload and continue, so the
            // storage notice is gone whichever choice the user made.
            notificationManager.Cancel(Constants.STORAGE_ERROR_NOTIFICATION_ID);
        }

        /// <summary>
        /// Mirrors MakeProgressNotification on the copy builder, with the same rule of a max of 0
        /// or less meaning indeterminate.
        /// </summary>
        public void MakeCopyProgressNotification(string text, int num, int max)
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);

            CopyProgressBuilder.SetWhen(DateTimeConverter.DateTimeToUnixTime(DateTime.UtcNow));
            CopyProgressBuilder.SetShowWhen(true);
            if (max > 0)
            {
                CopyProgressBuilder.SetProgress(max, num, false);
            }
            else
            {
                CopyProgressBuilder.SetProgress(0, 0, true);
            }
            // Example: num 4 and max 8 show the bar half full, with this text under the copy
            // title.
            CopyProgressBuilder.SetContentText(text);

            // Build the notification:
            notificationManager.Notify(Constants.RELOCATION_SERVICE_RUNNING_NOTIFICATION_ID, CopyProgressBuilder.Build());
        }

        public void CancelCopyProgressNotification()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
            // Removes only the copy progress notice; the sync progress notice has its own id and
            // stays.
            notificationManager.Cancel(Constants.RELOCATION_SERVICE_RUNNING_NOTIFICATION_ID);
        }

        public void MakeLicenseErrorNotification()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);

            // Like the auth and storage warnings, this notice uses the shared alarm channel and an
            // error icon.
            var builder = new NotificationCompat.Builder(AppContext, AlarmChannelId);
            builder.SetSmallIcon(Resource.Drawable.ExchgStatErr);
            builder.SetContentIntent(pendingIntent);
            builder.SetAutoCancel(true);
            builder.SetContentTitle(AppResources._StringLicenseError);

            // Its own id means a license error can be shown and cleared without touching any other
            // notice.
            notificationManager.Notify(Constants.LICENSE_ERROR_NOTIFICATION_ID, builder.Build());
        }

        public void CancelLicenseErrorNotification()
        {
            var notificationManager = (NotificationManager)AppContext.GetSystemService(Context.NotificationService);
            // Cancelling an id that is not showing has no effect, so this is safe to call at any
            // time.
            notificationManager.Cancel(Constants.LICENSE_ERROR_NOTIFICATION_ID);
        }
    }
}
