// Replacement for the Android host (no Android SDK here): android.provider.Settings.Global. The phone runs with animations turned off (developer option
// "Animator duration scale" at 0), so Forms animations end at once, as they do on such a device.
using System.Collections.Generic;
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public static class Global
        {
            public const string AnimatorDurationScale = "animator_duration_scale";

            private static readonly Dictionary<string, float> s_values = new Dictionary<string, float>
            {
                [AnimatorDurationScale] = 0f
            };

            public static float GetFloat(ContentResolver cr, string name, float def)
            {
                return s_values.TryGetValue(name, out float value) ? value : def;
            }
        }
    }
}
