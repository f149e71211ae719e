namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// What happened to an order.
    /// </summary>
    public enum EventType
    {
        Modified
    }
}
