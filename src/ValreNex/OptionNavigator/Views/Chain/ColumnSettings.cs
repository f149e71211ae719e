/*
 * Holds the display settings of one option-chain column (its type, visibility, width, format
 * string and background brush) and converts between ColumnType values and header text.
 * GetColumnName and GetColumnShortName turn a type into its full or short label, and
 * GetColumnTypeFromName reads either label back, so for every type those methods have a case for,
 * a label written by either one parses to the same type. Name and ToString go through
 * GetColumnName on each call, so they follow the current ColumnType field. The static methods
 * share no state and may be called in any order.
 */
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.Chain
{
    /// <summary>
    /// Settings for one chain column plus static mappings between column types and their full and
    /// short names.
    /// </summary>
    public class ColumnSettings
    {
        /// <summary>
        /// Name and ToString take their text from this field alone, so assigning a new type renames
        /// the column with no other update.
        /// </summary>
        public ColumnType           ColumnType;
        public bool                 IsVisible;
        /// <summary>
        /// Width, Format and Background are plain public fields; nothing in this class checks them
        /// or ties them to ColumnType.
        /// </summary>
        public double               Width;
        public string               Format;
        public Brush                Background;

        /// <summary>
        /// Always the full name, never the short one.
        /// </summary>
        public string Name
        {
            get
            {
                // Recomputed on every read with no caching, so a ColumnType that GetColumnName has
                // no case for makes Name the empty string.
                return ( GetColumnName(ColumnType) );
            }
        }

        /// <summary>
        /// Accepts both the full and the short name for a type, so saved names in either form map
        /// back; matching is exact and case-sensitive.
        /// </summary>
        public static ColumnType GetColumnTypeFromName(string name)
        {
            ColumnType ct = ColumnType.Unknown;

            // A null name falls to the default case instead of throwing.
            switch ( name )
            {
                // Each label appears in exactly one case, so no input is ambiguous and case order
                // does not affect the result; for example "Sym" and "Symbol" both give Symbol,
                // while "sym" gives Unknown.
                case "Symbol":
                case "Sym":
                    ct = ColumnType.Symbol;
                    break;
                // Last, Delta, Theta, Gamma, Vega, Bid and Ask use one label for both forms, so
                // each needs only a single case.
                case "Last":
                    ct = ColumnType.Last;
                    break;
                // "Theoretical Price" and "T-Price" both map to TPrice, matching the full and
                // short names below.
                case "Theoretical Price":
                case "T-Price":
                    ct = ColumnType.TPrice;
                    break;
                // "IV" is the short form; "IV*" is a different type further down, so the trailing
                // star is significant.
                case "Implied Volatility":
                case "IV":
                    ct = ColumnType.IV;
                    break;
                case "Volume":
                case "Vol":
                    ct = ColumnType.Volume;
                    break;
                case "Delta":
                    ct = ColumnType.Delta;
                    break;
                case "Theta":
                    ct = ColumnType.Theta;
                    break;
                case "Gamma":
                    ct = ColumnType.Gamma;
                    break;
                case "Vega":
                    ct = ColumnType.Vega;
                    break;
                case "Bid":
                    ct = ColumnType.Bid;
                    break;
                case "Ask":
                    ct = ColumnType.Ask;
                    break;
                // "Prob. Profit" is accepted here although neither name method returns it.
                case "Probability of Profit":
                case "PoP":
                case "Prob. Profit":
                    ct = ColumnType.ProbProfit;
                    break;
                case "Intrinsic":
                case "Intr":
                    ct = ColumnType.IntrinsicValue;
                    break;
                case "Time":
                    ct = ColumnType.TimeValue;
                    break;
                case "Open Interest":
                case "OI":
                    ct = ColumnType.OI;
                    break;
                // A bare digit counts as a strike label, so "3" parses to Strike3 and "5" falls to
                // Unknown.
                case "Strike 1":
                case "1":
                    ct = ColumnType.Strike1;
                    break;
                case "Strike 2":
                case "2":
                    ct = ColumnType.Strike2;
                    break;
                case "Strike 3":
                case "3":
                    ct = ColumnType.Strike3;
                    break;
                case "Strike 4":
                case "4":
                    ct = ColumnType.Strike4;
                    break;
                case "Custom Delta":
                // The star alone separates a custom column from its plain one: "Delta" gives
                // Delta, "Delta*" gives CustomDelta, and "Delta *" with a space gives Unknown.
                case "Delta*":
                    ct = ColumnType.CustomDelta;
                    break;
                case "Custom Gamma":
                case "Gamma*":
                    ct = ColumnType.CustomGamma;
                    break;
                case "Custom IV":
                case "IV*":
                    ct = ColumnType.CustomIV;
                    break;
                case "Custom Theta":
                case "Theta*":
                    ct = ColumnType.CustomTheta;
                    break;
                case "Custom T-Price":
                case "T-Price*":
                    ct = ColumnType.CustomTPrice;
                    break;
                case "Custom Vega":
                case "Vega*":
                    ct = ColumnType.CustomVega;
                    break;
                // Any other name comes back as Unknown.
                default:
                    ct = ColumnType.Unknown;
                    break;
            }

            // The default case sets Unknown for every unmatched label, including "Unknown" itself,
            // so GetColumnName(ColumnType.Unknown) parses back to Unknown.
            return ( ct );
        }


        /// <summary>
        /// Any value without a case, such as one cast from an undefined number, returns an empty
        /// string instead of throwing.
        /// </summary>
        public static string GetColumnName(ColumnType column)
        {
            // Stays empty when the switch below finds no case for the value.
            string str = "";

            // There is no default branch; every type with a case gets a non-empty label.
            switch ( column )
            {
                case ColumnType.Symbol:
                    str = "Symbol";
                    break;
                case ColumnType.Last:
                    str = "Last";
                    break;
                case ColumnType.TPrice:
                    str = "Theoretical Price";
                    break;
                case ColumnType.IV:
                    str = "Implied Volatility";
                    break;
                case ColumnType.Volume:
                    str = "Volume";
                    break;
                case ColumnType.OI:
                    str = "Open Interest";
                    break;
                case ColumnType.Delta:
                    str = "Delta";
                    break;
                case ColumnType.Theta:
                    str = "Theta";
                    break;
                case ColumnType.Gamma:
                    str = "Gamma";
                    break;
                case ColumnType.Vega:
                    str = "Vega";
                    break;
                case ColumnType.Bid:
                    str = "Bid";
                    break;
                case ColumnType.Ask:
                    str = "Ask";
                    break;
                case ColumnType.Strike1:
                    str = "Strike 1";
                    break;
                case ColumnType.Strike2:
                    str = "Strike 2";
                    break;
                case ColumnType.Strike3:
                    str = "Strike 3";
                    break;
                case ColumnType.Strike4:
                    str = "Strike 4";
                    break;
                case ColumnType.CustomDelta:
                    str = "Custom Delta";
                    break;
                case ColumnType.CustomGamma:
                    str = "Custom Gamma";
                    break;
                case ColumnType.CustomIV:
                    str = "Custom IV";
                    break;
                case ColumnType.CustomTheta:
                    str = "Custom Theta";
                    break;
                case ColumnType.CustomTPrice:
                    str = "Custom T-Price";
                    break;
                case ColumnType.CustomVega:
                    str = "Custom Vega";
                    break;
                // Unknown gets a real label, so a caller cannot use the empty string alone to spot
                // an Unknown column.
                case ColumnType.Unknown:
                    str = "Unknown";
                    break;
                // The full label differs from the enum name; only "Probability of Profit", "PoP"
                // or "Prob. Profit" parse back to ProbProfit.
                case ColumnType.ProbProfit:
                    str = "Probability of Profit";
                    break;
                case ColumnType.IntrinsicValue:
                    // IntrinsicValue is labelled "Intrinsic", not by its enum name, and
                    // "IntrinsicValue" would parse to Unknown.
                    str = "Intrinsic";
                    break;
                case ColumnType.TimeValue:
                    str = "Time";
                    break;
            }

            // Callers must allow for the empty string as well as "Unknown".
            return ( str );
        }

        /// <summary>
        /// Short names go in narrow headers; a star marks the custom variant of a value, and strike
        /// columns show only their number.
        /// </summary>
        public static string GetColumnShortName(ColumnType column)
        {
            // Any value without a case returns an empty string here too.
            string str = "";

            // Has the same set of cases as GetColumnName; a new ColumnType needs a case in all
            // three methods, or its labels come back empty and its text parses to Unknown.
            switch ( column )
            {
                case ColumnType.Symbol:
                    str = "Sym";
                    break;
                case ColumnType.Last:
                    str = "Last";
                    break;
                case ColumnType.TPrice:
                    str = "T-Price";
                    break;
                case ColumnType.IV:
                    str = "IV";
                    break;
                case ColumnType.Volume:
                    str = "Vol";
                    break;
                case ColumnType.OI:
                    str = "OI";
                    break;
                case ColumnType.Delta:
                    str = "Delta";
                    break;
                case ColumnType.Theta:
                    str = "Theta";
                    break;
                case ColumnType.Gamma:
                    str = "Gamma";
                    break;
                case ColumnType.Vega:
                    str = "Vega";
                    break;
                case ColumnType.Bid:
                    str = "Bid";
                    break;
                case ColumnType.Ask:
                    str = "Ask";
                    break;
                case ColumnType.Strike1:
                    // Strike columns shrink to their number, and GetColumnTypeFromName accepts "1"
                    // through "4" to match.
                    str = "1";
                    break;
                case ColumnType.Strike2:
                    str = "2";
                    break;
                case ColumnType.Strike3:
                    str = "3";
                    break;
                case ColumnType.Strike4:
                    str = "4";
                    break;
                case ColumnType.CustomDelta:
                    // Each custom short name is the plain short name plus a star, for example
                    // "T-Price" becomes "T-Price*".
                    str = "Delta*";
                    break;
                case ColumnType.CustomGamma:
                    str = "Gamma*";
                    break;
                case ColumnType.CustomIV:
                    str = "IV*";
                    break;
                case ColumnType.CustomTheta:
                    str = "Theta*";
                    break;
                case ColumnType.CustomTPrice:
                    str = "T-Price*";
                    break;
                case ColumnType.CustomVega:
                    str = "Vega*";
                    break;
                case ColumnType.Unknown:
                    str = "Unknown";
                    break;
                case ColumnType.ProbProfit:
                    str = "PoP";
                    break;
                case ColumnType.IntrinsicValue:
                    str = "Intr";
                    break;
                case ColumnType.TimeValue:
                    // TimeValue uses "Time" for both forms, so the full and short headers are the
                    // same.
                    str = "Time";
                    break;
            }

            // Can be empty for a value with no case, just as in GetColumnName.
            return ( str );
        }

        /// <summary>
        /// Shows the full name and visibility, for example "Delta Viz=True".
        /// </summary>
        public override string ToString()
        {
            // bool.ToString gives "True" or "False", so CustomIV hidden shows as "Custom IV
            // Viz=False", and a type with no name gives " Viz=True".
            return ( Name + " Viz=" + IsVisible.ToString() );
        }
    }

}
