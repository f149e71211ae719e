using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A fill of a leg's order: how many at what price and when.
    /// </summary>
    [Serializable]
    public class OrderFill
    {
        public OrderFill(int quantity, decimal price, DateTime time)
        {
            Quantity = quantity;
            Price = price;
            Time = time;
        }

        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public DateTime Time { get; set; }
    }
}
