using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Who sent a message or chat record: the contact (or their number) when it came in
    /// (TypeExtension 1), the device's user otherwise. Empty when unknown, so the row hides.
    /// </summary>
    public class ActivityInfo2MsgSenderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ActivityObject activity))
                return string.Empty;
            return activity.TypeExtension == 1 ? Contact(activity) : activity.MeName ?? string.Empty;
        }

        internal static string Contact(ActivityObject activity)
        {
            return string.IsNullOrEmpty(activity.ContactName) ? activity.PhoneNumber ?? string.Empty : activity.ContactName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
