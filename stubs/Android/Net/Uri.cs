// Replacement for the Android host (no Android SDK here): android.net.Uri.
using Android.OS;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public string Scheme
        {
            get
            {
                int colon = _text.IndexOf(':');
                return colon > 0 ? _text.Substring(0, colon) : null;
            }
        }

        public static Uri Parse(string uriString)
        {
            // A null string is stored as given here, whereas Android's Parse throws on null.
            return new Uri(uriString);
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
