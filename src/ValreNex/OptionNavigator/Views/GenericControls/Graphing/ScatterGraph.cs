/*
 * Draws a filled circle centred on each point, with size as its diameter. It reuses LineGraph's
 * points, brush and stroke and replaces only the geometry built from them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A dot of the given size at each point.
    /// </summary>
    public class ScatterGraph : LineGraph
    {
        private readonly double m_dSize;

        public ScatterGraph(List<Point> points, Brush color, double strokeWidth, double size)
            : base(points, color, strokeWidth)
        {
            m_dSize = size;
            m_path.Fill = color;
            // Runs once m_dSize and Fill are set, so the first dots get their real size and fill.
            UpdateScaling();
        }

        protected override Geometry Geometry(List<Point> points)
        {
            GeometryGroup group = new GeometryGroup();
            foreach (Point point in points)
            {
                // Size is a diameter: a size of 6 gives radii of 3.
                group.Children.Add(new EllipseGeometry(point, m_dSize / 2, m_dSize / 2));
            }
            return group;
        }
    }
}
