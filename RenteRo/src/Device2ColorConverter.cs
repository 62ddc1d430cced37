using DataLayer.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    public class Device2ColorConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // A null or non-device value, or a missing or unrecognised parameter, yields
            // transparent rather than throwing.
            if (value == null || !(value is DeviceObject))
            {
                return Color.Transparent;
            }
            var dev = value as DeviceObject;
            var param = parameter as String;
            if (param != null)
            {
                if (param.Equals("CardBkg"))
                {
                    return convert2CardBkgColor(dev);
                }
                if (param.Equals("IconBkg"))
                {
                    return convert2IconBkgColor(dev);
                }
                if (param.Equals("Icon"))
                {
                    return convert2IconColor(dev);
                }
                if (param.Equals("Status"))
                {
                    return convert2StatusColor(dev);
                }
            }
            return Color.Transparent;
        }



        /// <summary>
        /// One-way only; bindings must not write back.
        /// </summary>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every device gets the same card background, white if the resource is missing.
        /// </summary>
        private Color convert2CardBkgColor(DeviceObject device)
        {
            return ResourceHelper.getNamedColorResource("BaseContainerColor", Color.White);
        }

        private Color convert2IconBkgColor(DeviceObject device)
        {
            // Greys out whenever the device is deleted, its licence expired, or the viewer itself
            // lacks a licence; this runs before the IsActive check, so even an active device turns
            // grey.
            if ( device.IsDeleted == true ||
                 device.ExpiredLicence == true ||
                 DataLayer.Services.LocalDatabaseAccess.Instance.HasViewerLicense == false )
            {
                return Color.LightGray;
            }
            if (device.IsActive)
            {
                return ResourceHelper.getNamedColorResource("DeviceColor", Color.CornflowerBlue);
            }
            return ResourceHelper.getNamedColorResource("InactiveDeviceColor", Color.CornflowerBlue.MultiplyAlpha(0.5));
        }

        private Color convert2IconColor(DeviceObject device)
        {
            var overText = ResourceHelper.getNamedColorResource("OverImageTextColor", Color.White);
            // Dims the tint to 70% of its alpha for inactive, deleted or expired devices. Unlike
            // the icon background, the viewer licence plays no part here.
            if (device.IsActive == false || device.IsDeleted == true || device.ExpiredLicence == true)
            {
                return overText.MultiplyAlpha(0.7);
            }
            else
            {
                return overText;
            }
        }

        private Color convert2StatusColor(DeviceObject device)
        {
            switch (device.DeviceStatus)
            {
                // NOSTATUS counts as healthy; any status not listed below falls to transparent.
                case DataLayer.Models.DeviceObject.DEVICE_STATUS.NOSTATUS:
                    return ResourceHelper.getNamedColorResource("OkColor", Color.GreenYellow);
                case DataLayer.Models.DeviceObject.DEVICE_STATUS.WARNING:
                case DataLayer.Models.DeviceObject.DEVICE_STATUS.UNKNOWN:
                    return Color.Gold;
                case DataLayer.Models.DeviceObject.DEVICE_STATUS.CRITICAL:
                case DataLayer.Models.DeviceObject.DEVICE_STATUS.PENDING:
                    return Color.Red;
                default:
                    return Color.Transparent;
            }
        }
    }
}
