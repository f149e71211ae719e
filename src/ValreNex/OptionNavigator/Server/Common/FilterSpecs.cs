/*
 * Defines range filters as data contracts. FilterSpec holds a minimum and a maximum bound, each
 * with its own on/off flag. FilterSpecs collects them in a dictionary keyed by FilterType,
 * together with a flag for using implied volatility. Applying the bounds is left to the code that
 * reads them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ValreNex.OptionNavigator.Server.Common {
	[Serializable]
	[DataContract]
	public class FilterSpec {

		public FilterSpec( bool minActive, decimal minValue, bool maxActive, decimal maxValue )
		{
			m_bMinActive = minActive;
			m_dcMinValue = minValue;
			m_bMaxActive = maxActive;
			m_dcMaxValue = maxValue;
		}

		/// <summary>
		/// Chains to the four-argument constructor to set the bounds first, then sets FilterType.
		/// </summary>
		public FilterSpec( FilterType type, bool minActive, decimal minValue, bool maxActive, decimal maxValue) :
			this(minActive, minValue, maxActive, maxValue)
		{
			FilterType = type;
		}

		bool		m_bMinActive;
		decimal		m_dcMinValue;
		bool		m_bMaxActive;
		decimal		m_dcMaxValue;

		/// <summary>
		/// FilterType has no DataMember attribute, so the data contract serializer does not carry
		/// it. After a round trip, only the key in FilterSpecs.Filters identifies the filter.
		/// </summary>
		public FilterType FilterType { get; set; }

		[DataMember]
		public bool	MinActive {
			get { return m_bMinActive; } set { m_bMinActive = value; }
		}

		[DataMember]
		public bool MaxActive {
			get { return m_bMaxActive; } set { m_bMaxActive = value; }
		}

		[DataMember]
		public decimal	MinValue {
			get { return m_dcMinValue; } set { m_dcMinValue = value; }
		}

		[DataMember]
		public decimal	MaxValue {
			get { return m_dcMaxValue; } set { m_dcMaxValue = value; }
		}
	}

	[Serializable]
	[DataContract]
	public class FilterSpecs {

		bool		m_bUseImpliedVolatility;

		[DataMember]
		public bool UseImpliedVolatility
		{
			get { return m_bUseImpliedVolatility; } set { m_bUseImpliedVolatility = value; }
		}

		/// <summary>
		/// Starts empty, so filters can be added at once. Add with a FilterType already present
		/// throws, while the indexer replaces the entry.
		/// </summary>
		Dictionary<FilterType, FilterSpec> m_filters = new Dictionary<FilterType,FilterSpec>();
		[DataMember]
		public Dictionary<FilterType, FilterSpec> Filters {
			get { return m_filters; }
			set { m_filters = value; }
		}
	}
}
