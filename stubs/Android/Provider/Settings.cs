// Replacement for the Android host (no Android SDK here): android.provider.Settings.Global. Nobody changed the phone's
// developer options, so no setting is stored and each read answers the caller's default (for
// "Animator duration scale", Android's 1: animations run).
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public static class Global
        {
            public const string AnimatorDurationScale = "animator_duration_scale";

            public static float GetFloat(ContentResolver cr, string name, float def)
            {
                return def;
            }
        }
    }
}
