// Replacement for the Android host (no Android SDK here): Forms' Android platform's ColorExtensions.
namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return global::Android.Graphics.Color.Argb(Channel(self.A), Channel(self.R), Channel(self.G), Channel(self.B));
        }

        private static int Channel(double value)
        {
            return (int)System.Math.Round(System.Math.Max(0, System.Math.Min(1, value)) * 255);
        }
    }
}
