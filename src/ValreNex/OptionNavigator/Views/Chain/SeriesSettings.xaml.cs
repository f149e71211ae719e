/*
 * A settings panel for an option chain that edits which columns are shown and in what order, the
 * custom pricing inputs (underlying price, dividend, volatility, risk-free rate), whether default
 * calculation settings apply, and a default order quantity. The public properties hold no state of
 * their own; they read and write the child controls directly, so InitializeComponent must run
 * before any of them is touched. LoadSettings builds a control from a fixed column list, then
 * reorders and re-flags it from key values stored under a prefix, and SaveSettings writes the same
 * keys back. SetSettings and the copy constructor move values between instances through those
 * properties. OK and Cancel both raise ContentClosed, with this control or null as the argument.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Controllers.DataProvider;

namespace ValreNex.OptionNavigator.Views.Chain
{
    /// <summary>
    /// Interaction logic for SeriesSettings.xaml
    /// </summary>
    public partial class SeriesSettings : UserControl, IWindowContent
    {
        public SeriesSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies every setting from an existing instance through SetSettings; settings must not be
        /// null, since SetSettings reads its properties.
        /// </summary>
        public SeriesSettings(SeriesSettings settings)
            : this()
        {
            if (settings != this)
            {
                SetSettings(settings);
            }
        }


        /// <summary>
        /// The getter builds a new list from the checklist items in their current list order and
        /// writes each checkbox state back into the ColumnSettings stored in the item's Tag. The
        /// returned objects are therefore the same instances the checklist holds.
        /// </summary>
        public List<ColumnSettings> Columns
        {
            get
            {
                List<ColumnSettings> columns = new List<ColumnSettings>();

                ColumnSettings column;
                foreach (CheckSortItem item in d_chksColumns.GetAllItems())
                {
                    column = item.Tag as ColumnSettings;
                    // Changes the tagged object itself, so any other holder of that ColumnSettings
                    // sees the new visibility.
                    column.IsVisible = item.IsChecked;
                    columns.Add(column);
                }
                
                return columns;
            }
            set
            {
                // The setter replaces the whole checklist; the order of value becomes the display
                // order.
                d_chksColumns.ClearItems();

                CheckSortItem item;
                foreach (ColumnSettings column in value)
                {
                    // Bid and Ask never get a checklist item, so a list read back from the getter
                    // leaves them out.
                    if (column.ColumnType != ColumnType.Bid && column.ColumnType != ColumnType.Ask)
                    {
                        item = new CheckSortItem();
                        item.IsChecked = column.IsVisible;
                        item.Content = column.Name;

                        // The six custom columns are marked with lime-green text to set them apart
                        // from the standard ones.
                        if (column.ColumnType == ColumnType.CustomDelta ||
                           column.ColumnType == ColumnType.CustomGamma ||
                            column.ColumnType == ColumnType.CustomIV ||
                            column.ColumnType == ColumnType.CustomTheta ||
                            column.ColumnType == ColumnType.CustomTPrice ||
                                column.ColumnType == ColumnType.CustomVega
                                )
                        {
                            item.Foreground = Brushes.LimeGreen;
                        }

                        // The Tag keeps the original ColumnSettings so the getter can return it
                        // with its other fields intact.
                        item.Tag = column;
                        d_chksColumns.AddItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// This and the following calculation properties simply forward to the d_calcSettings child
        /// control.
        /// </summary>
        public decimal UnderlyingPrice 
        {
            get
            {
                return d_calcSettings.UnderlyingPrice;
            }
            set
            {
                d_calcSettings.UnderlyingPrice = value;
            } 
        }

        public decimal DividendRate
        {
            get
            {
                return d_calcSettings.DividendRate;
            }
            set
            {
                d_calcSettings.DividendRate = value;
            }
        }

        public decimal Volatility
        {
            get
            {
                return d_calcSettings.Volatility;
            }
            set
            {
                d_calcSettings.Volatility = value;
            }
        }

        public decimal RiskFreeRate
        {
            get
            {
                return d_calcSettings.RiskFreeRate;
            }
            set
            {
                d_calcSettings.RiskFreeRate = value;
            }
        }

        public bool IsCalcSettingsEnabled
        {
            get
            {
                return d_calcSettings.IsEnabled;
            }
            set
            {
                d_calcSettings.IsEnabled = value;
            }
        }

        public bool UseDefaultCalcSettings 
        {
            get
            {
                return d_calcSettings.UseDefault;
            }
            set
            {
                d_calcSettings.UseDefault = value;
            }  
        }

        /// <summary>
        /// Reads the quantity from the text box: a failed parse gives 0, and 0 is mapped to 1. For
        /// example "abc" or "" gives 1, "25" gives 25, and "-5" stays -5.
        /// </summary>
        public int DefaultOrderQuantity
        {
            get
            {
                int quantity = 1;
                int.TryParse(d_txtOrderQuantity.Text, out quantity);
                quantity = quantity == 0 ? 1 : quantity; 

                return quantity;
            }
            set
            {
                d_txtOrderQuantity.Text = value.ToString();
            }
        }

        public event SingleEventArgHandler<object> ContentClosed;

        /// <summary>
        /// Columns comes from the other control's getter, so both controls end up tagging the same
        /// ColumnSettings objects.
        /// </summary>
        public void SetSettings(SeriesSettings settings)
        {
            Columns = settings.Columns;
            UnderlyingPrice = settings.UnderlyingPrice;
            DividendRate = settings.DividendRate;
            Volatility = settings.Volatility;
            RiskFreeRate = settings.RiskFreeRate;
            IsCalcSettingsEnabled = settings.IsCalcSettingsEnabled;
            UseDefaultCalcSettings = settings.UseDefaultCalcSettings;
            DefaultOrderQuantity = settings.DefaultOrderQuantity; 
        }

        /// <summary>
        /// This raises the same ContentClosed event as the OK button, with this control as sender
        /// and argument.
        /// </summary>
        public void CloseContent()
        {
            FireEvent.FireSingleEventArg<object>(ContentClosed, this, this);
        }

        /// <summary>
        /// The prefix scopes every stored key, so the default reads keys such as
        /// "Chain.VisibleColumns"; other views can pass their own prefix to keep separate settings.
        /// </summary>
        public static SeriesSettings LoadSettings(string prefix = "Chain")
        {
            SeriesSettings settings = new SeriesSettings();

            // Default columns used when nothing is stored: Symbol, ProbProfit, IntrinsicValue,
            // TimeValue and the six custom columns start hidden, and the custom ones get a beige
            // background.
            settings.Columns = new List<ColumnSettings>()
            {
                new ColumnSettings(){ColumnType= ColumnType.Ask, IsVisible=true}, 
                new ColumnSettings(){ColumnType= ColumnType.Bid, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.Delta, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.Gamma, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.IV, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.Last, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.OI, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.Symbol, IsVisible=false },
                new ColumnSettings(){ColumnType= ColumnType.Theta, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.TPrice, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.Vega, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.Volume, IsVisible=true},
                new ColumnSettings(){ColumnType= ColumnType.ProbProfit, IsVisible=false},
                new ColumnSettings(){ColumnType= ColumnType.IntrinsicValue, IsVisible=false},
                new ColumnSettings(){ColumnType= ColumnType.TimeValue, IsVisible=false},
                new ColumnSettings(){ColumnType= ColumnType.CustomDelta, IsVisible=false,
                    Background= Brushes.Beige},
                new ColumnSettings(){ColumnType= ColumnType.CustomGamma, IsVisible=false,
                    Background= Brushes.Beige},
                new ColumnSettings(){ColumnType= ColumnType.CustomIV, IsVisible=false,
                    Background= Brushes.Beige},
                new ColumnSettings(){ColumnType= ColumnType.CustomTheta, IsVisible=false,
                    Background= Brushes.Beige},
                new ColumnSettings(){ColumnType= ColumnType.CustomTPrice, IsVisible=false,
                    Background= Brushes.Beige},
                new ColumnSettings(){ColumnType= ColumnType.CustomVega, IsVisible=false,
                    Background= Brushes.Beige}
            };

            string visibleColumns = OptionDataAggregator.Instance.OptionApplication.GetKeyValue(prefix + ".VisibleColumns");
            // Only a non-empty stored value changes the columns; otherwise the defaults above stay
            // as they are.
            if (visibleColumns.Length > 0)
            {
                string[] columnNames = visibleColumns.Split(',');

                // This getter returns a fresh list without Bid and Ask, so the merge below works
                // only on the checklist columns.
                List<ColumnSettings> columns = settings.Columns;
                foreach(ColumnSettings c in columns)
                {
                    // Everything is hidden first, so only the names listed in the stored value end
                    // up visible.
                    c.IsVisible = false;
                }

                List<ColumnSettings> mergedColumns = new List<ColumnSettings>();

                // Stored names are moved to the front in stored order. For "Last,Delta", Last then
                // Delta come first and are visible, and the rest follow hidden in default order.
                // Unknown names match nothing; a repeated name finds nothing the second time
                // because its column was already removed.
                foreach (string name in columnNames)
                {
                    foreach (ColumnSettings c in columns)
                    {
                        if (c.Name == name)
                        {
                            c.IsVisible = true;
                            mergedColumns.Add(c);
                            // Removing from the list being enumerated is allowed only because the
                            // break that follows ends that enumeration before it advances.
                            columns.Remove(c);
                            break;
                        }
                    }
                }

                // Columns not named in the stored value keep their default relative order and stay
                // hidden.
                foreach (ColumnSettings c in columns)
                {
                    mergedColumns.Add(c);
                }

                // Assigning rebuilds the checklist in the merged order.
                settings.Columns = mergedColumns;
            }

            decimal underlyingPrice = 0;
            // A missing or unparsable value makes TryParse output 0, so the initial value is
            // overwritten anyway and the field becomes 0.
            decimal.TryParse(OptionDataAggregator.Instance.OptionApplication.GetKeyValue(prefix + ".CustomUnderlyingPrice"), out underlyingPrice);
            settings.UnderlyingPrice = underlyingPrice;

            decimal dividend = 0;
            decimal.TryParse(OptionDataAggregator.Instance.OptionApplication.GetKeyValue(prefix + ".CustomDividend"), out dividend);
            settings.DividendRate = dividend;

            decimal vol = 0;
            decimal.TryParse(OptionDataAggregator.Instance.OptionApplication.GetKeyValue(prefix + ".CustomVolatility"), out vol);
            settings.Volatility = vol;

            decimal rate = 0;
            decimal.TryParse(OptionDataAggregator.Instance.OptionApplication.GetKeyValue(prefix + ".CustomRiskFreeRate"), out rate);
            settings.RiskFreeRate = rate;

            bool useCalcSettings = true;
            // A failed parse yields false, so with no stored value UseDefaultCalcSettings becomes
            // true. The stored key is the inverse of that property.
            bool.TryParse(OptionDataAggregator.Instance.OptionApplication.GetKeyValue(prefix + ".UseCalcSettings"), out useCalcSettings);
            settings.UseDefaultCalcSettings = !useCalcSettings;

            int quantity = 1;
            // A failed parse stores 0 here, which DefaultOrderQuantity later reads back as 1.
            int.TryParse(OptionDataAggregator.Instance.OptionApplication.GetKeyValue(prefix + ".DefaultOrderQuantity"), out quantity);
            settings.DefaultOrderQuantity = quantity;

            return settings;
        }

        /// <summary>
        /// Writes the same keys that LoadSettings reads, under the same prefix.
        /// </summary>
        public static void SaveSettings(SeriesSettings settings, string prefix = "Chain")
        {
            StringBuilder visibleColumns = new StringBuilder();

            // Reading Columns also copies the current checkbox states into the ColumnSettings
            // objects before they are tested.
            foreach (ColumnSettings c in settings.Columns)
            {
                // Only visible columns are written, in list order, and that order is what
                // LoadSettings uses to rebuild the layout. The four strike column types are never
                // written.
                if (c.IsVisible && c.ColumnType != ColumnType.Strike1
                    && c.ColumnType != ColumnType.Strike2
                    && c.ColumnType != ColumnType.Strike3
                    && c.ColumnType != ColumnType.Strike4
                    )
                {
                    visibleColumns.Append(c.Name + ",");
                }
            }

            // Drops the trailing comma; for visible Delta and IV the value is "Delta,IV". With no
            // visible columns it is empty, and loading then keeps the defaults.
            string visibleColumnsString = visibleColumns.ToString().TrimEnd(',');
            OptionDataAggregator.Instance.OptionApplication.SetKeyValue(prefix + ".VisibleColumns", visibleColumnsString);

            OptionDataAggregator.Instance.OptionApplication.SetKeyValue(prefix + ".CustomUnderlyingPrice",   settings.UnderlyingPrice.ToString());
            OptionDataAggregator.Instance.OptionApplication.SetKeyValue(prefix + ".CustomDividend", settings.DividendRate.ToString());
            OptionDataAggregator.Instance.OptionApplication.SetKeyValue(prefix + ".CustomVolatility", settings.Volatility.ToString());
            OptionDataAggregator.Instance.OptionApplication.SetKeyValue(prefix + ".CustomRiskFreeRate", settings.RiskFreeRate.ToString());
            // Stored inverted, matching the negation in LoadSettings.
            OptionDataAggregator.Instance.OptionApplication.SetKeyValue(prefix + ".UseCalcSettings", (!settings.UseDefaultCalcSettings).ToString());
            OptionDataAggregator.Instance.OptionApplication.SetKeyValue(prefix + ".DefaultOrderQuantity", settings.DefaultOrderQuantity.ToString()); 
        }

        private void d_cmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OK gives this control as the result and Cancel none, with the same sender. Any
                // exception from a handler is logged, not propagated.
                FireEvent.FireSingleEventArg<object>(ContentClosed, this, this); 
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null argument tells the listener there is no result, unlike OK, which passes
                // this control.
                FireEvent.FireSingleEventArg<object>(ContentClosed, this, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
