/*
 * Carries historical volatility series as data contracts and converts them to the matching types
 * in Models.MarketClasses. HVHistory wraps an array of HVEntry rows. Each row has a date, seven HV
 * figures named for periods from 5 to 320, and three alternate figures. HVHistory.Convert builds a
 * new array of the same length and fills it in index order through HVEntry.Convert, which passes
 * all eleven values to the model constructor.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Runtime.Serialization;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Server.Common
{
	[Serializable]
	[DataContract]
	[ServiceBehavior(IncludeExceptionDetailInFaults = true)]
	public class HVHistory {
		[DataMember]
		public HVEntry[] History {
			get;
			set;
		}

        /// <summary>
        /// history.History must not be null, because its Length sizes the output. An empty array
        /// yields a model with an empty array.
        /// </summary>
        public static ValreNex.OptionNavigator.Models.MarketClasses.HVHistory Convert(HVHistory history) {
            ValreNex.OptionNavigator.Models.MarketClasses.HVHistory gtHV = new ValreNex.OptionNavigator.Models.MarketClasses.HVHistory();
	        gtHV.History = new ValreNex.OptionNavigator.Models.MarketClasses.HVEntry[history.History.Length];
	        for (int i = 0; i < history.History.Length; i++)
	        {
		        gtHV.History[i] = HVEntry.Convert(history.History[i]);
	        }
	        return gtHV;
        }
    }

    [DataContract]
    public class HVEntry
    {
        /// <summary>
        /// Sets Date to DateTime.Today at the time of construction and every figure to zero.
        /// </summary>
        public HVEntry ()
        {
            SetValues(DateTime.Today, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
            SetValuesAlt(0.0f, 0.0f, 0.0f);
        }
        /// <summary>
        /// Leaves the three alternate figures at zero.
        /// </summary>
        public HVEntry(DateTime date, float hv5, float hv10, float hv20, float hv40, float hv80, float hv160, float hv320)
        {
            SetValues(date, hv5, hv10, hv20, hv40, hv80, hv160, hv320);
            SetValuesAlt(0.0f, 0.0f, 0.0f);
        }
        public HVEntry(DateTime date, float hv5, float hv10, float hv20, float hv40, float hv80, float hv160, float hv320, 
                       float hv20alt, float hv50alt, float hv100alt)
        {
            SetValues(date, hv5, hv10, hv20, hv40, hv80, hv160, hv320);
            SetValuesAlt(hv20alt, hv50alt, hv100alt);
        }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public float HV5 { get; set; }
        [DataMember]
        public float HV10 { get; set; }
        [DataMember]
        public float HV20 { get; set; }
        [DataMember]
        public float HV40 { get; set; }
        [DataMember]
        public float HV80 { get; set; }
        [DataMember]
        public float HV160 { get; set; }
        [DataMember]
        public float HV320 { get; set; }
        [DataMember]
        public float HV20alt { get; set; }
        [DataMember]
        public float HV50alt { get; set; }
        [DataMember]
        public float HV100alt { get; set; }

        /// <summary>
        /// Writes the date and the seven main figures only. SetValuesAlt writes the three
        /// alternates on their own, and every constructor calls both so that each property is
        /// assigned.
        /// </summary>
        public void SetValues(DateTime date, float hv5, float hv10, float hv20, float hv40, float hv80, float hv160, float hv320)
        {
            Date = date;
            HV5 = hv5;
            HV10 = hv10;
            HV20 = hv20;
            HV40 = hv40;
            HV80 = hv80;
            HV160 = hv160;
            HV320 = hv320;
        }
        public void SetValuesAlt(float hv20alt, float hv50alt, float hv100alt)
        {
            HV20alt = hv20alt;
            HV50alt = hv50alt;
            HV100alt = hv100alt;
        }
        /// <summary>
        /// The floats are passed by position, so swapping two of them still compiles. The argument
        /// order must match the model constructor's parameter order.
        /// </summary>
        public static ValreNex.OptionNavigator.Models.MarketClasses.HVEntry Convert(HVEntry entry)
        {
	        ValreNex.OptionNavigator.Models.MarketClasses.HVEntry gtHV =
		        new ValreNex.OptionNavigator.Models.MarketClasses.HVEntry(entry.Date, entry.HV5, entry.HV10, entry.HV20, entry.HV40,
                        entry.HV80, entry.HV160, entry.HV320, entry.HV20alt, entry.HV50alt, entry.HV100alt);
	        return gtHV;
        }

    }
}
