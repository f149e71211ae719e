/*
 * Holds a symbol's earnings dates, industry groups, EBIT values and dividends. The constructor
 * creates every list empty, so callers can add items without checking for null. Symbol stays null
 * until it is set.
 */
using System;
using System.Collections.Generic;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A symbol's earnings announcements (expected and actual dates, industry, EBIT) and its dividends.
    /// </summary>
    [Serializable]
    public class AnnouncementRecord
    {
        /// <summary>
        /// Every list starts empty, not null. Serialized data or setters can still replace any of
        /// them.
        /// </summary>
        public AnnouncementRecord()
        {
            ExpectedReportDateList = new List<DateTime>();
            AnnouncementDateList = new List<DateTime>();
            LatestAnnouncementDateQuarterly = new List<DateTime>();
            GICSIndustryGroup = new List<string>();
            GICSSubIndustry = new List<string>();
            EBIT = new List<double>();
            DividendRecords = new List<DividendRecord>();
        }

        /// <summary>
        /// Symbol is not set by the constructor.
        /// </summary>
        public string Symbol { get; set; }
        public List<DateTime> ExpectedReportDateList { get; set; }
        public List<DateTime> AnnouncementDateList { get; set; }
        public List<DateTime> LatestAnnouncementDateQuarterly { get; set; }
        public List<string> GICSIndustryGroup { get; set; }
        public List<string> GICSSubIndustry { get; set; }
        public List<double> EBIT { get; set; }
        public List<DividendRecord> DividendRecords { get; set; }

        /// <summary>
        /// One dividend: its kind, dates, amount and how often it is paid.
        /// </summary>
        [Serializable]
        public class DividendRecord
        {
            public string DividentType { get; set; }
            public DateTime ExDate { get; set; }
            public DateTime PayableDate { get; set; }
            public double DividendAmount { get; set; }
            /// <summary>
            /// This string is set independently of DividendAmount, and nothing here keeps the two
            /// in agreement.
            /// </summary>
            public string DividendAmountStr { get; set; }
            public string Frequency { get; set; }
        }
    }
}
