using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.MarketClasses.Options
{
    /// <summary>
    /// The items of an order, which tells its order when one is taken out.
    /// </summary>
    [Serializable]
    public class OrderItemList : List<OrderItem>
    {
        private readonly Action<bool> m_changed;

        public OrderItemList(Action<bool> changed)
        {
            m_changed = changed;
        }

        /// <summary>
        /// Takes out the item with the same id, and raises the order's change when asked.
        /// </summary>
        public void RemoveByGuid(OrderItem item, bool notify)
        {
            RemoveAll(existing => existing.Guid == item.Guid);
            m_changed(notify);
        }
    }
}
