namespace DataLayer.Helpers
{
    /// <summary>
    /// Facts about the installed app.
    /// </summary>
    public interface IApplicationInfo
    {
        string GetAppName();

        string GetAppVersion();

        bool AreAnimationsDisabled();
    }
}
