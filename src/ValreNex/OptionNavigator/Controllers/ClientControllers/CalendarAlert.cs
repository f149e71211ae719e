/*
 * Fires on the clock: IsTimeBased makes AlertsMgr check it on time changes, and the inherited
 * Compare weighs now's tick count against When's.
 */
using System;
using System.Globalization;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// An alert on the clock: it compares now with a date and time.
    /// </summary>
    [Serializable]
    public class CalendarAlert : CompareAlert
    {
        public CalendarAlert(DateTime when, ComparerType comparison)
            : base(comparison)
        {
            When = when;
        }

        public DateTime When { get; private set; }

        public override object CompareSource
        {
            get { return When; }
        }

        public override bool IsTimeBased
        {
            get { return true; }
        }

        public override bool IsTriggered()
        {
            // With Equal the alert also holds when the clock has passed When since the previous
            // check, because Compare remembers the last now.
            return Compare(DateTime.Now.Ticks, When.Ticks);
        }

        public override string AlertInfo()
        {
            return string.Format(CultureInfo.CurrentCulture, "Time {0} {1:g}", Symbol(Comparison), When);
        }
    }
}
