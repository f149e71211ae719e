using ValreNex.OptionNavigator.Models.MarketClasses.Options;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// A line of a ticket from the host: a symbol, a signed quantity and its order's terms.
    /// </summary>
    public class TicketElement
    {
        public string Symbol { get; set; }
        public int Quantity { get; set; }
        public OrderNew Order { get; set; }
    }
}
