using System;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(RenteRo.Droid.DroidThemeHelper))]

namespace RenteRo.Droid
{
    public class DroidThemeHelper : Helpers.IThemeHelper
    {
        public bool KeepScreenOn
        {
            get
            {
                try
                {
                    // The window belongs to the activity tracked by MainApp; with no current
                    // activity or window the flag reads as off.
                    if (Android.App.Application.Context is MainApp ma && ma.CurrentActivity != null &&
                        ma.CurrentActivity.Window != null)
                    {
                        var val = ma.CurrentActivity.Window.Attributes;
                        return (val.Flags & WindowManagerFlags.KeepScreenOn) > 0;
                    }

                    return false;
                }
                catch (Exception ex)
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
                        var val = ma.CurrentActivity.Window.Attributes;
                        if (value)
                        {
                            val.Flags |= WindowManagerFlags.KeepScreenOn;
                        }
                        else
                        {
                            val.Flags &= ~WindowManagerFlags.KeepScreenOn;
                        }

                        // The changed attributes must be assigned back to the window for the flag
                        // to take effect; changing the copy alone does nothing.
                        ma.CurrentActivity.Window.Attributes = val;
                    }

                }
                catch (Exception ex)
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
                    var val = ma.CurrentActivity.Window.Attributes;
                    // Full screen hides the status bar and makes the navigation bar translucent;
                    // RestoreFromFullScreen clears the same two flags.
                    val.Flags |= WindowManagerFlags.Fullscreen;
                    val.Flags |= WindowManagerFlags.TranslucentNavigation;
                    ma.CurrentActivity.Window.Attributes = val;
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
                    var val = ma.CurrentActivity.Window.Attributes;
                    val.Flags &= ~WindowManagerFlags.Fullscreen;
                    val.Flags &= ~WindowManagerFlags.TranslucentNavigation;
                    ma.CurrentActivity.Window.Attributes = val;
                }
            }
            catch (Exception)
            {
            }
        }

        public void SetStatusBarColor(Color color)
        {
            // Status-bar colour needs API 21 or later; on older versions the call does nothing.
            if ((int) Android.OS.Build.VERSION.SdkInt >= 21)
            {
                try
                {
                    if (Android.App.Application.Context is MainApp ma && ma.CurrentActivity != null &&
                        ma.CurrentActivity.Window != null)
                    {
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
