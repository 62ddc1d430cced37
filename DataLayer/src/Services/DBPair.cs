/*
 * Holds one string pair; DBIndex.GetCreateSQL writes each pair as "[Key] Val" in its field list.
 */
namespace DataLayer.Services
{
    public class DBPair
    {
        public string Key { get; set; }
        /// <summary>
        /// Placed after the bracketed Key with no brackets of its own.
        /// </summary>
        public string Val { get; set; }


        public DBPair() { }

    }
}
