using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A length in seconds (any number type) as "m:ss", or "h:mm:ss" from an hour up; a value that
    /// is not a number gives an empty text.
    /// </summary>
    public class Duration2TextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IConvertible number) || value is string)
                return string.Empty;

            var time = TimeSpan.FromSeconds(Math.Max(0, Math.Round(number.ToDouble(CultureInfo.InvariantCulture))));
            return time.TotalHours >= 1
                ? string.Format(CultureInfo.InvariantCulture, "{0}:{1:mm\\:ss}", (int)time.TotalHours, time)
                : time.ToString("m\\:ss", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
