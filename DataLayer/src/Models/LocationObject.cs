using System;
using Newtonsoft.Json;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// A position reported by a device, in degrees (WGS 84); Accuracy is in metres.
    /// </summary>
    public class LocationObject : ItemBaseObject
    {
        public DateTime TimeStamp { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Accuracy { get; set; }

        [Ignore, JsonIgnore]
        public DateTime TimeStampLocal => TimeStamp.ToLocalTime();
    }
}
