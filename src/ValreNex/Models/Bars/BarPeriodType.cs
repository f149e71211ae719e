namespace ValreNex.Models.Bars
{
    /// <summary>
    /// The period of a price bar.
    /// </summary>
    public enum BarPeriodType
    {
        Minute,
        Day,
        Week,
        Month,
        Year
    }
}
