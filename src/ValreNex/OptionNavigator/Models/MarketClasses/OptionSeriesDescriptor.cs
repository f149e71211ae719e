using System;
using System.Globalization;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// Names one expiration of an underlying's options, as of a date.
    /// </summary>
    [Serializable]
    public class OptionSeriesDescriptor
    {
        /// <summary>
        /// The symbol of the options' root (the underlying's symbol for standard options).
        /// </summary>
        public string RootName { get; set; }

        /// <summary>
        /// The options family the series belongs to.
        /// </summary>
        public string FamilyName { get; set; }
        public SecurityType UnderlyingType { get; set; }
        public DateTime Expiration { get; set; }

        /// <summary>
        /// The date the series is described at (today, or a past date for the history view).
        /// </summary>
        public DateTime DateOfDescription { get; set; }

        /// <summary>
        /// The expiration's year and month, "yyyyMM".
        /// </summary>
        public string ExpirationPart
        {
            get { return Expiration.ToString("yyyyMM", CultureInfo.InvariantCulture); }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1:yyyy-MM-dd} at {2:yyyy-MM-dd}", RootName, Expiration, DateOfDescription);
        }
    }
}
