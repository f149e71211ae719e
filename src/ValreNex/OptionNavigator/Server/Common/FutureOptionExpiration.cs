/*
 * Holds one expiration of a futures option chain: its strikes keyed by price, its option
 * attributes and its at-the-money implied volatility, all carried across a data contract.
 * CalculateImpliedVolatilities takes pricing settings from Properties and moves them to the given
 * time. It asks each OptionStrike to compute call, put and combined volatilities. It then picks
 * the at-the-money value from the strikes around the underlying price. OptionStrike gets each
 * side's volatility from that side's last price, or from its mark when there is no last price. It
 * then blends the two sides into StrikeVolatility.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

using ValreNex.Models.SharedModels;
using ValreNex.Utility.InstrumentLib;
using ValreNex.Utility.InstrumentLib.Options;
using ValreNex.Utility.InstrumentLib.Pricing;
using ValreNex.Utility.InstrumentLib.Options.Spreads;

using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Server.Common
{
    [Serializable]
    [DataContract]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class FutureOptionExpiration : IComparable<FutureOptionExpiration>
    {
        /// <summary>
        /// optionProperties and properties are the text and parsed forms of the same attributes.
        /// Each setter clears the other field. Each getter rebuilds its own field from the other
        /// only while its own is null, so after a change the conversion runs once and is then
        /// cached.
        /// </summary>
        private string optionProperties;
        [DataMember]
        public string OptionProperties
        {
            get
            {
                // When the text form is null, the parsed form must be set, because the text is
                // rebuilt by calling ToString on it.
                if (this.optionProperties == null)
                {
                    this.optionProperties = this.properties.ToString();
                }

                return (this.optionProperties);
            }
            set
            {
                this.properties = null;
                this.optionProperties = value;
            }
        }

        private int expirationCode;
        [DataMember]
        public int ExpirationCode
        {
            get { return this.expirationCode; }
            set { this.expirationCode = value; }
        }

        private DateTime expiration;
        [DataMember]
        public DateTime Expiration
        {
            get { return this.expiration; }
            set { this.expiration = value; }
        }

        private ExpirationType expirationType;
        [DataMember]
        public ExpirationType ExpirationType
        {
            get { return this.expirationType; }
            set { this.expirationType = value; }
        }

        /// <summary>
        /// Keyed by strike price, so enumerating Values goes from the lowest strike to the highest,
        /// which the at-the-money search in CalculateImpliedVolatilities depends on.
        /// </summary>
        private SortedDictionary<decimal, OptionStrike> strikes = new SortedDictionary<decimal, OptionStrike>();
        [DataMember]
        public SortedDictionary<decimal, OptionStrike> Strikes
        {
            get { return this.strikes; }
            set { this.strikes = value; }
        }

        private int optionProductID;
        [DataMember]
        public int OptionProductID
        {
            get { return this.optionProductID; }
            set { this.optionProductID = value; }
        }

        /// <summary>
        /// Filled by CalculateImpliedVolatilities with the at-the-money implied volatility and
        /// exposed as Volatility.
        /// </summary>
        private double _ATMVolatility;
        [DataMember]
        public double Volatility
        {
            get { return this._ATMVolatility; }
            set { this._ATMVolatility = value; }
        }

        private OptionAttributes properties;
        public OptionAttributes Properties
        {
            get
            {
                if (this.properties == null)
                {
                    this.properties = OptionAttributes.Parse(OptionUnderlyingStyles.Future | OptionUnderlyingStyles.Cash, this.optionProperties);
                }

                return (this.properties);
            }
            set
            {
                this.optionProperties = null;
                this.properties = value;
            }
        }

        /// <summary>
        /// Compares by expiration date only, so sorting a list of expirations puts the earliest
        /// first.
        /// </summary>
        public int CompareTo(FutureOptionExpiration rhs)
        {
            return this.Expiration.CompareTo(rhs.Expiration);
        }

        /// <summary>
        /// Walks the strikes in ascending order and keeps the last one with positive volatility at
        /// or below the underlying price. The first one above the price is averaged with it.
        /// Example: underlying 100 and strikes 95 (0.30), 100 (0.28) and 105 (0.26) give 100 as the
        /// previous strike, then (0.28 + 0.26) / 2 = 0.27 at 105.
        /// </summary>
        public void CalculateImpliedVolatilities(DateTime time, decimal underlyingPrice)
        {
            OptionPricing pricing = this.GetPricingCalculator(time);
            // Reset first so that, when no strike produces a positive volatility, the result is 0
            // instead of a value left from an earlier run.
            this._ATMVolatility = 0;

            OptionStrike prevStrike = null;
            bool found = false;
            // Starts at a large sentinel; the check after the loop tells from it whether any
            // strike lowered it.
            double lowestIV = 99999.999;

            foreach (var k in this.Strikes.Values)
            {
                k.CalculateImpliedVolatility(pricing, true, underlyingPrice);
                // Strikes whose combined volatility is zero or negative are skipped entirely. They
                // never become prevStrike and never count toward lowestIV.
                if (k.StrikeVolatility > 0)
                {
                    if (underlyingPrice > 0)
                    {
                        // A strike exactly equal to the underlying price takes the else branch and
                        // becomes prevStrike, so it counts as below the price.
                        if (k.Strike > underlyingPrice)
                        {
                            // Only the first qualifying strike above the price sets the result.
                            // Later strikes only feed lowestIV.
                            if (!found)
                            {
                                if (prevStrike != null)
                                {
                                    this._ATMVolatility = (prevStrike.StrikeVolatility + k.StrikeVolatility) / 2.0;
                                }
                                else
                                {
                                    // When no strike at or below the price had positive
                                    // volatility, the first one above the price is used alone.
                                    this._ATMVolatility = k.StrikeVolatility;
                                }
                                found = true;
                            }
                        }
                        else
                        {
                            prevStrike = k;
                        }
                    }
                    lowestIV = Math.Min(lowestIV, k.StrikeVolatility);
                }
            }
            // Fallback for an underlying price of zero or less, or for no qualifying strike above
            // the price. The lowest positive strike volatility in the chain is used.
            if(!found && lowestIV < 9999)
            {
                this._ATMVolatility = lowestIV;
            }
        }

        private OptionPricing GetPricingCalculator(DateTime time)
        {
            // The expiration in days is fractional and taken from the given time. For example, 36
            // hours before Expiration gives 1.5, and a time after Expiration gives a negative
            // number.
            OptionPricing op = this.Properties.Pricing;
            op.SetExpirationDays((this.Expiration - time).TotalDays);
            return (op);
        }
    }

    /// <summary>
    /// One strike of the chain, with call and put quotes, tickers, end-of-day prices and the
    /// implied volatilities computed from those quotes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OptionStrike
    {
        #region Internal Variables

        private decimal strike;
        private int strikeID;
        private Prices call;
        private Prices put;
        private string callTicker;
        private string putTicker;
        private decimal eodCallPrice;
        private decimal eodPutPrice;
        private double strikeVolatility;
        private double callVolatility;
        private double putVolatility;

        #endregion Internal Variables

        #region Properties

        [DataMember]
        public decimal Strike
        {
            get { return this.strike; }
            set { this.strike = value; }
        }
        /// <summary>
        /// Returns the symbol strike, that is without option character, and option symbol.
        /// </summary>
        /// <returns>Symbol Strike</returns>
        public string SymbolStrike
        {
            get
            {
                // Returns the text after the last 'C' in the call ticker, so "XYZC105" gives
                // "105". With no 'C', LastIndexOf gives -1 and the whole ticker is returned.
                // CallTicker must be set.
                int i = this.callTicker.LastIndexOf('C');
                return (this.callTicker.Substring(i + 1));
            }
        }

        [DataMember]
        public int StikeID
        {
            get { return this.strikeID; }
            set { this.strikeID = value; }
        }

        [DataMember]
        public Prices Call
        {
            get { return this.call; }
            set { this.call = value; }
        }

        [DataMember]
        public Prices Put
        {
            get { return this.put; }
            set { this.put = value; }
        }

        [DataMember]
        public string CallTicker
        {
            get { return this.callTicker; }
            set { this.callTicker = value; }
        }
        [DataMember]
        public string PutTicker
        {
            get { return this.putTicker; }
            set { this.putTicker = value; }
        }
        [DataMember]
        public decimal EODCallPrice
        {
            get { return this.eodCallPrice; }
            set { this.eodCallPrice = value; }
        }
        [DataMember]
        public decimal EODPutPrice
        {
            get { return this.eodPutPrice; }
            set { this.eodPutPrice = value; }
        }
        /// <summary>
        /// Average of CallVolatility and PutVolatility
        /// </summary>
        [DataMember]
        public double StrikeVolatility
        {
            get { return this.strikeVolatility; }
            set { this.strikeVolatility = value; }
        }
        /// <summary>
        /// Result software calculated Volatility
        /// </summary>
        [DataMember]
        public double CallVolatility
        {
            get { return this.callVolatility; }
            set { this.callVolatility = value; }
        }
        /// <summary>
        /// Result software calculated Volatility
        /// </summary>
        [DataMember]
        public double PutVolatility
        {
            get { return this.putVolatility; }
            set { this.putVolatility = value; }
        }
        #endregion Properties

        /// <summary>
        /// Both sides are always recalculated. setStrikeVolatility only controls whether the
        /// combined StrikeVolatility is updated from them.
        /// </summary>
        public void CalculateImpliedVolatility(OptionPricing pricing, bool setStrikeVolatility, decimal underlyingPrice)
        {
            this.CallCalculateImpliedVolatility(pricing, underlyingPrice);
            this.PutCalculateImpliedVolatility(pricing, underlyingPrice);

            if (setStrikeVolatility)
            {
                // Values of 0.001 or less count as missing. For example, a call at 0.25 and a put
                // at 0.0005 give a StrikeVolatility of 0.25.
                if (this.CallVolatility > .001 && this.PutVolatility > .001)
                {
                    this.strikeVolatility = (this.CallVolatility + this.PutVolatility) / 2.0;
                }
                else if (this.CallVolatility > .001)
                {
                    this.strikeVolatility = this.CallVolatility;
                }
                else
                {
                    // When neither side passes the threshold, the put value is used as is, which
                    // can be zero or tiny. FutureOptionExpiration then ignores this strike if the
                    // value is not positive.
                    this.strikeVolatility = this.PutVolatility;
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Calculates the Volatility of the Call and sets the CallVolatility
        /// </summary>
        /// <param name="pricing">The OptionPricing based on the Option Expiration</param>
        private void CallCalculateImpliedVolatility(OptionPricing pricing, decimal underlyingPrice)
        {
            // Note: Originally implied volatility was calculated from subtracting the midpoint.  This results in a high IV because of the large width of the bid/ask spread.
            // Use of the Mark or from Last shows a more level IV across the curve.
            var optionPrice = (double)(Call.Last != 0 ? Call.Last : Call.Mark);
            // With both Last and Mark at zero, CallVolatility is not touched and keeps whatever
            // value it held before.
            if (optionPrice != 0)
            {
                CallVolatility = pricing.CallImpliedVolatility((double)underlyingPrice, (double)Strike, optionPrice);
            }
        }
        /// <summary>
        /// Calculates the Volatility of the Put and sets the PutVolatility
        /// </summary>
        /// <param name="pricing">The OptionPricing based on the Option Expiration</param>
        public void PutCalculateImpliedVolatility(OptionPricing pricing, decimal underlyingPrice)
        {
            // Same last-then-mark rule as the call side. When both are zero, PutVolatility keeps
            // its previous value.
            var optionPrice = (double)(Put.Last != 0 ? Put.Last : Put.Mark );
            if (optionPrice != 0)
            {
                PutVolatility = pricing.PutImpliedVolatility((double)underlyingPrice, (double)Strike, optionPrice);
            }
        }
        #endregion Private Methods

    }
}
