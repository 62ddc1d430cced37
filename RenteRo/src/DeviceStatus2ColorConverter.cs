/*
 * Maps DEVICE_STATUS values to a dot colour. Anything that is not a DEVICE_STATUS, or a status
 * that is not listed, gives Transparent, so no dot is seen.
 */
using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A device status to the colour of its dot: healthy, warning or critical.
    /// </summary>
    public class DeviceStatus2ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DeviceObject.DEVICE_STATUS status))
                return Color.Transparent;
            switch (status)
            {
                case DeviceObject.DEVICE_STATUS.NOSTATUS:
                    // NOSTATUS counts as healthy: the colour comes from the named resource
                    // OkColor, with GreenYellow passed as the second argument. UNKNOWN shares Gold
                    // with WARNING, and PENDING shares Red with CRITICAL.
                    return ResourceHelper.getNamedColorResource("OkColor", Color.GreenYellow);
                case DeviceObject.DEVICE_STATUS.WARNING:
                case DeviceObject.DEVICE_STATUS.UNKNOWN:
                    return Color.Gold;
                case DeviceObject.DEVICE_STATUS.CRITICAL:
                case DeviceObject.DEVICE_STATUS.PENDING:
                    return Color.Red;
                default:
                    return Color.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
