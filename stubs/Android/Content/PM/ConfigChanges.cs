// Replacement for the Android host (no Android SDK here): android:configChanges values.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Locale = 0x4,
        Orientation = 0x80,
        ScreenSize = 0x400,
        LayoutDirection = 0x2000
    }
}
