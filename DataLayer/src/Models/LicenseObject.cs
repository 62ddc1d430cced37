using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// A licence of the account, as the server reports it.
    /// </summary>
    public class LicenseObject
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Order date.
        /// </summary>
        public DateTime Date { get; set; }

        public string RefNumber { get; set; }

        public bool IsViewerLicense { get; set; }

        public bool IsActivated { get; set; }

        public bool IsExpired { get; set; }

        public DateTime ValidThrough { get; set; }

        public int Quantity { get; set; }

        public int ActiveCnt { get; set; }

        /// <summary>
        /// Names of the devices the licence is used on.
        /// </summary>
        [Ignore]
        public List<string> Devices { get; set; } = new List<string>();

        /// <summary>
        /// Devices as stored in the database, one name a line.
        /// </summary>
        [JsonIgnore]
        public string DeviceNames
        {
            get => string.Join("\n", Devices ?? new List<string>());
            set => Devices = string.IsNullOrEmpty(value) ? new List<string>() : value.Split('\n').ToList();
        }
    }
}
