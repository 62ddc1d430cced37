using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DataLayer.Helpers;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

// The app's services are process-wide (DependencyService, the data folder, the server address), so
// the tests run one class at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RenteRo.Tests
{
    /// <summary>
    /// Test-side platform for the data layer: DependencyService works (it needs
    /// Device.PlatformServices), files and the log folder are a fresh temp folder, log events go nowhere.
    /// </summary>
    internal static class TestPlatform
    {
        /// <summary>
        /// Registers the services over a new empty folder and returns that folder.
        /// </summary>
        public static string UseFreshFolder()
        {
            // Set each time, as a test that brought up the Android host may have left its own.
            Device.PlatformServices = DispatchProxy.Create<IPlatformServices, PlatformProxy>();
            string folder = Path.Combine(Path.GetTempPath(), "hwviewer-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            DependencyService.RegisterSingleton<IFileHelper>(new FileHelper(folder));
            DependencyService.RegisterSingleton<ILogProvider>(new LogProvider(folder));
            return folder;
        }

        /// <summary>
        /// Answers GetAssemblies with none and runs main-thread work at once; every other member gets
        /// its type's default.
        /// </summary>
        public class PlatformProxy : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IPlatformServices.GetAssemblies))
                    return new Assembly[0];
                // The calling thread stands for the main thread: work sent to it runs at once.
                if (method.Name == nameof(IPlatformServices.BeginInvokeOnMainThread))
                {
                    ((Action)args[0])();
                    return null;
                }
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        private class LogProvider : ILogProvider
        {
            private readonly Logger _logger = new LoggerConfiguration().CreateLogger();
            private readonly string _folder;

            public LogProvider(string folder) => _folder = folder;

            public Logger GetLogger(int id = 0) => _logger;
            public string GetLogPath() => _folder;
            public void SetLoggingLevel(LogEventLevel level) { }
            public void CloseAndFlush() { }
            public Task<int> GetSystemLogsAsync() => Task.FromResult(0);
        }

        private class FileHelper : IFileHelper
        {
            private readonly string _root;

            public FileHelper(string root) => _root = root;

            public string GetLocalFilePath(string filename) => Path.Combine(_root, filename);
            public string GetExternalDocumentPath(string filename) => Path.Combine(_root, filename);
            public string GetExternalStorage() => _root;
            public List<string> GetExternalStoragePaths() => new List<string> { _root };
            public string GetLocalStorage() => _root;
            public long GetStorageSize(string path) => new DriveInfo(path).TotalSize;
            public long GetFreeStorageSize(string path) => new DriveInfo(path).AvailableFreeSpace;
            public bool FileExists(string filepath) => File.Exists(filepath);
            public bool CreateDirectory(string path) => !File.Exists(path) && Directory.CreateDirectory(path).Exists;
            public bool IsDirectory(string filepath) => Directory.Exists(filepath);
            public Task<string[]> ListFilesAsync(string path) =>
                Task.FromResult(Directory.Exists(path) ? Directory.GetFileSystemEntries(path).Select(Path.GetFileName).ToArray() : null);
            public bool RemoveFile(string filepath) { File.Delete(filepath); return true; }
            public Task<bool> RemoveDirAsync(string dirpath) { Directory.Delete(dirpath, true); return Task.FromResult(true); }
            public StreamReader ReadTextFromFile(string filename) => File.OpenText(GetExternalDocumentPath(filename));
            public Stream ReadFromFile(string filepath) => File.OpenRead(filepath);
            public long WriteToFile(string filepath, Stream source)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                using (var file = File.Create(filepath))
                {
                    source.CopyTo(file);
                    return file.Length;
                }
            }
        }
    }
}
