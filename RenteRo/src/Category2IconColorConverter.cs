using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A category's HasRecords to its icon colour: the colour over images when it has records,
    /// grey when it is empty.
    /// </summary>
    public class Category2IconColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool hasRecords && hasRecords ? ResourceHelper.getNamedColorResource("OverImageTextColor", Color.White) : Color.Gray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
