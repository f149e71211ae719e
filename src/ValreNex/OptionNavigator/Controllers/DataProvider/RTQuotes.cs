using System;
using System.Windows;
using System.Collections.Generic;

using ValreNex.OptionNavigator.Server.Common;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.Models.DataManager;
using ValreNex.Models.Bars;
using ValreNex.Journal.Models;

using ValreNex.Models.DataManager.Realtime;
namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
	/// <summary>
	/// This class just redirects calls to the actual DataProvider
	/// The DataProvider will be write protected and we don't have to ship the DataProvider source code
	/// </summary>
	public class RTQuotes : IRTQuotes
	{
		#region Private Members

		/// <summary>
		/// Count of CreateSpreadSymbol calls not yet matched by RemoveSpreadSymbol, per spread
		/// symbol; the spread is dropped from the service only when its count returns to 0.
		/// </summary>
		private Dictionary<string, int> _spreadReferenceCount;
		private IOptionDataSvc _svc;

		private OptionDataAggregator _aggregator;
		private QuotesManager _quotesManager;

		#endregion // Private Members

		#region Constructor

		public RTQuotes( IOptionDataSvc svc, OptionDataAggregator aggregator, QuotesManager quotesManager )
		{
			_svc = svc;
			_aggregator = aggregator;
			_quotesManager = quotesManager;
			_spreadReferenceCount = new Dictionary<string, int>();
		}

		#endregion // Constructor

		#region IRTQuotes Members

		/// <summary>
		/// Get the realtime price for a symbol on this computer
		/// </summary>
		/// <param name="symbol">symbol</param>
		/// <returns>Prices RT for the symbol</returns>
		public PricesRT GetRealtimePrice( string symbol )
		{
			if ( _quotesManager == null )
				throw new Exception( "Data Provider Not Initialized." );
			return _quotesManager.GetSymbolPrice( symbol );
		}

		/// <summary>
		/// Get realtime price for a symbol.  This will have the last seen quote not the most recent
		/// </summary>
		/// <param name="symbol">Symbol for which to get real time prices</param>
		/// <returns>realtime prices</returns>
		public PricesRT GetImmediateRealtimePrice( string symbol )
		{
			if ( _quotesManager == null )
				throw new Exception( "Data Provider Not Initialized." );
			return _quotesManager.GetSymbolPriceSynch( symbol, false );
		}

		/// <summary>
		/// Get realtime price for a spread symbol
		/// </summary>
		public Dictionary<string, PricesRT> GetSpreadRealtimePrice( string symbol )
		{
			if ( _quotesManager == null )
				throw new Exception( "Data Provider Not Initialized." );
			return _quotesManager.GetSpreadPriceSynch( symbol );
		}

		/// <summary>
		/// Create a spread symbol to request quotes for.  The symbol is a pseudo symbol
		/// containing all the symbols in the spread.  Adding a spread symbol will add the
		/// symbols in the spread to the watch list.  So the quote data will be available in 
		/// quotes.  The subscriber of the spread symbol can receive quotes for the spread
		/// as a whole.
		/// </summary>
		/// <param name="spreadSymbol">all the symbols in the spread concatenated</param>
		/// <param name="legs">the legs of the spread</param>
		public void CreateSpreadSymbol( string spreadSymbol, List<SpreadInfo> legs, object state, OnInitialQuoteAvailable callback )
		{
			// Each create adds one reference; two creates of the same spread need two removes
			// before it is torn down.
			if ( _spreadReferenceCount.ContainsKey( spreadSymbol ) )
			{
				_spreadReferenceCount[spreadSymbol]++;
			}
			else
			{
				_spreadReferenceCount[spreadSymbol] = 1;
			}

			List<string> symbols = new List<string>();
			foreach ( SpreadInfo leg in legs )
				symbols.Add( leg.Symbol );

			// Legs are subscribed as plain symbols first so their quotes are in the watch list
			// before the service builds the spread from them.
			SubscribeSymbols( symbols, null, null );

			// The service and the quotes manager get the spread on every create, not only the
			// first.
			_svc.CreateSpreadSymbol( spreadSymbol, legs, state, callback );

			_quotesManager.AddSpreadSymbol( spreadSymbol );
		}

		/// <summary>
		/// Legs are always unsubscribed, but the spread itself stays until its last reference goes.
		/// A spread never created throws KeyNotFoundException on the indexer.
		/// </summary>
		public void RemoveSpreadSymbol( string spreadSymbol, List<SpreadInfo> legs )
		{
			var symbols = new List<string>();
			foreach ( SpreadInfo leg in legs )
				symbols.Add( leg.Symbol );

			UnsubscribeSymbols( symbols );

			// The quotes manager counts every create, so each remove releases one of them. The
			// entry is left in the dictionary at 0, so a later create starts again from 1 through
			// the increment branch.
			_quotesManager.RemoveSpreadSymbol( spreadSymbol );
			_spreadReferenceCount[spreadSymbol] -= 1;
			if ( _spreadReferenceCount[spreadSymbol] == 0 )
			{
				_svc.RemoveSpreadSymbol( spreadSymbol );
			}
		}

		/// <summary>
		/// Determines the state of the provider and forwards the subscription
		/// request to the correct provider.
		/// </summary>
		public void SubscribeSymbol( string symbol, object state, OnInitialQuoteAvailable callback )
		{
			// With realtime off, no subscription is made; the callback still fires,
			// asynchronously, with an empty PricesRT for the symbol.
			if ( _quotesManager.RealtimeActive == true )
				SubscribeSymbols( new List<string> { symbol }, state, callback );
			else if ( callback != null )
			{
				var prices = new Dictionary<string, PricesRT>();
				var args = new InitialQuoteArgs();
				prices[symbol] = new PricesRT();
				args.Quote = prices;
				callback.BeginInvoke( state, new SingleEventArg<InitialQuoteArgs>( args ), null, null );
			}
		}

		/// <summary>
		/// Symbols the aggregator already knows are added again to the quotes manager. A waiting
		/// callback is queued when the first quote has not yet arrived, and fired at once when it
		/// has.
		/// </summary>
		public void SubscribeSymbols( List<string> symbols, object state, OnInitialQuoteAvailable callback )
		{
			var toSubscribe = new List<string>();

			foreach ( var symbol in symbols )
			{
				try
				{
					RequestInformation info = _aggregator.GetRequestInformation( symbol, false );

					if ( info.IsSubscribed == true )
					{
						toSubscribe.Add( symbol );

						// The quote already exists, so the callback is invoked here rather than
						// queued, or it would never fire.
						if ( info.InitialQuoteAvailable == true )
						{
							if ( null != callback )
							{
								var prices = new Dictionary<string, PricesRT>();
								prices[symbol] = _quotesManager.GetSymbolPriceSynch( symbol, true );
								var args = new InitialQuoteArgs();
								args.Quote = prices;
								callback.BeginInvoke( state, new SingleEventArg<InitialQuoteArgs>( args ), null, null );
							}
							else
								_quotesManager.GetSymbolPriceSynch( symbol, true );
						}
						else
						{
							// A null callback is queued as is, paired one to one with its state.
							info.OnInitialQuoteAvailable.Add( callback );
							info.InitialQuoteState.Add( state );
						}
					}
					else
					{
						info.OnInitialQuoteAvailable.Add( callback );
						info.InitialQuoteState.Add( state );
						info.IsSubscribed = true;
						toSubscribe.Add( symbol );
					}
				}
				catch ( Exception )
				{
					// If the symbol isn't found in our list . . . 
				}
			}
			AddSymbols( toSubscribe );
		}

		public void UnsubscribeSymbol( string symbol )
		{
			UnsubscribeSymbols( new List<string> { symbol } );
		}

		/// <summary>
		/// Only symbols the quotes manager reports as removed are dropped from the aggregator; an
		/// empty list does nothing and needs no quotes manager.
		/// </summary>
		public void UnsubscribeSymbols( List<string> symbols )
		{
			var existing = new List<string>();
			if ( symbols.Count > 0 )
			{
				if ( _quotesManager == null )
					throw new Exception( "Data Provider Not Initialized." );

				existing = _quotesManager.RemoveSymbols( symbols );
			}
			if ( existing.Count > 0 )
				_aggregator.RemoveRequestInformation( existing );
		}

		public string DumpSymbolQuotes()
		{
			return _svc.DumpSymbolQuotes();
		}

		public string DumpSpreadQuotes()
		{
			return _svc.DumpSpreadQuotes();
		}
		#endregion IRTQuotes Members

		#region Private Methods

		/// <summary>
		/// Add a symbol to the watch list
		/// </summary>
		/// <param name="symbol">symbol to add</param>
		private void AddSymbol( string symbol )
		{
			if ( _quotesManager == null )
				throw new Exception( "Data Provider Not Initialized." );
			_quotesManager.AddSymbol( symbol );
		}

		private void AddSymbols( List<string> symbols )
		{
			if ( symbols.Count > 0 )
			{
				if ( _quotesManager == null )
					throw new Exception( "Data Provider Not Initialized." );
				_quotesManager.AddSymbols( symbols );
			}
		}
		#endregion // Private Methods
	}
}
