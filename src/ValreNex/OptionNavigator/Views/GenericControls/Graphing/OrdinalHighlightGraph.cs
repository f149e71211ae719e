/*
 * Fills a band between two horizontal values across the panel's whole vertical span. Setting the
 * band redraws at once, and clearing hides it until the next set. UpdateScaling redraws only while
 * a band is set.
 */
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A band up and down the panel between two values of its horizontal axis.
    /// </summary>
    public class OrdinalHighlightGraph : Graph
    {
        private double m_dLow;
        private double m_dHigh;
        private bool m_bShown;

        public OrdinalHighlightGraph()
        {
            m_path.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(m_path);
        }

        public void SetVerticalHighlight(double low, double high, Brush brush)
        {
            m_dLow = low;
            m_dHigh = high;
            m_path.Fill = brush;
            m_bShown = true;
            // Draws immediately instead of waiting for the next scaling update.
            UpdateScaling();
        }

        public void ClearHighlight()
        {
            m_bShown = false;
            // Later scaling updates leave the path empty, because shown is false.
            m_path.Data = null;
        }

        protected override void UpdateScaling()
        {
            if (!m_bShown)
            {
                return;
            }
            // The vertical span is taken from the offset and VerticalLength, so the band always
            // covers the full height, whatever values are shown.
            double bottom = -m_ptOffset.Y;
            double top = bottom + (double)VerticalLength;
            m_path.Data = new RectangleGeometry(new Rect(Scale(new Point(m_dLow, bottom)), Scale(new Point(m_dHigh, top))));
        }
    }
}
