/*
 * Hands out Serilog loggers that write daily-rolled text files, cached one per numeric id, and can
 * dump the system log next to them. All loggers share one level switch, so SetLoggingLevel changes
 * every logger at once, including loggers already made. The log folder is chosen when the first
 * logger is created and reused afterwards.
 */
using DataLayer.Helpers;
using Java.Lang;
using Serilog;
using Serilog.Core;
using Serilog.Formatting.Compact;

using Serilog.Events;

using Serilog.Formatting.Display;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(RenteRo.Droid.LogProvider))]

namespace RenteRo.Droid
{
    public class LogProvider : ILogProvider
    {
        /// <summary>
        /// Stays empty until the first CreateLogger call fills it. GetLogPath and
        /// GetSystemLogsAsync read it as it is.
        /// </summary>
        private string logpath = string.Empty;
        readonly Dictionary<int, Logger> loggers = new Dictionary<int, Logger>();
        // this controls the global level
        readonly LoggingLevelSwitch levelSwitch = new LoggingLevelSwitch(LogEventLevel.Verbose);

        public LogProvider() { }
        public string GetLogPath() {
            return logpath;
        }

        /// <summary>
        /// Get or create logger for specified <paramref name="id"/>
        /// </summary>
        /// <param name="id">Value is use as argument for formatting log filename {0} or with format string</param>
        /// <returns>Logger instance</returns>
        public Logger GetLogger(int id = 0)
        {
            if (!loggers.TryGetValue(id, out var logger))
            {
                logger = CreateLogger(id);
                loggers.Add(id, logger);
            }
            return logger;
        }

        public void SetLoggingLevel(LogEventLevel level)
        {
            levelSwitch.MinimumLevel = level;
        }

        private Logger CreateLogger(int id)
        {
            LoggerConfiguration configuration = new LoggerConfiguration();

            configuration.MinimumLevel.ControlledBy(levelSwitch);
            if (string.IsNullOrEmpty(logpath))
            {
                var externalPaths = DependencyService.Get<IFileHelper>().GetExternalStoragePaths();
                // Prefers the first app-specific external folder. With none, it falls back to the
                // package folder under Documents, because an empty file name makes
                // GetExternalDocumentPath return the folder itself.
                logpath = externalPaths.Count > 0 ? externalPaths[0] : DependencyService.Get<IFileHelper>().GetExternalDocumentPath("");
            }
            string fpath = Path.Combine(logpath, $"log{id}_.txt");

            // Id 3 writes log3_.txt, and daily rolling inserts the date before the extension. A
            // file that reaches 10485760 bytes (10 MiB) rolls over to a numbered file, and only
            // the 2 newest files are kept.
            configuration.WriteTo.File(fpath, LogEventLevel.Verbose, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}", fileSizeLimitBytes: 10485760, rollingInterval: RollingInterval.Day, rollOnFileSizeLimit: true, retainedFileCountLimit: 2);

            return configuration.CreateLogger();
        }


        public void CloseAndFlush()
        {
            // The loggers made here are flushed and closed too; a later GetLogger makes new ones.
            foreach (var logger in loggers.Values)
                logger.Dispose();
            loggers.Clear();
            Serilog.Log.CloseAndFlush();
        }

        public async Task<int> GetSystemLogsAsync()
        {
            PackageInfo info = new PackageInfo();
            string fname = $"logcat{DateTime.UtcNow:yyMMdd-HHmm}.txt";
            string fpath = Path.Combine(logpath, fname);
            // logcat -d dumps the current buffer and exits, and -v full adds full headers. The
            // <app name>:W spec keeps warnings and above for that tag, and -f writes the output to
            // the time-stamped file in the log folder.
            var proc = Runtime.GetRuntime().Exec(new[] { "logcat", "-d", "-v", "full", info.GetAppName() + ":W", "-f", fpath });
            await proc.WaitForAsync();
            return 0;
        }
    }
}
