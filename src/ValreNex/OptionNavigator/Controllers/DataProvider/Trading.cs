/*
 * Exposes the trading operations of ITrading by handing each call to the data service passed to
 * the constructor, cast to ITrading. Event add and remove accessors attach and detach handlers on
 * the service's own events, so this class keeps no handler list and raises nothing itself. Methods
 * return whatever the service returns, and overloads with and without a callback map to the
 * matching service overloads. SubmitSpreadOrder is the one member with its own logic: it sends new
 * positions to the service's submit method and all other orders to its amend method.
 */
using System;
using System.Collections.Generic;

using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
	/// <summary>
	/// This class just redirects calls to the actual DataProvider
	/// The DataProvider will be write protected and we don't have to ship the DataProvider source code
	/// </summary>
	public class Trading : ITrading
	{
		#region Private Members

		IOptionDataSvc _svc;
		/// <summary>
		/// Null when the service does not implement ITrading, because the cast uses as; every
		/// member then throws NullReferenceException on first use. Set only in the constructor.
		/// </summary>
		ITrading _tradingInterface;

		#endregion // Private Members

		#region Constructor

		public Trading( IOptionDataSvc svc )
		{
			_svc = svc;
			_tradingInterface = _svc as ITrading;
		}

		#endregion // Constructor

		#region ITrading Members

		/// <summary>
		/// Raised when the status of the broker link changes
		/// </summary>
		public event SingleEventArgHandler<bool> StatusChange
		{
			// Handlers are added straight to the service's event, so removal must pass the same
			// delegate instance and only the service decides when the event fires.
			add { _tradingInterface.StatusChange += value; }
			remove { _tradingInterface.StatusChange -= value; }
		}

		public event DoubleArgEventHandler<FillType, List<FillNew>> FillsReceived
		{
			add { _tradingInterface.FillsReceived += value; }
			remove { _tradingInterface.FillsReceived -= value; }
		}
		public event EventHandler<OptionNavEnabledEventArgs> OptNavEnableChange
		{
			add { _tradingInterface.OptNavEnableChange += value; }
			remove { _tradingInterface.OptNavEnableChange -= value; }
		}

		public event SingleEventArgHandler<List<OrderNew>> OrdersReceived
		{
			add { _tradingInterface.OrdersReceived += value; }
			remove { _tradingInterface.OrdersReceived -= value; }
		}

		public event SingleEventArgHandler<Account> UnsolicitedAccount
		{
			add { _tradingInterface.UnsolicitedAccount += value; }
			remove { _tradingInterface.UnsolicitedAccount -= value; }
		}

		public event SingleEventArgHandler<List<ValreNex.OptionNavigator.Models.MarketClasses.Account>> AccountsReceived
		{
			add { _tradingInterface.AccountsReceived += value; }
			remove { _tradingInterface.AccountsReceived -= value; }
		}

		public event EventHandler UpdateComplete
		{
			add { _tradingInterface.UpdateComplete += value; }
			remove { _tradingInterface.UpdateComplete -= value; }
		}

		/// <summary>
		/// Read through on every access with nothing cached here, so two reads may return different
		/// values.
		/// </summary>
		public bool HistoryBackgroundWorkerIsBusy
		{
			get { return _tradingInterface.HistoryBackgroundWorkerIsBusy; }
		}

		public void AccountChanged( string accountNumber )
		{
			_tradingInterface.AccountChanged( accountNumber );
		}

		/// <summary>
		/// Forwarded unchanged; SubmitSpreadOrder also ends up here for orders that are not new
		/// positions.
		/// </summary>
		public void AmendSpreadOrder( string accountNumber, string brokerNumber, Guid spreadId, string spreadName, OrderNew order )
		{
			_tradingInterface.AmendSpreadOrder( accountNumber, brokerNumber, spreadId, spreadName, order );
		}

		public void BloombergSoftwareCall( BloombergCommandData bloombergData )
		{
			_tradingInterface.BloombergSoftwareCall( bloombergData );
		}

		public void CancelOrder( OrderNew order )
		{
			_tradingInterface.CancelOrder( order );
		}

		public void ChangeSpreadName( SpreadNew spread )
		{
			_tradingInterface.ChangeSpreadName( spread );
		}

		public void ConnectToAccount( string accountID )
		{
			_tradingInterface.ConnectToAccount( accountID );
		}

		public void FlattenFill( ValreNex.OptionNavigator.Models.MarketClasses.Options.FillNew fill )
		{
			_tradingInterface.FlattenFill( fill );
		}

		#region Accounts

		public void AddAccount( Account account )
		{
			_tradingInterface.AddAccount( account );
		}

		/// <summary>
		/// The callback overload and the overload without one go to the service's matching
		/// overloads; the optional CurrentBroker defaults to null and that null is passed on as it
		/// is.
		/// </summary>
		public void GetAccounts( SingleEventArgHandler<List<Account>> callback, Broker CurrentBroker = null )
		{
			_tradingInterface.GetAccounts( callback, CurrentBroker );
		}

		public void GetAccounts( Broker CurrentBroker = null )
		{
			_tradingInterface.GetAccounts( CurrentBroker );
		}
		#endregion

		#region Fills

		/// <summary>
		/// Same pattern as the account overloads: the callback form and the no-argument form reach
		/// different service overloads.
		/// </summary>
		public void GetHistoricalFills( SingleEventArgHandler<List<FillNew>> callback )
		{
			_tradingInterface.GetHistoricalFills( callback );
		}

		public void GetHistoricalFills()
		{
			_tradingInterface.GetHistoricalFills();
		}

		public void GetFills( string accountNum, SingleEventArgHandler<List<FillNew>> callback )
		{
			_tradingInterface.GetFills( accountNum, callback );
		}

		public void GetFills( string accountNum )
		{
			_tradingInterface.GetFills( accountNum );
		}

		#endregion

		#region Orders

		public void GetOrders( string accountNum, SingleEventArgHandler<List<OrderNew>> callback )
		{
			_tradingInterface.GetOrders( accountNum, callback );
		}

		public void GetOrders( string accountNum )
		{
			_tradingInterface.GetOrders( accountNum );
		}

		#endregion

		#region Positions

		public void GetPositions( string accountNum )
		{
			_tradingInterface.GetPositions( accountNum );
		}

		#endregion

		public void ParkExistingOrder( Guid id, string brokerOrderID, string accountNumber )
		{
			_tradingInterface.ParkExistingOrder( id, brokerOrderID, accountNumber );
		}

		public void ParkOrder( string accountNumber, string brokerNumber, Guid spreadId, string spreadName, OrderNew order )
		{
			_tradingInterface.ParkOrder( accountNumber, brokerNumber, spreadId, spreadName, order );
		}

		/// <summary>
		/// The two ParkSpreadOrder overloads differ only in taking an OrderNew or a SpreadNew; the
		/// argument's static type picks which service overload runs.
		/// </summary>
		public void ParkSpreadOrder( string accountNumber, string brokerNumber, OrderNew order )
		{
			_tradingInterface.ParkSpreadOrder( accountNumber, brokerNumber, order );
		}

		public void ParkSpreadOrder( string accountNumber, string brokerNumber, SpreadNew spread )
		{
			_tradingInterface.ParkSpreadOrder( accountNumber, brokerNumber, spread );
		}

		/// <summary>
		/// Returns the service's SortedBars directly; period and daysBack pass through without any
		/// checks.
		/// </summary>
		public SortedBars RequestPriceData2( string symbol, char period, int daysBack )
		{
			return _tradingInterface.RequestPriceData2( symbol, period, daysBack );
		}

		public void RequestStatus()
		{
			_tradingInterface.RequestStatus();
		}

		/// <summary>
		/// Marked Obsolete but still live: it forwards and returns the service's bool result.
		/// </summary>
		[Obsolete( "JQD: I think this is not used" )]
		public bool RequestSymbolUpdate( string baseUnderlying, List<string> removeList, List<string> addList, List<string> portfolio )
		{
			return _tradingInterface.RequestSymbolUpdate( baseUnderlying, removeList, addList, portfolio );
		}

		public void ReversePosition( Leg leg, string groupNumber, string spreadName, string brokerNumber )
		{
			_tradingInterface.ReversePosition( leg, groupNumber, spreadName, brokerNumber );
		}

		public void SubmitOrder( OrderNew order )
		{
			_tradingInterface.SubmitOrder( order );
		}

		/// <summary>
		/// Chooses between two service calls by newPosition. With newPosition true the order goes
		/// to the service's SubmitSpreadOrder together with brokerNumber and screenshot, which
		/// defaults to an empty string. With false it goes to AmendSpreadOrder, whose account
		/// number, order id, spread id and spread name are all read from the order's own
		/// properties, so brokerNumber and screenshot are not passed on in that case.
		/// </summary>
		public void SubmitSpreadOrder( string brokerNumber, OrderNew order, bool newPosition, string screenshot = "" )
		{
			if ( newPosition == true )
				_tradingInterface.SubmitSpreadOrder( brokerNumber, order, newPosition, screenshot );
			else
				_tradingInterface.AmendSpreadOrder(order.AccountNumber, order.BrokerOrderID, order.SpreadID, order.SpreadName, order );
		}
		#endregion // ITrading Members
	}
}
