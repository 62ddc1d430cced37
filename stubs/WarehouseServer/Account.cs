// Replaces the maker's data server: one account with the data its monitored devices uploaded.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace WarehouseServer
{
    /// <summary>
    /// An account and what belongs to it. Records are kept as the JSON objects that were loaded;
    /// the lists are not changed after loading, so requests read them without a lock.
    /// </summary>
    public class Account
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public List<JsonObject> Devices { get; } = new List<JsonObject>();
        public List<JsonObject> Licenses { get; } = new List<JsonObject>();

        // Keyed by the device's ID.
        public Dictionary<long, List<JsonObject>> Activities { get; } = new Dictionary<long, List<JsonObject>>();
        public Dictionary<long, List<JsonObject>> Attachments { get; } = new Dictionary<long, List<JsonObject>>();
        public Dictionary<long, List<JsonObject>> Locations { get; } = new Dictionary<long, List<JsonObject>>();

        // Attachment files keyed by the attachment's ID.
        public Dictionary<long, byte[]> Files { get; } = new Dictionary<long, byte[]>();
    }
}
