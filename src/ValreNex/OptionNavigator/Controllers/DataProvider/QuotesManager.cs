/*
 * Keeps a reference-counted table of symbols and their latest real-time prices, and turns adds and
 * removes into subscribe and unsubscribe requests on the data service. A symbol is subscribed when
 * it first enters the table and unsubscribed when its count falls to zero; spread symbols are
 * counted the same way but enter and leave without a subscription call. StatusChange switches
 * real-time mode, and activation resubscribes every tracked symbol. While active, Tick counts down
 * and every _seconds-th call polls the service for all symbols. All table access except
 * DumpSubscriptionList goes through lockObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.Models.DataManager;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.Controllers;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
	/// <summary>
	/// One table entry: a new entry starts with one reference, and Prices holds the last stored
	/// quote, or a default PricesRT until the first refresh.
	/// </summary>
	class QuotePrice
	{
		public int ReferenceCount = 1;
		public PricesRT Prices = new PricesRT() ;
	}
	
	public class QuotesManager
	{
		IOptionDataSvc _svc;
		Dictionary<string, QuotePrice> _currentPrices;
		private object lockObj = new object() ;
		
		bool _rtActive;
		/// <summary>
		/// _secondsLeft counts down to the next poll and restarts from _seconds; starting at 2 and
		/// 3, the first refresh comes on the second active Tick and then every third.
		/// </summary>
		int _secondsLeft;
		int _seconds ;
		
		public QuotesManager(IOptionDataSvc svc)
		{
			_svc = svc ;
			_rtActive = false;
			_seconds = 3;
			_secondsLeft = 2;
			_currentPrices = new Dictionary<string, QuotePrice>(); 
		}
		
		public void StatusChange(object sender, SingleEventArg<bool> e)
		{
			if (e.ArgumentT)
			{
				this.MakeRealTimeActive();
			}
			else
			{
				this.MakeRealTimeInactive();
			}
		}
		
		/// <summary>
		/// The guard keeps repeated true events from notifying the service twice. Activation resets
		/// the interval to 3, overriding any value set through Seconds, and resubscribes so symbols
		/// added while inactive are fetched.
		/// </summary>
		private void MakeRealTimeActive()
		{
			if (!_rtActive)
			{
				_seconds = 3;
				_rtActive = true;
				_svc.StreamingStarted();
				this.Resubscribe();
			}
		}
		
		private void MakeRealTimeInactive()
		{
			if (_rtActive)
			{
				_svc.StreamingStopped();
				_rtActive = false;
			}
		}
		
		public int Seconds
		{
			get {return _seconds;}
			set { _seconds = value;}
		}
		
		public bool RealtimeActive
		{
			get {return _rtActive;}   
		}
		
		/// <summary>
		/// Counts the spread symbol without calling SymbolSubscription; it is still picked up by
		/// Resubscribe and by each poll.
		/// </summary>
		public void AddSpreadSymbol(string spreadSymbol)
		{
			lock(lockObj)
			{
				if (_currentPrices.ContainsKey(spreadSymbol))
				{
					_currentPrices[spreadSymbol].ReferenceCount++;
				}
				else
				{
					_currentPrices.Add(spreadSymbol, new QuotePrice());
				}
			} 
		}
		
		public void AddSymbol(string symbol)
		{
			AddSymbols(new List<string>{symbol});
		}
		
		/// <summary>
		/// Already-tracked symbols are removed from the caller's own list. Example: with A tracked,
		/// [A, B] raises A's count to 2 and subscribes only [B]; [C, C] adds C, counts the second
		/// C, and Remove drops one copy so C is subscribed once. Exceptions from the table update
		/// or the subscription call are caught and not rethrown.
		/// </summary>
		public void AddSymbols(List<string> symbols)
		{
			// Abandon are symbols already in Dicitionary, so no need to re-subscribe/process
			List<string> abandon = new List<string>();

			try
			{
				foreach (string sym in symbols)
				{
					lock(lockObj)
					{
						if (_currentPrices.ContainsKey(sym))
						{
							_currentPrices[sym].ReferenceCount++;
							abandon.Add(sym);
						}
						else
						{
							// regardless of realtimeactive or not, add symbol to current prices so that they will be refreshed upon activation
							_currentPrices.Add(sym, new QuotePrice());
						}
					}
				}
				
				// remove abandonded symbols
				foreach (string rmSym in abandon)
				{
					symbols.Remove(rmSym);
				}
				
				if (symbols.Count > 0)
				{
					this._svc.SymbolSubscription(symbols, new List<string>());
				}
			}
			catch(Exception)	
			{
			}
		}
		
		private void Resubscribe()
		{
			lock(lockObj)
			{
				if (_currentPrices.Count > 0)
				{
					List<string> symList = new List<string>();
					foreach (KeyValuePair<string, QuotePrice> kvp in _currentPrices)
					{
						symList.Add(kvp.Key);
					}
					this._svc.SymbolSubscription(symList, new List<string>());
				}
			}
		}
		
		/// <summary>
		/// Returns true only when this call polled and at least one symbol got a quote; inactive
		/// calls return false without moving the countdown.
		/// </summary>
		public bool Tick()
		{
			bool result = false;
			if (_rtActive)
			{
				if (--_secondsLeft <= 0)
				{
					result = this.UpdatePrices();
					_secondsLeft = _seconds;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns the stored PricesRT object itself; an unknown symbol gets a fresh default
		/// instance that is not added to the table.
		/// </summary>
		public PricesRT GetSymbolPrice(string symbol)
		{
			PricesRT prices = null;
			lock(lockObj)
			{
				if (_currentPrices.ContainsKey(symbol))
				{
					prices = _currentPrices[symbol].Prices;
				} else {
					prices = new PricesRT();
				}
			} 
			
			return prices;
			
		}
		
		public PricesRT GetSymbolPriceSynch(string symbol, bool ignoreCount)
		{	
			return this.UpdatePrices(symbol, ignoreCount);
		}
		
		public Dictionary<string, PricesRT> GetSpreadPriceSynch(string symbol)
		{
			return this.UpdateSpreadPrices(symbol);
		}
		
		public void RemoveSpreadSymbol(string spreadSymbol)
		{
			lock(lockObj)
			{
				if (_currentPrices.ContainsKey(spreadSymbol))
				{
					_currentPrices[spreadSymbol].ReferenceCount--;
					if (_currentPrices[spreadSymbol].ReferenceCount <= 0)
					{
						_currentPrices.Remove(spreadSymbol);
					}
				}
			} 
		}
		
		public void RemoveSymbol(string symbol)
		{
			this.RemoveSymbols(new List<string>{symbol});
		}
		
		/// <summary>
		/// Untracked symbols are ignored. Only symbols whose count reaches zero leave the table,
		/// are sent as removals and are returned; SymbolSubscription is called even when that list
		/// is empty.
		/// </summary>
		public List<string> RemoveSymbols(List<string> symbols)
		{
			List<string> lst2Remove = new List<string>();
			
			foreach (string sym in symbols)
			{
				lock(lockObj)
				{
					if (_currentPrices.ContainsKey(sym))
					{
						_currentPrices[sym].ReferenceCount--;
						if (_currentPrices[sym].ReferenceCount <= 0)
						{
							_currentPrices.Remove(sym);
							lst2Remove.Add(sym);
						}
					}
				} 
			}
			_svc.SymbolSubscription(new List<string>(), lst2Remove);
			return lst2Remove;
		}

		private bool UpdatePrices()
		{
			bool result = false;
			Dictionary<string, PricesRT> priceDic;
			lock(lockObj)
			{
				foreach (var kvp in _currentPrices)
				{
					// Symbols for which FilterFO returns true are skipped and keep their previous
					// prices.
					priceDic = RealtimeFilterFO.FilterFO(kvp.Key) ? null : _svc.GetRTQuote(kvp.Key, false);
					if (priceDic != null)
					{
						// The first value of the returned dictionary is taken as the symbol's
						// quote and flagged Initialized before it is stored.
						priceDic.Values.First().Initialized = true;
						// dic should be one one value
						kvp.Value.Prices = priceDic.Values.First();
						result = true;
					} 
				}
			} 
			return result;
		}
		
		/// <summary>
		/// The symbol must already be tracked: a non-null quote for an untracked symbol makes the
		/// indexer throw KeyNotFoundException. Unlike the polling overload, it does not set
		/// Initialized.
		/// </summary>
		private PricesRT UpdatePrices(string symbol, bool updateCount)
		{
			Dictionary<string, PricesRT> priceDic = null ;
			lock(lockObj)
			{
				priceDic = _svc.GetRTQuote(symbol, updateCount);
				if (priceDic != null) _currentPrices[symbol].Prices = priceDic.Values.First();
			} 
			
			// dic should be one one value
			return priceDic != null ? priceDic.Values.First() : null ;
		}
		
		private Dictionary<string, PricesRT> UpdateSpreadPrices(string symbol)
		{
			Dictionary<string, PricesRT> priceDic = null ;
			lock(lockObj)
			{
				if (_currentPrices.ContainsKey(symbol))
				{
					priceDic = _svc.GetRTQuote(symbol, false);
					if (priceDic != null) _currentPrices[symbol].Prices = priceDic.Values.First();
				}
			} 
			
			return priceDic;
		}

		/// <summary>
		/// One line per entry in the form 'SYM' refCount=2, read without taking lockObj.
		/// </summary>
		public string DumpSubscriptionList()
		{
			System.Text.StringBuilder retval = new StringBuilder();
			
			foreach (var kvp in _currentPrices)
			{
				retval.Append(string.Format("'{0}' refCount={1}", kvp.Key, kvp.Value.ReferenceCount));
				retval.Append(Environment.NewLine);
			}
			
			return retval.ToString();
		}
	}
}
