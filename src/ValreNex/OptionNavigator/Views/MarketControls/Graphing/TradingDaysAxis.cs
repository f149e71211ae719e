/*
 * Defines a horizontal axis measured in trading days. Two static tables, built once, number every
 * trading day in a fixed span of years with consecutive integers and map back from number to date.
 * Graphs call GetOffset so that date series plot evenly spaced with non-trading days skipped, and
 * GetOffsetDate converts X values back to dates. UpdateText draws the axis ticks with a month
 * label at each month change.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.Journal;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing
{
    public class TradingDaysAxis : GenericControls.Graphing.HAxis
    {
        /// <summary>
        /// These two tables are exact inverses: a trading day and its offset are always added to
        /// both together.
        /// </summary>
        static SortedDictionary<DateTime, int> ms_dctTradingDays;
        static SortedDictionary<int, DateTime> ms_dctTradingNum;

        /// <summary>
        /// Builds the tables when the type is first used; the call in the instance constructor then
        /// returns at once because the table is already filled.
        /// </summary>
        static TradingDaysAxis()
        {
            ms_dctTradingDays = new SortedDictionary<DateTime, int>();
            ms_dctTradingNum = new SortedDictionary<int, DateTime>();
            CalculateDayOffsets();
        }

        public TradingDaysAxis()
        {
            CalculateDayOffsets();

            m_dcMinorIncrement = 1;
            m_dcMajorIncrement = 5;
        }

        #region Public Methods

        /// <summary>
        /// Moves dt through TradingDays.NextTradingDay and drops the time of day before the lookup;
        /// table keys are midnight dates. Returns -1 outside the table's span.
        /// </summary>
        public static int GetOffset(DateTime dt)
        {
            dt = TradingDays.NextTradingDay(dt);
            if (ms_dctTradingDays.ContainsKey(dt.Date))
            {
                return ms_dctTradingDays[dt.Date];
            }
            return -1;
        }

        /// <summary>
        /// Returns DateTime.MinValue for offsets not in the table, such as negative ones.
        /// </summary>
        public static DateTime GetOffsetDate(int offset)
        {
            if (ms_dctTradingNum.ContainsKey(offset))
            {
                return ms_dctTradingNum[offset];
            }
            return DateTime.MinValue;
        }

        #endregion

        #region Private Methods

        private static void CalculateDayOffsets()
        {
            // Guards against refilling, and against duplicate-key exceptions, when an instance
            // constructor calls this after the static constructor.
            if (ms_dctTradingDays.Count > 0)
            {
                return;
            }

            DateTime start = new DateTime(2000, 1, 1);
            DateTime end = new DateTime(2050, 1, 1);
            int offset = 0;
            // The end date is excluded; each trading day gets the next offset, starting at 0.
            for (DateTime dt = start; dt < end; dt = dt.AddDays(1))
            {
                if (TradingDays.IsTradingDay(dt))
                {
                    ms_dctTradingDays.Add(dt, offset);
                    ms_dctTradingNum.Add(offset, dt);
                    offset++;
                }
            }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Steps one trading day at a time from StartValue, placing each step Scale pixels to the
        /// right of the margin, until 12 pixels from the grid's right edge or past 1000 steps. A
        /// date whose month differs from the previous month gets a taller, thicker tick and a
        /// 120-pixel label centered on it. Otherwise a short tick is drawn only on the date equal
        /// to NextTradingDay of the 14th; other days get none.
        /// </summary>
        protected override void UpdateText()
        {
            if (!IsLoaded)
            {
                return;
            }
            m_gridMain.Children.Clear();
            decimal val = StartValue;
            double pos = (double)(val - StartValue) * Scale + m_dMargin;
            bool first = false;
            int infiniteCheck = 0;
            // month is seeded from the starting date, so no label appears at the left edge unless
            // the month changes.
            DateTime dateTime = GetOffsetDate((int)val);
            int month = dateTime.Month;
            while (pos <= m_gridMain.ActualWidth - 12)
            {
                if (infiniteCheck++ > 1000)
                {
                    return;
                }
                dateTime = GetOffsetDate((int)val);
                DateTime thirteenth = TradingDays.NextTradingDay(new DateTime(dateTime.Year, dateTime.Month, 14));
                Line l = new Line();
                l.SnapsToDevicePixels = true;
                l.Stroke = Foreground;
                l.StrokeThickness = 1.0;
                l.X1 = pos;
                l.X2 = pos;
                l.Y1 = 0;
                l.Y2 = 4;
                if (dateTime.Month != month)
                {
                    month = dateTime.Month;
                    l.Y2 = 6;
                    l.StrokeThickness = 3;
                    Label mLabel = new Label();
                    mLabel.Content = dateTime.ToString("y");
                    mLabel.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;
                    mLabel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    mLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    mLabel.Padding = new Thickness(0);
                    mLabel.Foreground = Foreground;
                    mLabel.ToolTip = mLabel.Content;
                    if (first)
                    {
                        mLabel.BorderBrush = System.Windows.Media.Brushes.Black;
                        mLabel.BorderThickness = new Thickness(1);
                        first = false;
                    }
                    mLabel.Margin = new Thickness(pos - 60, 8, 0, 0);
                    mLabel.Width = 120;
                    mLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    m_gridMain.Children.Add(mLabel);
                    m_gridMain.Children.Add(l);
                }
                else if (dateTime == thirteenth)
                {
                    m_gridMain.Children.Add(l);
                }
                val += 1;
                pos += 1 * Scale;
            }
        }
        #endregion
    }
}
