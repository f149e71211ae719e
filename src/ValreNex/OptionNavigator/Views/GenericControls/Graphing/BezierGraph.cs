/*
 * Draws the line graph's points as one unfilled, open run of cubic Bezier segments, three
 * PolyBezierTo points per segment, and hands two or fewer points back to LineGraph's own geometry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A line graph smoothed into a curve through its points.
    /// </summary>
    public class BezierGraph : LineGraph
    {
        public BezierGraph()
        {
        }

        public BezierGraph(List<Point> points, Brush color, double strokeWidth)
            : base(points, color, strokeWidth)
        {
        }

        /// <summary>
        /// Curves through the points, each bent towards its neighbours (Catmull-Rom).
        /// </summary>
        protected override Geometry Geometry(List<Point> points)
        {
            if (points.Count < 3)
            {
                return base.Geometry(points);
            }
            List<Point> controls = new List<Point>();
            for (int i = 0; i < points.Count - 1; i++)
            {
                // At the ends the missing neighbour is the end point itself. For (0,0), (1,1),
                // (2,0) the first segment's controls are (1/6, 1/6) and (2/3, 1): each is a sixth
                // of the span between a point's neighbours, so the curve's direction at each point
                // is parallel to that span.
                Point before = points[i == 0 ? 0 : i - 1];
                Point after = points[i + 2 < points.Count ? i + 2 : i + 1];
                controls.Add(new Point(points[i].X + (points[i + 1].X - before.X) / 6, points[i].Y + (points[i + 1].Y - before.Y) / 6));
                controls.Add(new Point(points[i + 1].X - (after.X - points[i].X) / 6, points[i + 1].Y - (after.Y - points[i].Y) / 6));
                controls.Add(points[i + 1]);
            }
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(points[0], false, false);
                context.PolyBezierTo(controls, true, true);
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
