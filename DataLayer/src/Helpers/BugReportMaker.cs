using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using RenteRo.Resx;
using Xamarin.Forms;

namespace DataLayer.Helpers
{
    /// <summary>
    /// Makes a bug report: the log files zipped into one archive and mailed with the app's and
    /// the system's versions.
    /// </summary>
    public static class BugReportMaker
    {
        private const string ReportFileName = "BugReport.zip";

        public static async Task CreateReport()
        {
            var logProvider = DependencyService.Get<ILogProvider>();
            var logger = logProvider.GetLogger();
            try
            {
                // The system log is saved beside the app's logs first, so the archive holds both.
                logger.Information("Bug report requested");
                await logProvider.GetSystemLogsAsync();
                string logPath = logProvider.GetLogPath();
                var names = await DependencyService.Get<IFileHelper>().ListFilesAsync(logPath) ?? new string[0];
                // Only the text logs are packed, so an earlier report's archive is left out.
                var logs = names.Select(Path.GetFileName)
                    .Where(n => n.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                    .Select(n => Path.Combine(logPath, n))
                    .ToArray();
                string attachment = null;
                if (logs.Length > 0 && DependencyService.Get<ICompressor>().ZipFile(logs, logPath, ReportFileName))
                {
                    attachment = Path.Combine(logPath, ReportFileName);
                }

                // {0} app version, {1} app name, {2} system, {3} system version, {4} processor,
                // {5} device name: the placeholders of BugReportTitle and BugReportBody.
                var appInfo = DependencyService.Get<IApplicationInfo>();
                object[] facts =
                {
                    appInfo.GetAppVersion(), appInfo.GetAppName(), RuntimeInformation.OSDescription,
                    Environment.OSVersion.Version, RuntimeInformation.OSArchitecture, Environment.MachineName
                };
                DependencyService.Get<IShareable>().OpenEmailIntent(AppResources.BugReportAddress,
                    string.Format(AppResources.BugReportTitle, facts), string.Format(AppResources.BugReportBody, facts), attachment);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Bug report failed");
            }
        }
    }
}
