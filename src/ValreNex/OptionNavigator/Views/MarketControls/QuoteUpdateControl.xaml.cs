using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using System.Windows.Threading;


namespace ValreNex.OptionNavigator.Views.MarketControls
{
	/// <summary>
	/// Interaction logic for QuoteUpdateControl
	/// </summary>
	public class QuoteUpdateControl : UserControl
	{
        public QuoteUpdateControl()
        {
            // Changed labels stay coloured for 3 seconds after the most recent update.
            m_timerLabelsUpdated.Interval = new TimeSpan(0, 0, 3);
            m_timerLabelsUpdated.Tick += m_timerLabelsUpdated_Tick;
        }

        /// <summary>
        /// Updates the colors and text of a label, depending upon
        /// whether or not the current value is greater, equal or
        /// lower than the new value.
        /// </summary>
        /// <param name="lbl">Label to change.</param>
        /// <param name="oldValue">Old value</param>
        /// <param name="newValue">New value</param>
        protected void UpdateLabel(
            Label lbl,
            ref decimal oldValue,
            double newValue,
            PriceFormat priceFormat)
        {
            // Values outside the decimal range are dropped rather than cast, because the cast
            // would throw OverflowException. NaN also fails both comparisons and is dropped.
            if (newValue >= (double)decimal.MinValue &&
                newValue <= (double)decimal.MaxValue)
            {
                UpdateLabel(
                    lbl,
                    ref oldValue,
                    (decimal)newValue,
                    priceFormat);
            }
        }

        protected void UpdateLabel(
            Label lbl,
            ref decimal oldValue,
            decimal newValue,
            PriceFormat priceFormat)
        {
            // Each update restarts the 3-second window, so a steady stream of quotes can keep
            // every highlight showing until updates pause.
            m_timerLabelsUpdated.Stop();

            string oldValueText = priceFormat.FormatPrice(oldValue);
            string newValueText = priceFormat.FormatPrice(newValue);

            // The comparison is made on formatted text, so changes smaller than the display
            // precision neither redraw the label nor colour it.
            if (oldValueText != newValueText)
            {
                lbl.Content = newValueText;

                // Labels that are not loaded get the new text but no colour. They are still queued
                // for reset.
                if (lbl.IsLoaded)
                {
                    lbl.FontWeight = m_fontWeightChanged;

                    // Equal values are not possible here because the texts differed. Any value
                    // that is not greater counts as a decrease and is drawn in red.
                    if (newValue > oldValue)
                    {
                        lbl.Foreground = m_brushPriceIncrease;
                    }
                    else
                    {
                        lbl.Foreground = m_brushPriceDecrease;
                    }
                }

                // oldValue is updated only when the text changed, so the caller's stored value
                // tracks what is displayed.
                oldValue = newValue;

                // The same label can be added more than once; the reset simply applies to it
                // again.
                m_listLabelsUpdated.Add(lbl);
            }
            else if (newValue == (decimal)0)
            {
                lbl.Content = "";
            }

            if (m_listLabelsUpdated.Count > 0)
            {
                m_timerLabelsUpdated.Start();
            }
        }

        /// <summary>
        /// Designed to be fired off by timer.<br />
        /// <br />
        /// Clears changes in label colors.  Each loaded label begins with a
        /// black foreground, then with each quote update it takes on a color
        /// indicating whether or not the data changed or not.
        /// </summary>
        private void ClearColorChanges()
        {
            foreach (Label lbl in m_listLabelsUpdated)
            {
                lbl.Foreground = m_brushNormal;
                lbl.FontWeight = m_fontWeightNormal;
            }
            m_listLabelsUpdated.Clear();
        }

        /*
         * Protected member variables.
         */
        #region protected member variables
        protected List<Label> m_listLabelsUpdated =
            new List<Label>();

        protected DispatcherTimer m_timerLabelsUpdated =
            new DispatcherTimer();

        protected Brush m_brushNormal = Brushes.Black;
        protected Brush m_brushPriceIncrease = Brushes.Green;
        protected Brush m_brushPriceDecrease = Brushes.Red;

        protected System.Windows.FontWeight m_fontWeightNormal =
            System.Windows.FontWeights.Normal;
        protected System.Windows.FontWeight m_fontWeightChanged =
            System.Windows.FontWeights.Bold;
        #endregion

        /*
         * Private member functions.
         */
        #region private member functions
        private void m_timerLabelsUpdated_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping the timer makes the reset fire once. Errors are logged rather than
                // thrown on the dispatcher thread.
                m_timerLabelsUpdated.Stop();
                ClearColorChanges();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion
	}
}
