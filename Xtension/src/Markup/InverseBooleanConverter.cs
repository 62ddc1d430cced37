using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xtension.Markup
{
    /// <summary>
    /// The negation of a bool, both ways; a value that is not true counts as false.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
