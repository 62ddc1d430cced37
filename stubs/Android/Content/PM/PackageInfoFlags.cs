// Replacement for the Android host (no Android SDK here): android.content.pm.PackageManager flags.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
    }
}
