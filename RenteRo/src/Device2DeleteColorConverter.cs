using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A device being removed to the colour of its spinner, drawn over the device icon.
    /// </summary>
    public class Device2DeleteColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DeviceObject ? ResourceHelper.getNamedColorResource("OverImageTextColor", Color.White) : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
