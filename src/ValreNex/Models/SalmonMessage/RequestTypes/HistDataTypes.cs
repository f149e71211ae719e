namespace ValreNex.Models.SalmonMessage.RequestTypes
{
    /// <summary>
    /// Kinds of historical data a client may request: end of day, per minute, or full.
    /// </summary>
    public enum HistDataTypes
    {
        EOD, //end of day
        MINUTE,
        FULL
    }
}
