namespace DataLayer
{
    public static class AppInfo
    {
        /// <summary>
        /// The date of dt as the user's culture writes it in short form.
        /// </summary>
        public static string GetDatetimeDescription(ref System.DateTime dt)
        {
            return dt.ToString("d");
        }
    }
}
