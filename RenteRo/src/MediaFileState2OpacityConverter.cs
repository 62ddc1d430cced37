using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Full opacity for a downloaded attachment's controls, half for one that can't be played.
    /// </summary>
    public class MediaFileState2OpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AttachmentsViewModel.AttachmentFileState state && state == AttachmentsViewModel.AttachmentFileState.ATTACH_GOOD ? 1.0 : 0.5;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
