using Newtonsoft.Json;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// A file (image, audio) that belongs to an activity. The file itself is downloaded apart
    /// from the record into the media storage.
    /// </summary>
    public class AttachmentObject
    {
        [PrimaryKey]
        public long Id { get; set; }

        public long ActivityId { get; set; }

        public long DeviceId { get; set; }

        public string FileName { get; set; }

        public string MimeType { get; set; }

        public long FileSize { get; set; }

        /// <summary>
        /// Path of the downloaded file; null while it is not loaded.
        /// </summary>
        [JsonIgnore]
        public string LocalPath { get; set; }

        /// <summary>
        /// True when a loaded file was removed from this phone and is not to be loaded again.
        /// </summary>
        [JsonIgnore]
        public bool IsUnloaded { get; set; }
    }
}
