// Replacement for the Android host (no Android SDK here): android.content.res.Configuration orientations.
namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }
}
