using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// One record uploaded by a device's agent: a call, message, chat, visited site, action...
    /// Times are stored in UTC; the *Local members are for display.
    /// </summary>
    public class ActivityObject : ItemBaseObject
    {
        /// <summary>
        /// An ActivityType value.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Sub-kind of the record; for messages and chats 1 means incoming.
        /// </summary>
        public int TypeExtension { get; set; }

        public int Status { get; set; }

        public DateTime TimeStamp { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string URL { get; set; }

        /// <summary>
        /// Length in seconds.
        /// </summary>
        public int Duration { get; set; }

        public string ContactName { get; set; }

        public string MeName { get; set; }

        public string PhoneNumber { get; set; }

        public string AppName { get; set; }

        /// <summary>
        /// Time the message was first sent, when the record is a copy or a forward; stored and
        /// synced under the name OriginalTime.
        /// </summary>
        [Column("OriginalTime"), JsonProperty("OriginalTime")]
        public DateTime? OriginalTimeUtc { get; set; }

        public bool HaveScreenshot { get; set; }

        public string ContactJSON { get; set; }

        /// <summary>
        /// Set by the user on this phone; the server's copy of the record does not carry it.
        /// </summary>
        [JsonIgnore]
        public bool IsBookmark { get; set; }

        /// <summary>
        /// True from the sync that brought the record until its list is marked seen.
        /// </summary>
        [JsonIgnore]
        public bool IsNew { get; set; }

        [Ignore, JsonIgnore]
        public DateTime TimeStampLocal => TimeStamp.ToLocalTime();

        /// <summary>
        /// OriginalTimeUtc in local time, the name the message views bind.
        /// </summary>
        [Ignore, JsonIgnore]
        public DateTime? OriginalTime => OriginalTimeUtc?.ToLocalTime();

        [Ignore, JsonIgnore]
        public string FormatedOriginalMessageTime => OriginalTime.HasValue ? OriginalTime.Value.ToString("g") : string.Empty;

        /// <summary>
        /// Filled by the activity query from the attachment table.
        /// </summary>
        [Ignore, JsonIgnore]
        public List<AttachmentObject> Attachments { get; set; } = new List<AttachmentObject>();
    }
}
