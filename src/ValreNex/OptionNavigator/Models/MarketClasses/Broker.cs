/*
 * Describes a broker from the configuration. Its number is kept as text, and every property is
 * fixed once the object is constructed.
 */
using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A broker the accounts trade through, as the configuration names it.
    /// </summary>
    [Serializable]
    public class Broker
    {
        public Broker(int brokerNumber, string name, string expireDate, int port, int accountMake)
        {
            // The int is stored as invariant-culture text, so 1234 becomes "1234" whatever the
            // user's locale is.
            BrokerNumber = brokerNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Name = name;
            ExpireDate = expireDate;
            Port = port;
            AccountMake = accountMake;
        }

        public string BrokerNumber { get; private set; }
        public string Name { get; private set; }
        public string ExpireDate { get; private set; }
        public int Port { get; private set; }
        public int AccountMake { get; private set; }
    }
}
