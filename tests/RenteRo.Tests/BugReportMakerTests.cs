using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.Helpers;
using Xamarin.Forms;
using Xunit;

namespace RenteRo.Tests
{
    [Collection("DependencyService")]
    public class BugReportMakerTests
    {
        private class Compressor : ICompressor
        {
            public bool ZipFile(string[] arrFiles, string sZipToDirectory, string sZipFileName)
            {
                using (var zip = System.IO.Compression.ZipFile.Open(Path.Combine(sZipToDirectory, sZipFileName), ZipArchiveMode.Create))
                {
                    foreach (var file in arrFiles)
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                }
                return true;
            }
        }

        private class AppInfo : IApplicationInfo
        {
            public string GetAppName() => "hw.viewer";
            public string GetAppVersion() => "1.2.3";
            public bool AreAnimationsDisabled() => false;
        }

        private class Mailer : IShareable
        {
            public string Subject, Text, Attachment;

            public void OpenEmailIntent(string emailbox, string subject, string text, string attachment = null)
            {
                (Subject, Text, Attachment) = (subject, text, attachment);
            }

            public void OpenShareIntent(string title, string fileToShare, string mime) { }
            public void OpenEmailIntentWithAttachments(string emailbox, string subject, string text, string[] attachments = null) { }
            public void CopyToClipboard(string text) { }
            public void OpenAppSource(string apptitle, string package) { }
        }

        [Fact]
        public async Task ReportMailsTheZippedLogsWithTheVersions()
        {
            string folder = TestPlatform.UseFreshFolder();
            File.WriteAllText(Path.Combine(folder, "log0_20260310.txt"), "app log");
            File.WriteAllText(Path.Combine(folder, "hwviewer.db3"), "db");
            var mailer = new Mailer();
            DependencyService.RegisterSingleton<ICompressor>(new Compressor());
            DependencyService.RegisterSingleton<IApplicationInfo>(new AppInfo());
            DependencyService.RegisterSingleton<IShareable>(mailer);

            await BugReportMaker.CreateReport();

            Assert.StartsWith("BugReport for HW Viewer (1.2.3, ", mailer.Subject);
            Assert.StartsWith("Build version: 1.2.3.", mailer.Text);
            using (var zip = ZipFile.OpenRead(mailer.Attachment))
                Assert.Equal(new[] { "log0_20260310.txt" }, zip.Entries.Select(e => e.Name));
            Directory.Delete(folder, true);
        }
    }
}
