/*
 * Keeps the current account's portfolio as a process-wide instance that InitializePortfolioMgr
 * wires to the trading service. Run InitializePortfolioMgr before any other call, because Account
 * dereferences the account manager. Orders and fills arrive through the service's events, are
 * filtered to the current account and accumulated in m_orders and m_fills. Rebuild then regroups
 * all of them into m_spreads by spread id. Every change to these three collections happens under
 * the lock on m_spreads. Requests that send, park or flatten first pass CheckAccount, which raises
 * AccountNotConnected and calls the notifier when no account is current; cancel and rename go
 * straight to the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// The current account's portfolio: its spreads, each the orders and the positions (built from
    /// the fills) of one spread id, kept from the trading service; and the requests that submit,
    /// park, cancel, rename and flatten them.
    /// </summary>
    public class PortfolioMgr
    {
        private static readonly PortfolioMgr s_instance = new PortfolioMgr();
        /// <summary>
        /// Refilled in full by Rebuild from m_orders and m_fills after each batch.
        /// </summary>
        private readonly Dictionary<Guid, SpreadNew> m_spreads = new Dictionary<Guid, SpreadNew>();
        /// <summary>
        /// An order already held by Equals is not added again, and the held instance stays in the
        /// list; only ReloadPortfolio(true) empties these lists.
        /// </summary>
        private readonly List<OrderNew> m_orders = new List<OrderNew>();
        private readonly List<FillNew> m_fills = new List<FillNew>();
        private AccountMgr m_accountMgr;
        /// <summary>
        /// Called with a message and a title; when it is null, CheckAccount only raises its event.
        /// </summary>
        private Func<string, string, bool> m_notify;

        public static PortfolioMgr Instance
        {
            get { return s_instance; }
        }

        public event SingleEventArgHandler<string> AccountNotConnected;
        public event SingleEventArgHandler<IEnumerable<FillNew>> FillHistoryChanged;
        public event SingleEventArgHandler<List<string>> MissingSecurities;
        public event DoubleArgEventHandler<string, string> NotifyUIThread;
        public event EventHandler GreeksCalculated;
        public event EventHandler PricesUpdated;
        public event EventHandler PortfolioRefresh;
        public event EventHandler SpreadListChanged2;

        public bool IsPortfolioVisible { get; set; }

        public bool IsAccountConnected
        {
            get { return m_accountMgr != null && m_accountMgr.CurrentAccount != null; }
        }

        public IEnumerable<SpreadNew> Spreads
        {
            // Returns the dictionary's live values rather than a snapshot, and takes no lock.
            get { return m_spreads.Values; }
        }

        /// <summary>
        /// The spreads, each with its orders and copies of its positions (so that what a view does
        /// to the positions leaves the portfolio's as they are).
        /// </summary>
        public List<SpreadNew> SpreadsCopy
        {
            get
            {
                lock (m_spreads)
                {
                    // Copied under the lock, so a concurrent Rebuild cannot clear the dictionary
                    // during the enumeration.
                    return m_spreads.Values.Select(Copy).ToList();
                }
            }
        }

        private ITrading Trading
        {
            // Read on each use, so requests go to whatever trading interface the aggregator holds
            // at that moment.
            get { return OptionDataAggregator.Instance.TradingInterface; }
        }

        private string Account
        {
            // Throws when InitializePortfolioMgr has not run, because m_accountMgr is still null
            // then.
            get { return m_accountMgr.CurrentAccountNumber; }
        }

        private string BrokerNumber
        {
            // Gives an empty string when no account is current.
            get { return m_accountMgr.CurrentAccount != null ? m_accountMgr.CurrentAccount.BrokerNumber.ToString() : string.Empty; }
        }

        /// <summary>
        /// Follows the trading service's orders and fills for the account manager's current account;
        /// notify tells the user something (message, title).
        /// </summary>
        public void InitializePortfolioMgr(AccountMgr accountMgr, Func<string, string, bool> notify)
        {
            m_accountMgr = accountMgr;
            m_notify = notify;
            // Orders arrive in ArgumentT; for fills, ArgumentT is the fill type and ArgumentV the
            // list, as TakeFills expects. A change of the service's enable state reloads from
            // scratch.
            Trading.OrdersReceived += (sender, e) => TakeOrders(e.ArgumentT);
            Trading.FillsReceived += (sender, e) => TakeFills(e.ArgumentT, e.ArgumentV);
            Trading.OptNavEnableChange += (sender, e) => ReloadPortfolio(true);
            // Without a library yet, price updates are not forwarded by this instance.
            if (SecurityLibrary.Instance != null)
            {
                SecurityLibrary.Instance.PricesUpdated += SecurityLibrary_PricesUpdated;
            }
            // The return values of the service calls are not used; the portfolio is filled only by
            // OrdersReceived and FillsReceived.
            ReloadPortfolio(true);
        }

        /// <summary>
        /// Asks the trading service again for the account's orders and fills.
        /// </summary>
        public void ReloadPortfolio(bool clear = false)
        {
            // Without clear, the orders and fills already held stay, and resent ones are skipped
            // by Contains.
            if (clear)
            {
                lock (m_spreads)
                {
                    m_spreads.Clear();
                    m_orders.Clear();
                    m_fills.Clear();
                }
            }
            Trading.GetOrders(Account);
            Trading.GetPositions(Account);
            // Fires once the requests have been made, whether or not their data has arrived.
            FireEvent.FireEventHandler(PortfolioRefresh, this, EventArgs.Empty);
        }

        public void SubmitSpread(Spread spread, string jpgPath = "")
        {
            // Converts the older Spread type and defers to the SpreadNew overload.
            SubmitSpread(Spread.ConvertToSpreadNew(spread), jpgPath);
        }

        /// <summary>
        /// Sends the spread's orders, with the spread's id and name, for the current account.
        /// </summary>
        public void SubmitSpread(SpreadNew spread, string screenshot)
        {
            if (!CheckAccount())
            {
                return;
            }
            foreach (OrderNew order in spread.Orders)
            {
                // Each order is stamped with the spread's id and name, so when it comes back
                // through OrdersReceived, Rebuild groups it under this spread again.
                order.SpreadID = spread.GuidID;
                order.SpreadName = spread.Name;
                order.AccountNumber = Account;
                // The third argument is true only for a spread that has no positions yet.
                Trading.SubmitSpreadOrder(BrokerNumber, order, spread.SpreadPositions.Count == 0, screenshot);
            }
        }

        /// <summary>
        /// Sends the order and opens the underlying's option monitor on the host's terminal.
        /// </summary>
        public void SubmitSpreadAndCallBloomberg(OrderNew order)
        {
            // The order is wrapped in a new SpreadNew. The monitor command is still sent when no
            // account is connected and nothing was submitted.
            SubmitSpread(new SpreadNew(order, true), string.Empty);
            if (order.OrderItems.Count > 0)
            {
                Security security = order.OrderItems[0].Security;
                // For an option the underlying's symbol is used, so the option needs one; for any
                // other security its own symbol is used.
                string symbol = security is Option ? ((Option)security).Underlying.Symbol : security.Symbol;
                BloombergSoftwareCall(new BloombergCommandData { BloombergCommand = BloombergCommand.OMON, Symbol = symbol });
            }
        }

        public void SubmitParkedOrder(OrderNew order, bool isComplexMarket)
        {
            if (CheckAccount())
            {
                // The order goes out with the broker number, but its account number is not stamped
                // here, unlike in OEDACreateUIOrder.
                Trading.SubmitSpreadOrder(BrokerNumber, order, false);
            }
        }

        /// <summary>
        /// Sends an order made in the program's order editor.
        /// </summary>
        public void OEDACreateUIOrder(OrderNew order, bool isComplexMarket)
        {
            if (CheckAccount())
            {
                order.AccountNumber = Account;
                Trading.SubmitOrder(order);
            }
        }

        public void ParkSpread(Spread spread)
        {
            // The success flag from ParkSpreadOrder is dropped.
            ParkSpreadOrder(spread);
        }

        public bool ParkSpreadOrder(Spread spread)
        {
            return ParkSpreadOrder(Spread.ConvertToSpreadNew(spread));
        }

        public bool ParkSpreadOrder(SpreadNew spread)
        {
            if (!CheckAccount())
            {
                return false;
            }
            // Returns true once the request is handed to the service, not when the service accepts
            // it.
            Trading.ParkSpreadOrder(Account, BrokerNumber, spread);
            return true;
        }

        public bool ParkSpreadOrder(OrderNew order)
        {
            if (!CheckAccount())
            {
                return false;
            }
            Trading.ParkSpreadOrder(Account, BrokerNumber, order);
            return true;
        }

        public void CancelOrder(OrderNew order)
        {
            Trading.CancelOrder(order);
        }

        public void ChangeSpreadName(SpreadNew spread)
        {
            Trading.ChangeSpreadName(spread);
        }

        /// <summary>
        /// Cancels the spread's working and parked orders, then closes its positions that are not
        /// flat at the market.
        /// </summary>
        public void FlattenSpread(SpreadNew spread)
        {
            if (!CheckAccount())
            {
                return;
            }
            // Only Working and Parked orders are cancelled; orders in other statuses are left as
            // they are.
            foreach (OrderNew working in spread.Orders.Where(o => o.Status == OrderStatus.Working || o.Status == OrderStatus.Parked).ToList())
            {
                CancelOrder(working);
            }
            // Only positions that are not flat are closed; when there are none, the method ends
            // after the cancels.
            List<SpreadPosition> open = spread.SpreadPositions.Where(position => position.Quantity != 0).ToList();
            if (open.Count == 0)
            {
                return;
            }
            OrderNew order = new OrderNew(open, OrderType.Market, OrderDuration.Day, OrderStatus.NEW);
            foreach (OrderItem item in order.OrderItems)
            {
                // Each leg's direction is flipped: Buy becomes Sell, and any other direction
                // becomes Buy.
                item.Direction = item.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
            }
            // Stamped as in SubmitSpread, so the closing order and its fills rebuild into the same
            // spread.
            order.SpreadID = spread.GuidID;
            order.SpreadName = spread.Name;
            order.AccountNumber = Account;
            Trading.SubmitOrder(order);
        }

        /// <summary>
        /// A spread shows while it holds a position or an order that still works or waits.
        /// </summary>
        public bool IsDisplayable(SpreadNew spread)
        {
            // Filled, Canceled, Rejected and Expired are the finished statuses; an order in any
            // other status, Parked included, keeps the spread shown.
            return spread.SpreadPositions.Any(position => position.Quantity != 0)
                || spread.Orders.Any(order => order.Status != OrderStatus.Canceled && order.Status != OrderStatus.Filled && order.Status != OrderStatus.Rejected && order.Status != OrderStatus.Expired);
        }

        public SortedBars GetPriceHistory(string symbol, int days)
        {
            return Trading.RequestPriceData2(symbol, 'D', days);
        }

        public void BloombergSoftwareCall(BloombergCommandData data)
        {
            Trading.BloombergSoftwareCall(data);
        }

        private bool CheckAccount()
        {
            if (IsAccountConnected)
            {
                return true;
            }
            // The message goes to AccountNotConnected listeners and, when set, to the notifier,
            // whose return value is ignored.
            FireEvent.FireSingleEventArg(AccountNotConnected, this, "No account is connected.");
            if (m_notify != null)
            {
                m_notify("No account is connected.", "Portfolio");
            }
            return false;
        }

        private void TakeOrders(List<OrderNew> orders)
        {
            lock (m_spreads)
            {
                // Orders for other accounts are ignored, judged against the account that is
                // current when the batch arrives.
                foreach (OrderNew order in orders.Where(o => o.AccountNumber == Account))
                {
                    if (!m_orders.Contains(order))
                    {
                        m_orders.Add(order);
                    }
                    // A rejection is announced in every batch that contains the rejected order,
                    // whether or not it is new.
                    if (order.Status == OrderStatus.Rejected)
                    {
                        FireEvent.FireDoubleEventArg(NotifyUIThread, this, "The order " + order.SpreadName + " was rejected.", "Order Rejected");
                    }
                }
                // Rebuild runs under the lock, and SpreadListChanged2 fires only after the lock is
                // released.
                Rebuild();
            }
            FireEvent.FireEventHandler(SpreadListChanged2, this, EventArgs.Empty);
        }

        private void TakeFills(FillType type, List<FillNew> fills)
        {
            // Historical fills go straight to listeners and never enter the portfolio.
            if (type == FillType.Historical)
            {
                FireEvent.FireSingleEventArg(FillHistoryChanged, this, (IEnumerable<FillNew>)fills);
                return;
            }
            lock (m_spreads)
            {
                // Fills for other accounts, and fills already held by Equals, are skipped.
                m_fills.AddRange(fills.Where(f => f.AccountNumber == Account && !m_fills.Contains(f)));
                Rebuild();
            }
            // Listeners get a copy of every live fill held, not just this batch.
            FireEvent.FireSingleEventArg(FillHistoryChanged, this, (IEnumerable<FillNew>)m_fills.ToList());
            FireEvent.FireEventHandler(SpreadListChanged2, this, EventArgs.Empty);
        }

        /// <summary>
        /// The spreads again from the orders and fills: a spread a spread id, a position a
        /// security within it.
        /// </summary>
        private void Rebuild()
        {
            // Built in a fresh dictionary and then copied into m_spreads, so spreads no longer
            // backed by any held order or fill disappear.
            Dictionary<Guid, SpreadNew> spreads = new Dictionary<Guid, SpreadNew>();
            List<string> missing = new List<string>();
            foreach (OrderNew order in m_orders)
            {
                // Orders are grouped first, so a spread takes its name from its first order when
                // it has one, and otherwise from its first fill.
                SpreadOf(spreads, order.SpreadID, order.SpreadName).AddOrder(order);
            }
            foreach (FillNew fill in m_fills)
            {
                SpreadNew spread = SpreadOf(spreads, fill.SpreadID, fill.SpreadName);
                // Fills of one symbol under one spread id merge into one position; for example,
                // two fills of the same option in a spread add up in a single SpreadPosition.
                SpreadPosition position = spread.SpreadPositions.FirstOrDefault(p => p.Symbol == fill.Symbol);
                if (position != null)
                {
                    position.AddFill(fill, true);
                    continue;
                }
                // A fill whose symbol cannot be resolved, or that arrives before the library
                // exists, is skipped and reported; its position appears only after a later rebuild
                // finds the security.
                Security security = SecurityLibrary.Instance != null ? SecurityLibrary.Instance.GetSecurity(fill.Symbol) : null;
                if (security == null)
                {
                    missing.Add(fill.Symbol);
                    continue;
                }
                // The first fill of a symbol creates its position; later fills of it go through
                // AddFill.
                spread.AddSpreadPosition(new SpreadPosition(fill, fill.SpreadName, security), false);
            }
            m_spreads.Clear();
            foreach (KeyValuePair<Guid, SpreadNew> spread in spreads)
            {
                m_spreads.Add(spread.Key, spread.Value);
            }
            if (missing.Count > 0)
            {
                // Each missing symbol is reported once per rebuild, even when several fills name
                // it.
                FireEvent.FireSingleEventArg(MissingSecurities, this, missing.Distinct().ToList());
            }
        }

        private static SpreadNew Copy(SpreadNew spread)
        {
            // Orders are shared with the original, while positions are new copies, so changes to
            // orders still show in the portfolio.
            SpreadNew copy = new SpreadNew { GuidID = spread.GuidID, Name = spread.Name };
            spread.Orders.ForEach(copy.AddOrder);
            spread.SpreadPositions.ForEach(position => copy.AddSpreadPosition(new SpreadPosition(position), false));
            return copy;
        }

        private static SpreadNew SpreadOf(Dictionary<Guid, SpreadNew> spreads, Guid id, string name)
        {
            SpreadNew spread;
            if (!spreads.TryGetValue(id, out spread))
            {
                // The name given when an id is first seen sticks; later names for the same id are
                // ignored.
                spreads[id] = spread = new SpreadNew { GuidID = id, Name = name };
            }
            return spread;
        }

        private void SecurityLibrary_PricesUpdated(object sender, EventArgs e)
        {
            // Forwards every library price update as both PricesUpdated and GreeksCalculated; no
            // greeks are computed here.
            FireEvent.FireEventHandler(PricesUpdated, this, EventArgs.Empty);
            FireEvent.FireEventHandler(GreeksCalculated, this, EventArgs.Empty);
        }
    }
}
