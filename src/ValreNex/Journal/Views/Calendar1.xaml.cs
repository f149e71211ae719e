/*
 * Draws a month view as a grid of day labels and lets the user page between months and pick a day.
 * The CurrentDate, SelectedDate and IsMarketHolidaysShown setters each store their field and call
 * UpdateCalendar, which throws away and rebuilds every label. Weekends, trading holidays from
 * TradingDays, today and the selected date get distinct backgrounds. Clicking a numbered label
 * sets SelectedDate, which also moves the view to that month, and then raises DateSelected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ValreNex.OptionNavigator.CoreResources;


namespace ValreNex.Journal.Views
{
    /// <summary>
    /// Interaction logic for Calendar1.xaml
    /// </summary>
    public partial class Calendar1 : UserControl
    {
        DateTime m_dtSelected = DateTime.Today;
        DateTime m_dtCurrent = DateTime.Today;
        private bool m_boolIsHolidaysShown = true;
        /// <summary>
        /// Background for trading holiday cells; it replaces the weekend gray when holidays are
        /// shown.
        /// </summary>
        System.Windows.Media.Brush m_brushHoliday =
            new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 165, 119));

        public Calendar1()
        {
            // SelectedDate is set in the constructor, so it replaces this first-of-month value
            // with today.
            m_dtCurrent = new DateTime(m_dtCurrent.Year, m_dtCurrent.Month, 1);

            InitializeComponent();
            // This must come after InitializeComponent, because UpdateCalendar writes to d_lblDate
            // and d_gridDays, which exist only once the XAML is loaded.
            this.SelectedDate = DateTime.Today;
        }

        /// <summary>
        /// gets or sets the date that is currently shown in the calendar - may
        /// not be contain the current date
        /// </summary>
        public DateTime CurrentDate
        {
            get { return m_dtCurrent; }
            set
            {
                m_dtCurrent = value;
                UpdateCalendar();
            }
        }

        /// <summary>
        /// gets or sets the currently SelectedDate date
        /// </summary>
        public DateTime SelectedDate
        {
            get { return m_dtSelected; }
            set
            {
                m_dtSelected = value;
                // The view follows the selection. The stored day may be past the first, but
                // UpdateCalendar reads only its year and month.
                m_dtCurrent = m_dtSelected;
                UpdateCalendar();
            }
        }

        /// <summary>
        /// gets or sets the value indicating if market holidays are shown
        /// </summary>
        public bool IsMarketHolidaysShown
        {
            get { return m_boolIsHolidaysShown; }
            set
            {
                m_boolIsHolidaysShown = value;
                UpdateCalendar();
            }
        }
        #region Event Declarations

        /// <summary>
        /// An event that fires when a date is selected
        /// </summary>
        public event EventHandler DateSelected;

        #endregion

        #region Event Handlers

        #region Date Change Handler
        /// <summary>
        /// Builds 6 rows of 7 labels, 42 in all, placed by margin on a 30-pixel pitch with 25-pixel
        /// cells. Only cells inside the month get a number and a Tag, so the blank cells are
        /// ignored by the click handlers.
        /// </summary>
        private void UpdateCalendar()
        {
            d_lblDate.Content = m_dtCurrent.ToString("y");
            this.d_gridDays.Children.Clear();

            DateTime dtFirstOfMonth = new DateTime(m_dtCurrent.Year, m_dtCurrent.Month, 1);
            int day = System.DateTime.DaysInMonth(m_dtCurrent.Year, m_dtCurrent.Month);
            int nCurrentDay = 0;
            DateTime dt = new DateTime(m_dtCurrent.Year, m_dtCurrent.Month, 1);
            Dictionary<DateTime, string> m_holidaysForYear;

            // Holiday names for the displayed year, keyed by date, supply the tooltip text.
            m_holidaysForYear = TradingDays.GetTradingHolidays(m_dtCurrent.Year);

            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    Label lbl = new Label();
                    lbl.Margin = new Thickness(j * 30, i * 30, 0, 0);
                    lbl.Width = 25;
                    lbl.Height = 25;
                    lbl.FontSize = 10;
                    lbl.VerticalAlignment = VerticalAlignment.Top;
                    lbl.HorizontalAlignment = HorizontalAlignment.Left;
                    lbl.Foreground = System.Windows.Media.Brushes.Black;
                    lbl.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(label_MouseLeftButtonUp);
                    lbl.MouseLeftButtonDown += 
                        new System.Windows.Input.MouseButtonEventHandler(label_MouseLeftButtonDown);


                    // Numbering starts in the column equal to the first day's DayOfWeek, with
                    // Sunday as 0, and runs until DaysInMonth is reached. Example: a 31-day month
                    // starting on Wednesday leaves columns 0 to 2 of row 0 blank, puts 1 in column
                    // 3, and fills no cells after 31.
                    if ((nCurrentDay == 0 && j == (int)dtFirstOfMonth.DayOfWeek)
                        || (nCurrentDay > 0 && nCurrentDay < day))
                    {
                        nCurrentDay++;

                        lbl.BorderBrush = System.Windows.Media.Brushes.LightBlue;
                        lbl.BorderThickness = new Thickness(1);
                        lbl.Content = nCurrentDay.ToString();
                        lbl.Tag = nCurrentDay;
                        lbl.ToolTip = dt.DayOfWeek.ToString();

                        // Backgrounds are set in this order: weekend, holiday, today, selected. A
                        // later match overwrites an earlier one.
                        if ((dt.DayOfWeek == DayOfWeek.Saturday) || (dt.DayOfWeek == DayOfWeek.Sunday))
                        {
                            lbl.Background = System.Windows.Media.Brushes.LightGray;
                        }

                        if (m_boolIsHolidaysShown && TradingDays.IsTradingHoliday(dt))
                        {
                            lbl.Background = m_brushHoliday;
                            Label lbl1 = new Label();
                            lbl1.HorizontalAlignment = HorizontalAlignment.Center;
                            lbl1.Content = dt.DayOfWeek.ToString() + "\r\n ** Market Closed **\r\n"
                                + m_holidaysForYear[dt];
                            lbl.ToolTip = lbl1;
                        }


                        if (dt == DateTime.Today)
                        {
                            lbl.BorderBrush = System.Windows.Media.Brushes.DarkRed;
                            lbl.BorderThickness = new Thickness(2);
                            lbl.Background = System.Windows.Media.Brushes.LightBlue;
                        }

                        // dt is always midnight, so the selected date is highlighted only when it
                        // has no time part.
                        if (dt == m_dtSelected)
                        {
                            lbl.Background = System.Windows.Media.Brushes.LightBlue;
                        }


                        // Advances only when a numbered cell was filled, so dt stays in step with
                        // nCurrentDay.
                        dt = dt.AddDays(1);
                    }

                    d_gridDays.Children.Add(lbl);
                }
            }
        }

        #endregion
        #region Button Click Handlers

        private void d_cmdLeft_Click(object sender, RoutedEventArgs e)
        {
            // m_dtCurrent is always set to day 1, so stepping the month never produces an invalid
            // day. January wraps to December of the previous year.
            if (m_dtCurrent.Month == 1)
            {
                m_dtCurrent = new DateTime(m_dtCurrent.Year - 1, 12, 1);
            }
            else
            {
                m_dtCurrent = new DateTime(m_dtCurrent.Year, m_dtCurrent.Month - 1, 1);
            }
            UpdateCalendar();
        }

        private void d_cmdRight_Click(object sender, RoutedEventArgs e)
        {
            if (m_dtCurrent.Month == 12)
            {
                m_dtCurrent = new DateTime(m_dtCurrent.Year + 1, 1, 1);
            }
            else
            {
                m_dtCurrent = new DateTime(m_dtCurrent.Year, m_dtCurrent.Month + 1, 1);
            }
            UpdateCalendar();

        }

        #endregion
        #region Day label click handler
        /// <summary>
        /// Gives instant feedback on press. The grid is rebuilt on release, which replaces this
        /// background.
        /// </summary>
        private void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label lbl = sender as Label;
            if (lbl.Tag != null)
            {
                lbl.Background = System.Windows.Media.Brushes.LightBlue;
            }
        }
        private void label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            Label lbl = sender as Label;
            if (lbl.Tag != null)
            {
                // Tag holds the day number that UpdateCalendar set. Blank cells have a null Tag
                // and are skipped above.
                int day = (int)lbl.Tag;

                // Going through the setter rebuilds the grid before DateSelected is raised, so
                // handlers see the new selection.
                this.SelectedDate = new DateTime(m_dtCurrent.Year, m_dtCurrent.Month, day);

                if (this.DateSelected != null)
                {
                    DateSelected(this, new EventArgs());
                }

            }
        }
        #endregion
        #endregion

    }
}
