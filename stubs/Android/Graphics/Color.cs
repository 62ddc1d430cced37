// Replacement for the Android host (no Android SDK here): android.graphics.Color as a packed ARGB value.
namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha << 24) | (red << 16) | (green << 8) | blue);
        }

        public static implicit operator int(Color color)
        {
            return color._argb;
        }
    }
}
