/*
 * Holds implied volatility history as data contracts and converts it to the matching
 * Models.MarketClasses types. IVHistory wraps an array of IVEntry rows. Each row has a date, the
 * front, back, back1 and back2 IV figures, a composite IV, a percentile and a count of data days.
 * IVHistory.Convert allocates an array of equal length and fills it index by index through
 * IVEntry.Convert, which passes all eight values to the model constructor.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Runtime.Serialization;
using ValreNex.Utility.InstrumentLib;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Server.Common
{
	[Serializable]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [DataContract]
	public class IVHistory {

		[DataMember]
		public IVEntry[] History {
			get;
			set;
		}

        /// <summary>
        /// hist.History must not be null, because its Length is read to size the result. An empty
        /// array gives an empty model history.
        /// </summary>
        public static ValreNex.OptionNavigator.Models.MarketClasses.IVHistory Convert(IVHistory hist)
        {
            ValreNex.OptionNavigator.Models.MarketClasses.IVHistory gtIV = new ValreNex.OptionNavigator.Models.MarketClasses.IVHistory();
	        gtIV.History = new ValreNex.OptionNavigator.Models.MarketClasses.IVEntry[hist.History.Length];
	        for (int i = 0; i < hist.History.Length; i++)
	        {
		        gtIV.History[i] = IVEntry.Convert(hist.History[i]);
	        }
	        return gtIV;

        }

	}

    [DataContract]
    public class IVEntry
    {
        /// <summary>
        /// The shorter constructors set the trailing values they lack to zero. An entry built this
        /// way has CompositeIV 0, IVpercentile 0 and NumDataDays 0.
        /// </summary>
        public IVEntry(DateTime date, float frontIV, float backIV, float back1IV, float back2IV)
        {
            SetValues(date, frontIV, backIV, back1IV, back2IV, 0.0f, 0, 0);
        }

        public IVEntry(DateTime date, float frontIV, float backIV, float back1IV, float back2IV, float compositeIV)
        {
            SetValues(date, frontIV, backIV, back1IV, back2IV, compositeIV, 0, 0);
        }

        public IVEntry(DateTime date, float frontIV, float backIV, float back1IV, float back2IV, float compositeIV, int percentile, int numDataDays)
        {
            SetValues(date, frontIV, backIV, back1IV, back2IV, compositeIV, percentile, numDataDays);
        }

        /// <summary>
        /// Sets Date to DateTime.Today when constructed and every figure and count to zero.
        /// </summary>
        public IVEntry()
        {
            SetValues(DateTime.Today, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0);
        }


        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public float FrontIV { get; set; }
        [DataMember]
        public float BackIV { get; set; }
        [DataMember]
        public float Back1IV { get; set; }
        [DataMember]
        public float Back2IV { get; set; }
        [DataMember]
        public float CompositeIV { get; set; }
        [DataMember]
        public int IVpercentile { get; set; }
        [DataMember]
        public int NumDataDays { get; set; }

        public void SetValues(DateTime date, float frontIV, float backIV, float back1IV, float back2IV, float compositeIV, int ivPercentile, int numDataDays)
        {
            FrontIV = frontIV;
            BackIV = backIV;
            Back1IV = back1IV;
            Back2IV = back2IV;
            CompositeIV = compositeIV;
            IVpercentile = ivPercentile;
            NumDataDays = numDataDays;
            Date = date;
        }
        /// <summary>
        /// The floats are passed by position, so swapping two of them compiles without error. The
        /// order here must match the model constructor's parameter order.
        /// </summary>
        public static ValreNex.OptionNavigator.Models.MarketClasses.IVEntry Convert(IVEntry entry)
        {
	        ValreNex.OptionNavigator.Models.MarketClasses.IVEntry gtIV =
		        new ValreNex.OptionNavigator.Models.MarketClasses.IVEntry(entry.Date, entry.FrontIV,
											   entry.BackIV,
											   entry.Back1IV,
											   entry.Back2IV,
											   entry.CompositeIV,
											   entry.IVpercentile,
											   entry.NumDataDays);
	        return gtIV;

        }

    }

}
