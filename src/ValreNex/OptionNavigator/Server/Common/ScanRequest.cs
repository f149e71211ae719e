/*
 * Carries one scan's parameters to the server as a data contract. The full constructor first runs
 * the default one, then overwrites its values. Only the SpreadSide setter writes the two private
 * flags, and the IsCall, IsPut, IsLong and IsShort properties are read-only views of those flags.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

using ValreNex.Utility.InstrumentLib.Options.Spreads;

namespace ValreNex.OptionNavigator.Server.Common
{
    /// <summary>
    /// Request sent to the server scan, with defaults of a long call single at the money and 200
    /// results.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScanRequest
    {
        /// <summary>
        /// The full constructor fills this by casting StrikeValues.Moneyness, so these numeric
        /// values must stay aligned with that enum.
        /// </summary>
        public enum ScanSpreadPosition
        {
            InTheMoney = 0,
            OutTheMoney = 1,
            AtTheMoney = 2,
        }

        /// <summary>
        /// Both start true, which matches the default side of Call. After that, the SpreadSide
        /// setter overwrites both on each assignment.
        /// </summary>
        private bool m_bIsCall = true;
        private bool m_bIsLong = true;

        public ScanRequest()
        {
            Filters = new List<FilterSpec>();
            MaxResults = 200;
            SpreadPosition = ScanSpreadPosition.AtTheMoney;
            SpreadSide = Spread.SpreadSide.Call;
            SpreadType = ScanSpreadType.Single;
            StrikeValues = new StrikeValues(0m);
            Symbols = new List<string>();
        }

        /// <summary>
        /// Chaining to this() creates empty Filters and Symbols lists before AddRange appends to
        /// them. A null filters or symbols argument makes List.AddRange throw.
        /// </summary>
        public ScanRequest(ScanSpreadType type, Spread.SpreadSide side, StrikeValues strikes, IEnumerable<FilterSpec> filters, IEnumerable<string> symbols, int maxResults, int expirationSpan)
            : this()
        {
            SpreadType = type;
            SpreadSide = side;
            StrikeValues = strikes;
            // The cast depends on StrikeValues.Moneyness having the same numeric values as
            // ScanSpreadPosition.
            SpreadPosition = (ScanSpreadPosition)strikes.Money;
            // AddRange copies the elements into this request's own lists, so later changes to the
            // caller's sequences do not reach it.
            Filters.AddRange(filters);
            Symbols.AddRange(symbols);
            MaxResults = maxResults;
            ExpirationSpan = expirationSpan;
        }

        [DataMember]
        public int ExpirationSpan { get; set; }

        [DataMember]
        public List<FilterSpec> Filters { get; set; }

        [DataMember]
        public int MaxResults { get; set; }

        [DataMember]
        public ScanSpreadPosition SpreadPosition { get; set; }

        /// <summary>
        /// The setter keeps IsCall and IsLong in step. Call and CallShort count as calls, and Call
        /// and Put count as long.
        /// </summary>
        [DataMember]
        public Spread.SpreadSide SpreadSide
        {
            get
            {
                return (m_spreadSide);
            }
            set
            {
                m_spreadSide = value;
                // For example, CallShort gives IsCall true and IsLong false, and PutShort gives
                // both false.
                if (m_spreadSide == Spread.SpreadSide.Call || m_spreadSide == Spread.SpreadSide.CallShort)
                {
                    m_bIsCall = true;
                }
                else
                {
                    m_bIsCall = false;
                }
                if (m_spreadSide == Spread.SpreadSide.Call || m_spreadSide == Spread.SpreadSide.Put)
                {
                    m_bIsLong = true;
                }
                else
                {
                    m_bIsLong = false;
                }
            }
        }
        private Spread.SpreadSide m_spreadSide;

        [DataMember]
        public ScanSpreadType SpreadType { get; set; }

        [DataMember]
        public StrikeValues StrikeValues { get; set; }

        [DataMember]
        public List<string> Symbols { get; set; }

        /// <summary>
        /// No setters exist here. Changing direction or option type means assigning SpreadSide.
        /// </summary>
        public bool IsShort
        {
            get { return (!m_bIsLong); }
        }
        public bool IsLong
        {
            get { return (m_bIsLong); }
        }

        public bool IsPut
        {
            get { return (!m_bIsCall); }
        }
        public bool IsCall
        {
            get { return (m_bIsCall); }
        }
    }
}
