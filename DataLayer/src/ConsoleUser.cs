using System.Collections.Generic;

namespace DataLayer
{
    /// <summary>
    /// A user of the console: a monitored device, with the users attached to it.
    /// </summary>
    public class ConsoleUser
    {
        public long ID { get; set; }

        /// <summary>
        /// The key of the user's collection in Console.ConsoleAppUsers: a device keeps its own.
        /// </summary>
        public long UserCollectionID => ID;

        public List<ConsoleUser> Attached { get; set; } = new List<ConsoleUser>();
    }
}
