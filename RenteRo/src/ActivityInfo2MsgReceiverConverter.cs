using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Who received a message or chat record: the device's user when it came in (TypeExtension 1),
    /// the contact (or their number) otherwise. Empty when unknown, so the row hides.
    /// </summary>
    public class ActivityInfo2MsgReceiverConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ActivityObject activity))
                return string.Empty;
            return activity.TypeExtension == 1 ? activity.MeName ?? string.Empty : ActivityInfo2MsgSenderConverter.Contact(activity);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
