/*
 * Plots historical volatility against trading-day offsets as a white Bezier curve, plus an orange
 * set of adjustable points that extend forward from a given offset. The VolatilityData setter
 * converts dates to X values with TradingDaysAxis.GetOffset. SetupGraphs pads the history up to
 * the offset and seeds the adjustable points at the last historical value. AdjustableVolatilities
 * converts those points back to dates. Point edits are re-raised as VolatilitiesAdjusted, and
 * origin changes on d_bundleMain as UserChangedOrigin.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing
{
    public partial class VolatilityBundle : UserControl
    {
        #region Class Data Members

        GridGraph m_graphGrid = new GridGraph();
        BezierGraph m_graphVolatility = new BezierGraph();
        LineSetGraph m_graphLineSet = new LineSetGraph();
        Dictionary<DateTime, double> m_dctVtyData = new Dictionary<DateTime, double>();

        Label m_labelVlt = new Label()
        {
            Content = "Volatility",
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Foreground = Brushes.Gray,
            BorderBrush = Brushes.White,
            BorderThickness = new Thickness(1, 0, 0, 1),
            Background = Brushes.Transparent
        };

        #endregion


        #region Construction
        public VolatilityBundle()
        {
            InitializeComponent();

            m_graphGrid.IsVerticalLinesVisible = false;

            // Main Volatility Graph
            m_graphVolatility.Color = Brushes.White;

            // Adjustable Lines
            m_graphLineSet.LineColor = Brushes.DarkOrange;
            // Forwards user edits of the orange points to VolatilitiesAdjusted subscribers.
            m_graphLineSet.PointsAdjusted += new EventHandler(m_graphLineSet_PointsAdjusted);
        }

        #endregion
        #region Synchronized Properites

        public IAxis HorizontalAxis
        {
            get
            {
                return d_bundleMain.HorizontalAxis;
            }
            set
            {
                d_bundleMain.HorizontalAxis = value;
            }
        }

        public Point Origin
        {
            get
            {
                return d_bundleMain.Origin;
            }
            set
            {
                d_bundleMain.Origin = value;
            }
        }

        public IAxis VerticalAxis
        {
            get
            {
                return d_bundleMain.VerticalAxis;
            }
            set
            {
                d_bundleMain.VerticalAxis = value;
            }
        }

        /// <summary>
        /// Setting this stores the dictionary by reference and rebuilds the curve right away; dates
        /// outside the trading-day table get X = -1.
        /// </summary>
        public Dictionary<DateTime, double> VolatilityData
        {
            get
            {
                return m_dctVtyData;
            }
            set
            {
                m_dctVtyData = value;
                // Update Graph
                List<Point> list = new List<Point>();
                foreach (KeyValuePair<DateTime, double> pair in m_dctVtyData)
                {
                    int offset = TradingDaysAxis.GetOffset(pair.Key);
                    list.Add(new Point(offset, pair.Value));
                }
                m_graphVolatility.Points = list;
            }
        }

        /// <summary>
        /// Builds a new dictionary on each read, truncating each point's X to an offset and
        /// converting it to a date. Two points whose X truncates to the same integer make Add
        /// throw, and offsets outside the table map to DateTime.MinValue.
        /// </summary>
        public Dictionary<DateTime, double> AdjustableVolatilities
        {
            get
            {
                Dictionary<DateTime, double> result = new Dictionary<DateTime, double>();
                foreach (Point item in m_graphLineSet.Points)
                {
                    result.Add(TradingDaysAxis.GetOffsetDate((int)item.X), item.Y);
                }
                return result;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Needs VolatilityData to hold at least one point, because the last one is read by index.
        /// Example: last point (100, 0.3) with offset 103 and daysForward 2 pads the curve with X
        /// 101, 102 and 103 at 0.3, then sets adjustable points at X 103, 104 and 105, all at 0.3.
        /// </summary>
        public void SetupGraphs(int offset, int daysForward)
        {
            // pt is captured before padding, so both the padding and the adjustable points use the
            // last historical Y.
            Point pt = m_graphVolatility.Points[m_graphVolatility.Points.Count - 1];
            if (pt.X < offset)
            {
                List<Point> points = m_graphVolatility.Points;
                for (double num = pt.X + 1; num <= offset; num++)
                {
                    points.Add(new Point(num, pt.Y));
                }
                m_graphVolatility.Points = points;

            }
            d_bundleMain.ClearGraphs();
            d_bundleMain.AddGraph(m_graphGrid);
            d_bundleMain.AddGraph(m_graphVolatility);
            d_bundleMain.AddGraph(m_graphLineSet);

            // Removing the label first keeps repeated calls from adding the same element to the
            // grid twice.
            if (d_gridMain.Children.Contains(m_labelVlt))
            {
                d_gridMain.Children.Remove(m_labelVlt);
            }
            d_gridMain.Children.Add(m_labelVlt);

            List<Point> pts = new List<Point>();
            // Creates daysForward + 1 points, since both ends are included.
            for (double counter = 0; counter <= daysForward; counter++)
            {
                Point point = new Point(offset + counter, pt.Y);
                pts.Add(point);
            }
            m_graphLineSet.Points = pts;

        }
        #endregion


        #region Event Handlers

        /// <summary>
        /// Backing delegate for UserChangedOrigin; this control is passed as the sender.
        /// </summary>
        event EventHandler m_userChangedOrigin;
        public event EventHandler UserChangedOrigin
        {
            add { m_userChangedOrigin += value; }
            remove { m_userChangedOrigin -= value; }
        }

        event EventHandler m_volatilitiesAdjusted;
        public event EventHandler VolatilitiesAdjusted
        {
            add { m_volatilitiesAdjusted += value; }
            remove { m_volatilitiesAdjusted -= value; }
        }

        void d_bundleMain_UserChangedOrigin(object sender, EventArgs e)
        {
            if (m_userChangedOrigin != null)
            {
                m_userChangedOrigin(this, e);
            }
        }

        /// <summary>
        /// Re-raises the line set's event with this control as the sender.
        /// </summary>
        void m_graphLineSet_PointsAdjusted(object sender, EventArgs e)
        {
            if (m_volatilitiesAdjusted != null)
            {
                m_volatilitiesAdjusted(this, e);
            }
        }

        # endregion
    }
}
