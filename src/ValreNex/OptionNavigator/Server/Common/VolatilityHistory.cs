/*
 * Carries implied and statistical volatility histories across the service boundary, and converts
 * them into the model-layer class by converting each part separately.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Server.Common
{
	[DataContract]
	[ServiceBehavior( IncludeExceptionDetailInFaults = true )]
	[Serializable]
	public class VolatilityHistory
	{
		[DataMember]
		public IVHistory Implied { get; set; }
		[DataMember]
		public HVHistory Statistical { get; set; }
		
		/// <summary>
		/// A null hist throws when Implied is read.
		/// </summary>
		public static Models.MarketClasses.VolatilityHistory Convert(VolatilityHistory hist) {
			Models.MarketClasses.VolatilityHistory target = new Models.MarketClasses.VolatilityHistory();
			target.Implied = IVHistory.Convert( hist.Implied );
			target.Statistical = HVHistory.Convert( hist.Statistical );
			return target;
		}
	}
}
