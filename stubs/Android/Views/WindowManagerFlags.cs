// Replacement for the Android host (no Android SDK here): android.view.WindowManager.LayoutParams flags.
using System;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400,
        TranslucentNavigation = 0x8000000
    }
}
