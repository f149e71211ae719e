/*
 * Implements IOptionMetaData by passing symbol, security, volatility, option series and
 * announcement requests to the data service given to the constructor. Some calls use the service
 * through IOptionDataSvc and others through the same object cast to IOptionMetaData. Results and
 * callbacks come straight from the service, except that GetOptionSeriesDescriptors first stores
 * its callback on the aggregator's request information for the underlying. Several methods throw a
 * general Exception reading "Data Provider Not Initialized." when no service was supplied.
 */
using System;
using System.Collections.Generic;

using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
	/// <summary>
	/// This class just redirects calls to the actual DataProvider
	/// The DataProvider will be write protected and we don't have to ship the DataProvider source code
	/// </summary>
	public class OptionMetaData : IOptionMetaData
	{
		#region Private Members

		IOptionDataSvc _svc;
		/// <summary>
		/// Same object as _svc seen as IOptionMetaData; null if the service lacks that interface,
		/// because the cast uses as.
		/// </summary>
		IOptionMetaData _optionMetaDataInterface;
		/// <summary>
		/// Used only by GetOptionSeriesDescriptors.
		/// </summary>
		private OptionDataAggregator _aggregator;

		#endregion // Private Members

		#region Constructor

		public OptionMetaData( IOptionDataSvc svc, OptionDataAggregator aggregator )
		{
			_svc = svc;
			_aggregator = aggregator;

			_optionMetaDataInterface = _svc as IOptionMetaData;

		}

		#endregion // Constructor

		#region IOptionMetaData Memebers

		public List<string> GetGroupSymbols( string groupId )
		{
			return _optionMetaDataInterface.GetGroupSymbols( groupId );
		}

		public Security GetUnderlying( string symbol )
		{
			Security underlying = _svc.GetUnderlying( symbol );
			return underlying;
		}

		public bool GetVolatilitiesOnly( string symbol, out HVHistory hvHistory, out IVHistory ivHistory )
		{
			// Only the methods with this check report a missing service with this message; the
			// others fail on the call itself with NullReferenceException.
			if ( _svc == null )
				throw new Exception( "Data Provider Not Initialized." );
			return _svc.GetVolatilitiesOnly( symbol, out hvHistory, out ivHistory );
		}

		public void GetSecurityHistory( List<string> symbolList, DateTime oldSymbolDate,
			DateTime atDate, object state, DoubleArgEventHandler<object, Dictionary<string, Security>> callback )
		{
			if ( _svc == null )
				throw new Exception( "Data Provider Not Initialized." );
			_svc.GetSecurityHistory( symbolList, oldSymbolDate, atDate, state, callback );
		}

		public void GetOptionSeriesDescriptors( string underlying, DateTime atDate,
			object state, OnOptionSeriesDescriptorEventHandler callback )
		{
			if ( _svc == null )
				throw new Exception( "Data Provider Not Initialized." );

			// Stores the callback on the aggregator's entry for the underlying before forwarding,
			// and the same callback is also handed to the service; a later call for the same
			// underlying overwrites the stored callback.
			RequestInformation ri = _aggregator.GetRequestInformation( underlying, false );
			ri.OptionSeriesAvailable = callback;

			_optionMetaDataInterface.GetOptionSeriesDescriptors( underlying, atDate, state, callback );
		}

		public void GetOptionSeries( string underlying, List<OptionSeriesDescriptor> descriptors,
			object state, OnOptionSeriesEventHandler callback )
		{
			if ( _svc == null )
				throw new Exception( "Data Provider Not Initialized." );
			_optionMetaDataInterface.GetOptionSeries( underlying, descriptors, state, callback );
		}

		/// <summary>
		/// Goes straight to the service without touching the aggregator's request information.
		/// </summary>
		public void SymbolSubscription( List<string> toAdd, List<string> toRemove )
		{
			if ( _svc == null )
				throw new Exception( "Data Provider Not Initialized." );

			_svc.SymbolSubscription( toAdd, toRemove );
		}

		public string SelectSymbol()
		{
			string symbol = _svc.SelectSymbol();
			return symbol;
		}

		public void AddSymbol( string symbol )
		{
			_svc.AddSymbol( symbol );
		}

		public Dictionary<string, List<string>> GetAllSymbols()
		{
			return _svc.GetAllSymbols();
		}

		public Dictionary<string, Security> GetSecurityList( List<string> symbolList, DateTime lastUpdated )
		{
			return _svc.GetSecurityList( symbolList, lastUpdated );
		}

		public Dictionary<string, Security> GetHistoricalSecurities( List<string> symbolList, DateTime lastUpdated, DateTime quoteDate )
		{
			return _svc.GetHistoricalSecurities( symbolList, lastUpdated, quoteDate );
		}

		public void GetAnnouncementDates( List<string> symbols, object state, Action<object, List<AnnouncementRecord>> callback )
		{
			_svc.GetAnnouncementDates( symbols, state, callback );
		}

		#endregion // IOptionMetaData Memebers
	}
}
