// Replacement for the Android host (no Android SDK here): the support library's AppCompatActivity.
namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
