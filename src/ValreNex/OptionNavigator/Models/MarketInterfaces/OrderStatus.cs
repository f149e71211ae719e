namespace ValreNex.OptionNavigator.Models.MarketInterfaces
{
    /// <summary>
    /// Where an order or a leg stands.
    /// </summary>
    public enum OrderStatus
    {
        Unknown,
        DRAFT,
        NEW,
        Pending,
        PendingNew,
        AwaitingStatus,
        NotPlaced,
        Parked,
        Working,
        Open,
        Unfilled,
        Filled,
        Position,
        Closed,
        Canceled,
        Rejected,
        Expired
    }
}
