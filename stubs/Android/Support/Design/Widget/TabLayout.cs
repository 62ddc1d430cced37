// Replacement for the Android host (no Android SDK here): the design library's TabLayout (nothing of it is called).
using Android.Content;

namespace Android.Support.Design.Widget
{
    public class TabLayout : Android.Views.ViewGroup
    {
        public TabLayout(Context context) : base(context)
        {
        }
    }
}
