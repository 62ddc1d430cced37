using System;
using Newtonsoft.Json;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// A calendar event of a device; StartDate and EndDate are in UTC.
    /// </summary>
    public class CalendarObject : ItemBaseObject
    {
        public string Title { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool IsAllDay { get; set; }

        public bool IsBirthday { get; set; }

        public bool IsDeleted { get; set; }

        public string Desc { get; set; }

        public string Destination { get; set; }

        /// <summary>
        /// Length in seconds.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Recurrence rule, as the device's calendar gives it.
        /// </summary>
        public string Rule { get; set; }

        [Ignore, JsonIgnore]
        public DateTime StartDateLocal => StartDate.ToLocalTime();

        [Ignore, JsonIgnore]
        public DateTime EndDateLocal => EndDate.ToLocalTime();
    }
}
