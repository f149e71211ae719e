/*
 * Holds the strike settings sent with a scan: five decimal values A to E and a moneyness choice,
 * each a data member so it crosses the service boundary.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ValreNex.OptionNavigator.Server.Common
{
    [DataContract]
    public class StrikeValues
    {
        [DataMember]
        public Moneyness Money
        {
            get { return _Money; }
            set { _Money = value; }
        }
        private Moneyness _Money;

        /// <summary>
        /// All five values start at 0, and Money keeps its default, In, the first enum member.
        /// </summary>
        public StrikeValues()
        {
            _A = 0m;
            _B = 0m;
            _C = 0m;
            _D = 0m;
            _E = 0m;
        }

        /// <summary>
        /// Sets all five values to defaultValue; Money still defaults to In.
        /// </summary>
        public StrikeValues(decimal defaultValue)
        {
            _A = defaultValue;
            _B = defaultValue;
            _C = defaultValue;
            _D = defaultValue;
            _E = defaultValue;
        }

        /// <summary>
        /// EnumMember on each value lets the serializer send it by name.
        /// </summary>
        public enum Moneyness
        {
            [EnumMember]
            In,
            [EnumMember]
            Out,
            [EnumMember]
            At
        }

        [DataMember]
        public decimal A { get { return _A; } set { _A = value; } }
        private decimal _A;
        [DataMember]
        public decimal B { get { return _B; } set { _B = value; } }
        private decimal _B;
        [DataMember]
        public decimal C { get { return _C; } set { _C = value; } }
        private decimal _C;
        [DataMember]
        public decimal D { get { return _D; } set { _D = value; } }
        private decimal _D;
        [DataMember]
        public decimal E { get { return _E; } set { _E = value; } }
        private decimal _E;
    }
}
