// Replacement for the Android host (no Android SDK here): android.app.Service start flags.
using System;

namespace Android.App
{
    [Flags]
    public enum StartCommandFlags
    {
    }
}
