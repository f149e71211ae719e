/*
 * Exposes the fields of one OutlookFilter to bound views. Each getter reads the filter, and each
 * setter writes the filter, then the matching OESettings entry, then raises OnPropertyChanged
 * under the property's own name. The constructor sets a few defaults on the filter alone, and
 * Initialize must run afterwards to replace them with saved values through the same setters. The
 * wrapped filter is also handed out live through OutlookFilter, and OutlookControl's Analyze
 * handler changes it there, outside the setters. Those changes reach neither settings nor
 * listeners until NotifyNewFilter re-raises a subset of names.
 */
using System.Linq;
using ValreNex.OptionNavigator.Controllers.Outlook;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.Views.MarketControls.ViewModels;

namespace ValreNex.OptionNavigator.Views.Outlook.ViewModels
{
    /// <summary>
    /// Wraps an OutlookFilter and writes every property change straight through to the persisted
    /// settings, so the filter and saved settings stay in step.
    /// </summary>
    public class OutlookFilterVM : ViewModelBase
    {
        /// <summary>
        /// Assigned only in the constructor and never replaced, so every reference obtained through
        /// the OutlookFilter property stays tied to the values this view model shows and saves.
        /// </summary>
        private OutlookFilter outlookFilter;

        #region Constructor
        public OutlookFilterVM()
        {
            // These defaults are set on the filter directly, bypassing the property setters, so
            // they are not written to settings; Initialize later overwrites them from settings.
            outlookFilter = new OutlookFilter();

            outlookFilter.MaxSpreadBodyWidth = 5;
            outlookFilter.MaxWingWidth = 2;
            outlookFilter.MaxDaysUntilExpiration = 90;
            outlookFilter.MinVolume = 0;
            outlookFilter.MinDaysUntilExpiration = 30;
            outlookFilter.StrikesAroundMoney = 4;
            // The flags such as IsIncludeCommissions are not set here, so they keep whatever the
            // OutlookFilter type gives them until Initialize runs.
            outlookFilter.Commissions = 0;

        }

        #endregion Constructor

        #region Properties
        
        /// <summary>
        /// The amount is saved under OutlookIncludeTotalCommissions, a separate key from the
        /// OutlookIsIncludeTotalCommissionsChecked flag used by IsIncludeCommissions, so the two
        /// can be changed independently.
        /// </summary>
        public decimal Commissions
        {
            get { return outlookFilter.Commissions; }
            set
            {
                // The filter is written first, then settings, then the notification, so by the
                // time listeners react the getter already returns the new value.
                outlookFilter.Commissions = value;
                OESettings.OutlookIncludeTotalCommissions = value;
                // The name string must match the property exactly; a misspelt name raises a
                // notification no binding listens for and leaves the view showing the old value.
                OnPropertyChanged("Commissions");
            }
        }

        public bool IsIncludeCommissions
        {
            get { return outlookFilter.IsIncludeCommissions; }
            set 
            {
                // No setter compares against the current value, so assigning an unchanged value
                // still rewrites the setting and raises the notification; Initialize goes through
                // this path for every restored value.
                outlookFilter.IsIncludeCommissions = value;
                OESettings.OutlookIsIncludeTotalCommissionsChecked = value;
                OnPropertyChanged("IsIncludeCommissions"); 
            }
        }

        public bool IsExcludeATM
        {
            get { return outlookFilter.IsExcludeATM; }
            set 
            {
                // The ATM, ITM and OTM exclusions are three independent flags, and nothing here
                // stops all three from being set at once.
                outlookFilter.IsExcludeATM = value;
                OESettings.OutlookIsExcludeATMChecked = value;
                OnPropertyChanged("IsExcludeATM"); 
            }
        }

        public bool IsExcludeITM
        {
            get { return outlookFilter.IsExcludeITM; }
            set 
            {
                outlookFilter.IsExcludeITM = value;
                OESettings.OutlookIsExcludeITMChecked = value;
                OnPropertyChanged("IsExcludeITM");
            }
        }

        public bool IsExcludeOTM
        {
            get { return outlookFilter.IsExcludeOTM; }
            set 
            {
                outlookFilter.IsExcludeOTM = value;
                OESettings.OutlookIsExcludeOTMChecked = value;
                OnPropertyChanged("IsExcludeOTM");
            }
        }

        public bool IsMaxDaysUntilExpiration
        {
            get { return outlookFilter.IsMaxDaysUntilExpiration; }
            set 
            {
                outlookFilter.IsMaxDaysUntilExpiration = value;
                OESettings.OutlookIsMaxDaysUntilExpirationChecked = value;
                OnPropertyChanged("IsMaxDaysUntilExpiration");
            }
        }

