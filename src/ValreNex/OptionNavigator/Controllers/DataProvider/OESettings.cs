/*
 * Keeps the application's preferences and counters as text key/value pairs in the settings store
 * reached through IOptApp. Each settings getter reads its key again on every call and parses the
 * text to the property's type. If that text is null or empty, the getter writes a default back, so
 * the next read finds a real value. Setters store value.ToString(), or the string as given, and
 * the static fields only hold whatever the last get or set produced. GenesisIDSeed and
 * SpreadNameSeed write an incremented number on every read, so each read hands out a new
 * identifier rather than returning a stored preference.
 */
using System;
using System.Windows.Forms;
using ValreNex.OptionNavigator.Models;
using ValreNex.OptionNavigator.Models.DataProvider;


namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
    /// <summary>
    /// Contains all the IO for work with registry
    /// </summary>
    public static class OESettings
    {
        /// <summary>
        /// Getters overwrite this field from the store on every call before returning it. The
        /// stored key, not the field, decides what callers see, and a value put here by a setter is
        /// read back through the store.
        /// </summary>
        private static int _daysOfHistory;
        private static string _genesisIDSeed;
        private static bool _isAllHistoryChecked;
        private static bool _isClassicalViewCanceledOrdersChecked;
        private static bool _isClassicalViewExpiredOrdersChecked;
        private static bool _isClassicalViewFilledeOrdersChecked;
        private static bool _isClassicalViewParkedOrdersChecked;
        private static bool _isClassicalViewRejectedOrdersChecked;
        private static bool _isClassicalViewWorkingOrdersChecked;
        private static bool _isHistoryChecked;
        private static bool _isParkedOrdersChecked;
        private static bool _isSpreadPositionsChecked;
        private static bool _isWorkingOrdersChecked;
        private static int _minMillisecTimeDelta;
        private static string _outlookFilterLevel;
        private static decimal _outlookIncludeTotalCommissions;
        private static bool _outlookIsExcludeATMChecked;
        private static bool _outlookIsExcludeITMChecked;
        private static bool _outlookIsExcludeOTMChecked;
        private static bool _outlookIsIncludeTotalCommissionsChecked;
        private static bool _outlookIsMaxDaysUntilExpirationChecked;
        private static bool _outlookIsMaxIVChecked;
        private static bool _outlookIsMaxProbabilityOfProfitChecked;
        private static bool _outlookIsMaxSpreadBodyWidthChecked;
        private static bool _outlookIsFilterEarningsBeforeExpiration;
        private static bool _outlookIsMinDaysUntilExpirationChecked;
        private static bool _outlookIsMinDeltaChecked;
        private static bool _outlookIsMinIVChecked;
        private static bool _outlookIsMinVolumeChecked;
        private static bool _outlookIsMinProbabilityOfProfitChecked;
        private static bool _outlookIsStrikesAroundMoneyChecked;
        private static int _outlookMaxDaysUntilExpiration;
        private static double _outlookMaxIV;
        private static double _outlookMaxProbabilityOfProfit;
        private static int _outlookMaxSpreadBodyWidth;
        private static int _outlookMinDaysUntilExpiration;
        private static double _outlookMinDelta;
        private static double _outlookMinIV;
        private static int _outlookMinVolume;
        private static double _outlookMinProbabilityOfProfit;
        private static int _outlookStrikesAroundMoney;
        private static bool _runProfiler;
        private static bool _showCurrentSpreads;
        private static string _sortCriteria;
        private static string _TNSpreadID;
        private static int _traceLogLevel;
        private static bool _useAutoJournaling;
        private static int _viewIndex;
        /// <summary>
        /// constructor
        /// </summary>
        static OESettings()
        {
        }

        #region Propertyes
        /// <summary>
        /// gets or sets the days of history
        /// </summary>
        public static int DaysOfHistory
        {
            // TryParse runs before the empty check. Stored text that is not a number, such as
            // "abc", gives 0, which is returned without rewriting the store. Only null or empty
            // text gets the default 1.
            get
            {
                string val = IOptApp.GetKeyValue("DaysOfHistory");
                // Int32.TryParse sets the out value to 0 whenever parsing fails, null input
                // included. The default assigned just below is therefore what decides the empty
                // case, not this line.
                Int32.TryParse(val, out _daysOfHistory);
                if (String.IsNullOrEmpty(val))
                {
                    _daysOfHistory = 1;
                    // Writing the default means later reads go through the TryParse path and get 1
                    // from the store text "1" instead of reaching this branch again.
                    IOptApp.SetKeyValue("DaysOfHistory", _daysOfHistory.ToString());
                }
                return _daysOfHistory;
            }
            set
            {
                // No range check is made. Zero or negative day counts are stored as given and come
                // back unchanged on the next read.
                _daysOfHistory = value;
                IOptApp.SetKeyValue("DaysOfHistory", value.ToString());
            }
        }



        /// <summary>
        /// gets genesis id seed
        /// </summary>
        public static string GenesisIDSeed
        {
            // Every read moves the stored counter forward, so two reads in a row return different
            // values. Read it once and keep the result whenever the same identifier is needed
            // twice.
            get
            {
                int intVal;
                string val = IOptApp.GetKeyValue("GenesisIDSeed");

                // When the store has nothing yet, the sequence starts at 7000 and that number is
                // both stored and returned. The first read ever therefore yields "7000", not 7001.
                if (string.IsNullOrEmpty(val))
                    intVal = 7000;
                else
                {
                    // Int32.Parse is used here, not TryParse, so stored text that is not a whole
                    // number makes this getter throw FormatException instead of falling back to
                    // 7000.
                    intVal = Int32.Parse(val);
                    intVal++;
                    // The counter wraps back to the start of its range. Example: stored "9999"
                    // becomes 10000, which is over 9999, so 7000 is stored and returned. A stored
                    // value below 7000, such as "12", is only incremented to 13 because nothing
                    // checks the lower bound.
                    if (intVal > 9999)
                        intVal = 7000;
                }
                // The value is stored before it is returned. Each read leaves the store holding
                // exactly the identifier just handed out, and the next read starts from it.
                IOptApp.SetKeyValue("GenesisIDSeed", intVal.ToString());
                return intVal.ToString();
            }

        }
        
        /// <summary>
        /// gets or sets is history checked in outlook preferences dialog
        /// </summary>
        public static bool IsAllHistoryChecked
        {
            get
            {
                // An empty key takes the first branch, and anything else goes to
                // Convert.ToBoolean. Text other than true or false, in any letter case, throws
                // FormatException out of the getter.
                string val = IOptApp.GetKeyValue("IsAllHistoryChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isAllHistoryChecked = true;
                    IOptApp.SetKeyValue("IsAllHistoryChecked", "False");
                }
                else
                {
                    // Convert.ToBoolean accepts what bool.ToString writes ("True" and "False") and
                    // ignores case. Values written by the setter below therefore always parse
                    // here.
                    _isAllHistoryChecked = Convert.ToBoolean(val);
                }

                return _isAllHistoryChecked;
            }
            set
            {
                _isAllHistoryChecked = value;
                // bool.ToString produces "True" or "False", the same spelling the default branches
                // write, so every value in this key has one format.
                IOptApp.SetKeyValue("IsAllHistoryChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets is history checked
        /// </summary>
        public static bool IsHistoryChecked
        {
            get
            {
                // Uses its own key, separate from IsAllHistoryChecked. The two flags are stored
                // and read independently, and changing one does not touch the other.
                string val = IOptApp.GetKeyValue("IsHistoryChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isHistoryChecked = true;
                    IOptApp.SetKeyValue("IsHistoryChecked", "False");
                }
                else
                {
                    // Parses the text already fetched into val, so each read costs a single store
                    // lookup on this path.
                    _isHistoryChecked = Convert.ToBoolean(val);
                }

                return _isHistoryChecked;
            }
            set
            {
                _isHistoryChecked = value;
                // The setter writes straight through. There is no caching layer, and the next get
                // reads this text back and parses it.
                IOptApp.SetKeyValue("IsHistoryChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets whether to show Canceled Orders in Classical View
        /// </summary>
        public static bool IsClassicalViewCanceledOrdersChecked
        {
            get
            {
                // The default here is false, and the same value is returned and written, so the
                // first read and every later read agree until a setter changes it.
                string val = IOptApp.GetKeyValue("IsClassicalViewCanceledOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isClassicalViewCanceledOrdersChecked = false;
                    IOptApp.SetKeyValue("IsClassicalViewCanceledOrdersChecked", "False");
                }
                else
                {
                    _isClassicalViewCanceledOrdersChecked = Convert.ToBoolean(val);
                }

                return _isClassicalViewCanceledOrdersChecked;
            }
            set
            {
                // Updating the field has no effect on later reads. Only the SetKeyValue call that
                // follows changes what the getter returns.
                _isClassicalViewCanceledOrdersChecked = value;
                IOptApp.SetKeyValue("IsClassicalViewCanceledOrdersChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets whether to show Expired Orders in Classical View
        /// </summary>
        public static bool IsClassicalViewExpiredOrdersChecked
        {
            get
            {
                // Same pattern as the canceled-orders flag: false is the value for an empty key,
                // and the stored "False" keeps later reads the same.
                string val = IOptApp.GetKeyValue("IsClassicalViewExpiredOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isClassicalViewExpiredOrdersChecked = false;
                    IOptApp.SetKeyValue("IsClassicalViewExpiredOrdersChecked", "False");
                }
                else
                {
                    _isClassicalViewExpiredOrdersChecked = Convert.ToBoolean(IOptApp.GetKeyValue("IsClassicalViewExpiredOrdersChecked"));
                }

                return _isClassicalViewExpiredOrdersChecked;
            }
            set
            {
                // Any bool is accepted. Nothing links this flag to the other classical-view order
                // filters, so all of them may be switched off together.
                _isClassicalViewExpiredOrdersChecked = value;
                IOptApp.SetKeyValue("IsClassicalViewExpiredOrdersChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets whether to show Filed Orders in Classical View
        /// </summary>
        public static bool IsClassicalViewFilledOrdersChecked
        {
            get
            {
                // The persisted key is "IsClassicalViewFilledOrdersChecked", which differs in
                // spelling from the backing field. The key string is what ties the setting to
                // existing stored data, so it must not be renamed casually.
                string val = IOptApp.GetKeyValue("IsClassicalViewFilledOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isClassicalViewFilledeOrdersChecked = false;
                    IOptApp.SetKeyValue("IsClassicalViewFilledOrdersChecked", "False");
                }
                else
                {
                    _isClassicalViewFilledeOrdersChecked = Convert.ToBoolean(IOptApp.GetKeyValue("IsClassicalViewFilledOrdersChecked"));
                }

                return _isClassicalViewFilledeOrdersChecked;
            }
            set
            {
                // Stores "True" or "False" under the same key the getter reads. Both accessors
                // must keep using the identical key string, or written values will never be read
                // back.
                _isClassicalViewFilledeOrdersChecked = value;
                IOptApp.SetKeyValue("IsClassicalViewFilledOrdersChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets whether to show Parked Orders in Classical View
        /// </summary>
        public static bool IsClassicalViewParkedOrdersChecked
        {
            get
            {
                // Unlike the canceled, expired and filled filters, parked orders default to shown.
                // True is returned, and "True" is stored when the key is empty.
                string val = IOptApp.GetKeyValue("IsClassicalViewParkedOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isClassicalViewParkedOrdersChecked = true;
                    IOptApp.SetKeyValue("IsClassicalViewParkedOrdersChecked", "True");
                }
                else
                {
                    _isClassicalViewParkedOrdersChecked = Convert.ToBoolean(IOptApp.GetKeyValue("IsClassicalViewParkedOrdersChecked"));
                }

                return _isClassicalViewParkedOrdersChecked;
            }
            set
            {
                // Writes the classical-view parked flag only. IsParkedOrdersChecked uses a
                // different key and is not updated by this setter.
                _isClassicalViewParkedOrdersChecked = value;
                IOptApp.SetKeyValue("IsClassicalViewParkedOrdersChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets whether to show Rejected Orders in Classical View
        /// </summary>
        public static bool IsClassicalViewRejectedOrdersChecked
        {
            get
            {
                // Rejected orders default to shown as well, with "True" stored on first read so
                // the value stays stable across restarts.
                string val = IOptApp.GetKeyValue("IsClassicalViewRejectedOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isClassicalViewRejectedOrdersChecked = true;
                    IOptApp.SetKeyValue("IsClassicalViewRejectedOrdersChecked", "True");
                }
                else
                {
                    _isClassicalViewRejectedOrdersChecked = Convert.ToBoolean(IOptApp.GetKeyValue("IsClassicalViewRejectedOrdersChecked"));
                }

                return _isClassicalViewRejectedOrdersChecked;
            }
            set
            {
                _isClassicalViewRejectedOrdersChecked = value;
                IOptApp.SetKeyValue("IsClassicalViewRejectedOrdersChecked", value.ToString());
            }
        }
        /// <summary>
        /// gets or sets whether to show Working Orders in Classical View 
        /// </summary>
        public static bool IsClassicalViewWorkingOrdersChecked
        {
            get
            {
                // Working orders default to shown. Parked, rejected and working are the
                // classical-view filters that start enabled, while canceled, expired and filled
                // start disabled.
                string val = IOptApp.GetKeyValue("IsClassicalViewWorkingOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isClassicalViewWorkingOrdersChecked = true;
                    IOptApp.SetKeyValue("IsClassicalViewWorkingOrdersChecked", "True");
                }
                else
                {
                    _isClassicalViewWorkingOrdersChecked = Convert.ToBoolean(IOptApp.GetKeyValue("IsClassicalViewWorkingOrdersChecked"));
                }

                return _isClassicalViewWorkingOrdersChecked;
            }
            set
            {
                _isClassicalViewWorkingOrdersChecked = value;
                IOptApp.SetKeyValue("IsClassicalViewWorkingOrdersChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets is parked orders checked
        /// </summary>
        public static bool IsParkedOrdersChecked
        {
            get
            {
                // A separate key from IsClassicalViewParkedOrdersChecked, so the two parked-order
                // flags are persisted and read independently of each other.
                string val = IOptApp.GetKeyValue("IsParkedOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isParkedOrdersChecked = true;
                    IOptApp.SetKeyValue("IsParkedOrdersChecked", "True");
                }
                else
                {
                    _isParkedOrdersChecked = Convert.ToBoolean(IOptApp.GetKeyValue("IsParkedOrdersChecked"));
                }

                return _isParkedOrdersChecked;
            }
            set
            {
                // The field assignment is overwritten by the next get, which re-reads the store.
                // Only the stored text persists.
                _isParkedOrdersChecked = value;
                IOptApp.SetKeyValue("IsParkedOrdersChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets is spread positions checked
        /// </summary>
        public static bool IsSpreadPositionsChecked
        {
            get
            {
                // Defaults to true and stores "True" when empty. Non-empty text is handed to
                // Convert.ToBoolean, which throws on anything but true or false.
                string val = IOptApp.GetKeyValue("IsSpreadPositionsChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isSpreadPositionsChecked = true;
                    IOptApp.SetKeyValue("IsSpreadPositionsChecked", "True");
                }
                else
                {
                    _isSpreadPositionsChecked = Convert.ToBoolean(val);
                }

                return _isSpreadPositionsChecked;
            }
            set
            {
                _isSpreadPositionsChecked = value;
                IOptApp.SetKeyValue("IsSpreadPositionsChecked", value.ToString());
            }
        }


        /// <summary>
        /// gets or sets is working orders checked
        /// </summary>
        public static bool IsWorkingOrdersChecked
        {
            get
            {
                // Default true, stored as "True". This key is distinct from the classical-view
                // working-orders key, so the two settings do not affect each other.
                string val = IOptApp.GetKeyValue("IsWorkingOrdersChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _isWorkingOrdersChecked = true;
                    IOptApp.SetKeyValue("IsWorkingOrdersChecked", "True");
                }
                else
                {
                    _isWorkingOrdersChecked = Convert.ToBoolean(val);
                }

                return _isWorkingOrdersChecked;
            }
            set
            {
                _isWorkingOrdersChecked = value;
                IOptApp.SetKeyValue("IsWorkingOrdersChecked", value.ToString());
            }
        }


        /// <summary>
        /// Minimum time delta between market data changes in milliseconds
        /// </summary>
        public static int MinMillisecTimeDelta
        {
            get
            {
                // Same parse-then-check order as DaysOfHistory. Unparsable text returns 0
                // milliseconds, while empty text returns and stores the default 100.
                string val = IOptApp.GetKeyValue("MinMillisecTimeDelta");
                Int32.TryParse(val, out _minMillisecTimeDelta);
                if (String.IsNullOrEmpty(val))
                {
                    _minMillisecTimeDelta = 100;
                    IOptApp.SetKeyValue("MinMillisecTimeDelta", _minMillisecTimeDelta.ToString());
                }
                return _minMillisecTimeDelta;
            }
            set
            {
                // The value is stored without bounds. A zero or negative delta is kept as given
                // and returned by later reads.
                _minMillisecTimeDelta = value;
                IOptApp.SetKeyValue("MinMillisecTimeDelta", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets last outlook filter level
        /// </summary>
        public static string OutlookFilterLevel
        {
            get
            {
                // The getter returns the store text itself, with no parsing. Any non-empty string,
                // including one that matches no OutlookFilterLevel member, is handed back
                // unchanged.
                string val = IOptApp.GetKeyValue("OutlookFilterLevel");

                if (string.IsNullOrEmpty(val))
                {
                    // The default is the enum member's name as text, so renaming
                    // OutlookFilterLevel.Beginner changes what a fresh store receives.
                    val = Views.Outlook.Views.OutlookFilterLevel.Beginner.ToString();
                    IOptApp.SetKeyValue("OutlookFilterLevel", val);
                }

                return val;
            }
            set
            {
                _outlookFilterLevel = value;
                // The string is stored exactly as passed, so callers must write a name the readers
                // of this setting understand.
                IOptApp.SetKeyValue("OutlookFilterLevel", value);
            }
        }

        /// <summary>
        /// gets or sets total commissions value in outlook preferences dialog
        /// </summary>
        public static decimal OutlookIncludeTotalCommissions
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookIncludeTotalCommissions");
                // Decimal.TryParse and decimal.ToString both use the current culture. A value
                // written under one decimal separator and read under another can parse to a
                // different number, or fail and give 0.
                Decimal.TryParse(val, out _outlookIncludeTotalCommissions);

                if (string.IsNullOrEmpty(val))
                {
                    // new decimal(0.0) is zero, and its ToString writes "0". The stored default is
                    // the same text the setter would write for zero.
                    _outlookIncludeTotalCommissions = new decimal(0.0);
                    IOptApp.SetKeyValue("OutlookIncludeTotalCommissions", _outlookIncludeTotalCommissions.ToString());
                }

                return _outlookIncludeTotalCommissions;
            }
            set
            {
                _outlookIncludeTotalCommissions = value;
                IOptApp.SetKeyValue("OutlookIncludeTotalCommissions", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets exclude ATM checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsExcludeATMChecked
        {
            get
            {
                // Default false: ATM strikes are not excluded until the user turns this on, and
                // "False" is stored on first read.
                string val = IOptApp.GetKeyValue("OutlookIsExcludeATMChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsExcludeATMChecked = false;
                    IOptApp.SetKeyValue("OutlookIsExcludeATMChecked", "False");
                }
                else
                {
                    _outlookIsExcludeATMChecked = Convert.ToBoolean(val);
                }

                return _outlookIsExcludeATMChecked;
            }
            set
            {
                _outlookIsExcludeATMChecked = value;
                IOptApp.SetKeyValue("OutlookIsExcludeATMChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets exclude ITM checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsExcludeITMChecked
        {
            get
            {
                // Independent of the ATM and OTM flags. Each exclusion is kept under its own key
                // and read on its own, so any combination can be set.
                string val = IOptApp.GetKeyValue("OutlookIsExcludeITMChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsExcludeITMChecked = false;
                    IOptApp.SetKeyValue("OutlookIsExcludeITMChecked", "False");
                }
                else
                {
                    _outlookIsExcludeITMChecked = Convert.ToBoolean(val);
                }

                return _outlookIsExcludeITMChecked;
            }
            set
            {
                _outlookIsExcludeITMChecked = value;
                IOptApp.SetKeyValue("OutlookIsExcludeITMChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets exclude OTM checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsExcludeOTMChecked
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookIsExcludeOTMChecked");

                // The last of the three moneyness exclusions. It also defaults to false and is
                // stored as "False" when the key is empty.
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsExcludeOTMChecked = false;
                    IOptApp.SetKeyValue("OutlookIsExcludeOTMChecked", "False");
                }
                else
                {
                    _outlookIsExcludeOTMChecked = Convert.ToBoolean(val);
                }

                return _outlookIsExcludeOTMChecked;
            }
            set
            {
                _outlookIsExcludeOTMChecked = value;
                IOptApp.SetKeyValue("OutlookIsExcludeOTMChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets include total commissions checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsIncludeTotalCommissionsChecked
        {
            get
            {
                // A separate key from OutlookIncludeTotalCommissions. The checkbox state and the
                // commission amount are stored and read independently.
                string val = IOptApp.GetKeyValue("OutlookIsIncludeTotalCommissionsChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsIncludeTotalCommissionsChecked = true;
                    IOptApp.SetKeyValue("OutlookIsIncludeTotalCommissionsChecked", "False");
                }
                else
                {
                    _outlookIsIncludeTotalCommissionsChecked = Convert.ToBoolean(val);
                }

                return _outlookIsIncludeTotalCommissionsChecked;
            }
            set
            {
                _outlookIsIncludeTotalCommissionsChecked = value;
                IOptApp.SetKeyValue("OutlookIsIncludeTotalCommissionsChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max days until expiration checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMaxDaysUntilExpirationChecked
        {
            get
            {
                // Defaults to true and stores "True" on first read, so the maximum-days limit is
                // active with its default of 60 from OutlookMaxDaysUntilExpiration.
                string val = IOptApp.GetKeyValue("OutlookIsMaxDaysUntilExpirationChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMaxDaysUntilExpirationChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMaxDaysUntilExpirationChecked", "True");
                }
                else
                {
                    _outlookIsMaxDaysUntilExpirationChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMaxDaysUntilExpirationChecked;
            }
            set
            {
                _outlookIsMaxDaysUntilExpirationChecked = value;
                IOptApp.SetKeyValue("OutlookIsMaxDaysUntilExpirationChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max iv checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMaxIVChecked
        {
            get
            {
                // Empty text returns false and stores "False", so the maximum IV limit starts
                // disabled.
                string val = IOptApp.GetKeyValue("OutlookIsMaxIVChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMaxIVChecked = false;
                    IOptApp.SetKeyValue("OutlookIsMaxIVChecked", "False");
                }
                else
                {
                    _outlookIsMaxIVChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMaxIVChecked;
            }
            set
            {
                _outlookIsMaxIVChecked = value;
                IOptApp.SetKeyValue("OutlookIsMaxIVChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max probability of profit checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMaxProbabilityOfProfitChecked
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookIsMaxProbabilityOfProfitChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMaxProbabilityOfProfitChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMaxProbabilityOfProfitChecked", "False");
                }
                else
                {
                    _outlookIsMaxProbabilityOfProfitChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMaxProbabilityOfProfitChecked;
            }
            set
            {
                _outlookIsMaxProbabilityOfProfitChecked = value;
                IOptApp.SetKeyValue("OutlookIsMaxProbabilityOfProfitChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max spread width checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMaxSpreadBodyWidthChecked
        {
            get
            {
                // Defaults to enabled, storing "True". Together with OutlookMaxSpreadBodyWidth
                // defaulting to 1, the width limit starts active at 1.
                string val = IOptApp.GetKeyValue("OutlookIsMaxSpreadBodyWidthChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMaxSpreadBodyWidthChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMaxSpreadBodyWidthChecked", "True");
                }
                else
                {
                    _outlookIsMaxSpreadBodyWidthChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMaxSpreadBodyWidthChecked;
            }
            set
            {
                _outlookIsMaxSpreadBodyWidthChecked = value;
                IOptApp.SetKeyValue("OutlookIsMaxSpreadBodyWidthChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets maximum wing width checked
        /// </summary>
        public static bool OutlookIsMaxWingWidthChecked
        {
            get
            {
                // No backing field is used. A local starting at false is returned, so an empty key
                // yields false while "False" is stored for later reads.
                string val = IOptApp.GetKeyValue("OutlookIsMaxWingWidthChecked");
                bool val2 = false;


                if (string.IsNullOrEmpty(val))
                {
                    IOptApp.SetKeyValue("OutlookIsMaxWingWidthChecked", "False");
                }
                else
                {
                    val2 = Convert.ToBoolean(val);
                }

                return val2;

            }
            set
            {
                // The setter writes only to the store. Nothing in this class keeps the value, so
                // the next get reads it back from the key.
                IOptApp.SetKeyValue("OutlookIsMaxWingWidthChecked", value.ToString());
            }
        }


       
        /// <summary>
        /// gets or sets filter earnings before expiration
        /// </summary>
        public static bool OutlookIsFilterEarningsBeforeExpiration
        {
            get
            {
                // Defaults to false and stores "False", so the earnings filter is off until a
                // setter stores "True".
                string val = IOptApp.GetKeyValue("OutlookIsFilterEarningsBeforeExpiration");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsFilterEarningsBeforeExpiration = false;
                    IOptApp.SetKeyValue("OutlookIsFilterEarningsBeforeExpiration", "False");
                }
                else
                {
                    _outlookIsFilterEarningsBeforeExpiration = Convert.ToBoolean(val);
                }

                return _outlookIsFilterEarningsBeforeExpiration;
            }
            set
            {
                _outlookIsFilterEarningsBeforeExpiration = value;
                IOptApp.SetKeyValue("OutlookIsFilterEarningsBeforeExpiration", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets min days until expiration checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMinDaysUntilExpirationChecked
        {
            get
            {
                // Starts enabled and stores "True", paired with OutlookMinDaysUntilExpiration,
                // which defaults to 30.
                string val = IOptApp.GetKeyValue("OutlookIsMinDaysUntilExpirationChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMinDaysUntilExpirationChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMinDaysUntilExpirationChecked", "True");
                }
                else
                {
                    _outlookIsMinDaysUntilExpirationChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMinDaysUntilExpirationChecked;
            }
            set
            {
                _outlookIsMinDaysUntilExpirationChecked = value;
                IOptApp.SetKeyValue("OutlookIsMinDaysUntilExpirationChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets minimum delta checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMinDeltaChecked
        {
            get
            {
                // The persisted key spells out "Minimum" although the property says "Min". Keep
                // the key string as it is to stay compatible with values already stored.
                string val = IOptApp.GetKeyValue("OutlookIsMinimumDeltaChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMinDeltaChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMinimumDeltaChecked", "False");
                }
                else
                {
                    _outlookIsMinDeltaChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMinDeltaChecked;
            }
            set
            {
                _outlookIsMinDeltaChecked = value;
                // Must use the same "OutlookIsMinimumDeltaChecked" key as the getter. A mismatch
                // here would silently split the setting into two keys.
                IOptApp.SetKeyValue("OutlookIsMinimumDeltaChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets min iv checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMinIVChecked
        {
            get
            {
                // Non-empty text goes through Convert.ToBoolean. Anything other than true or false
                // in any case throws FormatException out of this getter.
                string val = IOptApp.GetKeyValue("OutlookIsMinIVChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMinIVChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMinIVChecked", "False");
                }
                else
                {
                    _outlookIsMinIVChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMinIVChecked;
            }
            set
            {
                _outlookIsMinIVChecked = value;
                IOptApp.SetKeyValue("OutlookIsMinIVChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets minimum profit checked
        /// </summary>
        public static bool OutlookIsMinProfit
        {
            get
            {
                // Same shape as OutlookIsMaxWingWidthChecked: a local flag starting at false is
                // returned, empty text stores "False", and no static field is involved.
                string val = IOptApp.GetKeyValue("OutlookIsMinProfit");
                bool val2 = false;


                if (string.IsNullOrEmpty(val))
                {
                    IOptApp.SetKeyValue("OutlookIsMinProfit", "False");
                }
                else
                {
                    val2 = Convert.ToBoolean(val);
                }

                return val2;

            }
            set
            {
                // Writes only to the store. The companion amount lives under the separate
                // "OutlookMinProfit" key.
                IOptApp.SetKeyValue("OutlookIsMinProfit", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets minimum probability of profit checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMinProbabilityOfProfitChecked
        {
            get
            {
                // Non-empty text is parsed with Convert.ToBoolean. The companion value
                // OutlookMinProbabilityOfProfit defaults to 0.0.
                string val = IOptApp.GetKeyValue("OutlookIsMinProbabilityOfProfitChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMinProbabilityOfProfitChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMinProbabilityOfProfitChecked", "False");
                }
                else
                {
                    _outlookIsMinProbabilityOfProfitChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMinProbabilityOfProfitChecked;
            }
            set
            {
                _outlookIsMinProbabilityOfProfitChecked = value;
                IOptApp.SetKeyValue("OutlookIsMinProbabilityOfProfitChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets min volume checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsMinVolumeChecked
        {
            get
            {
                // Stored under "OutlookIsMinimumVolumeChecked", not the property's "Min" spelling.
                // Both accessors must keep using this exact key.
                string val = IOptApp.GetKeyValue("OutlookIsMinimumVolumeChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsMinVolumeChecked = true;
                    IOptApp.SetKeyValue("OutlookIsMinimumVolumeChecked", "False");
                }
                else
                {
                    _outlookIsMinVolumeChecked = Convert.ToBoolean(val);
                }

                return _outlookIsMinVolumeChecked;
            }
            set
            {
                _outlookIsMinVolumeChecked = value;
                IOptApp.SetKeyValue("OutlookIsMinimumVolumeChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets strikes checked in outlook preferences dialog
        /// </summary>
        public static bool OutlookIsStrikesAroundMoneyChecked
        {
            get
            {
                // Defaults to true and stores "True", so limiting strikes around the money is on
                // from the start, with OutlookStrikesAroundMoney defaulting to 6.
                string val = IOptApp.GetKeyValue("OutlookIsStrikesAroundMoneyChecked");
                if (string.IsNullOrEmpty(val))
                {
                    _outlookIsStrikesAroundMoneyChecked = true;
                    IOptApp.SetKeyValue("OutlookIsStrikesAroundMoneyChecked", "True");
                }
                else
                {
                    _outlookIsStrikesAroundMoneyChecked = Convert.ToBoolean(val);
                }

                return _outlookIsStrikesAroundMoneyChecked;
            }
            set
            {
                _outlookIsStrikesAroundMoneyChecked = value;
                IOptApp.SetKeyValue("OutlookIsStrikesAroundMoneyChecked", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max days until expiration value in outlook preferences dialog
        /// </summary>
        public static int OutlookMaxDaysUntilExpiration
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMaxDaysUntilExpiration");
                // Text that fails to parse returns 0 days without rewriting the store. Only null
                // or empty text receives the default 60.
                Int32.TryParse(val, out _outlookMaxDaysUntilExpiration);
                if (string.IsNullOrEmpty(val))
                {
                    // Nothing here compares this with OutlookMinDaysUntilExpiration. The defaults
                    // of 60 and 30 keep maximum above minimum, but stored values can later cross.
                    _outlookMaxDaysUntilExpiration = 60;
                    IOptApp.SetKeyValue("OutlookMaxDaysUntilExpiration", _outlookMaxDaysUntilExpiration.ToString());
                }

                return _outlookMaxDaysUntilExpiration;
            }
            set
            {
                _outlookMaxDaysUntilExpiration = value;
                IOptApp.SetKeyValue("OutlookMaxDaysUntilExpiration", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max iv value in outlook preferences dialog
        /// </summary>
        public static double OutlookMaxIV
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMaxIV");
                // Double.TryParse uses the current culture, as does double.ToString in the setter.
                // The default 1.0 is written as "1" and reads back as 1.
                Double.TryParse(val, out _outlookMaxIV);
                if (string.IsNullOrEmpty(val))
                {
                    _outlookMaxIV = 1.0;
                    IOptApp.SetKeyValue("OutlookMaxIV", _outlookMaxIV.ToString());
                }

                return _outlookMaxIV;
            }
            set
            {
                _outlookMaxIV = value;
                IOptApp.SetKeyValue("OutlookMaxIV", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max probability of profit value in outlook preferences dialog
        /// </summary>
        public static double OutlookMaxProbabilityOfProfit
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMaxProbabilityOfProfit");
                Double.TryParse(val, out _outlookMaxProbabilityOfProfit);
                if (string.IsNullOrEmpty(val))
                {
                    // Stored as "100" by double.ToString. Together with the minimum's 0.0 default,
                    // probability of profit spans 0 to 100 until the user changes it.
                    _outlookMaxProbabilityOfProfit = 100.0;
                    IOptApp.SetKeyValue("OutlookMaxProbabilityOfProfit", _outlookMaxProbabilityOfProfit.ToString());
                }

                return _outlookMaxProbabilityOfProfit;
            }
            set
            {
                _outlookMaxProbabilityOfProfit = value;
                IOptApp.SetKeyValue("OutlookMaxProbabilityOfProfit", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets max spread width value in outlook preferences dialog
        /// </summary>
        public static int OutlookMaxSpreadBodyWidth
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMaxSpreadBodyWidth");
                // Unparsable text gives 0 and is returned as is. Unlike OutlookMaxWingWidth, this
                // getter does not raise values below 1.
                Int32.TryParse(val, out _outlookMaxSpreadBodyWidth);
                if (string.IsNullOrEmpty(val))
                {
                    _outlookMaxSpreadBodyWidth = 1;
                    IOptApp.SetKeyValue("OutlookMaxSpreadBodyWidth", _outlookMaxSpreadBodyWidth.ToString());
                }

                return _outlookMaxSpreadBodyWidth;
            }
            set
            {
                _outlookMaxSpreadBodyWidth = value;
                IOptApp.SetKeyValue("OutlookMaxSpreadBodyWidth", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets maximum wing width
        /// </summary>
        public static int OutlookMaxWingWidth
        {
            get
            {
                // Empty text gives 2 and stores it. Any other text is parsed and then raised to at
                // least 1, so this getter never returns less than 1.
                string val = IOptApp.GetKeyValue("OutlookMaxWingWidth");
                int val2 = 2;
                // The initial 2 does not survive this call, because TryParse assigns 0 to the out
                // variable when parsing fails. The branches below set the actual result.
                Int32.TryParse(val, out val2);
                if (string.IsNullOrEmpty(val))
                {
                     val2 = 2;
                    IOptApp.SetKeyValue("OutlookMaxWingWidth", val2.ToString());
                }
                else
                {
                    // Applies to unparsable text and to small stored numbers alike. Examples:
                    // "abc" parses to 0 and becomes 1; "-3" becomes 1; "5" stays 5.
                    if (val2 < 1)
                    {
                        val2 = 1;
                    }

                }

                return val2;
            }
            set
            {
                // No clamping on write. Setting 0 stores "0", yet the getter returns 1 for it, so
                // a read can differ from the value last written.
                IOptApp.SetKeyValue("OutlookMaxWingWidth", value.ToString());
            }
        }



        /// <summary>
        /// gets or sets min days until expiration value in outlook preferences dialog
        /// </summary>
        public static int OutlookMinDaysUntilExpiration
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMinDaysUntilExpiration");
                // Parses first and falls back to 0 on unparsable text. Empty text gets the default
                // 30, which is written back for later reads.
                Int32.TryParse(val, out _outlookMinDaysUntilExpiration);
                if (string.IsNullOrEmpty(val))
                {
                    _outlookMinDaysUntilExpiration = 30;
                    IOptApp.SetKeyValue("OutlookMinDaysUntilExpiration", _outlookMinDaysUntilExpiration.ToString());
                }

                return _outlookMinDaysUntilExpiration;
            }
            set
            {
                _outlookMinDaysUntilExpiration = value;
                IOptApp.SetKeyValue("OutlookMinDaysUntilExpiration", value.ToString());
            }
        }

       
        /// <summary>
        /// gets or sets min probability of profit value in outlook preferences dialog
        /// </summary>
        public static double OutlookMinProbabilityOfProfit
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMinProbabilityOfProfit");
                // Uses the current culture like the other double settings. Unparsable text returns
                // 0.0, the same value as the empty-text default.
                Double.TryParse(val, out _outlookMinProbabilityOfProfit);
                if (string.IsNullOrEmpty(val))
                {
                    _outlookMinProbabilityOfProfit = 0.0;
                    IOptApp.SetKeyValue("OutlookMinProbabilityOfProfit", _outlookMinProbabilityOfProfit.ToString());
                }

                return _outlookMinProbabilityOfProfit;
            }
            set
            {
                _outlookMinProbabilityOfProfit = value;
                IOptApp.SetKeyValue("OutlookMinProbabilityOfProfit", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets minimum delta value in outlook preferences dialog
        /// </summary>
        public static double OutlookMinDelta
        {
            get
            {
                // The key is "OutlookMinimumDelta", not the property name. Keep it unchanged so
                // previously stored deltas are still found.
                string val = IOptApp.GetKeyValue("OutlookMinimumDelta");
                Double.TryParse(val, out _outlookMinDelta);
                if (string.IsNullOrEmpty(val))
                {
                    // Zero is written as "0". Together with OutlookIsMinDeltaChecked this sets a
                    // delta floor that starts at 0.
                    _outlookMinDelta = 0.0;
                    IOptApp.SetKeyValue("OutlookMinimumDelta", _outlookMinDelta.ToString());
                }

                return _outlookMinDelta;
            }
            set
            {
                _outlookMinDelta = value;
                IOptApp.SetKeyValue("OutlookMinimumDelta", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets min iv value in outlook preferences dialog
        /// </summary>
        public static double OutlookMinIV
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMinIV");
                // Empty and unparsable text both end at 0.0. Only the empty case writes "0" to the
                // store.
                Double.TryParse(val, out _outlookMinIV);
                if (string.IsNullOrEmpty(val))
                {
                    _outlookMinIV = 0.0;
                    IOptApp.SetKeyValue("OutlookMinIV", _outlookMinIV.ToString());
                }

                return _outlookMinIV;
            }
            set
            {
                _outlookMinIV = value;
                IOptApp.SetKeyValue("OutlookMinIV", value.ToString());
            }
        }


        /// <summary>
        /// gets or sets minimum profit
        /// </summary>
        public static double OutlookMinProfit
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMinProfit");
                double val2 = 0.0;
                // As in OutlookMaxWingWidth, TryParse replaces the initializer and assigns 0.0 on
                // failure. Unparsable text ends as 0.0 and a value like "3.75" returns 3.75.
                Double.TryParse(val, out val2);
                if (string.IsNullOrEmpty(val))
                {
                    val2 = 0.0;
                    IOptApp.SetKeyValue("OutlookMinProfit", val2.ToString());
                }
                else
                {
                    // Не дадим опустить минимальную прибыль ниже нуля.
                    if (val2 < 0.0) val2 = 0.0;
                }

                // The result is limited on read only. A negative number written through the setter
                // stays in the store but is returned as 0.0.
                return val2;
            }
            set
            {
                IOptApp.SetKeyValue("OutlookMinProfit", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets min volume value in outlook preferences dialog
        /// </summary>
        public static int OutlookMinVolume
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookMinimumVolume");
                // Key "OutlookMinimumVolume" carries the long spelling, matching
                // OutlookIsMinVolumeChecked's key style rather than the property name.
                Int32.TryParse(val, out _outlookMinVolume);
                if (string.IsNullOrEmpty(val))
                {
                    _outlookMinVolume = 0;
                    IOptApp.SetKeyValue("OutlookMinimumVolume", _outlookMinVolume.ToString());
                }

                return _outlookMinVolume;
            }
            set
            {
                _outlookMinVolume = value;
                IOptApp.SetKeyValue("OutlookMinimumVolume", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets strikes value in outlook preferences dialog
        /// </summary>
        public static int OutlookStrikesAroundMoney
        {
            get
            {
                string val = IOptApp.GetKeyValue("OutlookStrikesAroundMoney");
                Int32.TryParse(val, out _outlookStrikesAroundMoney);
                if (string.IsNullOrEmpty(val))
                {
                    // Empty text yields 6 strikes and stores "6". Unparsable text returns 0
                    // without changing the store.
                    _outlookStrikesAroundMoney = 6;
                    IOptApp.SetKeyValue("OutlookStrikesAroundMoney", _outlookStrikesAroundMoney.ToString());
                }

                return _outlookStrikesAroundMoney;
            }
            set
            {
                _outlookStrikesAroundMoney = value;
                IOptApp.SetKeyValue("OutlookStrikesAroundMoney", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets Run Static Profiler Flag
        /// </summary>
        public static bool RunProfiler
        {
            get
            {
                // Non-empty text is parsed with Convert.ToBoolean, which throws FormatException
                // for anything other than true or false.
                string val = IOptApp.GetKeyValue("RunProfiler");
                if (string.IsNullOrEmpty(val))
                {
                    _runProfiler = true;
                    IOptApp.SetKeyValue("RunProfiler", "False");
                }
                else
                {
                    _runProfiler = Convert.ToBoolean(val);
                }

                return _runProfiler;
            }
            set
            {
                _runProfiler = value;
                IOptApp.SetKeyValue("RunProfiler", value.ToString());
            }
        }

         
        /// <summary>
        /// gets or sets show current spreads
        /// </summary>
        public static bool ShowCurrentSpreads
        {
            get
            {
                // Defaults to true and stores "True", so current spreads are shown until a setter
                // writes "False".
                string val = IOptApp.GetKeyValue("ShowCurrentSpreads");
                if (string.IsNullOrEmpty(val))
                {
                    _showCurrentSpreads = true;
                    IOptApp.SetKeyValue("ShowCurrentSpreads", "True");
                }
                else
                {
                    _showCurrentSpreads = Convert.ToBoolean(val);
                }

                return _showCurrentSpreads;
            }
            set
            {
                _showCurrentSpreads = value;
                IOptApp.SetKeyValue("ShowCurrentSpreads", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets sort criteria
        /// </summary>
        public static string SortCriteria
        {
            get
            {
                // Returns the stored text directly. The default "Status" is written when the key
                // is empty, and any other text is passed back as is.
                string val = IOptApp.GetKeyValue("SortCriteria");
                if (string.IsNullOrEmpty(val))
                {
                    val = "Status";
                    IOptApp.SetKeyValue("SortCriteria", val);
                }

                return val;
            }
            set
            {
                _sortCriteria = value;
                IOptApp.SetKeyValue("SortCriteria", value);
            }
        }


        /// <summary>
        /// gets spread name 
        /// </summary>
        public static string SpreadNameSeed
        {
            get
            {
                // The key is "SpreadSeed". Like GenesisIDSeed, each read increments and stores the
                // counter, so read it once per new spread name.
                int intVal;
                string val = IOptApp.GetKeyValue("SpreadSeed");

                if (string.IsNullOrEmpty(val))
                    intVal = 1;
                else
                {
                    // Int32.Parse throws FormatException on non-numeric stored text. There is no
                    // upper bound or wrap, so the sequence runs "1", "2", "3" and onward.
                    intVal = Int32.Parse(val);
                    intVal++;
                }
                // The new number is stored before it is returned, so the next read continues from
                // the value just handed out.
                IOptApp.SetKeyValue("SpreadSeed", intVal.ToString());
                return intVal.ToString();

            }

        }

        /// <summary>
        /// gets or sets ton spread id seed
        /// </summary>
        public static string TNSpreadID
        {
            get
            {
                // The raw text is kept and returned unparsed. Any non-empty value, numeric or not,
                // comes back as it was stored, and empty text becomes "100".
                _TNSpreadID = IOptApp.GetKeyValue("TNSpreadID");
                if (string.IsNullOrEmpty(_TNSpreadID))
                {
                    _TNSpreadID = "100";
                    IOptApp.SetKeyValue("TNSpreadID", _TNSpreadID);
                }
                return _TNSpreadID;
            }
            set
            {
                _TNSpreadID = value;
                // The given string is stored exactly as passed, with no numeric check.
                IOptApp.SetKeyValue("TNSpreadID", value);
            }
        }

        /// <summary>
        /// gets or sets trace log level
        /// </summary>
        public static int TraceLogLevel
        {
            get
            {
                // Unlike the other int getters, this one checks for empty text before parsing.
                // Only non-empty text reaches TryParse.
                string val = IOptApp.GetKeyValue("TraceLogLevel");
                if (string.IsNullOrEmpty(val))
                {
                    // The default is stored as the enum's integer value, so reordering or
                    // renumbering TraceLevel changes what existing stored numbers mean.
                    _traceLogLevel = (int)System.Diagnostics.TraceLevel.Info;
                    IOptApp.SetKeyValue("TraceLogLevel", _traceLogLevel.ToString());
                }
                else
                {
                    // Unparsable text gives 0, which is TraceLevel.Off. No range check is made, so
                    // a stored "9" is returned as 9 even though no TraceLevel member has that
                    // value.
                    Int32.TryParse(val, out _traceLogLevel);
                }

                return _traceLogLevel;
            }
            set
            {
                _traceLogLevel = value;
                // Any int is stored. Callers converting this back to TraceLevel get no validation
                // from this class.
                IOptApp.SetKeyValue("TraceLogLevel", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets whether to use auto journaling
        /// </summary>
        public static bool UseAutoJournaling
        {
            get
            {
                // Defaults to true and stores "True", so auto journaling is on until a setter
                // writes "False".
                string val = IOptApp.GetKeyValue("UseAutoJournaling");
                if (string.IsNullOrEmpty(val))
                {
                    _useAutoJournaling = true;
                    IOptApp.SetKeyValue("UseAutoJournaling", "True");
                }
                else
                {
                    _useAutoJournaling = Convert.ToBoolean(val);
                }

                return _useAutoJournaling;
            }
            set
            {
                _useAutoJournaling = value;
                IOptApp.SetKeyValue("UseAutoJournaling", value.ToString());
            }
        }

        /// <summary>
        /// gets or sets view index
        /// </summary>
        public static int ViewIndex
        {
            get
            {
                string val = IOptApp.GetKeyValue("ViewIndex");
                // Unparsable text gives 0 rather than the Classic default and is not written back.
                // Only empty text stores the ViewChoice.Classic integer.
                Int32.TryParse(val, out _viewIndex);
                if (string.IsNullOrEmpty(val))
                {
                    // The view is persisted as the ViewChoice integer, so the enum's numbering has
                    // to stay stable for stored settings to keep their meaning.
                    _viewIndex = (int)ViewChoice.Classic;
                    IOptApp.SetKeyValue("ViewIndex", _viewIndex.ToString());
                }

                return _viewIndex;
            }
            set
            {
                _viewIndex = value;
                // Any int is accepted and stored, including numbers outside ViewChoice. The getter
                // returns them unchanged.
                IOptApp.SetKeyValue("ViewIndex", value.ToString());
            }
        } 

        /// <summary>
        /// Looked up on every access with no caching, so every property above goes through
        /// OptionDataAggregator.Instance. If the aggregator's OptionApplication is replaced, the
        /// next call already uses the new one.
        /// </summary>
        public static IOptionApplication IOptApp
        {
            get { return OptionDataAggregator.Instance.OptionApplication; }
        }

        #endregion

    }
}
