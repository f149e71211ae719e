/*
 * Draws a grid of thin lines, by default dim gray, into a single path that holds all its lines:
 * horizontal lines at multiples of the vertical increment and vertical lines at the X values from
 * VerticalLines. SetLineInfo only stores the six axis values and does not redraw, so the grid
 * changes at the next UpdateScaling, which rebuilds every line from those values. Subclasses can
 * override VerticalLines to place the vertical lines elsewhere.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// Grid lines at the major increments of the panel's axes (dashed when asked).
    /// </summary>
    public class GridGraph : Graph
    {
        /// <summary>
        /// Axis values are kept as decimal so that repeated additions of an increment stay exact.
        /// For example, 0.1 added ten times gives exactly 1.0 and stays on the grid.
        /// </summary>
        protected decimal m_dcHorzStart;
        protected decimal m_dcHorzIncrement;
        protected decimal m_dcHorzLength;
        protected decimal m_dcVertStart;
        protected decimal m_dcVertIncrement;
        protected decimal m_dcVertLength;

        public GridGraph()
            : this(Brushes.DimGray)
        {
        }

        public GridGraph(Brush brush)
            : this(brush, false)
        {
        }

        public GridGraph(Brush brush, bool dashed)
        {
            IsVerticalLinesVisible = true;
            m_path.Stroke = brush;
            m_path.StrokeThickness = 0.5;
            // Mirrors the path about its origin (Y negated), so a larger value is drawn higher.
            m_path.RenderTransform = new ScaleTransform(1, -1);
            if (dashed)
            {
                // Dash and gap lengths are in multiples of the stroke thickness, so at 0.5 each
                // dash and each gap is 2 pixels.
                m_path.StrokeDashArray = new DoubleCollection { 4, 4 };
            }
            Children.Add(m_path);
        }

        public bool IsVerticalLinesVisible { get; set; }

        /// <summary>
        /// Where the axes start, their major increments and lengths.
        /// </summary>
        public void SetLineInfo(decimal horzStart, decimal horzIncrement, decimal horzLength, decimal vertStart, decimal vertIncrement, decimal vertLength)
        {
            m_dcHorzStart = horzStart;
            m_dcHorzIncrement = horzIncrement;
            m_dcHorzLength = horzLength;
            m_dcVertStart = vertStart;
            m_dcVertIncrement = vertIncrement;
            m_dcVertLength = vertLength;
        }

        protected override void UpdateScaling()
        {
            GeometryGroup group = new GeometryGroup();
            double left = (double)m_dcHorzStart;
            double right = (double)(m_dcHorzStart + m_dcHorzLength);
            double bottom = (double)m_dcVertStart;
            double top = (double)(m_dcVertStart + m_dcVertLength);
            // A zero or negative increment is skipped, because the loop would never end.
            if (m_dcVertIncrement > 0)
            {
                // Starts at the first multiple of the increment at or above the start, and the end
                // is inclusive. For example, start 2.5, increment 1 and length 5 give lines at 3,
                // 4, 5, 6 and 7, and a start of -2.5 begins at -2.
                for (decimal y = Math.Ceiling(m_dcVertStart / m_dcVertIncrement) * m_dcVertIncrement; y <= m_dcVertStart + m_dcVertLength; y += m_dcVertIncrement)
                {
                    group.Children.Add(new LineGeometry(Scale(new Point(left, (double)y)), Scale(new Point(right, (double)y))));
                }
            }
            if (IsVerticalLinesVisible)
            {
                foreach (double x in VerticalLines())
                {
                    // Each vertical line runs the full vertical span, from start to start plus
                    // length.
                    group.Children.Add(new LineGeometry(Scale(new Point(x, bottom)), Scale(new Point(x, top))));
                }
            }
            m_path.Data = group;
        }

        /// <summary>
        /// The X of each vertical line.
        /// </summary>
        protected virtual System.Collections.Generic.IEnumerable<double> VerticalLines()
        {
            // Same guard as for the horizontal lines: without a positive increment, no vertical
            // lines are yielded.
            if (m_dcHorzIncrement <= 0)
            {
                yield break;
            }
            for (decimal x = Math.Ceiling(m_dcHorzStart / m_dcHorzIncrement) * m_dcHorzIncrement; x <= m_dcHorzStart + m_dcHorzLength; x += m_dcHorzIncrement)
            {
                yield return (double)x;
            }
        }
    }
}
