// Replacement for the Android host (no Android SDK here): android.view.ViewGroup.
using Android.Content;

namespace Android.Views
{
    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }
    }
}
