namespace DataLayer.Models.Json
{
    /// <summary>
    /// The server's answer to a refused sign-up: the messages for each field that stopped it.
    /// A field without a problem stays null.
    /// </summary>
    public class JsonSignUpResponse
    {
        public string[] email { get; set; }
        public string[] password { get; set; }
    }
}
