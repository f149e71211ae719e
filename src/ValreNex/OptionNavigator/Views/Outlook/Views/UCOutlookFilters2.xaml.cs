/*
 * A WPF control that shows option strategies in a three-by-three grid of check-box lists. Rows are
 * bullish, neutral and bearish outlooks; columns are high, medium and low IV. PopulateMatrixCells
 * copies the level radio buttons and the reward, risk and return toggles into the shared
 * StrategyFilter, builds a WizardFilterDataContainer from it and fills each list with one check
 * box per WizardFilterData. PerformAnimation decides which cells are expanded from the outlook and
 * IV check boxes, then UpdateListBoxSizes gives each row one common height before heights and
 * opacity are animated. GetUserSelectedSpreads gathers the checked entries from cells that are
 * visibly open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Controllers.Outlook;
using ValreNex.OptionNavigator.Views.Outlook.ViewModels;

namespace ValreNex.OptionNavigator.Views.Outlook.Views
{
    /// <summary>
    /// Interaction logic for UCOutlookFilters2.xaml
    /// </summary>
    public partial class UCOutlookFilters2 : System.Windows.Controls.UserControl
    {
        #region Locals ***

        private double[] columnWidth;

        /// <summary>
        /// Mirrors the last value passed to SetCheckBoxes; while it is null, the next click or
        /// animation pass first resets all six outlook and IV check boxes to false.
        /// </summary>
        private System.Nullable<Boolean> checkBoxState = false;
        private Double initialFontSize;
        /// <summary>
        /// Widest ActualWidth found among the OutlookListBoxes during load; SetOutlookListBoxSizes
        /// gives every list this width plus 2.
        /// </summary>
        private Double initialWidth;
        /// <summary>
        /// True until the Loaded handler finishes, so the first height animation has zero duration
        /// and the grid appears already laid out.
        /// </summary>
        private Boolean initialization = true;
        /// <summary>
        /// Tallest ExpandedHeight per grid row. UpdateListBoxSizes only raises these values with
        /// Math.Max, so a row never shrinks until PopulateMatrixCells zeroes them after rebuilding
        /// the lists.
        /// </summary>
        private Double[] rowHeight = new Double[3];
        private OutlookListBox[,] outlookListBoxes = new OutlookListBox[3, 3];
        /// <summary>
        /// Indexed [row, col], with row 0..2 = bullish, neutral, bearish and col 0..2 = high,
        /// medium, low IV; the height loops depend on this layout to share one height across a row.
        /// </summary>
        private OutlookMatrixCell[,] outlookMatrixCells = new OutlookMatrixCell[3, 3];
        /// <summary>
        /// Starting criteria, overwritten by PopulateMatrixCells from the toggle states as soon as
        /// the constructor runs.
        /// </summary>
        private StrategyFilter m_strategyFilter = new StrategyFilter
                                                      {
                                                          ReturnFilter = ReturnCriteria.BothCreditAndDebit,
                                                          RewardFilter = RewardCriteria.BothCapped,
                                                          RiskFilter = RiskCriteria.BothCapped,
                                                          LevelFilter = StrategyLevel.Beginner
                                                      };

        #endregion Locals

        #region C'Tors ***

        /// <summary>
        /// Links each matrix cell to its select-all check box, list and text block. This must
        /// happen before PopulateMatrixCells, because ExpandAndSetVisibility reads those three
        /// members from the cell.
        /// </summary>
        public UCOutlookFilters2()
        {
            // The named XAML elements used below exist only after this call.
            InitializeComponent();
            // Fill the grid row by row in the order bullish, neutral, bearish, with columns high,
            // medium, low.
            outlookMatrixCells[0, 0] = omcHighIVBullish;
            outlookMatrixCells[0, 1] = omcMedIVBullish;
            outlookMatrixCells[0, 2] = omcLowIVBullish;
            outlookMatrixCells[1, 0] = omcHighIVNeutral;
            outlookMatrixCells[1, 1] = omcMedIVNeutral;
            outlookMatrixCells[1, 2] = omcLowIVNeutral;
            outlookMatrixCells[2, 0] = omcHighIVBearish;
            outlookMatrixCells[2, 1] = omcMedIVBearish;
            outlookMatrixCells[2, 2] = omcLowIVBearish;

            omcHighIVBullish.MyCheckBox = chkHighIVBullishAll;
            omcHighIVBullish.MyOutlookListBox = lbHighIVBullish;
            omcHighIVBullish.MyTextBlock = tbHighIVBullish;
            lbHighIVBearish.Width = Double.NaN;

            omcHighIVNeutral.MyCheckBox = chkHighIVNeutralAll;
            omcHighIVNeutral.MyOutlookListBox = lbHighIVNeutral;
            omcHighIVNeutral.MyTextBlock = tbHighIVNeutral;

            omcHighIVBearish.MyCheckBox = chkHighIVBearishAll;
            omcHighIVBearish.MyOutlookListBox = lbHighIVBearish;
            omcHighIVBearish.MyTextBlock = tbHighIVBearish;

            omcMedIVBullish.MyCheckBox = chkMedIVBullishAll;
            omcMedIVBullish.MyOutlookListBox = lbMedIVBullish;
            omcMedIVBullish.MyTextBlock = tbMedIVBullish;

            omcMedIVNeutral.MyCheckBox = chkMedIVNeutralAll;
            omcMedIVNeutral.MyOutlookListBox = lbMedIVNeutral;
            omcMedIVNeutral.MyTextBlock = tbMedIVNeutral;

            omcMedIVBearish.MyCheckBox = chkMedIVBearishAll;
            omcMedIVBearish.MyOutlookListBox = lbMedIVBearish;
            omcMedIVBearish.MyTextBlock = tbMedIVBearish;

            omcLowIVBullish.MyCheckBox = chkLowIVBullishAll;
            omcLowIVBullish.MyOutlookListBox = lbLowIVBullish;
            omcLowIVBullish.MyTextBlock = tbLowIVBullish;

            omcLowIVNeutral.MyCheckBox = chkLowIVNeutralAll;
            omcLowIVNeutral.MyOutlookListBox = lbLowIVNeutral;
            omcLowIVNeutral.MyTextBlock = tbLowIVNeutral;

            omcLowIVBearish.MyCheckBox = chkLowIVBearishAll;
            omcLowIVBearish.MyOutlookListBox = lbLowIVBearish;
            omcLowIVBearish.MyTextBlock = tbLowIVBearish;

            // Builds the first set of lists from the toggle and radio button states set in XAML.
            PopulateMatrixCells();
        }

        #endregion C'Tors

        #region Properties ***

        /// <summary>
        /// Returns the same instance that PopulateMatrixCells updates, so a caller holding it sees
        /// later changes to the criteria.
        /// </summary>
        public StrategyFilter StrategyFilter
        {
            get { return m_strategyFilter; }
        }

        #endregion Properties

        #region Functions ***

        /// <summary>
        /// Return all items the user have selected so far.
        /// </summary>
        /// <returns>Returns all items selected by the user as a HashSet data structure.</returns>
        public HashSet<WizardFilterData> GetUserSelectedSpreads(out Int32 maxNumLegs)
        {
            // Holds the largest NumberLegs among checked entries; it stays 0 when nothing is
            // checked.
            maxNumLegs = 0;
            var selectedFilterData = new HashSet<WizardFilterData>();

            // A height above 5 means the cell is open. Collapsed cells animate to 0, so their
            // entries are skipped even if they are still checked. The foreach casts each item to
            // CheckBox, so these lists must hold only CheckBox items, as PopulateMatrixCells
            // builds them.
            if (lbHighIVBullish.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbHighIVBullish.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbMedIVBullish.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbMedIVBullish.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbLowIVBullish.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbLowIVBullish.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbHighIVBearish.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbHighIVBearish.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbMedIVBearish.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbMedIVBearish.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbLowIVBearish.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbLowIVBearish.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbHighIVNeutral.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbHighIVNeutral.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbMedIVNeutral.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbMedIVNeutral.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            if (lbLowIVNeutral.ActualHeight > 5)
            {
                foreach (CheckBox checkBox in lbLowIVNeutral.Items)
                {
                    maxNumLegs = AddFilterData(maxNumLegs, selectedFilterData, checkBox);
                }
            }
            // The HashSet keeps a strategy only once, under WizardFilterData's equality, when it
            // is checked in more than one cell.
            return selectedFilterData;
        }

        /// <summary>
        /// Adds the entry only when IsChecked is exactly true, so unchecked and indeterminate boxes
        /// are ignored. It returns the running maximum leg count: with a current maximum of 2, a
        /// checked 4-leg entry gives 4, and a later 3-leg entry leaves it at 4. The Tag must hold a
        /// WizardFilterData.
        /// </summary>
        private static int AddFilterData(int maxNumLegs, HashSet<WizardFilterData> selectedFilterData, CheckBox checkBox)
        {
            if (checkBox.IsChecked == true)
            {
                WizardFilterData filterData = (WizardFilterData)checkBox.Tag;
                Int32 numLegs = (Int32)filterData.NumberLegs;
                selectedFilterData.Add(filterData);
                maxNumLegs = Math.Max(numLegs, maxNumLegs);
            }
            return maxNumLegs;
        }

        /// <summary>
        /// Puts a plain string, not a CheckBox, into the list when the list is empty.
        /// </summary>
        private void AddNoPositionsMsg(ListBox listBox)
        {
            if (listBox.Items.Count == 0)
            {
                listBox.Items.Add("No Positions");
            }
        }

        /// <summary>
        /// All all check boxes to be check the same as the check box provided.
        /// </summary>
        private void CheckAll(ListBox listBox, CheckBox checkBox)
        {
            // Copies the select-all state, including null, onto every item; each item must be a
            // CheckBox.
            foreach (CheckBox item in listBox.Items)
            {
                item.IsChecked = checkBox.IsChecked;
            }
        }

        /// <summary>
        /// Only sets IsExpanded and the labels; PerformAnimation later reads IsExpanded to choose
        /// the target height. An expanded cell shows its select-all check box when it has items and
        /// its text block when it is empty; a collapsed cell hides both.
        /// </summary>
        private void ExpandAndSetVisibility(OutlookMatrixCell outlookMatrixCell, Boolean visibilityValue)
        {
            OutlookListBox outlookListBox = outlookMatrixCell.MyOutlookListBox;
            CheckBox checkBox = outlookMatrixCell.MyCheckBox;
            TextBlock textBlock = outlookMatrixCell.MyTextBlock;

            outlookListBox.IsExpanded = visibilityValue;
            if (visibilityValue)
            {
                if (outlookListBox.Items.Count == 0)
                {
                    checkBox.Visibility = Visibility.Collapsed;
                    textBlock.Visibility = Visibility.Visible;
                }
                else
                {
                    checkBox.Visibility = Visibility.Visible;
                    textBlock.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                outlookListBox.IsExpanded = visibilityValue;
                checkBox.Visibility = Visibility.Collapsed;
                textBlock.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Walks the logical tree depth first. For each OutlookListBox it keeps the larger of its
        /// stored ExpandedHeight and its ActualHeight, and grows initialWidth to the widest list.
        /// Children that are not DependencyObjects, such as strings, end the recursion.
        /// </summary>
        private void GetOutlookListBoxSize(Object obj)
        {
            if (obj is DependencyObject)
            {
                var depObj = (DependencyObject)obj;
                foreach (Object ob in LogicalTreeHelper.GetChildren(depObj))
                {
                    if (ob is OutlookListBox)
                    {
                        OutlookListBox ol = (OutlookListBox)ob;

                        // Get the Expanded height since this is where the IV settings are held...
                        ol.ExpandedHeight = Math.Max(ol.ExpandedHeight, ol.ActualHeight);
                        initialWidth = Math.Max(initialWidth, ol.ActualWidth);
                    }
                    GetOutlookListBoxSize(ob);
                }
            }
        }

        /// <summary>
        /// Buttons and radio buttons skip the expansion logic below and only trigger resizing and
        /// animation.
        /// </summary>
        private void PerformAnimation(Object sender)
        {
            var da = new DoubleAnimation();
            var opacityAnimation = new DoubleAnimation();

            // If this is a Radio Button it is not going to have any effect on IV.  It will have an
            // impact on which strategies are selected; however, that will have already been handled
            // prior to calling this function.  We can therefore, ignore Radio Buttons.
            if ((sender is Button == false) && (sender is RadioButton == false))
            {

                // Leaves the indeterminate state by clearing all six outlook and IV check boxes
                // before they are read.
                if (checkBoxState == null)
                {
                    SetCheckBoxes(false, null);
                }

                // For each outlook, an unchecked box collapses the whole row. Otherwise only the
                // cells whose IV box is checked are expanded; a null outlook box also takes this
                // else branch. Cells are not collapsed here, because the IV passes further down do
                // that.
                if (chkBullish.IsChecked == false)
                {
                    ExpandAndSetVisibility(omcHighIVBullish, false);
                    ExpandAndSetVisibility(omcMedIVBullish, false);
                    ExpandAndSetVisibility(omcLowIVBullish, false);
                }
                else
                {
                    if (chkHighIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcHighIVBullish, true);
                    }
                    if (chkMedIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcMedIVBullish, true);
                    }
                    if (chkLowIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcLowIVBullish, true);
                    }
                }

                if (chkNeutral.IsChecked == false)
                {
                    ExpandAndSetVisibility(omcHighIVNeutral, false);
                    ExpandAndSetVisibility(omcMedIVNeutral, false);
                    ExpandAndSetVisibility(omcLowIVNeutral, false);
                }
                else
                {
                    if (chkHighIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcHighIVNeutral, true);
                    }
                    if (chkMedIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcMedIVNeutral, true);
                    }
                    if (chkLowIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcLowIVNeutral, true);
                    }
                }

                if (chkBearish.IsChecked == false)
                {
                    ExpandAndSetVisibility(omcHighIVBearish, false);
                    ExpandAndSetVisibility(omcMedIVBearish, false);
                    ExpandAndSetVisibility(omcLowIVBearish, false);
                }
                else
                {
                    if (chkHighIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcHighIVBearish, true);
                    }
                    if (chkMedIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcMedIVBearish, true);
                    }
                    if (chkLowIV.IsChecked == true)
                    {
                        ExpandAndSetVisibility(omcLowIVBearish, true);
                    }
                }

                // The IV passes run after the outlook passes, so a cell stays expanded only if its
                // IV box is not false. For example, with only Bullish and MedIV checked, only
                // omcMedIVBullish stays expanded. An IV box that is null leaves its column as it
                // was.
                if (chkHighIV.IsChecked == false)
                {
                    ExpandAndSetVisibility(omcHighIVBullish, false);
                    ExpandAndSetVisibility(omcHighIVNeutral, false);
                    ExpandAndSetVisibility(omcHighIVBearish, false);
                }

                if (chkMedIV.IsChecked == false)
                {
                    ExpandAndSetVisibility(omcMedIVBullish, false);
                    ExpandAndSetVisibility(omcMedIVNeutral, false);
                    ExpandAndSetVisibility(omcMedIVBearish, false);
                }

                if (chkLowIV.IsChecked == false)
                {
                    ExpandAndSetVisibility(omcLowIVBullish, false);
                    ExpandAndSetVisibility(omcLowIVNeutral, false);
                    ExpandAndSetVisibility(omcLowIVBearish, false);
                }
            }
            // Runs for every sender, so the row heights are recomputed before the animation
            // targets are read.
            UpdateListBoxSizes();

            // During initialization the heights jump straight to their targets; after that they
            // animate over 0.3 s.
            da.Duration = initialization ? TimeSpan.FromSeconds(0) : TimeSpan.FromSeconds(.3);
            for (Int32 row = 0; row < outlookMatrixCells.GetUpperBound(0) + 1; row++)
            {
                for (Int32 col = 0; col < outlookMatrixCells.GetUpperBound(1) + 1; col++)
                {
                    // Starts from the current ActualHeight, so an interrupted animation continues
                    // from where it stopped. Expanded cells grow to the row's shared
                    // ExpandedHeight and collapsed cells shrink to 0.
                    OutlookListBox ol = outlookMatrixCells[row, col].MyOutlookListBox;
                    da.To = ol.IsExpanded ? ol.ExpandedHeight : 0;
                    da.From = ol.ActualHeight;
                    ol.BeginAnimation(HeightProperty, da);

                    // Expanded cells fade in over 1 s and collapsed cells fade out over 0.4 s.
                    opacityAnimation.To = ol.IsExpanded ? 1 : 0;
                    opacityAnimation.From = ol.ActualHeight;
                    opacityAnimation.Duration = ol.IsExpanded ? TimeSpan.FromSeconds(1) : TimeSpan.FromSeconds(0.4);
                    ol.BeginAnimation(OpacityProperty, opacityAnimation);
                }
            }
        }

        /// <summary>
        /// Turns the radio buttons and toggles into filter criteria, then rebuilds all nine lists.
        /// </summary>
        private void PopulateMatrixCells()
        {
            // If no radio button is checked, the level falls through to Advanced.
            if (rbBasic.IsChecked == true)
            {
                m_strategyFilter.LevelFilter = StrategyLevel.Beginner;
            }
            else if (rbIntermediate.IsChecked == true)
            {
                m_strategyFilter.LevelFilter = StrategyLevel.IntermeDiate;
            }
            else
            {
                m_strategyFilter.LevelFilter = StrategyLevel.Advanced;
            }

            // Each pair of toggles maps the same way: one checked toggle gives that single
            // criterion, and both or neither give the unfiltered value. For example, only Capped
            // checked gives CappedOnly, and none checked gives BothCapped.
            if ((d_tglRewardCapped.IsChecked == true) && (d_tglRewardUnCapped.IsChecked == true))
            {
                m_strategyFilter.RewardFilter = RewardCriteria.BothCapped;
            }
            else if (d_tglRewardCapped.IsChecked == true)
            {
                m_strategyFilter.RewardFilter = RewardCriteria.CappedOnly;
            }
            else if (d_tglRewardUnCapped.IsChecked == true)
            {
                m_strategyFilter.RewardFilter = RewardCriteria.UnCappedOnly;
            }
            else
            {
                m_strategyFilter.RewardFilter = RewardCriteria.BothCapped;  //Just don't filter anything since neither have been checked. 
            }

            // Same mapping as the reward toggles, applied to risk.
            if ((d_tglRiskCapped.IsChecked == true) && (d_tglRiskUnCapped.IsChecked == true))
            {
                m_strategyFilter.RiskFilter = RiskCriteria.BothCapped;
            }
            else if (d_tglRiskCapped.IsChecked == true)
            {
                m_strategyFilter.RiskFilter = RiskCriteria.CappedOnly;
            }
            else if (d_tglRiskUnCapped.IsChecked == true)
            {
                m_strategyFilter.RiskFilter = RiskCriteria.UnCappedOnly;
            }
            else
            {
                m_strategyFilter.RiskFilter = RiskCriteria.BothCapped;  //Just don't filter anything since neither have been checked. 
            }

            // Same mapping again, applied to credit and debit returns.
            if ((d_tglReturnCredit.IsChecked == true) && (d_tglReturnDebit.IsChecked == true))
            {
                m_strategyFilter.ReturnFilter = ReturnCriteria.BothCreditAndDebit;
            }
            else if (d_tglReturnCredit.IsChecked == true)
            {
                m_strategyFilter.ReturnFilter = ReturnCriteria.CreditOnly; ;
            }
            else if (d_tglReturnDebit.IsChecked == true)
            {
                m_strategyFilter.ReturnFilter = ReturnCriteria.DebitOnly;
            }
            else
            {
                m_strategyFilter.ReturnFilter = ReturnCriteria.BothCreditAndDebit;  //Just don't filter anything since neither have been checked. 
            }

            // The container's nine collections feed the nine lists. The NeutralIV collections go
            // to the medium-IV lists.
            WizardFilterDataContainer wizardFilterDataContainer = new WizardFilterDataContainer(m_strategyFilter);

            // Clearing drops the old check boxes together with their checked states; each new box
            // carries its WizardFilterData in Tag for AddFilterData.
            lbHighIVBullish.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.BullishHighIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbHighIVBullish.Items.Add(cb);
            }
            // Keeps the current IsExpanded and only refreshes which label shows, since the list
            // may now be empty or no longer empty.
            ExpandAndSetVisibility(omcHighIVBullish, lbHighIVBullish.IsExpanded);

            lbMedIVBullish.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.BullishNeutralIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbMedIVBullish.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcMedIVBullish, lbMedIVBullish.IsExpanded);

            lbLowIVBullish.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.BullishLowIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbLowIVBullish.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcLowIVBullish, lbLowIVBullish.IsExpanded);


            lbHighIVBearish.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.BearishHighIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbHighIVBearish.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcHighIVBearish, lbHighIVBearish.IsExpanded);

            lbMedIVBearish.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.BearishNeutralIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbMedIVBearish.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcMedIVBearish, lbMedIVBearish.IsExpanded);

            lbLowIVBearish.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.BearishLowIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbLowIVBearish.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcLowIVBearish, lbLowIVBearish.IsExpanded);

            
            
            lbHighIVNeutral.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.NeutralHighIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbHighIVNeutral.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcHighIVNeutral, lbHighIVNeutral.IsExpanded);

            lbMedIVNeutral.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.NeutralNeutralIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbMedIVNeutral.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcMedIVNeutral, lbMedIVNeutral.IsExpanded);

            lbLowIVNeutral.Items.Clear();
            foreach (WizardFilterData wizardFilterData in wizardFilterDataContainer.NeutralLowIV)
            {
                CheckBox cb = new CheckBox();
                cb.Tag = wizardFilterData;
                cb.Content = wizardFilterData.Description;
                lbLowIVNeutral.Items.Add(cb);
            }
            ExpandAndSetVisibility(omcLowIVNeutral, lbLowIVNeutral.IsExpanded);

            // The new items all start unchecked, so each select-all box is reset to match.
            chkHighIVBullishAll.IsChecked = false;
            chkHighIVBearishAll.IsChecked = false;
            chkHighIVNeutralAll.IsChecked = false;
            chkMedIVBullishAll.IsChecked = false;
            chkMedIVBearishAll.IsChecked = false;
            chkMedIVNeutralAll.IsChecked = false;
            chkLowIVBullishAll.IsChecked = false;
            chkLowIVBearishAll.IsChecked = false;
            chkLowIVNeutralAll.IsChecked = false;

            // Zeroing the row heights lets the next UpdateListBoxSizes fit the rows to the new
            // contents, including shrinking them.
            for (Int32 r = 0; r < rowHeight.Length; r++) rowHeight[r] = 0;
        }

        /// <summary>
        /// Sets all six outlook and IV boxes to value, then restores the box that was clicked so
        /// the user's click survives. For example, in the null state, clicking chkBullish to
        /// checked clears all six and then sets chkBullish back to true.
        /// </summary>
        private void SetCheckBoxes(Boolean? value, ToggleButton checkBox)
        {
            Boolean? checkBoxValue = false;
            if (checkBox != null)
                checkBoxValue = checkBox.IsChecked;

            chkBearish.IsChecked = value;
            chkBullish.IsChecked = value;
            chkHighIV.IsChecked = value;
            chkLowIV.IsChecked = value;
            chkMedIV.IsChecked = value;
            chkNeutral.IsChecked = value;
            if (checkBox != null)
                checkBox.IsChecked = checkBoxValue;
            checkBoxState = value;
        }

        /// <summary>
        /// Gives every OutlookListBox in the tree a fixed size of its measured height plus 2 and
        /// the shared initialWidth plus 2; with a widest list of 180 each list becomes 182 wide. It
        /// must run after GetOutlookListBoxSize has filled initialWidth.
        /// </summary>
        private void SetOutlookListBoxSizes(Object obj)
        {
            if (obj is DependencyObject)
            {
                var depObj = (DependencyObject)obj;
                foreach (Object ob in LogicalTreeHelper.GetChildren(depObj))
                {
                    if (ob is OutlookListBox)
                    {
                        OutlookListBox ol = (OutlookListBox)ob;

                        ol.Height = ol.ExpandedHeight + 2;
                        ol.Width = initialWidth + 2;
                    }
                    SetOutlookListBoxSizes(ob);
                }
            }
        }

        private void UpdateListBoxSizes()
        {
            // Forces a layout pass so that each list's size is current before UpdateDesiredHeight
            // reads it.
            columnWidth = new Double[3];
            InvalidateMeasure();
            UpdateLayout();

            for (Int32 row = 0; row < outlookMatrixCells.GetUpperBound(0) + 1; row++)
            {
                for (Int32 col = 0; col < outlookMatrixCells.GetUpperBound(1) + 1; col++)
                {
                    // Only expanded cells count toward a row's height.
                    if (outlookMatrixCells[row, col].MyOutlookListBox.IsExpanded == true)
                    {
                        outlookMatrixCells[row, col].MyOutlookListBox.UpdateDesiredHeight();
                        rowHeight[row] = Math.Max(rowHeight[row], outlookMatrixCells[row, col].MyOutlookListBox.ExpandedHeight);
                    }
                }
            }
            for (Int32 row = 0; row < (outlookMatrixCells.GetUpperBound(0) + 1); row++)
            {
                // All three cells in a row take the row's tallest height as both ExpandedHeight
                // and Height. For example, expanded cells of 120 and 80 plus one collapsed cell
                // all get 120, which keeps the row aligned.
                outlookMatrixCells[row, 0].MyOutlookListBox.ExpandedHeight = outlookMatrixCells[row, 1].MyOutlookListBox.ExpandedHeight = outlookMatrixCells[row, 2].MyOutlookListBox.ExpandedHeight = rowHeight[row];
                outlookMatrixCells[row, 0].MyOutlookListBox.Height = outlookMatrixCells[row, 1].MyOutlookListBox.Height = outlookMatrixCells[row, 2].MyOutlookListBox.Height = rowHeight[row];
            }
            // Applies the new heights before PerformAnimation reads ActualHeight as the start of
            // each animation.
            UpdateLayout();
        }

        #endregion Functions

        #region Events ***

        /// <summary>
        /// Handles the outlook and IV check boxes. A ToggleButton sender first leaves the
        /// indeterminate state while keeping its own new value. The Loaded handler also calls this
        /// method with the control itself as sender, which runs the full expansion pass.
        /// </summary>
        private void checkBox_Click(Object sender, RoutedEventArgs e)
        {
            if (sender is ToggleButton)
            {
                ToggleButton checkBox = (ToggleButton)sender;

                if (checkBoxState == null)
                {
                    SetCheckBoxes(false, checkBox);
                }
            }
            PerformAnimation(sender);
        }

        /// <summary>
        /// Each select-all handler applies its own check box to the list in the same grid cell.
        /// </summary>
        private void chkHighIVBearishAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbHighIVBearish, chkHighIVBearishAll);
        }

        private void chkHighIVBullishAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbHighIVBullish, chkHighIVBullishAll);
        }

        private void chkHighIVNeutralAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbHighIVNeutral, chkHighIVNeutralAll);
        }

        private void chkMedIVBearishAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbMedIVBearish, chkMedIVBearishAll);
        }

        private void chkMedIVBullishAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbMedIVBullish, chkMedIVBullishAll);
        }

        private void chkMedIVNeutralAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbMedIVNeutral, chkMedIVNeutralAll);
        }

        private void chkLowIVBearishAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbLowIVBearish, chkLowIVBearishAll);
        }

        private void chkLowIVBullishAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbLowIVBullish, chkLowIVBullishAll);
        }

        private void chkLowIVNeutralAll_Click(Object sender, RoutedEventArgs e)
        {
            CheckAll(lbLowIVNeutral, chkLowIVNeutralAll);
        }

        /// <summary>
        /// Rebuilds the lists from the criteria and re-runs the layout. The IsLoaded check skips
        /// calls made before the control has loaded. Exceptions are logged, not rethrown.
        /// </summary>
        private void FilterButton_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.IsLoaded)
                {
                    PopulateMatrixCells();
                    PerformAnimation(sender);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void UCOutlookFilters2_Loaded(Object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The order of these steps matters. Sizes are measured, then fixed. The expansion pass
        /// runs with zero-duration animations, then the row heights are recomputed. Only after that
        /// is initialization cleared, so later changes animate.
        /// </summary>
        private void UCOutlookFilter2_Loaded(Object sender, RoutedEventArgs e)
        {
            try
            {
                GetOutlookListBoxSize(this);
                SetOutlookListBoxSizes(this);
                initialFontSize = lbHighIVBearish.FontSize;
                // Passing null for the event arguments works because checkBox_Click never reads
                // them.
                checkBox_Click(this, null);
                UpdateListBoxSizes();
                initialization = false;
                // Starts with every high-IV bullish strategy checked.
                foreach (CheckBox cb in lbHighIVBullish.Items)
                {
                    cb.IsChecked = true;
                };
                // NaN lets this list size its own width again in place of the fixed width set
                // during load.
                lbHighIVBullish.Width = Double.NaN;
                lbLowIVBullish.UpdateLayout();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion Events

    }
}
