namespace DataLayer.Helpers
{
    /// <summary>
    /// The device's network connection.
    /// </summary>
    public interface IConnectionInfo
    {
        /// <summary>
        /// True when the active network is a Wi-Fi one.
        /// </summary>
        bool IsWiFiConnected();
    }
}
