using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xtension.Markup
{
    /// <summary>
    /// True for a number of any numeric type above zero; false for null and non-numbers.
    /// </summary>
    public class GreaterThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IConvertible number && !(value is string) && number.ToDouble(culture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
