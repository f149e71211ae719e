using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A grid over a date axis (DateTime ticks): with a number of months, its vertical lines fall on
    /// the first of every that many months, as the DateHorizontalAxis of the same months labels them.
    /// </summary>
    public class DateGridGraph : GridGraph
    {
        private readonly int m_nMonths;

        public DateGridGraph()
            : this(0)
        {
        }

        public DateGridGraph(int months)
        {
            m_nMonths = months;
        }

        protected override IEnumerable<double> VerticalLines()
        {
            if (m_nMonths <= 0)
            {
                foreach (double x in base.VerticalLines())
                {
                    yield return x;
                }
                yield break;
            }
            DateTime start = new DateTime((long)Math.Max(0, m_dcHorzStart));
            for (DateTime date = new DateTime(start.Year, start.Month, 1).AddMonths(1); date.Ticks <= m_dcHorzStart + m_dcHorzLength; date = date.AddMonths(m_nMonths))
            {
                yield return date.Ticks;
            }
        }
    }
}
