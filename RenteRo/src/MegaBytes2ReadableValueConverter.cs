/*
 * The value is read as a double with the invariant culture and divided by 1024 until it is under
 * 1024 or the unit reaches TB. The result is formatted with the binding's culture to at most one
 * decimal. For example, 3145728 becomes 3 after two divisions, giving "3 TB"; null gives an empty
 * string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A size in megabytes as short text in the largest fitting unit, e.g. 512 -> "512 MB",
    /// 1536 -> "1.5 GB".
    /// </summary>
    public class MegaBytes2ReadableValueConverter : IValueConverter
    {
        static readonly string[] Units = { "MB", "GB", "TB" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            var size = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            var unit = 0;
            while (Math.Abs(size) >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            return string.Format(culture, "{0:0.#} {1}", size, Units[unit]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
