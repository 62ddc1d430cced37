using System.Threading.Tasks;
using Serilog.Core;
using Serilog.Events;

namespace DataLayer.Helpers
{
    /// <summary>
    /// Gives the app's file loggers; the platform implements it.
    /// </summary>
    public interface ILogProvider
    {
        /// <summary>
        /// Logger writing to the log file numbered id.
        /// </summary>
        Logger GetLogger(int id = 0);

        /// <summary>
        /// Folder of the log files; empty until the first logger is made.
        /// </summary>
        string GetLogPath();

        void SetLoggingLevel(LogEventLevel level);

        void CloseAndFlush();

        /// <summary>
        /// Saves the system log into the log folder.
        /// </summary>
        Task<int> GetSystemLogsAsync();
    }
}
