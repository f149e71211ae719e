/*
 * Keeps the securities an option delivers with their quantities. The first entry counts as the
 * underlying: the two-argument constructor seeds it and the read-only properties report it, giving
 * null or 0 while the list is empty.
 */
using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// What an option delivers on exercise; the first deliverable is its underlying.
    /// </summary>
    [Serializable]
    public class OptionDeliverables
    {
        public OptionDeliverables()
        {
            Deliverables = new List<DeliverableSecurity>();
        }

        public OptionDeliverables(Security underlying, int quantity)
            : this()
        {
            // Runs after this(), so the list exists before the add.
            Deliverables.Add(new DeliverableSecurity { Security = underlying, Quantity = quantity });
        }

        public List<DeliverableSecurity> Deliverables { get; set; }

        public Security Underlying
        {
            get { return Deliverables.Count > 0 ? Deliverables[0].Security : null; }
        }

        public int UnderlyingCount
        {
            get { return Deliverables.Count > 0 ? Deliverables[0].Quantity : 0; }
        }
    }
}
