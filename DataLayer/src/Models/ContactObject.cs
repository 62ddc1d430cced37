using System;
using Newtonsoft.Json;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// An address-book entry of a device (Type ActivityType.Contact). It is kept in the activity
    /// table, which holds these extra columns for it.
    /// </summary>
    [Table("ActivityObject")]
    public class ContactObject : ActivityObject
    {
        /// <summary>
        /// Account or store the contact comes from.
        /// </summary>
        public string Src { get; set; }

        public bool IsDeleted { get; set; }

        public DateTime ChangedTime { get; set; }

        [Ignore, JsonIgnore]
        public DateTime ChangedTimeLocal => ChangedTime.ToLocalTime();
    }
}
