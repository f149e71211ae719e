using ValreNex.Models.SalmonMessage.RequestTypes;

namespace ValreNex.Controllers
{
    /// <summary>
    /// Picks out the futures options, whose quotes are not polled.
    /// </summary>
    public static class RealtimeFilterFO
    {
        public static bool FilterFO(string symbol)
        {
            return !string.IsNullOrEmpty(symbol) && SecType.SecurityType(symbol) == "FO";
        }
    }
}
