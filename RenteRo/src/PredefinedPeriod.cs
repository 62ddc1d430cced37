namespace RenteRo
{
    /// <summary>
    /// Periods an activity filter offers; the order is the order of the period picker.
    /// Custom takes the filter's own date and time range.
    /// </summary>
    public enum PredefinedPeriod
    {
        All,
        Today,
        Yesterday,
        BeforeYesterday,
        Custom
    }
}
