/*
 * The input is taken with as NotificationType?, so null or any other kind of value becomes null
 * and falls to the default Notifications glyph, as does an unlisted type. Each listed type returns
 * one of the GrialShapesFont constants; for example, Sync gives Loop and NowPlaing gives Music.
 */
using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// The glyph (icon font of the FontIcon style) for a notification's type.
    /// </summary>
    public class NotificationType2TextImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as NotificationType?)
            {
                case NotificationType.Warning:
                    return GrialShapesFont.Warning;
                case NotificationType.Error:
                    return GrialShapesFont.Error;
                case NotificationType.License:
                    return GrialShapesFont.Certificate;
                case NotificationType.Storage:
                    return GrialShapesFont.Storage;
                case NotificationType.Sync:
                    return GrialShapesFont.Loop;
                case NotificationType.NowPlaing:
                    return GrialShapesFont.Music;
                case NotificationType.System:
                    return GrialShapesFont.Settings;
                default:
                    return GrialShapesFont.Notifications;
            }
        }

        /// <summary>
        /// Throws NotSupportedException, so only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
