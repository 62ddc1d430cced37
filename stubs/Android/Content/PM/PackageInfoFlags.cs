// Replacement for the Android host (no Android SDK here): android.content.pm.PackageManager flags.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
        Receivers = 0x2,
        Services = 0x4
    }
}
