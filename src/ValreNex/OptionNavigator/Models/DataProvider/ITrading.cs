/*
 * Declares the trading service for accounts, orders, fills and positions. Nearly every request
 * returns void, and its result arrives through one of the events. Several Get methods come in
 * pairs: one overload takes a callback of the same handler type as the event, and the other takes
 * none. HistoryBackgroundWorkerIsBusy lets callers see whether a history request is still running.
 */
using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// Trading: accounts, orders, fills and positions, and the requests that change them.
    /// </summary>
    public interface ITrading
    {
        event SingleEventArgHandler<bool> StatusChange;
        /// <summary>
        /// Fills arrive together with a FillType that tells what kind of batch they are.
        /// </summary>
        event DoubleArgEventHandler<FillType, List<FillNew>> FillsReceived;
        event EventHandler<OptionNavEnabledEventArgs> OptNavEnableChange;
        event SingleEventArgHandler<List<OrderNew>> OrdersReceived;
        event SingleEventArgHandler<Account> UnsolicitedAccount;
        event SingleEventArgHandler<List<Account>> AccountsReceived;
        event EventHandler UpdateComplete;
        bool HistoryBackgroundWorkerIsBusy { get; }
        void AccountChanged(string accountNumber);
        void AmendSpreadOrder(string accountNumber, string brokerNumber, Guid spreadId, string spreadName, OrderNew order);
        void BloombergSoftwareCall(BloombergCommandData bloombergData);
        void CancelOrder(OrderNew order);
        void ChangeSpreadName(SpreadNew spread);
        void ConnectToAccount(string accountID);
        void FlattenFill(FillNew fill);
        void AddAccount(Account account);
        /// <summary>
        /// The broker is optional on both overloads. A call of GetAccounts() binds to the overload
        /// without a callback. Under C# overload rules, GetAccounts(null) also binds to that
        /// overload, with null as the broker, because it needs no default parameter filled in.
        /// </summary>
        void GetAccounts(SingleEventArgHandler<List<Account>> callback, Broker CurrentBroker = null);
        void GetAccounts(Broker CurrentBroker = null);
        void GetHistoricalFills(SingleEventArgHandler<List<FillNew>> callback);
        void GetHistoricalFills();
        void GetFills(string accountNum, SingleEventArgHandler<List<FillNew>> callback);
        void GetFills(string accountNum);
        void GetOrders(string accountNum, SingleEventArgHandler<List<OrderNew>> callback);
        void GetOrders(string accountNum);
        void GetPositions(string accountNum);
        void ParkExistingOrder(Guid id, string brokerOrderID, string accountNumber);
        void ParkOrder(string accountNumber, string brokerNumber, Guid spreadId, string spreadName, OrderNew order);
        /// <summary>
        /// There are two ParkSpreadOrder overloads: one parks a single order and the other parks a
        /// whole spread.
        /// </summary>
        void ParkSpreadOrder(string accountNumber, string brokerNumber, OrderNew order);
        void ParkSpreadOrder(string accountNumber, string brokerNumber, SpreadNew spread);
        /// <summary>
        /// One of only two methods here that return a value. The bars come back directly rather
        /// than through an event.
        /// </summary>
        SortedBars RequestPriceData2(string symbol, char period, int daysBack);
        void RequestStatus();
        /// <summary>
        /// Returns a bool, unlike the other requests. It takes the symbols to remove, the symbols
        /// to add and the portfolio for one base underlying.
        /// </summary>
        bool RequestSymbolUpdate(string baseUnderlying, List<string> removeList, List<string> addList, List<string> portfolio);
        void ReversePosition(Leg leg, string groupNumber, string spreadName, string brokerNumber);
        void SubmitOrder(OrderNew order);
        /// <summary>
        /// The screenshot defaults to an empty string when the caller passes none.
        /// </summary>
        void SubmitSpreadOrder(string brokerNumber, OrderNew order, bool newPosition, string screenshot = "");
    }
}
