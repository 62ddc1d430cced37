using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A device to the status its dot shows: an archived device has none.
    /// </summary>
    public class DeviceProps2DeviceStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DeviceObject device))
                return DeviceObject.DEVICE_STATUS.NOSTATUS;
            return device.IsDeleted ? DeviceObject.DEVICE_STATUS.NOSTATUS : device.DeviceStatus;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
