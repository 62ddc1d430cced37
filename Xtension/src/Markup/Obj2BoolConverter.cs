/*
 * Returns a boxed bool that is false only for null, so even false, zero or an empty string gives
 * true. ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xtension.Markup
{
    /// <summary>
    /// True for any value but null.
    /// </summary>
    public class Obj2BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
