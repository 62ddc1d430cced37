/*
 * Schedules and controls the app's Android background work and reacts to system broadcasts.
 * BackgroundServiceManager is registered as the IBackgroundService dependency and sets a repeating
 * AlarmManager alarm that targets AlarmReceiver. Each alarm delivery starts DataExchangeService
 * and records the time in the static AlarmReceiver.lastLaunchTime, which the next scheduling call
 * reads to choose the first delay. The manager also starts, stops and checks
 * MediaStorageRelocationService, passing source and destination paths as extras. MyBootReceiver
 * rebuilds the alarm after a reboot from stored settings, and MediaActionsReceiver reacts to
 * storage mount changes; each receiver sets up Xamarin.Forms and secure storage itself before
 * using shared services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Xamarin.Forms;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Log = Android.Util.Log;

[assembly: Dependency(typeof(RenteRo.Droid.BackgroundServiceManager))]





namespace RenteRo.Droid
{
	public class BackgroundServiceManager : DataLayer.Helpers.IBackgroundService
	{
		static readonly string TAG = typeof(BackgroundServiceManager).FullName;

		/// <summary>
		/// The application context rather than an activity, so the manager also works from
		/// receivers and services with no activity on screen.
		/// </summary>
		public static Context AppContext
		{
			get { return global::Android.App.Application.Context; }
		}

		/// <summary>
		/// Resolved through DependencyService on every access, so Xamarin.Forms must be initialized
		/// first; the receivers below do that before their first Logger call.
		/// </summary>
		private ILogger Logger
		{
			get
			{
				return DependencyService.Get<DataLayer.Helpers.ILogProvider>().GetLogger();
			}
		}

		public BackgroundServiceManager()
		{

		}


		#region DataExchangeService
		/// <summary>
		/// Starts the service only if no instance is found running, so a call made while a move is
		/// under way sends nothing and its paths are dropped. Returns true in every case, also when
		/// starting throws; the exception is only logged.
		/// </summary>
		public bool StartBackgroundStorageRelocationService(string srcPath, string dstPath)
		{
			Intent intent = new Intent(AppContext, typeof(MediaStorageRelocationService));
			intent.SetAction(Constants.ACTION_START_SERVICE)
				.PutExtra("src", srcPath)
				.PutExtra("dst", dstPath)
			;

			try
			{
				if (!IsStorageRelocationServiceRunning())
				{
					// From Android 8.0 (API 26) a service started while the app may be in the
					// background has to go through StartForegroundService.
					if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
					{
						ComponentName name = AppContext.StartForegroundService(intent);
						Logger.Debug($"Start foreground service {name}");
					}
					else
					{
						ComponentName name = AppContext.StartService(intent);
						Logger.Debug($"Start service {name}");
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex, ex.Message);
			}

			return true;
		}

		public bool StopBackgroundStorageRelocationService()
		{
			Intent intent = new Intent(AppContext, typeof(MediaStorageRelocationService));
			intent.SetAction(Constants.ACTION_STOP_SERVICE);

			if (IsStorageRelocationServiceRunning())
			{
				AppContext.StopService(intent);
			}
			return true;
		}


		/// <summary>
		/// Looks for a running service whose process name equals the package name and whose class
		/// name ends with the service type name, so a service running in a differently named
		/// process is not counted.
		/// </summary>
		public bool IsStorageRelocationServiceRunning()
		{
			bool rval = false;

			ActivityManager manager = (ActivityManager)AppContext.GetSystemService(Context.ActivityService);
			// int.MaxValue puts no cap on the length of the returned list.
			IList<ActivityManager.RunningServiceInfo> services = manager.GetRunningServices(int.MaxValue);

			foreach (ActivityManager.RunningServiceInfo service in services)
			{
				if (service.Process == AppContext.PackageName
					&& service.Service.ClassName.EndsWith(nameof(MediaStorageRelocationService)))
				{
					rval = true;
					break;
				}
			}

			Logger.Verbose("IsStorageRelocationServiceRunning = {0}", rval);

			return rval;
		}


		#endregion

		/// <summary>
		/// Interval is in minutes. The first firing is offset so the period counts from the last
		/// alarm delivery in this process rather than from now, unless immediate is set or nothing
		/// has run yet.
		/// </summary>
		public bool StartBackgroundService(int interval, bool immediate = false)
		{
			Logger.Verbose("BackgroundServiceManager::StartBackgroundService()");

			Log.Info(TAG, "StartAlarm");

			try
			{
				AlarmManager am = (AlarmManager)AppContext.GetSystemService(Context.AlarmService);

				Intent intent = new Intent(AppContext, typeof(AlarmReceiver));
				// Request code 0 and this same explicit intent are also used by the stop and
				// status methods, so all three refer to one PendingIntent; UpdateCurrent reuses it
				// if it already exists.
				PendingIntent pi = PendingIntent.GetBroadcast(AppContext, 0, intent,
					PendingIntentFlags.UpdateCurrent);

				if (pi == null)
				{
					Log.Warn(TAG, $"Unable to get broadcast intent {intent}");
					Logger.Warning($"Unable to get broadcast intent {intent}");
					return false;
				}


				// One-second default, kept when nothing has run yet or immediate is true.
				int delayMs = 1000;
				int minDelay = 1000;
				if (AlarmReceiver.lastLaunchTime > DateTime.MinValue && !immediate)
				{
					// Remaining seconds of the period, truncated to whole seconds before
					// conversion to ms. Example: interval 30, last launch 600.4 s ago gives
					// (int)(1800 - 600.4) = 1199, so 1199000 ms; once more than the period has
					// passed the result is negative and is raised to 1000 below.
					delayMs = (int)(interval * 60 - DateTime.Now.Subtract(AlarmReceiver.lastLaunchTime).TotalSeconds) * 1000;
				}
				delayMs = delayMs < minDelay ? minDelay : delayMs;
				Logger.Debug($"Setting periodic service: lastLaunch = {AlarmReceiver.lastLaunchTime:G}; delay = {delayMs / 1000} sec; period = {interval} min");

				// Below 15 minutes an exact repeating alarm uses the requested period, with 0 or
				// less raised to 1 minute. Longer intervals use inexact alarms with the nearest
				// standard period at or below them, so 20 fires about every 15 minutes and 45
				// about every 30.
				if (interval < 15)
				{
					interval = interval < 1 ? 1 : interval;
					am.SetRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + delayMs, interval * 60 * 1000, pi);
				}
				else if (interval < 30)
				{
					// можно запустить 4 раза в час
					am.SetInexactRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + delayMs, AlarmManager.IntervalFifteenMinutes, pi);
				}
				else if (interval < 60)
				{
					// можно запустить 2 раза в час
					am.SetInexactRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + delayMs, AlarmManager.IntervalHalfHour, pi);
				}
				else
				{
					am.SetInexactRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + delayMs, AlarmManager.IntervalHour, pi);
				}

				// The return value is unused; the call only logs whether the PendingIntent now
				// exists.
				IsBackgroundServiceRunnning();

				return true;
			}
			catch (Exception ex)
			{
				Logger.Error(ex, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// NoCreate yields null when no alarm was ever set, leaving nothing to cancel. Otherwise
		/// both the PendingIntent and the alarm holding it are cancelled, and DataExchangeService,
		/// which an earlier alarm may have started, is stopped as well.
		/// </summary>
		public bool StopBackgroundService()
		{
			Logger.Verbose("BackgroundServiceManager::StopBackgroundService()");

			Log.Info(TAG, "CancelAlarm");

			try
			{
				Intent intent = new Intent(AppContext, typeof(AlarmReceiver));
				PendingIntent pi = PendingIntent.GetBroadcast(AppContext, 0, intent,
					PendingIntentFlags.NoCreate);

				if (pi != null)
				{
					pi.Cancel();
					AlarmManager am = (AlarmManager)AppContext.GetSystemService(Context.AlarmService);
					am.Cancel(pi);
				}



				Intent intentService = new Intent(AppContext, typeof(DataExchangeService))
					.SetAction(Constants.ACTION_STOP_SERVICE);

				AppContext.StopService(intentService);

				return true;
			}
			catch (Exception ex)
			{
				Logger.Error(ex, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The existence of the PendingIntent serves as the running flag: NoCreate returns null
		/// instead of creating one, and once StopBackgroundService has cancelled it, the lookup
		/// returns null again.
		/// </summary>
		public bool IsBackgroundServiceRunnning()
		{
			Intent intent = new Intent(AppContext, typeof(AlarmReceiver));
			PendingIntent pi = PendingIntent.GetBroadcast(AppContext, 0, intent,
				PendingIntentFlags.NoCreate);

			bool isRunning = (pi != null);

			Log.Debug(TAG, "Alarm is {0}", isRunning ? "active" : "inactive");
			Logger.Debug("Alarm is {0}", isRunning ? "active" : "inactive");

			return isRunning;
		}
	}//BackgorundManager



	[BroadcastReceiver(Name = "hw.viewer.alarmreceiver", Enabled = true)]
	public class AlarmReceiver : BroadcastReceiver
	{
		static readonly string TAG = typeof(AlarmReceiver).FullName;

		private ILogger Logger
		{
			get
			{
				return DependencyService.Get<DataLayer.Helpers.ILogProvider>().GetLogger();
			}
		}

		/// <summary>
		/// Held only in memory: a new process starts at MinValue, which StartBackgroundService
		/// treats as never launched.
		/// </summary>
		internal static DateTime lastLaunchTime = DateTime.MinValue;

		public AlarmReceiver()
		{

		}

		/// <summary>
		/// Runs on each alarm delivery, possibly in a fresh process with no activity, so Forms and
		/// secure storage are set up before any DependencyService lookup.
		/// </summary>
		public override void OnReceive(Context context, Intent intent)
		{
			// Init XF
			if (!global::Xamarin.Forms.Forms.IsInitialized)
			{
				Log.Debug(TAG, "Init XF");
				Xamarin.Forms.Forms.Init(context, null);
				Logger.Debug("Init XF from {0}", TAG);

				// The storage type and password are set only when no earlier code in this process
				// has already set the password.
				if (string.IsNullOrEmpty(Plugin.SecureStorage.ProtectedFileImplementation.StoragePassword))
				{
					Plugin.SecureStorage.SecureStorageImplementation.StorageType = Plugin.SecureStorage.StorageTypes.PreferencesProtected;
					Plugin.SecureStorage.ProtectedFileImplementation.StoragePassword = MainActivity.sec_storage_pwd;
				}

			}

			Logger.Verbose(this.GetType().Name + "::OnReceive()");

			Log.Info(TAG, $"OnReceive");

			// Recorded before the service start, so a failed start still moves the reference point
			// for the next schedule.
			lastLaunchTime = DateTime.Now;

			Intent serviceIntent = new Intent(context, typeof(DataExchangeService));
			serviceIntent.SetAction(Constants.ACTION_START_SERVICE);
			try
			{
				if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
				{
					ComponentName name = context.StartForegroundService(serviceIntent);
					Logger.Debug($"Start foreground service {name}");
				}
				else
				{
					ComponentName name = context.StartService(serviceIntent);
					Logger.Debug($"Start service {name}");
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex, ex.Message);
			}
		}
	}



	[BroadcastReceiver(Name = "hw.viewer.bootreceiver", Enabled = true)]
	[IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED", "android.intent.action.REBOOT",
		"android.intent.action.LOCKED_BOOT_COMPLETED"})]
	public class MyBootReceiver : BroadcastReceiver
	{
		static readonly string TAG = typeof(MyBootReceiver).FullName;

		private ILogger Logger
		{
			get
			{
				return DependencyService.Get<DataLayer.Helpers.ILogProvider>().GetLogger();
			}
		}

		public MyBootReceiver()
		{

		}

		// Alarms do not survive a reboot, so the schedule is rebuilt here from stored settings.
		public override void OnReceive(Context context, Intent intent)
		{
			// Init XF
			if (!global::Xamarin.Forms.Forms.IsInitialized)
			{
				Log.Debug(TAG, "Init XF");
				Xamarin.Forms.Forms.Init(context, null);
				Logger.Debug("Init XF from {0}", TAG);

				if (string.IsNullOrEmpty(Plugin.SecureStorage.ProtectedFileImplementation.StoragePassword))
				{
					Plugin.SecureStorage.SecureStorageImplementation.StorageType = Plugin.SecureStorage.StorageTypes.PreferencesProtected;
					Plugin.SecureStorage.ProtectedFileImplementation.StoragePassword = MainActivity.sec_storage_pwd;
				}
			}

			Logger.Verbose(this.GetType().Name + "::OnReceive()");

			Log.Info(TAG, "OnReceive");


            try
            {
				// Needs both a token and a configured media path; a null ServiceIsPaused counts as
				// not paused. With a token but no path the user gets a warning notification
				// instead, and without a token nothing happens.
				if (DataLayer.Services.DataRequestService.HasAccessToken
					&& !string.IsNullOrEmpty(DataLayer.Services.LocalDatabaseAccess.GlobalSettings.MediaStoragePath))
				{
					if (!DataLayer.Services.LocalDatabaseAccess.GlobalSettings.ServiceIsPaused.GetValueOrDefault())
                    {
						DependencyService.Get<DataLayer.Helpers.IBackgroundService>().StartBackgroundService(
							DataLayer.Services.LocalDatabaseAccess.GlobalSettings.PollingPeriod);
                    }
					
                }
                else if (DataLayer.Services.DataRequestService.HasAccessToken) // Не настроено хранилище медиафайлов
                {
					var notifyManager = new SysNotificationManager();
					notifyManager.MakeUnconfiguredStorageWarning();
                }
            }
			catch (Exception ex)
			{
				Logger.Error(ex, ex.Message);
			}
		}
	}


	/// <summary>
	/// The file data scheme is needed because media broadcasts carry the mount point as a file URI;
	/// without it the filter would not match them.
	/// </summary>
	[BroadcastReceiver(Name = "hw.viewer.mediareceiver", Enabled = true)]
	[IntentFilter(new[] { "android.intent.action.MEDIA_MOUNTED", "android.intent.action.MEDIA_UNMOUNTED", "android.intent.action.MEDIA_REMOVED" },
	              DataScheme = "file")]
	public class MediaActionsReceiver : BroadcastReceiver
	{
		static readonly string TAG = typeof(MediaActionsReceiver).FullName;


		private ILogger Logger
		{
			get
			{
				return DependencyService.Get<DataLayer.Helpers.ILogProvider>().GetLogger();
			}
		}

		public MediaActionsReceiver()
		{

		}

		public override void OnReceive(Context context, Intent intent)
		{
			// Init XF
			if (!global::Xamarin.Forms.Forms.IsInitialized)
			{
				Log.Debug(TAG, "Init XF");
				Xamarin.Forms.Forms.Init(context, null);
				Logger.Debug("Init XF from {0}", TAG);

				if (string.IsNullOrEmpty(Plugin.SecureStorage.ProtectedFileImplementation.StoragePassword))
				{
					Plugin.SecureStorage.SecureStorageImplementation.StorageType = Plugin.SecureStorage.StorageTypes.PreferencesProtected;
					Plugin.SecureStorage.ProtectedFileImplementation.StoragePassword = MainActivity.sec_storage_pwd;
				}
			}

			Logger.Verbose(this.GetType().Name + "::OnReceive()");

			Log.Info(TAG, "OnReceive");


			try
            {
				// All three media events lead to the same check of the configured media path; only
				// a failed check notifies the data service.
				if(!DataLayer.Services.LocalDatabaseAccess.Instance.CheckMediaPath())
                {
					DataLayer.Services.DataRequestService.Instance.OnStorageUnavailable();
                }
			}
			catch (Exception ex)
			{
				Logger.Error(ex, ex.Message);
			}
		}
	}

}
