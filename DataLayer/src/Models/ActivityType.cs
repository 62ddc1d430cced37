namespace DataLayer.Models
{
    /// <summary>
    /// Kind of an activity record; ActivityObject.Type holds one of these values. All (0) stands
    /// for every kind in a filter.
    /// </summary>
    public enum ActivityType
    {
        All = 0,
        Call = 1,
        Message = 2,
        Chat = 3,
        VisitedSite = 4,
        Contact = 5,
        Calendar = 6,
        AppAction = 7,
        SystemAction = 8,
        Location = 9,
        Text = 10
    }
}
