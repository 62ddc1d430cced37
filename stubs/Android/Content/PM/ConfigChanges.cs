// Replacement for the Android host (no Android SDK here): android:configChanges values.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Locale = 0x4,
        Orientation = 0x80,
        ScreenLayout = 0x100,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        LayoutDirection = 0x2000
    }
}
