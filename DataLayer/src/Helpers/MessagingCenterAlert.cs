namespace DataLayer.Helpers
{
    /// <summary>
    /// A message for the user, sent through MessagingCenter and shown as an alert.
    /// </summary>
    public class MessagingCenterAlert
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string Cancel { get; set; }
    }
}
