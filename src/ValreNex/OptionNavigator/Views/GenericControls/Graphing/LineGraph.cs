/*
 * Keeps points in the panel's units and draws them as one open polyline. Setting Points or the
 * scaling calls UpdateScaling, which sorts the points by X, scales them to pixels and passes them
 * to the virtual Geometry, which subclasses such as the histogram replace. GetY reads the same
 * line back by interpolating between the sorted points.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A line through points (in the panel's units), drawn in order of their X.
    /// </summary>
    public class LineGraph : Graph
    {
        private List<Point> m_listPoints = new List<Point>();

        public LineGraph()
            : this(new List<Point>(), Brushes.White, 1)
        {
        }

        public LineGraph(Brush color, double strokeWidth)
            : this(new List<Point>(), color, strokeWidth)
        {
        }

        public LineGraph(List<Point> points, Brush color, double strokeWidth)
        {
            m_path.Stroke = color;
            m_path.StrokeThickness = strokeWidth;
            m_path.StrokeLineJoin = PenLineJoin.Round;
            // Flips Y so that larger values draw upward; Graph's translate then puts the origin at
            // the bottom left.
            m_path.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(m_path);
            // Goes through the setter so the path is drawn once at construction.
            Points = points;
        }

        public List<Point> Points
        {
            get { return m_listPoints; }
            set
            {
                // Null becomes an empty list. The reference is stored, not copied, so changing the
                // list in place does not redraw until Points is set again or the scaling changes.
                m_listPoints = value ?? new List<Point>();
                UpdateScaling();
            }
        }

        public double StrokeWidth
        {
            get { return m_path.StrokeThickness; }
            set { m_path.StrokeThickness = value; }
        }

        /// <summary>
        /// The dash pattern of the line (dash, gap, ... in stroke widths).
        /// </summary>
        public List<double> DashCollection
        {
            get { return m_path.StrokeDashArray.ToList(); }
            set { m_path.StrokeDashArray = new DoubleCollection(value); }
        }

        /// <summary>
        /// The line's Y at an X, between the points around it; NaN when there are no points.
        /// </summary>
        public double GetY(double x)
        {
            // Works on a sorted copy, so points stored out of order still interpolate between
            // their X neighbours; outside the range, the end point's Y is held.
            List<Point> points = m_listPoints.OrderBy(p => p.X).ToList();
            if (points.Count == 0)
            {
                return double.NaN;
            }
            if (x <= points[0].X)
            {
                return points[0].Y;
            }
            for (int i = 1; i < points.Count; i++)
            {
                if (x <= points[i].X)
                {
                    Point a = points[i - 1];
                    Point b = points[i];
                    // Between (0, 0) and (2, 4), x = 1 gives 0 + 4 × 1 / 2 = 2. Equal X values
                    // return the later point's Y instead of dividing by zero.
                    return b.X == a.X ? b.Y : a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
                }
            }
            return points[points.Count - 1].Y;
        }

        protected override void UpdateScaling()
        {
            m_path.Data = Geometry(m_listPoints.OrderBy(p => p.X).Select(Scale).ToList());
        }

        /// <summary>
        /// The figure through the points at the current scale.
        /// </summary>
        protected virtual Geometry Geometry(List<Point> points)
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                if (points.Count > 0)
                {
                    // The figure is left unfilled and unclosed, unlike AreaGraph's polygon.
                    context.BeginFigure(points[0], false, false);
                    context.PolyLineTo(points.Skip(1).ToList(), true, true);
                }
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
