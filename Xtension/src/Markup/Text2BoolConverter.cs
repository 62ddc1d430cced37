using System;
using System.Globalization;
using Xamarin.Forms;

namespace Xtension.Markup
{
    /// <summary>
    /// True for a value whose text is not empty: shows a view only when it has text.
    /// </summary>
    public class Text2BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
