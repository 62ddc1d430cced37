// Replacement for the Android host (no Android SDK here): the design library's TabLayout (nothing of it is called).
namespace Android.Support.Design.Widget
{
    public class TabLayout
    {
    }
}