        public bool IsMaxProbabilityProfit
        {
            get { return outlookFilter.IsMaxProbabilityProfit; }
            set 
            {
                outlookFilter.IsMaxProbabilityProfit = value;
                OESettings.OutlookIsMaxProbabilityOfProfitChecked = value;
                OnPropertyChanged("IsMaxProbabilityProfit");
            }
        }

        public bool IsMaxIV
        {
            get { return outlookFilter.IsMaxIV; }
            set 
            {
                outlookFilter.IsMaxIV = value;
                OESettings.OutlookIsMaxIVChecked = value;
                OnPropertyChanged("IsMaxIV");
            }
        }

        public bool IsMaxSpreadBodyWidth
        {
            get { return outlookFilter.IsMaxSpreadBodyWidth; }
            set 
            {
                outlookFilter.IsMaxSpreadBodyWidth = value;
                OESettings.OutlookIsMaxSpreadBodyWidthChecked = value;
                OnPropertyChanged("IsMaxSpreadBodyWidth");
            }
        }

        public bool IsMaxWingWidth
        {
            get { return outlookFilter.IsMaxWingWidth; }
            set 
            {
                outlookFilter.IsMaxWingWidth = value;
                OESettings.OutlookIsMaxWingWidthChecked = value;
                OnPropertyChanged("IsMaxWingWidth");
            }
        }
        /// <summary>
        /// Plain auto-property: it raises no change notification and is not saved.
        /// </summary>
        public bool IsMaxWingWidthVisible { get; set; }

        public bool IsFilterEarningsBeforeExpiration
        {
            get { return outlookFilter.IsFilterEarningsBeforeExpiration; }
            // This setter follows the same filter, settings, notify order as the others, laid out
            // on fewer lines.
            set { outlookFilter.IsFilterEarningsBeforeExpiration = value;
                OESettings.OutlookIsFilterEarningsBeforeExpiration = value;
                OnPropertyChanged("IsFilterEarningsBeforeExpiration");
            }
        }

        public bool IsMinDaysUntilExpiration
        {
            // The filter member is named IsMinDaysTilExpiration, while this property and its
            // settings key use UntilExpiration; bindings must use the name declared here.
            get { return outlookFilter.IsMinDaysTilExpiration; }
            set 
            {
                outlookFilter.IsMinDaysTilExpiration = value;
                OESettings.OutlookIsMinDaysUntilExpirationChecked = value;
                OnPropertyChanged("IsMinDaysUntilExpiration");
            }
        }

        public bool IsMinDelta
        {
            get { return outlookFilter.IsMinDelta; }
            set 
            {
                outlookFilter.IsMinDelta = value;
                OESettings.OutlookIsMinDeltaChecked = value;
                OnPropertyChanged("IsMinDelta");
            }
        }

        public bool IsMinIV
        {
            get { return outlookFilter.IsMinIV; }
            set 
            {
                outlookFilter.IsMinIV = value;
                OESettings.OutlookIsMinIVChecked = value;
                OnPropertyChanged("IsMinIV");
            }
        }

        public bool IsMinProfit
        {
            get { return outlookFilter.IsMinProfit; }
            set { outlookFilter.IsMinProfit = value;
            // The settings key for this flag, OutlookIsMinProfit, has no Checked suffix, unlike
            // most flags, so the key has to be matched exactly when it is read back in Initialize.
            OESettings.OutlookIsMinProfit = value;
            OnPropertyChanged("IsMinProfit");
            }
        }

        public bool IsMinVolume
        {
            get { return outlookFilter.IsMinVolume; }
            set 
            {
                outlookFilter.IsMinVolume = value;
                OESettings.OutlookIsMinVolumeChecked = value;
                OnPropertyChanged("IsMinVolume");
            }
        }

        public bool IsMinProbabilityProfit
        {
            get { return outlookFilter.IsMinProbabilityProfit; }
            set 
            {
                outlookFilter.IsMinProbabilityProfit = value;
                OESettings.OutlookIsMinProbabilityOfProfitChecked = value;
                OnPropertyChanged("IsMinProbabilityProfit");
            }
        }

        public bool IsStrikesAroundMoney
        {
            get { return outlookFilter.IsStrikesAroundMoney; }
            set 
            {
                outlookFilter.IsStrikesAroundMoney = value;
                OESettings.OutlookIsStrikesAroundMoneyChecked = value;
                OnPropertyChanged("IsStrikesAroundMoney");
            }
        }

