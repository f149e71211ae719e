namespace ValreNex.Journal.Models
{
    /// <summary>
    /// What an order note's trade did to the position.
    /// </summary>
    public enum tradeType
    {
        Entry,
        Exit,
        Reversal
    }
}
