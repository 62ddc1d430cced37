using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// The glyph (icon font of the FontIcon style) for a device's operating system. The server
    /// numbers the systems 1 = Android, 2 = Windows, 3 = Apple; an enum value or a text is told by
    /// its name. Anything else shows a plain phone.
    /// </summary>
    public class OSType2TextImageConverter : IValueConverter
    {
        static readonly string[] NumberedSystems = { "", "android", "windows", "apple" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var os = value is int number && number >= 0 && number < NumberedSystems.Length
                ? NumberedSystems[number]
                : value?.ToString().ToLowerInvariant() ?? string.Empty;
            if (os.Contains("android"))
                return GrialShapesFont.LogoAndroid;
            if (os.Contains("ios") || os.Contains("apple") || os.Contains("mac"))
                return GrialShapesFont.LogoApple;
            if (os.Contains("win"))
                return GrialShapesFont.LogoWindows;

            return GrialShapesFont.PhoneAndroid;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
