namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// A screen of the host's market-data terminal to open.
    /// </summary>
    public enum BloombergCommand
    {
        NONE,
        FA,
        ERN,
        OMON,
        OV,
        CN,
        OPT
    }

    /// <summary>
    /// Asks the host to open a screen for a symbol.
    /// </summary>
    public class BloombergCommandData
    {
        public BloombergCommand BloombergCommand { get; set; }
        public string Symbol { get; set; }
    }
}
