// Replacement for the Android host (no Android SDK here): java.util.Locale, compared by language and country.
using System.Globalization;

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country)
        {
            // Both parts are kept as given and compared case-sensitively, whereas Java lowercases
            // the language, uppercases the country and throws on a null argument.
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public string Language { get; }

        public string Country { get; }

        public static Locale Default
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                string country = culture.Name.Contains("-") ? culture.Name.Substring(culture.Name.IndexOf('-') + 1) : string.Empty;
                return new Locale(culture.TwoLetterISOLanguageName, country);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is Locale other && other.Language == Language && other.Country == Country;
        }

        public override int GetHashCode()
        {
            return (Language + "_" + Country).GetHashCode();
        }
    }
}
