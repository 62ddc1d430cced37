namespace DataLayer.Models.Json
{
    /// <summary>
    /// The server's answer about the latest version of the app and where to download it.
    /// </summary>
    public class JsonAppVersionResponse
    {
        public string version { get; set; }
        public string download_link { get; set; }
    }
}
