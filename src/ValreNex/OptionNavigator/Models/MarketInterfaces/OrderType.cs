namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// How an order is priced; the first four follow the order-type combo boxes (Market, Stop, Limit, Stop Limit).
    /// </summary>
    public enum OrderType
    {
        Market,
        Stop,
        Limit,
        StopLimit,
        MarketOnClose,
        StopCloseOnly,
        LimitCloseOnly,
        StopWithLimitCloseOnly,
        MarketIfTouched
    }
}
