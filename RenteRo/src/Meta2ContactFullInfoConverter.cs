using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// An address-book entry's JSON (ActivityObject.ContactJSON) as lines "Field: value", one per
    /// value of a list, joined by Environment.NewLine. Text that is not a JSON object gives null.
    /// </summary>
    public class Meta2ContactFullInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            JObject contact;
            try
            {
                contact = value is string json ? JObject.Parse(json) : null;
            }
            catch (JsonReaderException)
            {
                return null;
            }
            if (contact == null)
                return null;

            var lines = contact.Properties().SelectMany(p =>
            {
                string name = p.Name.Length > 0 ? char.ToUpperInvariant(p.Name[0]) + p.Name.Substring(1) : p.Name;
                var values = p.Value is JArray list ? list.Select(v => v.ToString()) : new[] { p.Value.ToString() };
                return values.Where(v => v.Length > 0).Select(v => name + ": " + v);
            });
            return string.Join(Environment.NewLine, lines);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
