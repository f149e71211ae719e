/*
 * Lets the user pick an option strategy from a combo box and tune its strike widths, leg ratios,
 * month count and strike count, then reports changes through parameterless events. The constructor
 * fills m_listSpreads with one sample spread per strategy. InitializeStrategyCombo wraps each
 * spread in a combo item whose StackPanel Tag points back at that same Spread object. Selecting an
 * item sets which spinners show and refreshes the risk graph, formula display and medallions, and
 * it sets CurrentStrategy before StrategyChanged is raised. Width and ratio edits write strikes
 * and order quantities straight into the selected Spread, and host code reads the results back
 * through the public properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for SpreadSelectorControl.xaml
    /// </summary>
    public partial class SpreadSelectorControl : UserControl
    {

        #region Private Memmbers

        /// <summary>
        /// Template spreads in combo order. Combo items hold references to these same objects, so
        /// width and ratio edits on the selected item change entries of this list.
        /// </summary>
        private List<Spread> m_listSpreads = new List<Spread>();
        /// <summary>
        /// Option type and direction passed in by SetConstructionParameters; until then they hold
        /// the enums' default values, and both feed the formula display and the medallions.
        /// </summary>
        private OptionType m_otypeConstruction;
        private Direction m_dirConstruction;
        /// <summary>
        /// Step used by the width spinners and by the strike layout in the StrikeIncrement setter.
        /// </summary>
        private decimal m_dcStrikeIncrement = 1m;
        /// <summary>
        /// Cleared by the StrikeDistances setter while it writes all three spinners, so the width
        /// handlers hold back StrikeDistanceChanged during that write.
        /// </summary>
        private bool m_bFireStrikDistancesChanged = true;
        /// <summary>
        /// When false, UpdateSpreadFormula returns without touching the formula display; it starts
        /// true.
        /// </summary>
        private bool m_bPatentFlag = true;

        #endregion

        /// <summary>
        /// Sets the strategy to Single and fills the template list before InitializeStrategyCombo
        /// runs, since that method builds its items from the list and selects the Single entry.
        /// </summary>
        public SpreadSelectorControl()
        {
            InitializeComponent();

            this.CurrentStrategy = SpreadType.Single;

            // All templates share this one equity; their strikes of 10 to 40 are rewritten by the
            // StrikeIncrement setter whenever it runs.
            Security security = new Equity("TEST");

            m_listSpreads.Add(SpreadFactory.CreateSingle(Direction.Buy, new Option(OptionType.Put, 10m, security, DateTime.Now), 0));
            // The Strip template is built directly with an empty leg list rather than through
            // SpreadFactory.
            m_listSpreads.Add(new Spread(SpreadType.Strip, Direction.Buy, new List<Leg>(), @"Strip"));
            m_listSpreads.Add(SpreadFactory.CreateCoveredCall(security, new Option(OptionType.Put, 10m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateVertical(Direction.Buy, new Option(OptionType.Put, 10m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateCondor(Direction.Buy, new Option(OptionType.Put, 10m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), new Option(OptionType.Put, 30m, security, DateTime.Now), new Option(OptionType.Put, 40m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateIronCondor(Direction.Buy, new Option(OptionType.Call, 10m, security, DateTime.Now), new Option(OptionType.Call, 20m, security, DateTime.Now), new Option(OptionType.Put, 30m, security, DateTime.Now), new Option(OptionType.Put, 40m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateStraddle(Direction.Buy, new Option(OptionType.Call, 10m, security, DateTime.Now), new Option(OptionType.Put, 10m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateStrangle(Direction.Buy, new Option(OptionType.Call, 10m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateButterfly(Direction.Buy, new Option(OptionType.Put, 10m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), new Option(OptionType.Put, 30m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateIronButterfly(Direction.Buy, new Option(OptionType.Call, 10m, security, DateTime.Now), new Option(OptionType.Call, 20m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), new Option(OptionType.Put, 30m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateCollar(security, 1, new Option(OptionType.Call, 10m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), 0));
            m_listSpreads.Add(SpreadFactory.CreateRatioCall(new Option(OptionType.Put, 10m, security, DateTime.Now), new Option(OptionType.Put, 20m, security, DateTime.Now), Direction.Buy, 0));
            // The Calendar template uses two puts at the same strike with expiries 30 days apart,
            // so its legs differ by expiry rather than by strike.
            m_listSpreads.Add(SpreadFactory.CreateCalendar(Direction.Buy, new Option(OptionType.Put, 20, security, DateTime.Today), new Option(OptionType.Put, 20, security, DateTime.Today.AddDays(30)), 0));

            InitializeStrategyCombo();
        }

        #region Public Properties

        /// <summary>
        /// Set to Single in the constructor and updated by the selection handler just before
        /// UpdateMedallions, which reads it.
        /// </summary>
        public SpreadType CurrentStrategy { get; private set; }

        /// <summary>
        /// Returns the months spinner value only for Calendar and Strip; every other strategy
        /// reports 0. The months panel is made visible only for Strip, while Calendar still reads
        /// the spinner.
        /// </summary>
        public int MonthCount
        {
            get
            {
                if ((CurrentStrategy == SpreadType.Calendar) ||
                    (CurrentStrategy == SpreadType.Strip))
                    return (int)d_spnMonths.Value;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns 1 whenever the left ratio spinner is disabled. The strategy switch changes only
        /// the spinner's visibility, not IsEnabled, so visibility alone does not decide this value.
        /// </summary>
        public int LeftRatio
        {
            get 
            {
                return (this.d_spnLeftRatio.IsEnabled) ? (int)this.d_spnLeftRatio.Value : 1;
            }
        }

        /// <summary>
        /// Same rule as LeftRatio for the right ratio spinner: a disabled spinner means a ratio of
        /// 1.
        /// </summary>
        public int RightRatio
        {
            get 
            {
                return (this.d_spnRightRatio.IsEnabled) ? (int)this.d_spnRightRatio.Value : 1;
            }
        }

        /// <summary>
        /// 0 = show all
        /// </summary>
        public int StrikeCount
        {
            // IsChecked is a nullable bool, so an unchecked or indeterminate box falls through to
            // the spinner value, truncated to int.
            get
            {
                if ((this.d_chkShowAllStrikes.IsChecked == true) && (this.d_chkShowAllStrikes.IsChecked == true))
                    return 0;
                else
                    return (int)(d_spnShowStrikes.Value);
            }
            // Unchecks the show-all box first so the getter then returns the value written here
            // rather than 0.
            set 
            {
                this.d_chkShowAllStrikes.IsChecked = false;
                this.d_spnShowStrikes.Value = value;
            }
        }

        /// <summary>
        /// get the spinner widths
        /// </summary>
        public List<int> StrikeDistances
        {
            // Collects only the spinners actually on screen, in left, middle, right order, then
            // pads with zeros to three entries. Positions follow visible order, not the spinner.
            // Example: a Vertical shows only the middle spinner, so a width of 5 gives [5, 0, 0].
            // A Ratio shows left and right, so widths 2 and 4 give [2, 4, 0]. WPF's IsVisible is
            // also false while an ancestor is hidden or the control is not yet shown.
            get 
            {
                List<int> list = new List<int>();

                if (this.d_spnLeftWidth.IsVisible)
                    list.Add((int)(this.d_spnLeftWidth.Value));

                if (this.d_spnMiddleWidth.IsVisible)
                    list.Add((int)(this.d_spnMiddleWidth.Value));

                if (this.d_spnRightWidth.IsVisible)
                    list.Add((int)(this.d_spnRightWidth.Value));

                while (list.Count < 3)
                    list.Add(0);

                return list;
            }
            set 
            {
                // Any list whose count is not exactly three is ignored. The flag holds back only
                // the StrikeDistanceChanged event in the width handlers; their
                // UpdateSpreadWidthData call is not guarded by it.
                if (value.Count == 3)
                {
                    m_bFireStrikDistancesChanged = false;
                    this.d_spnLeftWidth.Value = value[0];
                    this.d_spnMiddleWidth.Value = value[1];
                    this.d_spnRightWidth.Value = value[2];
                    // Restored after the third write so later spinner edits raise
                    // StrikeDistanceChanged again.
                    m_bFireStrikDistancesChanged = true;
                }
            }
        }

        public decimal StrikeIncrement
        {
            get
            {
                return m_dcStrikeIncrement;
            }
            set 
            { 
                m_dcStrikeIncrement = 1m;

                d_spnLeftWidth.Increment = m_dcStrikeIncrement;
                d_spnMiddleWidth.Increment = m_dcStrikeIncrement;
                d_spnRightWidth.Increment = m_dcStrikeIncrement;
    
                // No decimal places                
                d_spnLeftWidth.DecimalPlaces = 0;
                d_spnMiddleWidth.DecimalPlaces = 0;
                d_spnRightWidth.DecimalPlaces = 0;

                // Add leg strikes based on the increment
                foreach (Spread spread in m_listSpreads)
                {
                    // Each spread restarts at strike 10 and walks its legs in order, stepping by
                    // the increment once per distinct strike. Two adjacent legs with equal strikes
                    // share one strike, and the extra i++ skips the second of them. Example with
                    // increment 1 on a Butterfly of 10, 20, 20, 30: leg 0 gets 10, legs 1 and 2
                    // share 11, and leg 3 gets 12. A Straddle's two legs at 10 both become 10.
                    decimal strike = 10m;

                    for (int i = 0; i < spread.LegCount; i++)
                    {
                        Leg leg = spread.LegsDeprecated[i];
                        Option option1 = spread.GetLegOption(i);
                        // The last leg has no successor, so option2 is null and that leg simply
                        // takes the current strike.
                        Option option2 = (i < (spread.LegCount - 1)) ? spread.GetLegOption(i + 1) : null;

                        if (option2 == null)
                        {
                            option1.StrikePrice = strike;
                        }
                        else if (option2.StrikePrice != option1.StrikePrice)
                        {
                            option1.StrikePrice = strike;
                        }
                        else // strikes are equal -- skip progressing strike
                        {
                            option1.StrikePrice = strike;
                            option2.StrikePrice = strike;
                            i++;
                        }

                        // Advances once per strike written, whether one leg or a shared pair took
                        // it.
                        strike += m_dcStrikeIncrement;
                    }
                }
            }
        }

        /// <summary>
        /// The getter reads only the strategy label. The setter applies one brush to every label,
        /// both group boxes and the formula display, so the getter reflects the last value set.
        /// </summary>
        public System.Windows.Media.Brush ContentForeground
        {
            get 
            { 
                return this.d_lblStrategy.Foreground;
            }
            set
            {
                this.d_lblAllStrikes.Foreground = value;
                this.d_lblCenterWidth.Foreground = value;
                this.d_lblGraph.Foreground = value;
                this.d_lblLeftRatio.Foreground = value;
                this.d_lblLeftWidth.Foreground = value;
                this.d_lblMonths.Foreground = value;
                this.d_lblNoWidths.Foreground = value;
                this.d_lblRightRatio.Foreground = value;
                this.d_lblRightWidth.Foreground = value;
                this.d_lblShowStrikes.Foreground = value;
                this.d_lblStrategy.Foreground = value;
                this.d_grpSpreadRatios.Foreground = value;
                this.d_grpStrikeWidths.Foreground = value;
                this.d_riskGraphFormula.Foreground = value;
            }
        }
        #endregion

        #region Public Events

        /// <summary>
        /// All events below are raised with EventArgs.Empty; listeners read the new values back
        /// through the public properties.
        /// </summary>
        public event EventHandler StrategyChanged;
        public event EventHandler StrikeCountChanged;
        public event EventHandler MonthsChanged;
        public event EventHandler LeftRatioChanged;
        public event EventHandler RightRatioChanged;
        /// <summary>
        /// Raised by each width spinner handler unless the StrikeDistances setter is writing.
        /// </summary>
        public event EventHandler StrikeDistanceChanged;
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Does nothing when both values match the stored ones. Otherwise it stores them, then
        /// refreshes the formula for the current combo selection and the medallions, both of which
        /// read these fields.
        /// </summary>
        public void SetConstructionParameters(OptionType optionType, Direction direction)
        {
            if ((m_otypeConstruction != optionType) || (m_dirConstruction != direction))
            {
                m_otypeConstruction = optionType;
                m_dirConstruction = direction;

                UpdateSpreadFormula(GetSpreadFromCombo());
                UpdateMedallions();
            }
        }
        
        #endregion

        #region Initialization

        /// <summary>
        /// Builds one combo item per template: a 32×18 risk graph icon and a label in a horizontal
        /// StackPanel tagged with the Spread, wrapped in a white Grid. GetSpreadFromCombo depends
        /// on this exact shape: a Grid whose first child is a StackPanel with a Spread in its Tag.
        /// </summary>
        private void InitializeStrategyCombo()
        {
            d_cboStrategy.Items.Clear();

            // Stays 0 if no template is Single, so the first item is selected instead.
            int nIndex = 0; // Default to Simple

            foreach (Spread spread in m_listSpreads)
            {
                RiskGraphControl rgControl = new RiskGraphControl(spread.SpreadType);
                Label label = new Label();

                rgControl.Width = 32;
                rgControl.Height = 18;
                rgControl.StrokeWidth = 2;
                rgControl.Margin = new Thickness(2, 1, 0, 1);
                label.Margin = rgControl.Margin;

                // Vertical and Covered get fixed display text; all other types use the enum's
                // ConvertToString text.
                switch (spread.SpreadType)
                {
                    case SpreadType.Vertical:
                        {
                            label.Content = "Vertical (Bear/Bull)";
                            break;
                        }
                    case SpreadType.Covered:
                        {
                            label.Content = "Covered/Married";
                            break;
                        }
                    default:
                        {
                            label.Content = spread.SpreadType.ConvertToString();
                            break;
                        }
                }

                StackPanel stkpnl = new StackPanel();
                stkpnl.Orientation = Orientation.Horizontal;
                stkpnl.Children.Add(rgControl);
                stkpnl.Children.Add(label);
                stkpnl.Tag = spread;

                Grid grid = new Grid();
                grid.Background = System.Windows.Media.Brushes.White;
                grid.Margin = new Thickness(2, 0, 0, 0);
                grid.Width = d_cboStrategy.Width;
                grid.HorizontalAlignment = HorizontalAlignment.Stretch;
                grid.Children.Add(stkpnl);
                
                // Items.Add returns the new item's index, which matches its position in
                // m_listSpreads because the items were cleared first.
                int nListIndex = d_cboStrategy.Items.Add(grid);

                if (spread.SpreadType == SpreadType.Single)
                {
                    nIndex = nListIndex;
                }
            }

            if (d_cboStrategy.Items.Count > 0)
            {
                // Changing SelectedIndex from -1 raises the combo's SelectionChanged event during
                // construction.
                d_cboStrategy.SelectedIndex = nIndex;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null when nothing is selected. Otherwise it follows the item shape built in
        /// InitializeStrategyCombo back to the Spread stored in the StackPanel's Tag.
        /// </summary>
        private Spread GetSpreadFromCombo()
        {
            Spread spread = null;

            if (d_cboStrategy.SelectedIndex >= 0)
            {
                // The cast to Grid relies on every item having been added by
                // InitializeStrategyCombo.
                StackPanel stkpnl = (d_cboStrategy.SelectedItem as Grid).Children[0] as StackPanel;

                if (stkpnl != null)
                {
                    spread = stkpnl.Tag as Spread;
                }
            }

            return spread;
        }

        private void UpdateSpreadGraph(Spread spread)
        {
            // Skips the graph until d_gridGraph has loaded; the combo's Loaded handler calls this
            // again.
            if (this.d_gridGraph.IsLoaded)
            {
                this.d_riskGraph.SpreadType = spread.SpreadType;
            }
        }

        /// <summary>
        /// Rebuilds strikes outward from leg 0 by adding spinner widths, so leg 0's strike is the
        /// anchor and is never changed here. Example: four legs with leg 0 at 10 and widths 2, 3, 4
        /// give 12, 15, 19. Two-leg spreads use only the middle width, matching the middle-only
        /// spinner the selection handler shows for those types; three legs use left and then
        /// middle.
        /// </summary>
        private void UpdateSpreadWidthData()
        {
            // Expects a selection; the calling handlers' catch blocks log any exception raised
            // here.
            Spread spread = GetSpreadFromCombo();

            int cLegs = spread.LegCount;

            if (cLegs == 2)
            {
                spread.GetLegOption(1).StrikePrice =
                    spread.GetLegOption(0).StrikePrice + d_spnMiddleWidth.Value;
            }
            else if (cLegs == 3)
            {
                spread.GetLegOption(1).StrikePrice =
                    spread.GetLegOption(0).StrikePrice + d_spnLeftWidth.Value;

                spread.GetLegOption(2).StrikePrice =
                    spread.GetLegOption(1).StrikePrice + d_spnMiddleWidth.Value;
            }
            else if (cLegs == 4)
            {
                spread.GetLegOption(1).StrikePrice =
                    spread.GetLegOption(0).StrikePrice + d_spnLeftWidth.Value;

                spread.GetLegOption(2).StrikePrice =
                    spread.GetLegOption(1).StrikePrice + d_spnMiddleWidth.Value;

                spread.GetLegOption(3).StrikePrice =
                    spread.GetLegOption(2).StrikePrice + d_spnRightWidth.Value;
            }

            // The graph is refreshed even when the leg count matches none of the branches.
            UpdateSpreadGraph(spread);
        }

        #endregion

        /// <summary>
        /// Runs the same refresh as a selection change, without the spinner layout or events, once
        /// the combo is part of the loaded tree.
        /// </summary>
        private void d_cboStrategy_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Spread spread = GetSpreadFromCombo();

                if (spread != null)
                {
                    UpdateSpreadGraph(spread);
                    UpdateSpreadFormula(spread);
                    UpdateMedallions();
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Resets the no-widths label and months panel first, then each strategy branch sets which
        /// width and ratio spinners show.
        /// </summary>
        private void d_cboStrategy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Spread spread = GetSpreadFromCombo();
                 
                this.d_lblNoWidths.Visibility = Visibility.Hidden;
                this.d_stkMonths.Visibility = Visibility.Collapsed;
                
                if (spread != null)
                {
                    switch (spread.SpreadType)
                    {
                        case SpreadType.Single:
                        case SpreadType.Covered:
                        case SpreadType.Married:
                            {
                                d_spnLeftWidth.Visibility = Visibility.Hidden;
                                d_spnMiddleWidth.Visibility = Visibility.Hidden;
                                d_spnRightWidth.Visibility = Visibility.Hidden;
                                d_spnLeftRatio.Visibility = Visibility.Hidden;
                                d_spnRightRatio.Visibility = Visibility.Hidden;
                                this.d_lblNoWidths.Visibility = Visibility.Visible;
                                break;
                            }
                        case SpreadType.Straddle:
                        case SpreadType.Vertical:
                        case SpreadType.Strangle:
                        case SpreadType.Collar:
                        case SpreadType.Calendar:
                        case SpreadType.Diagonal:
                            {
                                d_spnLeftWidth.Visibility = Visibility.Hidden;
                                d_spnMiddleWidth.Visibility = Visibility.Visible;
                                d_spnRightWidth.Visibility = Visibility.Hidden;
                                d_spnLeftRatio.Visibility = Visibility.Hidden;
                                d_spnRightRatio.Visibility = Visibility.Hidden;
                                // For these two-leg types the ratio spinners stay hidden but are
                                // still loaded with the quantities of legs 0 and 1.
                                d_spnLeftRatio.Value = spread.LegsDeprecated[0].QuantityDeprecated;
                                d_spnRightRatio.Value = spread.LegsDeprecated[1].QuantityDeprecated;
                                break;
                            }
                        case SpreadType.Ratio:
                        case SpreadType.RatioPut:
                            {
                                d_spnLeftWidth.Visibility = Visibility.Visible;
                                d_spnMiddleWidth.Visibility = Visibility.Hidden;
                                d_spnRightWidth.Visibility = Visibility.Visible;
                                d_spnLeftRatio.Visibility = Visibility.Visible;
                                d_spnRightRatio.Visibility = Visibility.Visible;                               
                                // Preloads the right ratio from leg 1's quantity.
                                d_spnRightRatio.Value = spread.LegsDeprecated[1].QuantityDeprecated;
                                break;
                            }
                        case SpreadType.Butterfly:
                        case SpreadType.IronButterfly:
                            {
                                d_spnLeftWidth.Visibility = Visibility.Visible;
                                d_spnRightWidth.Visibility = Visibility.Visible;
                                d_spnMiddleWidth.Visibility = Visibility.Visible;
                                d_spnLeftRatio.Visibility = Visibility.Visible;
                                d_spnRightRatio.Visibility = Visibility.Visible;

                                // Butterflies take the left ratio from leg 0 and the right ratio
                                // from leg 3, the outer legs.
                                d_spnLeftRatio.Value = spread.LegsDeprecated[0].QuantityDeprecated;
                                d_spnRightRatio.Value = spread.LegsDeprecated[3].QuantityDeprecated;
                                break;
                            }
                        // Strip is the only case that shows the months panel; it shows no width or
                        // ratio spinners.
                        case SpreadType.Strip:
                            {
                                d_spnLeftWidth.Visibility = Visibility.Hidden;
                                d_spnRightWidth.Visibility = Visibility.Hidden;
                                d_spnMiddleWidth.Visibility = Visibility.Hidden;
                                d_spnLeftRatio.Visibility = Visibility.Hidden;
                                d_spnRightRatio.Visibility = Visibility.Hidden;
                                this.d_lblNoWidths.Visibility = Visibility.Visible;
                                this.d_stkMonths.Visibility = Visibility.Visible;
                                break;
                            }
                        // Types without a case here show no spinners, only the no-widths label.
                        default:
                            {
                                d_spnLeftWidth.Visibility = Visibility.Hidden;
                                d_spnRightWidth.Visibility = Visibility.Hidden;
                                d_spnMiddleWidth.Visibility = Visibility.Hidden;
                                d_spnLeftRatio.Visibility = Visibility.Hidden;
                                d_spnRightRatio.Visibility = Visibility.Hidden;
                                this.d_lblNoWidths.Visibility = Visibility.Visible;
                                break;
                            }
                    }

                    UpdateSpreadGraph(spread);
                    UpdateSpreadFormula(spread);

                    // Set before UpdateMedallions, which reads CurrentStrategy, and before
                    // StrategyChanged, so listeners see the new value.
                    this.CurrentStrategy = spread.SpreadType;
                    UpdateMedallions();

                    if (StrategyChanged != null)
                        StrategyChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Hides the graph, formula and medallions and switches the graph column to Auto so it
        /// shrinks to what remains visible.
        /// </summary>
        private void d_cmdCollapse_Collapsed(object sender, EventArgs e)
        {
            try
            {
                Visibility visibility = Visibility.Collapsed;
                this.d_lblGraph.Visibility = visibility;
                this.d_lblStrategy.Visibility = visibility;
                this.d_gridGraph.Visibility = visibility;
                this.d_lblRatioSpacer.Visibility = visibility;
                this.d_riskGraphFormula.Visibility = visibility;
                this.d_medallions.Visibility = visibility;
                this.d_colGraph.Width = new GridLength(100, GridUnitType.Auto);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        private void d_cmdCollapse_Expanded(object sender, EventArgs e)
        {
            try
            {
                Visibility visibility = Visibility.Visible;
                this.d_lblGraph.Visibility = visibility;
                this.d_lblStrategy.Visibility = visibility;
                this.d_gridGraph.Visibility = visibility;
                this.d_lblRatioSpacer.Visibility = visibility;
                this.d_riskGraphFormula.Visibility = visibility;
                this.d_medallions.Visibility = visibility;
                // Restores the fixed 200-pixel graph column and reapplies the selected spread to
                // the formula display.
                this.d_colGraph.Width = new GridLength(200, GridUnitType.Pixel);

                UpdateSpreadFormula(GetSpreadFromCombo());
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Forwards the show-all toggle; listeners read StrikeCount, which is 0 while the box is
        /// checked.
        /// </summary>
        private void d_chkShowAllStrikes_CheckChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.StrikeCountChanged != null)
                    StrikeCountChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Writes the left ratio into the order quantity of legs 0 and 1 for any spread with more
        /// than one leg, then redraws. LeftRatioChanged fires even when no spread was changed.
        /// </summary>
        private void d_spnLeftRatio_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                Spread spread = GetSpreadFromCombo();

                if ((spread != null) && (spread.LegsDeprecated.Count > 1))
                {
                    spread.LegsDeprecated[0].Order.Quantity = (int)d_spnLeftRatio.Value;
                    spread.LegsDeprecated[1].Order.Quantity = (int)d_spnLeftRatio.Value;

                    UpdateSpreadGraph(spread);
                }

                if (this.LeftRatioChanged != null)
                    LeftRatioChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Each width handler rewrites the selected spread's strikes from all three spinners, not
        /// just the one that moved.
        /// </summary>
        private void d_spnLeftWidth_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateSpreadWidthData();

                if ((m_bFireStrikDistancesChanged) && (this.StrikeDistanceChanged != null))
                    StrikeDistanceChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Same as the left width handler.
        /// </summary>
        private void d_spnMiddleWidth_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateSpreadWidthData();

                if ((m_bFireStrikDistancesChanged) && (this.StrikeDistanceChanged != null))
                    StrikeDistanceChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Only forwards the change; MonthCount reads the spinner when asked.
        /// </summary>
        private void d_spnMonths_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.MonthsChanged != null)
                    MonthsChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Only four-leg spreads take the right ratio, written to legs 2 and 3; RightRatioChanged
        /// fires either way.
        /// </summary>
        private void d_spnRightRatio_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                Spread spread = GetSpreadFromCombo();

                if ((spread != null) && (spread.LegsDeprecated.Count == 4))
                {
                    spread.LegsDeprecated[2].Order.Quantity = (int)d_spnRightRatio.Value;
                    spread.LegsDeprecated[3].Order.Quantity = (int)d_spnRightRatio.Value;

                    UpdateSpreadGraph(spread);
                }

                if (this.RightRatioChanged != null)
                    RightRatioChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Same as the left width handler.
        /// </summary>
        private void d_spnRightWidth_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateSpreadWidthData();

                if ((m_bFireStrikDistancesChanged) && (this.StrikeDistanceChanged != null))
                    StrikeDistanceChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Editing the count turns off show-all so StrikeCount returns the spinner value rather
        /// than 0, then notifies listeners.
        /// </summary>
        private void d_spnShowStrikes_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((d_chkShowAllStrikes.IsChecked == true) && 
                    (d_chkShowAllStrikes.IsChecked == true))
                {
                    d_chkShowAllStrikes.IsChecked = false;
                }

                if (this.StrikeCountChanged != null)
                    StrikeCountChanged(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        /// <summary>
        /// Pushes the spread type, the stored direction and the stored option type into the formula
        /// display.
        /// </summary>
        private void UpdateSpreadFormula(Spread spread)
        {
            if (m_bPatentFlag == false)
                return;

            d_riskGraphFormula.SpreadType = spread.SpreadType;
            d_riskGraphFormula.Direction = m_dirConstruction;
            d_riskGraphFormula.OptionType = m_otypeConstruction;
        }

        /// <summary>
        /// Reads CurrentStrategy, so callers must update it before calling this.
        /// </summary>
        private void UpdateMedallions()
        {
            this.d_medallions.SetStrategy(this.CurrentStrategy, m_dirConstruction, m_otypeConstruction);
        }
    }

}
