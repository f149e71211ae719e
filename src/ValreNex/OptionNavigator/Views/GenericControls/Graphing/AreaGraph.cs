using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// Filled polygons, each through its points (in the panel's units).
    /// </summary>
    public class AreaGraph : Graph
    {
        private readonly List<KeyValuePair<Path, List<Point>>> m_listAreas = new List<KeyValuePair<Path, List<Point>>>();

        public void AddArea(List<Point> points, Brush fill, Brush stroke, double strokeWidth)
        {
            Path path = new Path { Fill = fill, Stroke = stroke, StrokeThickness = strokeWidth, RenderTransform = new ScaleTransform(1, -1) };
            m_listAreas.Add(new KeyValuePair<Path, List<Point>>(path, points.ToList()));
            Children.Add(path);
            UpdateScaling();
        }

        public void ClearAreas()
        {
            m_listAreas.ForEach(area => Children.Remove(area.Key));
            m_listAreas.Clear();
        }

        /// <summary>
        /// The points of each area, in the panel's units.
        /// </summary>
        protected IEnumerable<List<Point>> Areas
        {
            get { return m_listAreas.Select(area => area.Value); }
        }

        protected override void UpdateScaling()
        {
            foreach (KeyValuePair<Path, List<Point>> area in m_listAreas)
            {
                area.Key.Data = Polygon(Outline(area.Value).Select(Scale).ToList());
            }
        }

        /// <summary>
        /// The polygon drawn for an area's points (the points themselves).
        /// </summary>
        protected virtual List<Point> Outline(List<Point> points)
        {
            return points;
        }

        /// <summary>
        /// A closed, filled figure through the points.
        /// </summary>
        internal static Geometry Polygon(List<Point> points)
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                if (points.Count > 0)
                {
                    context.BeginFigure(points[0], true, true);
                    context.PolyLineTo(points.Skip(1).ToList(), true, true);
                }
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
