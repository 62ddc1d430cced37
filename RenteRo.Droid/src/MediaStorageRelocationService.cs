/*
 * Keeps relocation of stored media from a source path to a destination path running as an Android
 * foreground service. OnStartCommand switches on the intent's action: the start action reads the
 * "src" and "dst" extras, promotes the service to the foreground with the copy-progress
 * notification, sets isStarted and calls RunRelocateStorage on the shared StorageRelocationService
 * instance. The stop action, or that instance's Finished event once this service started the work,
 * leaves the foreground and stops the service. isStarted is the only state these paths share.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using DataLayer.Services;
using DataLayer.Helpers;

using Xamarin.Forms;

using Serilog;

using Java.IO;


namespace RenteRo.Droid
{
    /// <summary>
    /// Foreground service that keeps the process alive while stored media is relocated.
    /// </summary>
    [Service(Name = "hw.viewer.StorageRelocationService")]
    public class MediaStorageRelocationService : Service
    {
        /// <summary>
        /// The full type name serves both as the logcat tag and as the prefix of every Serilog
        /// message here.
        /// </summary>
        private static readonly string TAG = typeof(MediaStorageRelocationService).FullName;

        /// <summary>
        /// Guards against starting a second relocation while one is running.
        /// </summary>
        private bool isStarted;

        /// <summary>
        /// Resolved on each access rather than cached. It asks for the logger with id 0, which
        /// LogProvider creates once and then reuses.
        /// </summary>
        private ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();
        /// <summary>
        /// The cast requires the registered ISysNotificationManager to be the concrete
        /// SysNotificationManager; otherwise reading it throws InvalidCastException, which
        /// OnStartCommand's try block catches and logs.
        /// </summary>
        private SysNotificationManager NotificationManager => (SysNotificationManager)DependencyService.Get<ISysNotificationManager>();
        /// <summary>
        /// Returning null refuses binding, so the service is driven only through start intents.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            // We don't use binding, so return null
            Android.Util.Log.Debug(TAG, $"OnBind");
            Logger.Debug("{0}.OnBind service", TAG);
            return null;
        }

        public override void OnCreate()
        {
            try
            {
                base.OnCreate();
                Android.Util.Log.Debug(TAG, $"OnCreate");
                // Subscribed in OnCreate and removed in OnDestroy, so the handler follows the
                // service's lifetime.
                StorageRelocationService.Instance.Finished += StorageRelocationService_Finished;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "{0}.OnCreate()", TAG);
            }
        }

        /// <summary>
        /// The try keeps an exception from StopForeground or StopSelf from escaping into the code
        /// that raised Finished.
        /// </summary>
        private void StorageRelocationService_Finished(object sender, System.EventArgs e)
        {
            try
            {
                // Stops only if this service started the work; a finish event while idle is
                // ignored.
                if (isStarted)
                {
                    Android.Util.Log.Info(TAG, $"StorageRelocationService_Finished: Stopping the service.");
                    Logger.Debug("StorageRelocationService_Finished: Stopping the service.");
                    StopForeground(true);
                    StopSelf();
                    isStarted = false;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "StorageRelocationService_Finished()");               
            }
        }
        /// <summary>
        /// Each startService intent arrives here, and repeated start requests during a relocation
        /// are only logged because isStarted is already true.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Android.Util.Log.Debug(TAG, $"OnStartCommand");
            Logger.Debug("{0}.OnStartCommand", TAG);

            // A null intent means a restart with no command, so there is nothing to do.
            if (intent == null)
            {
                Logger.Debug("{0}.OnStartCommand: empty intent", TAG);
                StopSelf();
                isStarted = false;
            }
            else if (intent.Action.Equals(Constants.ACTION_START_SERVICE))
            {
                Logger.Debug("{0}.OnStartCommand: ACTION_START_SERVICE", TAG);

                if (isStarted)
                {
                    Android.Util.Log.Info(TAG, $"OnStartCommand: The service is already running.");
                    Logger.Debug("{0}.OnStartCommand: The service is already running.", TAG);
                }
                else
                {
                    try
                    {
                        // GetStringExtra returns null when a key is absent, which the empty check
                        // below treats the same as an empty string.
                        string srcPath = intent.GetStringExtra("src");
                        string dstPath = intent.GetStringExtra("dst");

                        // Missing paths leave the service running but not foreground or started.
                        if(string.IsNullOrEmpty(srcPath) || string.IsNullOrEmpty(dstPath))
                        {
                            Logger.Debug("{0}.OnStartCommand: paths are undefined!", TAG);
                        }
                        else
                        {
                            Logger.Debug("{0}.OnStartCommand: {1} -> {2}", TAG, srcPath, dstPath);

                            // Must go foreground before the long-running work begins.
                            StartForeground(Constants.RELOCATION_SERVICE_RUNNING_NOTIFICATION_ID, NotificationManager.CopyProgressBuilder.Build());
                            // The flag is set before RunRelocateStorage, so a Finished event
                            // raised during that call still finds isStarted true and stops the
                            // service.
                            isStarted = true;

                            StorageRelocationService.Instance.RunRelocateStorage(srcPath, dstPath);
                        }
                    }
                    catch(System.Exception ex)
                    {
                        Logger.Error(ex, "{0}.OnStartCommand()", TAG);
                    }
                }
            }
            else if (intent.Action.Equals(Constants.ACTION_STOP_SERVICE))
            {
                // The stop action applies whether or not a relocation is running, and nothing here
                // cancels the relocation itself.
                try
                {
                    Android.Util.Log.Info(TAG, $"OnStartCommand: ACTION_STOP_SERVICE");
                    Logger.Debug("{0}.OnStartCommand: ACTION_STOP_SERVICE", TAG);
                    StopForeground(true);
                    StopSelf();
                    // Clearing the flag makes a later Finished event a no-op, so the service is
                    // not stopped a second time.
                    isStarted = false;
                }
                catch (System.Exception ex)
                {
                    Logger.Error(ex, "{0}.OnStartCommand()", TAG);
                }
            }
            Logger.Debug($"{TAG}.OnStartCommand result: {StartCommandResult.NotSticky}");
            // Not sticky: the system does not restart the service after killing it, so an
            // interrupted relocation is not resumed.
            return StartCommandResult.NotSticky;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            Android.Util.Log.Debug(TAG, $"OnTaskRemoved");
            Logger.Debug("{0}.OnTaskRemoved", TAG);
            base.OnTaskRemoved(rootIntent);
        }

        public override bool OnUnbind(Intent intent)
        {
            Android.Util.Log.Debug(TAG, $"OnUnbind");
            Logger.Debug("{0}.OnUnbind service", TAG);
            return base.OnUnbind(intent);
        }

        public override void OnDestroy()
        {
            Android.Util.Log.Debug(TAG, $"OnDestroy");
            Logger.Debug("{0}.OnDestroy service", TAG);
            // Unsubscribing stops the shared relocation instance from keeping this destroyed
            // service reachable through its event and calling StopSelf on it.
            StorageRelocationService.Instance.Finished -= StorageRelocationService_Finished;
            base.OnDestroy();
        }
    }
}