        public int MaxDaysUntilExpiration
        {
            get { return outlookFilter.MaxDaysUntilExpiration; }
            // Apart from MaxWingWidth, none of the numeric setters checks its range, so zero or
            // negative values go to the filter and settings unchanged.
            set 
            {
                outlookFilter.MaxDaysUntilExpiration = value;
                OESettings.OutlookMaxDaysUntilExpiration = value;
                OnPropertyChanged("MaxDaysUntilExpiration");
            }
        }

        public int MaxSpreadBodyWidth
        {
            get { return outlookFilter.MaxSpreadBodyWidth; }
            set 
            {
                outlookFilter.MaxSpreadBodyWidth = value;
                OESettings.OutlookMaxSpreadBodyWidth = value;
                OnPropertyChanged("MaxSpreadBodyWidth");
            }
        }

        public int MaxWingWidth
        {
            get { return outlookFilter.MaxWingWidth; }
            set 
            {
                // Wing width is clamped to at least 1, both in the filter and in what is saved.
                if (value < 1) value = 1;
                // The clamped value, not the entered one, reaches the filter, the settings and,
                // through the getter, the view: entering 0 leaves 1 in all three.
                outlookFilter.MaxWingWidth = value;
                OESettings.OutlookMaxWingWidth = value;
                OnPropertyChanged("MaxWingWidth");
            }
        }

        public double MaxIV
        {
            // Shown as a percentage but stored in the filter as a fraction: 35 entered becomes
            // 0.35. Settings keep the percentage form, so Initialize restores it through this
            // setter.
            get { return outlookFilter.MaxIV * 100; }
            set 
            {
                // With no bounds check, any double is divided by 100, so entering 150 puts 1.5 in
                // the filter while settings keep 150.
                outlookFilter.MaxIV = value / 100.0;
                OESettings.OutlookMaxIV = value;
                OnPropertyChanged("MaxIV");
            }
        }

        public double MaxProbabilityProfit
        {
            // Unlike MaxIV and MinIV, no percentage scaling happens here, so the filter and
            // settings hold the same number the view shows.
            get { return outlookFilter.MaxProbabilityProfit; }
            set 
            {
                outlookFilter.MaxProbabilityProfit = value;
                OESettings.OutlookMaxProbabilityOfProfit = value;
                OnPropertyChanged("MaxProbabilityProfit");
            }
        }

        public int MinDaysUntilExpiration
        {
            get { return outlookFilter.MinDaysUntilExpiration; }
            set 
            {
                outlookFilter.MinDaysUntilExpiration = value;
                OESettings.OutlookMinDaysUntilExpiration = value;
                OnPropertyChanged("MinDaysUntilExpiration");
            }
        }

        public double MinDelta
        {
            // MinDelta is passed through unscaled as well, so the filter sees exactly the value
            // bound in the view.
            get { return outlookFilter.MinDelta; }
            set 
            {
                outlookFilter.MinDelta = value;
                OESettings.OutlookMinDelta = value;
                OnPropertyChanged("MinDelta");
            }
        }

        public double MinIV
        {
            // Same percentage/fraction split as MaxIV: 20 shown equals 0.20 in the filter.
            get { return outlookFilter.MinIV * 100; }
            set 
            {
                outlookFilter.MinIV = value / 100.0;
                OESettings.OutlookMinIV = value;
                OnPropertyChanged("MinIV");
            }
        }

        public double MinProfit
        {
            get { return outlookFilter.MinProfit; }
            set { outlookFilter.MinProfit = value;
            OESettings.OutlookMinProfit = value;
            OnPropertyChanged("MinProfit");
            }
        }

        public int MinVolume
        {
            get { return outlookFilter.MinVolume; }
            set 
            {
                outlookFilter.MinVolume = value;
                OESettings.OutlookMinVolume = value;
                OnPropertyChanged("MinVolume");
            }
        }

        public double MinProbabilityProfit
        {
            get { return outlookFilter.MinProbabilityProfit; }
            set 
            {
                outlookFilter.MinProbabilityProfit = value;
                OESettings.OutlookMinProbabilityOfProfit = value;
                OnPropertyChanged("MinProbabilityProfit");
            }
        }

        /// <summary>
        /// Returns the live filter, not a copy: OutlookControl passes it to the background worker
        /// and raises its body width and strikes-around-money there, bypassing the setters above.
        /// </summary>
        public OutlookFilter OutlookFilter
        {
            get
            {
                return outlookFilter;
            }
        }

