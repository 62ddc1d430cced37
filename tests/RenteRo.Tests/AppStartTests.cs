/*
 * Runs the whole app through RunningApp against the fixture's server, starting it before each test
 * and stopping it after, and checks the first page shown and that a saved logging level takes
 * effect on the next start.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using DataLayer.Helpers;
using DataLayer.Services;
using Serilog.Events;
using Xamarin.Forms;
using Xunit;

namespace RenteRo.Tests
{
    [Collection("Server")]
    public class AppStartTests : IDisposable
    {
        public AppStartTests(ServerClientTests.Server server) => RunningApp.Start(server);

        public void Dispose() => RunningApp.Stop();

        [Fact]
        public void MainActivityBringsUpTheAppAndTheFirstRunPage()
        {
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            RunningApp.WaitFor<HelloPage>();
        }

        [Fact]
        public void ANewStartWritesAtTheSavedLoggingLevel()
        {
            // The level is saved and the database closed so that Restart reads it from the file,
            // and old logs are deleted so only the new start's output is read.
            LocalDatabaseAccess.GlobalSettings.LoggingLevel = (int)LogEventLevel.Warning;
            LocalDatabaseAccess.Instance.SaveGlobalSettings();
            LocalDatabaseAccess.CloseInstance();
            string logs = DependencyService.Get<ILogProvider>().GetLogPath();
            foreach (var file in Directory.GetFiles(logs, "log*"))
                File.Delete(file);

            RunningApp.Restart();
            RunningApp.WaitFor<HelloPage>();
            string written = string.Concat(Directory.GetFiles(logs, "log*").Select(File.ReadAllText));
            Assert.DoesNotContain("[DBG]", written);
            Assert.DoesNotContain("[INF]", written);
        }
    }
}
