// Replacement for the Android host (no Android SDK here): the store of Application.Properties of Forms' Android platform: a
// file in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Android.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class PropertiesDeserializer : IDeserializer
    {
        private const string FileName = "PropertyStore.forms";

        private static readonly DataContractSerializer s_serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        private static string FilePath => Path.Combine(ActivityThread.DataFolder, FileName);

        // No file, or one that cannot be read, means no saved properties.
        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = null;
            if (File.Exists(FilePath))
            {
                try
                {
                    using (var stream = File.OpenRead(FilePath))
                    {
                        properties = (IDictionary<string, object>)s_serializer.ReadObject(stream);
                    }
                }
                catch (Exception e)
                {
                    global::Android.Util.Log.Warn("Xamarin.Forms", "Could not read the application properties: " + e.Message);
                }
            }
            return Task.FromResult(properties);
        }

        // Written to a new file first, so a failed save leaves the old properties.
        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            string temporary = FilePath + ".tmp";
            using (var stream = File.Create(temporary))
            {
                s_serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            }
            File.Move(temporary, FilePath, true);
            return Task.CompletedTask;
        }
    }
}
