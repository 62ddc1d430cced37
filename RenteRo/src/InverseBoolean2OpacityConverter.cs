using System;
using System.Globalization;

namespace RenteRo
{
    /// <summary>
    /// True dims the view to half, e.g. an expired licence; false (or no value) keeps it opaque:
    /// Boolean2OpacityConverter of the opposite value.
    /// </summary>
    public class InverseBoolean2OpacityConverter : Boolean2OpacityConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return base.Convert(!(value is bool flag && flag), targetType, parameter, culture);
        }
    }
}
