using SQLite;

namespace DataLayer.Models
{
    /// <summary>
    /// A selectable list record that belongs to one monitored device.
    /// </summary>
    public class ItemBaseObject
    {
        /// <summary>
        /// Id given by the server.
        /// </summary>
        [PrimaryKey]
        public long Id { get; set; }

        public long DeviceId { get; set; }
    }
}
