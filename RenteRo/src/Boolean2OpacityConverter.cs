using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Full opacity for true; false (or no value) dims the view to half.
    /// </summary>
    public class Boolean2OpacityConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? 1.0 : 0.5;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
