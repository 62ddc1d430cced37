// A small replacement for the Plugin.SecureStorage library (not served by the registry).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Plugin.SecureStorage
{
    /// <summary>
    /// Keeps string values by key in one file in the app's data folder (HWVIEWER_DATA, else a
    /// folder under the temp dir). The file is read on each call, so every part of the process,
    /// and any other process of the app, sees the latest values; a lock keeps threads apart.
    /// </summary>
    public class SecureStorageImplementation
    {
        private const string FileName = "securestorage.dat";
        private static readonly object _lock = new object();

        public static StorageTypes StorageType { get; set; } = StorageTypes.AndroidKeyStore;

        public string GetValue(string key, string defaultValue = null)
        {
            lock (_lock)
            {
                return Load().TryGetValue(key, out string value) ? value : defaultValue;
            }
        }

        public bool SetValue(string key, string value)
        {
            lock (_lock)
            {
                var values = Load();
                values[key] = value ?? string.Empty;
                Save(values);
                return true;
            }
        }

        public bool HasKey(string key)
        {
            lock (_lock)
            {
                return Load().ContainsKey(key);
            }
        }

        public bool DeleteKey(string key)
        {
            lock (_lock)
            {
                var values = Load();
                if (!values.Remove(key))
                    return false;
                Save(values);
                return true;
            }
        }

        private static string StorePath()
        {
            string folder = Environment.GetEnvironmentVariable("HWVIEWER_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "hwviewer");
            return Path.Combine(folder, FileName);
        }

        // One line a value: the key and the value, each Base64 so any text fits on the line.
        private static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            string path = StorePath();
            if (!File.Exists(path))
                return values;

            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(' ');
                if (parts.Length == 2)
                    values[Decode(parts[0])] = Decode(parts[1]);
            }
            return values;
        }

        // Written to a side file and moved over the old one, so a reader never sees half a file.
        private static void Save(Dictionary<string, string> values)
        {
            string path = StorePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            var lines = new List<string>();
            foreach (var pair in values)
                lines.Add(Encode(pair.Key) + " " + Encode(pair.Value));

            string temp = path + ".tmp";
            File.WriteAllLines(temp, lines);
            if (File.Exists(path))
                File.Replace(temp, path, null);
            else
                File.Move(temp, path);
        }

        private static string Encode(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        private static string Decode(string text) => Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }
}
