namespace DataLayer.Helpers
{
    /// <summary>
    /// Starts and stops the periodic background sync and the media storage relocation.
    /// </summary>
    public interface IBackgroundService
    {
        /// <summary>
        /// Schedules the sync every interval minutes; immediate runs the first one at once.
        /// </summary>
        bool StartBackgroundService(int interval, bool immediate = false);

        bool StopBackgroundService();

        bool IsBackgroundServiceRunnning();

        /// <summary>
        /// Moves the media files from srcPath to dstPath in the background.
        /// </summary>
        bool StartBackgroundStorageRelocationService(string srcPath, string dstPath);

        bool StopBackgroundStorageRelocationService();
    }
}
