/*
 * Keeps the brokers and accounts, picks the current account, and hands out unique order ids. After
 * WireupEvents has run, each account list from the trading interface is merged into Accounts,
 * skipping account numbers already held. A requested list always raises NewAccountsReceived, while
 * an unsolicited account raises UnsolicitedAccountChange only when it is new, passing just the
 * added accounts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Controllers.ClientControllers
{
    /// <summary>
    /// The brokers and accounts (from the configuration and from the trading service), the
    /// current account, and the program's own order ids.
    /// </summary>
    public class AccountMgr : IGenesisIdGenerator
    {
        /// <summary>
        /// The prefix is the construction time to the second, so ids from two managers built in
        /// different seconds differ even though both counters start at 1.
        /// </summary>
        private readonly string m_idPrefix = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        private string m_currentAccountNumber = string.Empty;
        private int m_lastId;

        public AccountMgr()
        {
            Brokers = new Dictionary<int, Broker>();
            Accounts = new Dictionary<string, Account>();
        }

        /// <summary>
        /// The trading service sent accounts that were not known.
        /// </summary>
        public event SingleEventArgHandler<Dictionary<string, Account>> UnsolicitedAccountChange;

        public event EventHandler NewAccountsReceived;

        public Dictionary<int, Broker> Brokers { get; private set; }
        public Dictionary<string, Account> Accounts { get; private set; }

        /// <summary>
        /// The account traded; the first account until one is chosen. Choosing one tells the trading service.
        /// </summary>
        public string CurrentAccountNumber
        {
            // When no account has been chosen, this returns the first key the dictionary
            // enumerates; with no accounts at all, it returns the empty string.
            get { return m_currentAccountNumber.Length == 0 && Accounts.Count > 0 ? Accounts.Keys.First() : m_currentAccountNumber; }
            set
            {
                m_currentAccountNumber = value;
                // The number goes to the trading interface on every assignment, even when it is
                // unchanged or empty.
                OptionDataAggregator.Instance.TradingInterface.AccountChanged(value);
            }
        }

        public Account CurrentAccount
        {
            get
            {
                Account account;
                return Accounts.TryGetValue(CurrentAccountNumber, out account) ? account : null;
            }
        }

        /// <summary>
        /// Follows the trading service's accounts.
        /// </summary>
        public void WireupEvents()
        {
            ITrading trading = OptionDataAggregator.Instance.TradingInterface;
            trading.AccountsReceived += (sender, e) => Take(e.ArgumentT, true);
            trading.UnsolicitedAccount += (sender, e) => Take(new List<Account> { e.ArgumentT }, false);
        }

        public string NextGenesisId()
        {
            // Interlocked.Increment gives concurrent callers distinct numbers; the first two calls
            // return prefix-1 and prefix-2.
            return m_idPrefix + "-" + Interlocked.Increment(ref m_lastId).ToString(CultureInfo.InvariantCulture);
        }

        private void Take(List<Account> accounts, bool requested)
        {
            // Only accounts whose numbers are not held yet are added; an incoming list that holds
            // one number twice makes ToDictionary throw ArgumentException.
            Dictionary<string, Account> added = accounts.Where(a => !Accounts.ContainsKey(a.AccountNumber)).ToDictionary(a => a.AccountNumber);
            foreach (Account account in added.Values)
            {
                Accounts.Add(account.AccountNumber, account);
            }
            // A requested list always raises its event, even when nothing was added.
            if (requested)
            {
                FireEvent.FireEventHandler(NewAccountsReceived, this, EventArgs.Empty);
            }
            else if (added.Count > 0)
            {
                FireEvent.FireSingleEventArg(UnsolicitedAccountChange, this, added);
            }
        }
    }
}
