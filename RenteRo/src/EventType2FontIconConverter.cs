/*
 * A switch over ActivityType returns one glyph string per listed type. Anything that is not an
 * ActivityType, including null or a plain int, is treated as All and, like any unlisted type, gets
 * the default glyph. EventType2TextConverter, by contrast, also accepts an int.
 */
using System;
using System.Globalization;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// An activity type to its glyph in the Ionicons font (style FontIonicon).
    /// </summary>
    public class EventType2FontIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is ActivityType type ? type : ActivityType.All)
            {
                case ActivityType.Call: return "\uf4b9";
                case ActivityType.Message: return "\uf11b";
                case ActivityType.Chat: return "\uf11f";
                case ActivityType.VisitedSite: return "\uf276";
                case ActivityType.Contact: return "\uf213";
                case ActivityType.Calendar: return "\uf117";
                case ActivityType.AppAction: return "\uf35c";
                case ActivityType.SystemAction: return "\uf13d";
                case ActivityType.Location: return "\uf456";
                case ActivityType.Text: return "\uf12e";
                default: return "\uf391";
            }
        }

        /// <summary>
        /// Throws, so this converter serves one-way bindings only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
