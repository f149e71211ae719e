/*
 * A serializable leg of a scanned spread, holding instrument type, ticker, signed quantity,
 * expiration, strike and quotes. It can be built empty, from explicit values or from an OldLeg.
 * The OldLeg constructor copies expiration and strike only for long or short option types, where
 * it casts the instrument to Option. Other types keep default values for those two fields.
 * ScanManager.ConvertScanLeg turns these legs into order legs.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

using ValreNex.Utility.InstrumentLib;
using ValreNex.Utility.InstrumentLib.Options;

namespace ValreNex.OptionNavigator.Server.Common
{
    [Serializable]
    [DataContract]
    public class ScanLeg
    {
        public ScanLeg()
        {

        }

        public ScanLeg(InstrumentType type, string ticker, int quantity, DateTime expiration, decimal strike, decimal bid, decimal ask)
        {
            Type = type;
            Ticker = ticker;
            Quantity = quantity;
            Expiration = expiration;
            Strike = strike;
            Bid = bid;
            Ask = ask;
        }

        public ScanLeg(OldLeg leg)
        {
            Type = leg.Instrument.Type;
            Ticker = leg.Instrument.Symbol;
            Quantity = leg.Quantity;
            Bid = leg.Instrument.Bid;
            Ask = leg.Instrument.Ask;

            if (Type == InstrumentType.LongOption || Type == InstrumentType.ShortOption)
            {
                var o = (Option)leg.Instrument;
                Expiration = o.Expiration;
                Strike = o.Strike;
            }
        }

        [DataMember]
        public InstrumentType Type { get; set; }
        [DataMember]
        public string Ticker { get; set; }
        [DataMember]
        public int Quantity { get; set; }
        [DataMember]
        public DateTime Expiration { get; set; }
        [DataMember]
        public decimal Strike { get; set; }
        [DataMember]
        public decimal Bid { get; set; }
        [DataMember]
        public decimal Ask { get; set; }

        public override string ToString()
        {
            // Any quantity that is not positive, including zero, is labelled Short.
            var direction = Quantity > 0 ? "Long  " : "Short ";
            return direction + Type.ToString() + " " + Strike + " " + Ticker + " Bid: " + Bid + " Ask: " + Ask;
        }

    }
}
