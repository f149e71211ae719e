using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// One day's implied volatilities: front, back and further months, the composite, and where the
    /// day stands among the days on record.
    /// </summary>
    [Serializable]
    public class IVEntry
    {
        public IVEntry()
        {
        }

        public IVEntry(DateTime date, float frontIV, float backIV, float back1IV, float back2IV, float compositeIV, int percentile, int numDataDays)
        {
            Date = date;
            FrontIV = frontIV;
            BackIV = backIV;
            Back1IV = back1IV;
            Back2IV = back2IV;
            CompositeIV = compositeIV;
            IVpercentile = percentile;
            NumDataDays = numDataDays;
        }

        public DateTime Date { get; set; }
        public float FrontIV { get; set; }
        public float BackIV { get; set; }
        public float Back1IV { get; set; }
        public float Back2IV { get; set; }
        public float CompositeIV { get; set; }
        public int IVpercentile { get; set; }
        public int NumDataDays { get; set; }
    }
}
