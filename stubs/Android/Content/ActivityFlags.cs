// Replacement for the Android host (no Android SDK here): android.content.Intent flags.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        ClearTask = 0x8000,
        NoAnimation = 0x10000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }
}
