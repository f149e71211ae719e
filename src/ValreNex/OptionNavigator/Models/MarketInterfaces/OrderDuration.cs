namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// How long an order works; the order follows the duration combo (Day, Good Till Cancelled, Good Till Date).
    /// </summary>
    public enum OrderDuration
    {
        Day,
        GoodTillCancel,
        GoodTillDate
    }
}
