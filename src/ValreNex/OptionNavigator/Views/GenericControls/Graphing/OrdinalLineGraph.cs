using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// Lines at chosen values of the panel's axes (prices, dates), each with its text; some the
    /// user can drag.
    /// </summary>
    public class OrdinalLineGraph : Graph
    {
        private readonly List<OrdinalLine> m_listLines = new List<OrdinalLine>();

        /// <summary>
        /// A line up and down the panel at a value of the horizontal axis.
        /// </summary>
        public OrdinalLine AddVerticalLine(decimal ordinal, int thickness, int decimalPlaces, Brush brush, bool showText, string text, bool adjustable, Brush textBackground = null)
        {
            return Add(new OrdinalLine(this, true, ordinal, thickness, decimalPlaces, brush, showText, text, adjustable, textBackground));
        }

        /// <summary>
        /// A line across the panel at a value of the vertical axis.
        /// </summary>
        public OrdinalLine AddHorizontalLine(decimal ordinal, int thickness, int decimalPlaces, Brush brush, bool showText, string text, bool adjustable, Brush textBackground = null)
        {
            return Add(new OrdinalLine(this, false, ordinal, thickness, decimalPlaces, brush, showText, text, adjustable, textBackground));
        }

        public void RemoveLine(OrdinalLine line)
        {
            if (line == null)
            {
                return;
            }
            m_listLines.Remove(line);
            Children.Remove(line.Line);
            Children.Remove(line.Label);
            if (line.Header != null)
            {
                Children.Remove(line.Header);
            }
        }

        /// <summary>
        /// The value under a point of the layer, on the horizontal axis or the vertical one.
        /// </summary>
        internal decimal OrdinalAt(Point point, bool horizontal)
        {
            double value = horizontal ? point.X / m_ptScaling.X : -point.Y / m_ptScaling.Y;
            return double.IsNaN(value) || double.IsInfinity(value) ? 0 : (decimal)value;
        }

        /// <summary>
        /// Puts a line, its text and header where its value is now.
        /// </summary>
        internal void Place(OrdinalLine line)
        {
            double width = double.IsNaN(Width) ? ActualWidth : Width;
            double height = double.IsNaN(Height) ? ActualHeight : Height;
            // The layer is moved by (offset * scaling) and (height - offset * scaling); these are
            // the edges of what shows, in the layer's own coordinates.
            double left = -m_ptOffset.X * m_ptScaling.X;
            double top = m_ptOffset.Y * m_ptScaling.Y - height;
            if (line.IsVertical)
            {
                double x = (double)line.Ordinal * m_ptScaling.X;
                line.Line.X1 = line.Line.X2 = x;
                line.Line.Y1 = top;
                line.Line.Y2 = top + height;
                SetLeft(line.Label, x + 3);
                SetTop(line.Label, top + height - 18);
                if (line.Header != null)
                {
                    SetLeft(line.Header, x + 3);
                    SetTop(line.Header, top);
                }
            }
            else
            {
                double y = -(double)line.Ordinal * m_ptScaling.Y;
                line.Line.Y1 = line.Line.Y2 = y;
                line.Line.X1 = left;
                line.Line.X2 = left + width;
                SetLeft(line.Label, left + 3);
                SetTop(line.Label, y - 18);
                if (line.Header != null)
                {
                    SetLeft(line.Header, left + width - 80);
                    SetTop(line.Header, y + 3);
                }
            }
        }

        protected override void UpdateScaling()
        {
            m_listLines.ForEach(Place);
        }

        private OrdinalLine Add(OrdinalLine line)
        {
            m_listLines.Add(line);
            Children.Add(line.Line);
            Children.Add(line.Label);
            Place(line);
            return line;
        }
    }
}
