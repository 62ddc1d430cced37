namespace DataLayer
{
    /// <summary>
    /// A kind of data that a device reports: ID is an ActivityType value; HoldsGeo is true for the
    /// kinds that carry a position.
    /// </summary>
    public class Parameter
    {
        public int ID { get; set; }

        public bool HoldsGeo { get; set; }
    }
}
