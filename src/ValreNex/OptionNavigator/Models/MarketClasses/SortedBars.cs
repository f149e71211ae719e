/*
 * Holds price bars keyed by their time, kept in ascending time order.
 */
using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// Price bars by time.
    /// </summary>
    [Serializable]
    public class SortedBars : SortedList<DateTime, Bar<double>>
    {
        public SortedBars()
        {
        }

        /// <summary>
        /// Starts with every time and bar entry of the given list; a null list throws.
        /// </summary>
        public SortedBars(SortedBars bars)
            : base(bars)
        {
        }
    }
}
