using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A bar from zero up to each point, as wide as the gap to the next point allows.
    /// </summary>
    public class HistogramGraph : LineGraph
    {
        public HistogramGraph()
            : base(Brushes.Yellow, 1)
        {
        }

        protected override Geometry Geometry(List<Point> points)
        {
            m_path.Fill = m_path.Stroke;
            GeometryGroup group = new GeometryGroup();
            for (int i = 0; i < points.Count; i++)
            {
                double width = points.Count > 1 ? (points[i == 0 ? 1 : i].X - points[i == 0 ? 0 : i - 1].X) * 0.6 : 2;
                group.Children.Add(new RectangleGeometry(new Rect(new Point(points[i].X - width / 2, 0), new Point(points[i].X + width / 2, points[i].Y))));
            }
            return group;
        }
    }
}
