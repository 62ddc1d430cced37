/*
 * Hosts the Xamarin.Forms app in a single Android launcher activity and provides three platform
 * services that shared code resolves through DependencyService: the Bluetooth device name, package
 * details and window theming. MainActivity.OnCreate sets the toolbar layouts, initializes Forms
 * once per process, configures secure storage and image caching, and loads the resources assembly
 * into Core before starting App. Any failure in that sequence is logged and the activity is
 * finished. Touch down and up events reach shared code as MotionParams messages. The theming
 * helpers act on the activity MainApp reports as current and do nothing when there is none.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Serilog;
using Android.Util;
using DataLayer.Helpers;
using Android.Support.V4.Content;
using System.Reflection;
using Xamarin.Forms;
using Android;
using Android.Content;
using DataLayer;
using System.Diagnostics;
using System.Security.Cryptography;
using Xtension.Android;
using Plugin.SecureStorage;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(RenteRo.Droid.BluetoothInfo))]
[assembly: Dependency(typeof(RenteRo.Droid.PackageInfo))]
[assembly: Dependency(typeof(RenteRo.Droid.DroidThemeHelper))]

namespace RenteRo.Droid
{
    /// <summary>
    /// Because Orientation, ScreenSize, Locale and LayoutDirection are listed in
    /// ConfigurationChanges, the system calls OnConfigurationChanged for them instead of recreating
    /// the activity. SingleTask keeps a single instance in its task.
    /// </summary>
    [Activity(Label = "HW Viewer", Icon = "@drawable/logo_owl", Theme = "@style/MyTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Locale | ConfigChanges.LayoutDirection, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        private static readonly string TAG = typeof(MainActivity).FullName;

        /// <summary>
        /// The locale captured at creation, which OnConfigurationChanged compares against on older
        /// devices.
        /// </summary>
        private Java.Util.Locale _locale;

        /// <summary>
        /// Assigned as the ProtectedFileImplementation storage password on every OnCreate.
        /// </summary>
        public static readonly string sec_storage_pwd = "STORAGE_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Resolves the logger through DependencyService on every access rather than caching it.
        /// </summary>
        private ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // For request code 10000, a cancelled result is passed to the base class as Ok. Every
            // other request passes through unchanged.
            if (requestCode == 10000 && resultCode == Result.Canceled)
            {
                base.OnActivityResult(requestCode, Result.Ok, data);
                return;
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // These layouts must be set before base.OnCreate, because FormsAppCompatActivity
                // reads them while it creates its views.
                TabLayoutResource = Resource.Layout.Tabbar;
                ToolbarResource = Resource.Layout.Toolbar;
                base.OnCreate(bundle);
                // The guard keeps Forms.Init to once per process when the activity is created
                // again, for example after Recreate.
                if (!global::Xamarin.Forms.Forms.IsInitialized)
                {
                    Android.Util.Log.Debug(TAG, "Init XF");
                    Forms.Init(this, bundle);
                    // Opening the database applies the saved logging level before the first line.
                    _ = DataLayer.Services.LocalDatabaseAccess.Instance;
                    Logger.Debug("Init XF from {0}", TAG);
                }

                _locale = Resources.Configuration.Locale;
                
                // Storage settings are static and are applied before LoadApplication, so App can
                // use secure storage as soon as it starts.
                SecureStorageImplementation.StorageType = StorageTypes.AndroidKeyStore;
                ProtectedFileImplementation.StoragePassword = sec_storage_pwd;
                
                FFImageLoading.Forms.Platform.CachedImageRenderer.Init(enableFastRenderer: true);

                try
                {
                    // If the resources assembly fails to load or Core.Init throws, LoadApplication
                    // is never reached and the activity closes.
                    var resourcesAssembly = Assembly.Load("AppResources");
                    Core.Init(this, resourcesAssembly, "RenteRo.Resx.AppResources", "");
                }
                catch (Exception e)
                {
                    Logger.Error(e, "OnCreate(Bundle bundle)");
                    Finish();
                    return;
                }
                
                LoadApplication(new App());
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "OnCreate(Bundle bundle)");
                
                Finish();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            Core.NotifyConfigurationChanged(newConfig);
            // On KitKat and earlier, a locale change handled here is followed by a full Recreate,
            // so that resources reload in the new language. Newer versions rely only on
            // Core.NotifyConfigurationChanged.
            if (Android.OS.Build.VERSION.SdkInt <= BuildVersionCodes.Kitkat &&
                (!_locale.Equals(newConfig.Locale)))
            {
                Recreate();
            }
        }

        public override void OnTrimMemory([GeneratedEnum] Android.Content.TrimMemory level)
        {
            // The image memory cache is cleared and a forced full collection runs for every trim
            // level, whatever its severity.
            FFImageLoading.ImageService.Instance.InvalidateMemoryCache();
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            base.OnTrimMemory(level);
        }

        /// <summary>
        /// Activity.OnTouchEvent receives only touches that no view consumed. The base result is
        /// returned unchanged after publishing.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent motion)
        {
            var result = base.OnTouchEvent(motion);
            if (motion.Action == MotionEventActions.Up)
            {
                // Up messages carry no coordinates. Down messages carry raw screen coordinates.
                // Move, Cancel and other actions publish nothing.
                MessagingCenter.Send(new MotionParams { Type = MotionType.Up }, "MotionParams");
            }
            else
            {
                if (motion.Action == MotionEventActions.Down)
                {
                    MessagingCenter.Send(new MotionParams
                                         {
                                             Type = MotionType.Down, X = motion.RawX, Y = motion.RawY
                                         }, "MotionParams");
                }
            }

            return result;
        }
    }

    public class BluetoothInfo : IBluetoothInfo
    {
        public string GetDeviceName()
        {
            // DefaultAdapter is null on devices without Bluetooth, which have no name to offer.
            var adapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
            // Returns null when there is no adapter.
            return adapter?.Name;
        }
    }

    public class PackageInfo : IApplicationInfo
    {
        private static Context AppContext => Android.App.Application.Context;

        public string GetAppName()
        {
            // Returns the package name, such as the application id, not the display label.
            return AppContext.PackageName;
        }

        public string GetAppVersion()
        {
            // Returns an empty string when no package info is available.
            var info = AppContext.PackageManager.GetPackageInfo(AppContext.PackageName, 0);
            if (info != null)
                return info.VersionName;

            return string.Empty;
        }

        /// <summary>
        /// This option for user is "Remove animation" in "Developer Options"
        /// </summary>
        /// <returns>If animations are disabled, false otherwise</returns>
        public bool AreAnimationsDisabled()
        {
            // Power save mode counts as animations disabled. If reading IsPowerSaveMode throws,
            // the check falls through to the animator scale.
            if (AppContext.GetSystemService(Context.PowerService) is Android.OS.PowerManager power)
            {
                try
                {
                    if (power.IsPowerSaveMode)
                    {
                        return true;
                    }
                }
                catch {}
            }
            // The default of 1 applies when the setting is absent, so only an explicit scale of 0
            // returns true. A scale of 0.5 returns false.
            var scale = Android.Provider.Settings.Global.GetFloat(AppContext.ContentResolver,
                                                                  Android.Provider.Settings.Global.AnimatorDurationScale,
                                                                  1);
            return scale == 0;
        }
    }

    /// <summary>
    /// Each member reads the window of MainApp.CurrentActivity. It does nothing, or returns false,
    /// when the application context is not MainApp or there is no activity or window. Exceptions
    /// are swallowed.
    /// </summary>
    public class DroidThemeHelper : Helpers.IThemeHelper
    {
        public bool KeepScreenOn
        {
            get
            {
                try
                {
                    if (Android.App.Application.Context is MainApp ma && ma.CurrentActivity != null &&
                        ma.CurrentActivity.Window != null)
                    {
                        var attrs = ma.CurrentActivity.Window.Attributes;
                        // This masks out the single flag. Any nonzero result means the screen is
                        // kept on.
                        return (attrs.Flags & WindowManagerFlags.KeepScreenOn) > 0;
                    }

                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            set
            {
                try
                {
                    if (Android.App.Application.Context is MainApp ma && ma.CurrentActivity != null &&
                        ma.CurrentActivity.Window != null)
                    {
                        var attrs = ma.CurrentActivity.Window.Attributes;
                        if (value)
                        {
                            attrs.Flags |= WindowManagerFlags.KeepScreenOn;
                        }
                        else
                        {
                            attrs.Flags &= ~WindowManagerFlags.KeepScreenOn;
                        }

                        // The changed attributes take effect only when they are assigned back to
                        // the window, so this write is required.
                        ma.CurrentActivity.Window.Attributes = attrs;
                    }

                }
                catch (Exception)
                {
                }
            }
        }

        public void MakeFullScreen()
        {
            try
            {
                if (Android.App.Application.Context is MainApp ma && ma.CurrentActivity != null &&
                    ma.CurrentActivity.Window != null)
                {
                    var attrs = ma.CurrentActivity.Window.Attributes;
                    // Fullscreen hides the status bar and TranslucentNavigation lets content
                    // extend under the navigation bar. RestoreFromFullScreen clears exactly these
                    // two flags.
                    attrs.Flags |= WindowManagerFlags.Fullscreen;
                    attrs.Flags |= WindowManagerFlags.TranslucentNavigation;
                    ma.CurrentActivity.Window.Attributes = attrs;
                }
            }
            catch (Exception)
            {
            }
        }

        public void RestoreFromFullScreen()
        {
            try
            {
                if (Android.App.Application.Context is MainApp ma && ma.CurrentActivity != null &&
                    ma.CurrentActivity.Window != null)
                {
                    var attrs = ma.CurrentActivity.Window.Attributes;
                    attrs.Flags &= ~WindowManagerFlags.Fullscreen;
                    attrs.Flags &= ~WindowManagerFlags.TranslucentNavigation;
                    ma.CurrentActivity.Window.Attributes = attrs;
                }
            }
            catch (Exception)
            {
            }
        }

        public void SetStatusBarColor(Color color)
        {
            // Window.SetStatusBarColor exists only from Lollipop on. Earlier versions ignore the
            // call.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                try
                {
                    if (Android.App.Application.Context is MainApp ma && ma.CurrentActivity != null &&
                        ma.CurrentActivity.Window != null)
                    {
                        // ToAndroid converts the Forms color to an Android color before it is
                        // applied.
                        ma.CurrentActivity.Window.SetStatusBarColor(color.ToAndroid());
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
