/*
 * Lets the user build or edit a market alert as a list of rows, each made of a metric, a comparer,
 * a number and an And/Or/None link to the next row. Row i is child i in each of four parallel
 * stack panels. The editing constructor clears the panels and loads an existing alert into them
 * through AddRow. Each selection or text change rebuilds the alert with GenerateAlert and shows
 * its text in the formula label. GenerateAlert starts at row 0 and follows each row's link into
 * the next visible row, nesting the rows as LogicalAlerts. The OK and Cancel buttons and
 * CloseContent report the outcome through ContentClosed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ValreNex.OptionNavigator.Client.OEControl.Alerts
{
    using ValreNex.OptionNavigator.Controllers.ClientControllers;
    using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.Models.MarketClasses;
    using ValreNex.OptionNavigator.Models.MarketClasses.Options;
    using ValreNex.OptionNavigator.Views.GenericControls;
    using EventHelpers = ValreNex.OptionNavigator.CoreResources.EventHelpers;

    //*****************************************************************
    public partial class AlertEditor : UserControl, IWindowContent
    {
        /// <summary>
        /// Object the generated alerts compare against; its runtime type (DateTime, SpreadNew or
        /// Security) picks the alert class in GenerateAlert. It is taken from the loaded alert and
        /// is null after the parameterless constructor.
        /// </summary>
        private object m_compareSource;
        /// <summary>
        /// Alert passed to the editing constructor, exposed through OriginalAlert; null when the
        /// editor starts empty.
        /// </summary>
        private Alert m_alertOriginal;

        #region Constructors

        /// <summary>
        /// Starts with one row holding the defaults: Ask, &gt;, 0 and None.
        /// </summary>
        public AlertEditor()
        {
            InitializeComponent();

            AddEmptyRow();
        }

        //=============================================================

        public AlertEditor(Alert alert)
            : this()
        {
            LogicalAlert parentAlert;

            // Save Original Alert
            m_alertOriginal = alert;

            // Clear UI
            ClearAllRows();

            // Alert Description
            d_txtAlertDescription.Text = alert.Description;
            // A fresh row is needed after clearing because AddRow writes into the last existing
            // row rather than creating one.
            AddEmptyRow();

            // Add Rows for Visible UI.
            AddRow(alert);

            // Compare Source (for called functions)
            parentAlert = alert is LogicalAlert ? (LogicalAlert)alert : null;
            Alert alertFirst = parentAlert == null ? alert : parentAlert.First;
            // The source comes from the alert itself, or from First of a top-level LogicalAlert;
            // if that alert is not a CompareAlert the source stays null. It is set only after
            // AddRow, so formula updates raised while rows are filled run without a source, and
            // the UpdateFormula call that follows redraws with it.
            m_compareSource = alertFirst is CompareAlert
                ? ((CompareAlert)alertFirst).CompareSource
                : null;

            // Formula
            UpdateFormula();

            // GenerateAlert copies the description box into the alert, which is empty here, so the
            // generated AlertInfo text becomes the description.
            if( d_txtAlertDescription.Text.Length == 0 )
                d_txtAlertDescription.Text = GenerateAlert().AlertInfo();
        }

        #endregion

        #region IWindowContent Members

        /// <summary>
        /// Returns the alert given to the editing constructor, not the edited result, which
        /// GenerateAlert builds.
        /// </summary>
        public Alert OriginalAlert
        {
            get
            {
                return m_alertOriginal;
            }
        }

        //=============================================================

        public Alert GenerateAlert( int index = 0 )
        {
            // Builds the alert for row index and, by recursion, every linked row after it. Rows 0,
            // 1, 2 with links And, Or, None give LogicalAlert(a0, LogicalAlert(a1, a2, Or), And).
            Alert alert = null;

            // Follow the Row
            MetricAlert.MetricType metric = GetSelectedTag<MetricAlert.MetricType>((ComboBox)this.d_stkAlertType.Children[index]);
            decimal value = 0;
            CompareAlert.ComparerType comparison = GetSelectedTag<CompareAlert.ComparerType>((ComboBox)this.d_stkComparison.Children[index]);
            LogicalAlert.LogicalOperation next = GetSelectedTag<LogicalAlert.LogicalOperation>((ComboBox)this.d_stkBoolOperator.Children[index]);
            // TryParse leaves value at 0 when the text is not a decimal, so "abc" or an empty box
            // compares against 0.
            decimal.TryParse(((TextBox)this.d_stkCompareValue.Children[index]).Text, out value);

            // A date source ignores the row's metric, comparer and value and always uses >=. If
            // the source matches none of the three types, this row's alert stays null.
            if( m_compareSource is DateTime )
            {
                alert = new CalendarAlert( (DateTime) m_compareSource, CompareAlert.ComparerType.GreaterThanOrEqual );
            }
            else if( m_compareSource is SpreadNew )
            {
                alert = new SpreadAlert( (SpreadNew) m_compareSource, value, metric, comparison );
            }
            else if( m_compareSource is Security )
            {
                alert = new SecurityAlert( (Security)m_compareSource, value, metric, comparison );
            }

            // Create Next Alert & Chain
            if( next != LogicalAlert.LogicalOperation.None && this.d_stkAlertType.Children.Count > index+1 && this.d_stkAlertType.Children[index+1].Visibility == Visibility.Visible )
            {
                // Chaining needs a link other than None, an existing next row and that row being
                // Visible, so rows hidden by HideRows are left out even if they still hold values.
                // The description is then set at every level of the chain.
                alert = new LogicalAlert( alert, GenerateAlert(index+1), next );
            }

            // Set Description
            if( alert != null )
                alert.Description = this.d_txtAlertDescription.Text;

            // Return Alert
            return alert;
        }

        //=============================================================

        public void CloseContent()
        {
            // Reports the same "Cancel" result as the Cancel button; nothing is raised when no
            // handler is attached.
            if( this.ContentClosed != null )
                this.ContentClosed( this, new EventHelpers.SingleEventArg<object>( "Cancel" ) );
        }

        /// <summary>
        /// Raised with "OK" or "Cancel" as its single argument.
        /// </summary>
        public event EventHelpers.SingleEventArgHandler<object> ContentClosed;

        #endregion

        #region Row Data Generation & Configuration
        
        //=============================================================

        private void AddEmptyRow()
        {
            // Each add appends one control to its own panel, so calling all four keeps the panels'
            // child counts equal.
            AddAlertTypeCombo();        // Type of Alert
            AddComparisonCombo();       // Greater Than or Less Than
            AddValueTextBox();          // Value (of Type)
            AddLogicalCombo();          // And/Or next...
        }

        //=============================================================

        private void AddRow( Alert alert, LogicalAlert parentAlert = null )
        {
            // index is read at each call, so it targets whichever row is last at that moment.
            int index = this.d_stkAlertType.Children.Count - 1;

            // For any logical alert, add two rows
            if( alert is LogicalAlert )
            {
                LogicalAlert logicalAlert = (LogicalAlert)alert;
                // First is filled with this alert as its parent, so its row's link shows the
                // operation. Selecting that link on the last row makes BoolCombo_SelectionChanged
                // append an empty row, and AddRow(Second) then fills that new row because it
                // recomputes index.
                AddRow( logicalAlert.First, logicalAlert );
                AddRow( logicalAlert.Second );
                return;
            }

            // Metric
            if( alert is MetricAlert )
            {
                // Only MetricAlerts fill controls; any other alert leaves the row at its current
                // values.
                MetricAlert metricAlert = (MetricAlert)alert;
                SelectComboBoxItem( (ComboBox)this.d_stkAlertType.Children[index], metricAlert.Metric );            // Metric
                SelectComboBoxItem( (ComboBox)this.d_stkComparison.Children[index], metricAlert.Comparison );            // Comparison
                ((TextBox)this.d_stkCompareValue.Children[index]).Text = metricAlert.CompareValue.ToString(); // Value

                // Reset Bool to None if we don't have a parent.  Otherwise, select appropriate bool.
                if( parentAlert == null )
                {
                    ((ComboBox)this.d_stkBoolOperator.Children[index]).SelectedIndex = 0;
                } 
                else
                {
                    // The link is set last, so this row is complete before the selection handler
                    // may append the next row and rebuild the formula.
                    SelectComboBoxItem( (ComboBox)this.d_stkBoolOperator.Children[index], parentAlert.Operation );
                }
            }
        }

        //=============================================================

        private void AddAlertTypeCombo()
        {
            // Each item carries its enum value in Tag. GetSelectedTag and SelectComboBoxItem read
            // that value back, and the display text plays no part in logic.
            ComboBox combo = new ComboBox();
            AddComboBoxItem( combo, "Ask", MetricAlert.MetricType.Ask );
            AddComboBoxItem( combo, "Bid", MetricAlert.MetricType.Bid );
            AddComboBoxItem( combo, "Delta", MetricAlert.MetricType.Delta );
            AddComboBoxItem( combo, "Gamma", MetricAlert.MetricType.Gamma );
            AddComboBoxItem( combo, "Implied Volatility", MetricAlert.MetricType.ImpliedVolatility );
            AddComboBoxItem( combo, "Price", MetricAlert.MetricType.Price );
            AddComboBoxItem( combo, "Theoretical Price", MetricAlert.MetricType.TheoreticalPrice );
            AddComboBoxItem( combo, "Theta", MetricAlert.MetricType.Theta );
            AddComboBoxItem( combo, "Vega", MetricAlert.MetricType.Vega );
            combo.Margin = new Thickness( 4 );
            // The default is chosen before the handler is attached, so creating a row does not
            // trigger UpdateFormula.
            combo.SelectedIndex = 0;
            combo.SelectionChanged += this.AlertCombo_SelectionChanged;
            // Tag holds the row index, the panel's count before the add; of the four controls,
            // only the link combo's Tag is read back.
            combo.Tag = this.d_stkAlertType.Children.Count;
            this.d_stkAlertType.Children.Add( combo );
        }

        //=============================================================

        private void AddComparisonCombo()
        {
            ComboBox combo = new ComboBox();
            AddComboBoxItem( combo, ">", CompareAlert.ComparerType.GreaterThan );
            AddComboBoxItem( combo, "<", CompareAlert.ComparerType.LessThan );
            AddComboBoxItem( combo, "=", CompareAlert.ComparerType.Equal );
            AddComboBoxItem( combo, ">=", CompareAlert.ComparerType.GreaterThanOrEqual );
            AddComboBoxItem( combo, "<=", CompareAlert.ComparerType.LessThanOrEqual );
            combo.Margin = new Thickness( 4 );
            combo.SelectedIndex = 0;
            combo.Tag = this.d_stkComparison.Children.Count;
            combo.SelectionChanged += this.ComparisonCombo_SelectionChanged;
            this.d_stkComparison.Children.Add( combo );
        }

        //=============================================================

        private void AddValueTextBox()
        {
            TextBox textBox = new TextBox();
            textBox.Tag = this.d_stkCompareValue.Children.Count;
            textBox.Margin = new Thickness(4);
            // Starts at "0", the same value an unparsable entry yields in GenerateAlert.
            textBox.Text = "0";
            textBox.TextChanged += this.ValueText_TextChanged;
            this.d_stkCompareValue.Children.Add( textBox );
        }

        //=============================================================

        private void AddLogicalCombo()
        {
            ComboBox combo = new ComboBox();
            AddComboBoxItem( combo, "None", LogicalAlert.LogicalOperation.None );
            AddComboBoxItem( combo, "And", LogicalAlert.LogicalOperation.And );
            AddComboBoxItem( combo, "Or", LogicalAlert.LogicalOperation.Or );
            combo.Margin = new Thickness(4);
            // None by default, so a new row ends the chain until And or Or is picked.
            combo.SelectedIndex = 0;
            combo.Tag = this.d_stkBoolOperator.Children.Count;
            combo.SelectionChanged += this.BoolCombo_SelectionChanged;
            this.d_stkBoolOperator.Children.Add( combo );
        }

        //=============================================================

        private void ClearAllRows()
        {
            // All four panels are cleared together to keep row indices aligned. GenerateAlert
            // indexes row 0, so a row must be added before it runs again.
            this.d_stkAlertType.Children.Clear();           // Metric
            this.d_stkBoolOperator.Children.Clear();        // Operator
            this.d_stkCompareValue.Children.Clear();        // Comparison as Value
            this.d_stkComparison.Children.Clear();          // Greater than / Less than
        }

        //=============================================================

        private void ShowRows( int index )
        {
            // Mark Visible
            this.d_stkAlertType.Children[index].Visibility = Visibility.Visible;
            this.d_stkComparison.Children[index].Visibility = Visibility.Visible;
            this.d_stkCompareValue.Children[index].Visibility = Visibility.Visible;
            this.d_stkBoolOperator.Children[index].Visibility = Visibility.Visible;

            // Determine Logical Operator
            LogicalAlert.LogicalOperation oper = GetSelectedTag<LogicalAlert.LogicalOperation>((ComboBox)this.d_stkBoolOperator.Children[index]);
            // Having shown this row, it follows the row's link: None hides every later row, while
            // And or Or shows the next row and continues from there. With links And, None, And
            // over four rows, ShowRows(0) shows rows 0 and 1 and hides rows 2 and 3.
            bool lastRow = index == this.d_stkBoolOperator.Children.Count - 1;

            // Follow Next Chain
            switch (oper)
            {
                case LogicalAlert.LogicalOperation.None:
                    if (!lastRow)
                        HideRows(index + 1);
                    break;
                case LogicalAlert.LogicalOperation.And:
                case LogicalAlert.LogicalOperation.Or:
                    if (!lastRow)
                        ShowRows(index + 1);
                    break;
            }
        }

        //=============================================================

        private void HideRows(int index)
        {
            // Mark Hidden
            this.d_stkAlertType.Children[index].Visibility = Visibility.Hidden;
            // Hides this row and every later row whatever their links. Hidden, unlike Collapsed,
            // keeps each row's layout space, so the four panels stay aligned.
            this.d_stkComparison.Children[index].Visibility = Visibility.Hidden;
            this.d_stkCompareValue.Children[index].Visibility = Visibility.Hidden;
            this.d_stkBoolOperator.Children[index].Visibility = Visibility.Hidden;

            // Determine Function
            bool lastRow = index == this.d_stkBoolOperator.Children.Count - 1;

            // Follow Chain
            if (!lastRow)
                HideRows(index + 1);
        }

        //=============================================================

        private void UpdateFormula()
        {
            // The label keeps its previous text when no alert can be built, for example while no
            // compare source is known.
            Alert alert = GenerateAlert();
            if (alert != null)
                this.d_lblFormula.Content = "Alert Formula: " + alert.AlertInfo();
        }

        #endregion

        #region Helpers

        //*****************************************************************

        private static void SelectComboBoxItem(ComboBox combo, object tag)
        {
            // Selects the first item whose Tag equals tag, comparing both as
            // MetricAlert.MetricType; if none matches, the selection is left as it was.
            foreach (ComboBoxItem item in combo.Items)
            {
                if ((MetricAlert.MetricType)item.Tag == (MetricAlert.MetricType)tag)
                {
                    combo.SelectedItem = item;
                    break;
                }
            }
        }

        //=============================================================

        private static void AddComboBoxItem(ComboBox combo, string text, object tag = null)
        {
            ComboBoxItem item = new ComboBoxItem();
            item.Content = text;
            item.Tag = tag;
            combo.Items.Add(item);
        }

        //=============================================================

        private static T GetSelectedTag<T>(ComboBox combo)
        {
            // Requires a selected item: with none, item is null and reading Tag throws. Every
            // combo here starts at index 0.
            ComboBoxItem item = (ComboBoxItem)combo.SelectedItem;
            return (T)item.Tag;
        }

        #endregion

        #region Event Handlers

        //*****************************************************************

        private void AlertCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Failures while rebuilding the formula are logged rather than thrown back into the UI
            // event; the other handlers follow the same pattern.
            try
            {
                this.UpdateFormula();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        //=============================================================

        private void BoolCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Determine  Operator
                ComboBox combo = sender as ComboBox;
                LogicalAlert.LogicalOperation oper = GetSelectedTag<LogicalAlert.LogicalOperation>( combo );
                // Tag was set to the row index when the combo was created.
                int index = (int) combo.Tag;
                bool lastRow = index == this.d_stkBoolOperator.Children.Count - 1;

                // Follow Chain
                switch( oper )
                {
                // None hides every later row, so GenerateAlert stops at this row.
                case LogicalAlert.LogicalOperation.None:
                    if( !lastRow )
                        HideRows( index + 1 );
                    break;
                case LogicalAlert.LogicalOperation.And:
                case LogicalAlert.LogicalOperation.Or:
                    // On the last row, And or Or appends an empty row so there is a row to link
                    // to; otherwise the existing next row is shown along with the chain that
                    // follows it.
                    if( !lastRow )
                        ShowRows( index + 1 );
                    else
                        AddEmptyRow();
                    break;
                }

                // Update Formula
                UpdateFormula();
            }
            catch (Exception ex)
            {
                Log.Error( ex );
            }
        }

        //=============================================================

        private void ComparisonCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                this.UpdateFormula();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        //=============================================================

        private void ValueText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                this.UpdateFormula();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        //=============================================================

        private void d_cmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Raises ContentClosed with "OK" and builds no alert itself.
                if( this.ContentClosed != null )
                    this.ContentClosed( this, new EventHelpers.SingleEventArg<object>( "OK" ) );
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        //=============================================================

        private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if( this.ContentClosed != null )
                    this.ContentClosed( this, new EventHelpers.SingleEventArg<object>( "Cancel" ) );
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion
    }
}
