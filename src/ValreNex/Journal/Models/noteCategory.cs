namespace ValreNex.Journal.Models
{
    /// <summary>
    /// The kind of a journal note (AllNotes selects every kind in a search).
    /// </summary>
    public enum noteCategory
    {
        Note,
        PreMarket,
        PostMarket,
        OrderNote,
        AllNotes
    }
}
