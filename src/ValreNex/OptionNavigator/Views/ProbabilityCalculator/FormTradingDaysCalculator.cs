/*
 * A modal dialog counts the days between two picked dates and shows the result in a read-only box.
 * The count is either a plain inclusive day count or comes from TradingDays.CalculateTradingDays.
 * Any change to either calendar, or to the mode radio buttons, reruns CalcDays. After OK closes
 * the dialog, the caller reads Days and UsingTradingDays.
 */
using System;
using System.Windows.Forms;
using ValreNex.Journal;

namespace ValreNex.OptionNavigator.Views.ProbabilityCalculator
{
    public partial class FormTradingDaysCalculator : Form
    {
        /// <summary>
        /// True selects the trading-day count; it starts false to match the checked Total Days
        /// radio button.
        /// </summary>
        protected bool m_bTradingDays = false;

        public FormTradingDaysCalculator()
        {
            InitializeComponent();
            DateTime dtNow = DateTime.Now;
            DateTime dtExpiry = dtNow.AddMonths(1);
            d_calStartDate.SelectionStart = DateTime.Now.Date;
            d_calEndDate.SelectionStart = new DateTime(dtExpiry.Year, dtExpiry.Month, TradingDays.ThirdFriday(dtExpiry.Year, dtExpiry.Month));
            // Bolds the day after the ThirdFriday day number in each of 24 months, starting with
            // next month; AddMonths then steps to the following month.
            for (int i = 0; i < 24; i++)
            {
                dtExpiry = new DateTime(dtExpiry.Year, dtExpiry.Month, TradingDays.ThirdFriday(dtExpiry.Year, dtExpiry.Month) + 1);
                d_calEndDate.AddBoldedDate(dtExpiry);
                dtExpiry = dtExpiry.AddMonths(1);
            }
        }

        public int Days
        {
            get
            {
                // Parses the result box, so it yields an integer only once CalcDays has written to
                // it.
                return int.Parse(d_txtTradingDays.Text);
            }
        }

        public bool UsingTradingDays
        {
            get
            {
                return m_bTradingDays;
            }
        }

        private void CalcDays()
        {
            DateTime dtStart = d_calStartDate.SelectionStart;
            // Both ends count and a start after the end shows 0; for example 1 to 3 March gives 4
            // March minus 1 March, which is 3 days.
            if (dtStart.Date <= d_calEndDate.SelectionStart.Date)
            {
                // The end date plus one day is passed as the upper bound.
                if (m_bTradingDays)
                    d_txtTradingDays.Text = TradingDays.CalculateTradingDays(d_calStartDate.SelectionStart, d_calEndDate.SelectionStart.AddDays(1)).ToString();
                else
                    d_txtTradingDays.Text = (d_calEndDate.SelectionStart.Date.AddDays(1) - d_calStartDate.SelectionStart.Date).TotalDays.ToString();
            }
            else
                d_txtTradingDays.Text = "0";
        }

        private void d_calEndDate_DateChanged(object sender, DateRangeEventArgs e)
        {
            // Exceptions from the calculation are swallowed, leaving the previous result in the
            // box.
            try
            {
                CalcDays();
            }
            catch (Exception)
            {
            }
        }

        private void d_calStartDate_DateChanged(object sender, DateRangeEventArgs e)
        {
            try
            {
                CalcDays();
            }
            catch (Exception)
            {
            }
        }

        private void d_cmdOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void d_radTotalDays_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share a container, so checking either one changes this one's
            // Checked state and raises this handler.
            if (d_radTotalDays.Checked)
            {
                d_lblTradingDays.Text = "Number of Total days:";
                m_bTradingDays = false;
            }
            else
            {
                d_lblTradingDays.Text = "Number of Trading days:";
                m_bTradingDays = true;
            }
            CalcDays();
        }
    }
}
