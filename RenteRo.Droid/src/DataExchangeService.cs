/*
 * Runs one data synchronization pass as a started foreground service and stops itself when the
 * pass reports completion. OnCreate initializes Xamarin.Forms when needed and subscribes to the
 * shared DataRequestService.Instance.Finished event. OnStartCommand then branches on the intent
 * action. START shows the progress notification and calls SynchronizationTask with a token that
 * times out after 30 minutes. STOP, or the Finished event, leaves the foreground and stops the
 * service. The isStarted flag links these paths, and OnDestroy cancels the token and removes the
 * subscription.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using DataLayer.Helpers;
using DataLayer.Services;
using Plugin.SecureStorage;
using Serilog;
using Xamarin.Forms;

namespace RenteRo.Droid
{
    /// <summary>
    /// Name sets the Java class name Android registers for this service, which the manifest entry
    /// and any explicit intent must match.
    /// </summary>
    [Service(Name = "hw.viewer.DataExchangeService")]
    public class DataExchangeService : Service
    {
        private static readonly string TAG = typeof(DataExchangeService).FullName;

        private CancellationTokenSource _cts;
        /// <summary>
        /// Becomes true only after StartForeground succeeds in the START branch, and false again on
        /// any stop. Finished and the reload and continue branches read it.
        /// </summary>
        private bool isStarted = false;

        /// <summary>
        /// Both properties resolve through DependencyService on every access. The cast throws if
        /// the registered ISysNotificationManager is not a SysNotificationManager.
        /// </summary>
        private ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();
        private SysNotificationManager NotificationManager => (SysNotificationManager)DependencyService.Get<ISysNotificationManager>();

        private static Context AppContext => Android.App.Application.Context;

        /// <summary>
        /// Returning null refuses binding, so the service runs only through start intents.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            Android.Util.Log.Debug(TAG, "OnBind");

            Logger.Debug("OnBind service");

            return null;
        }

        public override void OnCreate()
        {
            try
            {
                base.OnCreate();

                Android.Util.Log.Debug(TAG, "OnCreate");

                // The service can be created in a process where Forms has not been initialized
                // yet. Init must run first so that the Logger lookup and the storage setup below
                // work.
                if (!Xamarin.Forms.Forms.IsInitialized)
                {
                    Android.Util.Log.Debug(TAG, "Init XF");
                    Xamarin.Forms.Forms.Init(AppContext, null);

                    Logger.Debug("Init XF from {0}", TAG);

                    //sec_storage_pwd already allocated in MainActivity
                    if (String.IsNullOrEmpty(ProtectedFileImplementation.StoragePassword))
                    {
                        // Both values are assigned only when no password is set yet, so a password
                        // already set earlier in this process is kept.
                        SecureStorageImplementation.StorageType = Plugin.SecureStorage.StorageTypes.AndroidKeyStore;
                        ProtectedFileImplementation.StoragePassword = MainActivity.sec_storage_pwd;
                    }
                }

                Logger.Debug("{0}.OnCreate", TAG);

                // The handler is attached to a shared instance that outlives this service, so
                // OnDestroy must detach it again.
                DataRequestService.Instance.Finished += DataRequestService_Finished;
            }
            catch (Exception e)
            {
                Logger.Error(e, "{0}.OnCreate()", TAG);
            }
        }

        private void DataRequestService_Finished(object sender, EventArgs e)
        {
            try
            {
                // The isStarted check makes a Finished event that arrives after a STOP, or before
                // any START, do nothing.
                if (isStarted)
                {
                    Android.Util.Log.Info(TAG, "DataRequestService_Finished: Stopping the service.");
                    Logger.Debug("DataRequestService_Finished: Stopping the service.");

                    // Passing true also removes the progress notification shown by
                    // StartForeground.
                    StopForeground(true);
                    StopSelf();
                    isStarted = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "DataRequestService_Finished()");
            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Android.Util.Log.Debug(TAG, "OnStartCommand");

            // A null intent leaves nothing to do, so the service stops at once.
            if (intent == null)
            {
                Logger.Debug("OnStartCommand: empty intent");

                StopSelf();
                isStarted = false;
            }
            else if (intent.Action.Equals(Constants.ACTION_START_SERVICE))
            {
                // A repeated START while a pass is running is ignored. This keeps one sync and one
                // token source at a time.
                if (isStarted)
                {
                    Android.Util.Log.Info(TAG, "OnStartCommand: The service is already running.");
                    Logger.Debug("OnStartCommand: The service is already running.");
                }
                else
                {
                    try
                    {
                        Android.Util.Log.Info(TAG, "OnStartCommand: The service is starting.");
                        Logger.Debug("OnStartCommand: The service is starting.");
                        // isStarted is set only after this call succeeds. If Build or
                        // StartForeground throws, the flag stays false and no sync starts.
                        StartForeground(Constants.SERVICE_RUNNING_NOTIFICATION_ID, NotificationManager.ProgressBuilder.Build());
                        isStarted = true;

                        // The token cancels itself 30 minutes after this line, for example at
                        // 10:30 for a start at 10:00. OnDestroy can cancel it earlier.
                        _cts = new CancellationTokenSource(TimeSpan.FromMinutes(30));

                        // The result is not awaited here. The service stops only through the
                        // Finished event or a STOP intent.
                        DataRequestService.Instance.SynchronizationTask(_cts.Token);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "OnStartCommand() ACTION_START_SERVICE");
                    }
                }
            }
            else if (intent.Action.Equals(Constants.ACTION_STOP_SERVICE))
            {
                try
                {
                    Android.Util.Log.Info(TAG, "OnStartCommand: ACTION_STOP_SERVICE");
                    Logger.Debug("OnStartCommand: ACTION_STOP_SERVICE");

                    // STOP acts whether or not a pass is running.
                    StopForeground(true);
                    StopSelf();
                    isStarted = false;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "OnStartCommand() ACTION_STOP_SERVICE");
                }
            }
            else if (intent.Action.Equals(Constants.ACTION_RELOAD_ATTACHMENTS))
            {
                try
                {
                    Android.Util.Log.Info(TAG, "OnStartCommand: ACTION_RELOAD_ATTACHMENTS.");
                    Logger.Debug("OnStartCommand: ACTION_RELOAD_ATTACHMENTS.");

                    var notificationManager = new SysNotificationManager();
                    notificationManager.CancelStorageUnavailableNotification();

                    AppContext.SendBroadcast(new Intent("android.intent.action.CLOSE_SYSTEM_DIALOGS"));//collapse the status bar.

                    var i = new Intent(AppContext, typeof(MainActivity));
                    // NewTask is needed to start an activity from the application context.
                    // ClearTask drops the existing task, so MainActivity starts fresh.
                    i.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    AppContext.StartActivity(i);

                    // When a sync is running, the service stays alive until Finished. Otherwise
                    // this intent's work is done and the service stops.
                    if (!isStarted) StopSelf();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "OnStartCommand() ACTION_RELOAD_ATTACHMENTS");
                }
            }
            else if (intent.Action.Equals(Constants.ACTION_CONTINUE_SERVICE))
            {
                try
                {
                    Android.Util.Log.Info(TAG, "OnStartCommand: ACTION_CONTINUE_SERVICE");
                    Logger.Debug("OnStartCommand: ACTION_CONTINUE_SERVIC");

                    var notificationManager = new SysNotificationManager();
                    notificationManager.CancelStorageUnavailableNotification();

                    AppContext.SendBroadcast(new Intent("android.intent.action.CLOSE_SYSTEM_DIALOGS"));//collapse the status bar.

                    // Clears the paused flag and writes the global settings back, so the change
                    // persists.
                    LocalDatabaseAccess.GlobalSettings.ServiceIsPaused = false;
                    LocalDatabaseAccess.Instance.SaveGlobalSettings();

                    if (!isStarted) StopSelf();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "OnStartCommand() ACTION_CONTINUE_SERVICE");
                }
            }

            // This tells Android not to restart the service if it is killed to reclaim resources.
            return StartCommandResult.NotSticky;
        }

        /// <summary>
        /// Only logs; removing the task does not stop the service here.
        /// </summary>
        public override void OnTaskRemoved(Intent rootIntent)
        {
            Android.Util.Log.Debug(TAG, "OnTaskRemoved");

            Logger.Debug("OnTaskRemoved service");

            base.OnTaskRemoved(rootIntent);
        }

        public override bool OnUnbind(Intent intent)
        {
            Android.Util.Log.Debug(TAG, "OnUnbind");

            Logger.Debug("OnUnbind service");

            return base.OnUnbind(intent);
        }

        public override void OnDestroy()
        {
            try
            {
                Android.Util.Log.Debug(TAG, "OnDestroy");

                Logger.Debug("OnDestroy service");

                // Removes the progress notification even when the service is destroyed without
                // passing through a stop path.
                NotificationManager.CancelProgressNotification();

                if (_cts != null)
                {
                    // The token may already be cancelled by its 30-minute timeout, so Cancel is
                    // called only when no cancellation has been requested yet.
                    if (!_cts.IsCancellationRequested)
                        _cts.Cancel();
                    // Its timer goes with it.
                    _cts.Dispose();
                }

                // Detaching here prevents the singleton from calling back into a destroyed
                // service.
                DataRequestService.Instance.Finished -= DataRequestService_Finished;

                base.OnDestroy();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Service.OnDestroy()");
            }
        }
    }
}
