using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// The action of an app action record (ActivityObject.TypeExtension) as a word; an unknown
    /// value is shown as its number.
    /// </summary>
    public class AppActivityType2TextConverter : IValueConverter
    {
        static readonly string[] Actions = { "", "Installed", "Opened", "Closed", "Removed" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int action && action > 0 && action < Actions.Length ? Actions[action] : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
