/*
 * Only a boxed true gives AppResources.StringYes; false, null and any non-bool value give
 * StringNo. ConvertBack throws, so bindings using this converter must be one-way.
 */
using System;
using System.Globalization;
using RenteRo.Resx;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A flag as the localized "Yes" or "No".
    /// </summary>
    public class Boolean2TextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? AppResources.StringYes : AppResources.StringNo;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