        public int StrikesAroundMoney
        {
            // This is one of the two values the Analyze handler can raise directly on the filter,
            // which is why NotifyNewFilter includes it.
            get { return outlookFilter.StrikesAroundMoney; }
            set { outlookFilter.StrikesAroundMoney = value;
            OESettings.OutlookStrikesAroundMoney = value;
            OnPropertyChanged("StrikesAroundMoney");
            }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Loads the filter values from the saved settings.
        /// </summary>
        internal void Initialize()
        {
            // Assigns through the setters, so each value is also written back to settings and
            // raises its change notification. MinIV and MaxIV are restored in percentage form.
            Commissions = OESettings.OutlookIncludeTotalCommissions;
            IsExcludeATM = OESettings.OutlookIsExcludeATMChecked;
            IsExcludeITM = OESettings.OutlookIsExcludeITMChecked;
            IsExcludeOTM = OESettings.OutlookIsExcludeOTMChecked;
            IsMinIV = OESettings.OutlookIsMinIVChecked;
            IsMaxIV = OESettings.OutlookIsMaxIVChecked;
            // A saved MinIV of 20 goes through the setter as 20, is stored in the filter as 0.20
            // and written back to settings as 20, so the round trip leaves settings unchanged.
            MinIV = OESettings.OutlookMinIV;
            MaxIV = OESettings.OutlookMaxIV;
            IsFilterEarningsBeforeExpiration = OESettings.OutlookIsFilterEarningsBeforeExpiration;
            IsIncludeCommissions = OESettings.OutlookIsIncludeTotalCommissionsChecked;
            IsMaxDaysUntilExpiration = OESettings.OutlookIsMaxDaysUntilExpirationChecked;
            IsMaxProbabilityProfit = OESettings.OutlookIsMaxProbabilityOfProfitChecked;
            IsMaxSpreadBodyWidth = OESettings.OutlookIsMaxSpreadBodyWidthChecked;
            IsMaxWingWidth = OESettings.OutlookIsMaxWingWidthChecked;
            IsMinDaysUntilExpiration = OESettings.OutlookIsMinDaysUntilExpirationChecked;
            IsMinDelta = OESettings.OutlookIsMinDeltaChecked;
            IsMinProbabilityProfit = OESettings.OutlookIsMinProbabilityOfProfitChecked;
            IsMinVolume = OESettings.OutlookIsMinVolumeChecked;
            IsMinProfit = OESettings.OutlookIsMinProfit;
            IsStrikesAroundMoney = OESettings.OutlookIsStrikesAroundMoneyChecked;
            // Only MaxWingWidth can change during this reload; every other value is written back
            // to settings exactly as it was read.
            MaxProbabilityProfit = OESettings.OutlookMaxProbabilityOfProfit;
            MaxSpreadBodyWidth = OESettings.OutlookMaxSpreadBodyWidth;
            // Goes through the MaxWingWidth setter, so a saved value below 1 is restored as 1.
            MaxWingWidth = OESettings.OutlookMaxWingWidth;
            MaxDaysUntilExpiration = OESettings.OutlookMaxDaysUntilExpiration;
            MinDaysUntilExpiration = OESettings.OutlookMinDaysUntilExpiration;
            MinDelta = OESettings.OutlookMinDelta;
            MinProbabilityProfit = OESettings.OutlookMinProbabilityOfProfit;
            MinProfit = OESettings.OutlookMinProfit;
            MinVolume = OESettings.OutlookMinVolume;
            // IsMaxWingWidthVisible is not part of this reload and keeps whatever its caller last
            // assigned.
            StrikesAroundMoney = OESettings.OutlookStrikesAroundMoney;
        }


        /// <summary>
        /// Method will notify listeners that the filter values have changed.
        /// </summary>
        public void NotifyNewFilter()
        {
            // Re-raises notifications for these seven values after the filter was changed
            // directly, e.g. by the wing-width adjustment before an analysis; other properties are
            // not refreshed.
            OnPropertyChanged("MaxSpreadBodyWidth");
            OnPropertyChanged("MaxDaysUntilExpiration");
            OnPropertyChanged("MaxIV");
            OnPropertyChanged("MinVolume");
            OnPropertyChanged("MinDaysUntilExpiration");
            OnPropertyChanged("MinIV");
            // These notifications only refresh the views, and settings still hold the values from
            // before any direct change. The next Initialize therefore restores the saved, unraised
            // limits unless a setter runs in between.
            OnPropertyChanged("StrikesAroundMoney");

        }

        #endregion Methods


    }
}
