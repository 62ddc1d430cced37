using System;
using System.Globalization;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// True when an attachment's file is downloaded, so its player can be used.
    /// </summary>
    public class MediaFileState2BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AttachmentsViewModel.AttachmentFileState state && state == AttachmentsViewModel.AttachmentFileState.ATTACH_GOOD;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
