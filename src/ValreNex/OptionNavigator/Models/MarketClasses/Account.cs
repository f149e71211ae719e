/*
 * Holds a broker account. The constructor sets all seven properties. Balance is the only one with
 * a public setter, so it is the only value that can change after construction. ToString returns
 * AccountName, so lists bound to accounts show the name.
 */
using System;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A trading account at a broker.
    /// </summary>
    [Serializable]
    public class Account
    {
        public Account(string accountNumber, string accountName, int brokerNumber, decimal balance, AccountType accountType, AccountStatus accountStatus, FillMatchMode fillMatchMode)
        {
            AccountNumber = accountNumber;
            AccountName = accountName;
            BrokerNumber = brokerNumber;
            Balance = balance;
            AccountType = accountType;
            AccountStatus = accountStatus;
            FillMatchMode = fillMatchMode;
        }

        public string AccountNumber { get; private set; }
        public string AccountName { get; private set; }
        /// <summary>
        /// This is an int, whereas Broker.BrokerNumber is a string, so comparing the two needs a
        /// conversion.
        /// </summary>
        public int BrokerNumber { get; private set; }
        public decimal Balance { get; set; }
        public AccountType AccountType { get; private set; }
        public AccountStatus AccountStatus { get; private set; }
        public FillMatchMode FillMatchMode { get; private set; }

        public override string ToString()
        {
            return AccountName;
        }
    }
}
