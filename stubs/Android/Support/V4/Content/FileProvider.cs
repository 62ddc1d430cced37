// Replacement for the Android host (no Android SDK here): the support library's FileProvider: a content address for a file.
using Android.Content;

namespace Android.Support.V4.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse($"content://{authority}/root{file.AbsolutePath}");
        }
    }
}
