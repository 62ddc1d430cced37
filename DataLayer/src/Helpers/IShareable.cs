namespace DataLayer.Helpers
{
    /// <summary>
    /// Hands content to other apps: share sheet, e-mail, clipboard, app store.
    /// </summary>
    public interface IShareable
    {
        void OpenShareIntent(string title, string fileToShare, string mime);

        void OpenEmailIntent(string emailbox, string subject, string text, string attachment = null);

        void OpenEmailIntentWithAttachments(string emailbox, string subject, string text, string[] attachments = null);

        void CopyToClipboard(string text);

        void OpenAppSource(string apptitle, string package);
    }
}
