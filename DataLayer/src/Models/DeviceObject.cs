using System;
using Newtonsoft.Json;
using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// A monitored device of the account. Archived devices are those removed from the account
    /// (IsDeleted) whose records are kept.
    /// </summary>
    public class DeviceObject : ObservableModel
    {
        public enum DEVICE_STATUS
        {
            NOSTATUS,
            WARNING,
            UNKNOWN,
            CRITICAL,
            PENDING
        }

        private int _badge;
        private bool _isRemoving;

        [PrimaryKey]
        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Operating system of the device, as the server numbers it.
        /// </summary>
        public int OSType { get; set; }

        public DEVICE_STATUS DeviceStatus { get; set; }

        public string DeviceTextStatus { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsActive { get; set; }

        public bool ExpiredLicence { get; set; }

        /// <summary>
        /// Last time the device reported to the server (UTC).
        /// </summary>
        public DateTime? LastCheckTime { get; set; }

        [Ignore, JsonIgnore]
        public string LastCheckTimeAsHumanText => LastCheckTime.HasValue ? LastCheckTime.Value.ToLocalTime().ToString("g") : string.Empty;

        /// <summary>
        /// Count of new records, set by the view that lists the device.
        /// </summary>
        [Ignore, JsonIgnore]
        public int Badge
        {
            get => _badge;
            set => SetProperty(ref _badge, value);
        }

        /// <summary>
        /// True while the device is being removed.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool IsRemoving
        {
            get => _isRemoving;
            set => SetProperty(ref _isRemoving, value);
        }
    }
}
