namespace DataLayer
{
    /// <summary>
    /// Names of the app's stored properties and their values.
    /// </summary>
    public static class Literals
    {
        /// <summary>
        /// Key suffix, after a user's ID, of the section last shown for that user.
        /// </summary>
        public const string sLastSel = "LastSel";

        /// <summary>
        /// The locations section.
        /// </summary>
        public const string sLocSel = "LocSel";

        /// <summary>
        /// Title shown when no section was stored.
        /// </summary>
        public const string NoSelTitle = "Locations";
    }
}
