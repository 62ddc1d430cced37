using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// The glyph colour for a notification's type: red for errors, orange for what needs the
    /// user (warnings, licence, storage), green for new data, blue for the rest.
    /// </summary>
    public class NotificationType2ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as NotificationType?)
            {
                case NotificationType.Error:
                    return Color.FromHex("#F44336");
                case NotificationType.Warning:
                case NotificationType.License:
                case NotificationType.Storage:
                    return Color.FromHex("#FF9800");
                case NotificationType.NewRecords:
                case NotificationType.Sync:
                    return Color.FromHex("#4CAF50");
                default:
                    return Color.FromHex("#03A9F4");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
