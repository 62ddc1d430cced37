namespace DataLayer.Models
{
    /// <summary>
    /// Kind of an in-app notification; it picks the notification's glyph and colour.
    /// </summary>
    public enum NotificationType
    {
        Info = 0,
        Warning = 1,
        Error = 2,
        NewRecords = 3,
        License = 4,
        Storage = 5,
        Sync = 6,
        NowPlaing = 7,
        /// <summary>
        /// Service notices; the brief panel shows only those of a category above 102.
        /// </summary>
        System = 8
    }
}
