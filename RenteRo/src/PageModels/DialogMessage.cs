using System.Threading.Tasks;
using Xamarin.Forms;

namespace RenteRo.PageModels
{
    /// <summary>
    /// A message that work running behind a page sends ("DIALOG_DONE") when it has ended, for the
    /// page to tell the user.
    /// </summary>
    public static class DialogMessage
    {
        public class MessageArgs
        {
            public string Title { get; set; }

            public string Message { get; set; }

            public string Cancel { get; set; } = "OK";
        }

        /// <summary>
        /// Shows the message as an alert on the page; nothing when there is no page.
        /// </summary>
        public static Task DialogDone(ContentPage page, MessageArgs args)
        {
            return page == null || args == null ? Task.CompletedTask : page.DisplayAlert(args.Title, args.Message, args.Cancel);
        }
    }
}
