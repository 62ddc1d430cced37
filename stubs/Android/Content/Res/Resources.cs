// Replacement for the Android host (no Android SDK here): android.content.res.Resources.
namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources(Configuration configuration)
        {
            Configuration = configuration;
        }

        public Configuration Configuration { get; }
    }
}
