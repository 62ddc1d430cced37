/*
 * The checks run in a fixed order and the first that holds wins. A deleted device reads as
 * archived even with an expired licence or IsActive set, and an expired licence hides the active
 * flag. A value that is not a device gives an empty string.
 */
using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A device to the name of its state: archived, licence expired, inactive or active.
    /// </summary>
    public class DeviceStatus2TextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DeviceObject device))
                return string.Empty;
            if (device.IsDeleted)
                return Resx.AppResources._DeviceStatusArchive;
            if (device.ExpiredLicence)
                return Resx.AppResources._DeviceStatusLicExpired;
            return device.IsActive ? Resx.AppResources._DeviceStatusActive : Resx.AppResources._DeviceStatusInactive;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
