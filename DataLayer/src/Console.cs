using System;
using System.Collections.Generic;
using System.Linq;
using DataLayer.Models;

namespace DataLayer
{
    /// <summary>
    /// The viewer's console over one monitored device: the device as SelectedUser and the kinds of
    /// data it reports (its parameters, one per activity type). The device's own user collection is
    /// the console's main one.
    /// </summary>
    public class Console
    {
        public Console()
        {
        }

        public Console(long deviceId)
        {
            SelectedUser = MainSuscriberCollection = new ConsoleUser { ID = deviceId };
            ConsoleParameters = Enum.GetValues(typeof(ActivityType)).Cast<ActivityType>()
                .Where(type => type != ActivityType.All)
                .ToDictionary(type => (int)type, type => new Parameter { ID = (int)type, HoldsGeo = type == ActivityType.Location });
            ConsoleAppUsers = new Dictionary<long, Console> { [deviceId] = this };
        }

        public ConsoleUser SelectedUser { get; set; }

        /// <summary>
        /// The parameters by their ID.
        /// </summary>
        public Dictionary<int, Parameter> ConsoleParameters { get; set; } = new Dictionary<int, Parameter>();

        /// <summary>
        /// The console of each user collection, by its UserCollectionID.
        /// </summary>
        public Dictionary<long, Console> ConsoleAppUsers { get; set; } = new Dictionary<long, Console>();

        public ConsoleUser MainSuscriberCollection { get; set; }
    }
}
