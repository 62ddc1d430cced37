/*
 * ActivityType2PluralText holds the names as fixed English strings rather than AppResources
 * entries. The dashboard calls it directly for tile names, and Convert wraps it for bindings.
 */
using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// An activity type (ActivityType or its number) to the plural name of its records, as a
    /// list's title and a dashboard tile name show it.
    /// </summary>
    public class EventType2TextConverter : IValueConverter
    {
        public static string ActivityType2PluralText(ActivityType type)
        {
            switch (type)
            {
                case ActivityType.Call: return "Calls";
                case ActivityType.Message: return "Messages";
                case ActivityType.Chat: return "Chats";
                case ActivityType.VisitedSite: return "Visited sites";
                case ActivityType.Contact: return "Contacts";
                case ActivityType.Calendar: return "Calendar";
                case ActivityType.AppAction: return "App actions";
                case ActivityType.SystemAction: return "System actions";
                case ActivityType.Location: return "Locations";
                case ActivityType.Text: return "Texts";
                default: return "Activities";
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed ActivityType is unboxed as int and cast back, so ActivityType.Chat and the
            // int value of Chat give the same text. An int with no listed type, such as that of
            // All, gives "Activities", and any other kind of value gives an empty string.
            return value is ActivityType || value is int ? ActivityType2PluralText((ActivityType)(int)value) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
