using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// Regions split by lines: from BoundaryMinValue to the lines' last X the panel is filled with
    /// BoundaryBackground, then each line, in the order added, fills everything above it with its brush.
    /// </summary>
    public class VectorAreaGraph : AreaGraph
    {
        private readonly Path m_pathBackground = new Path { RenderTransform = new ScaleTransform(1, -1) };

        public VectorAreaGraph()
        {
            Children.Add(m_pathBackground);
        }

        public double BoundaryMinValue { get; set; }

        public Brush BoundaryBackground
        {
            get { return m_pathBackground.Fill; }
            set { m_pathBackground.Fill = value; }
        }

        public void AddLine(List<Point> points, Brush fill, Brush stroke, double strokeWidth)
        {
            AddArea(points.OrderBy(p => p.X).ToList(), fill, stroke, strokeWidth);
        }

        public void ClearLines()
        {
            ClearAreas();
            m_pathBackground.Data = null;
        }

        protected override void UpdateScaling()
        {
            List<Point> all = Areas.SelectMany(points => points).ToList();
            if (all.Count == 0)
            {
                return;
            }
            double top = Top;
            double bottom = -m_ptOffset.Y;
            double right = all.Max(p => p.X);
            m_pathBackground.Data = Polygon(new List<Point>
            {
                new Point(BoundaryMinValue, bottom), new Point(BoundaryMinValue, top), new Point(right, top), new Point(right, bottom)
            }.Select(Scale).ToList());
            base.UpdateScaling();
        }

        /// <summary>
        /// A line's area: the line, closed along the top of the panel.
        /// </summary>
        protected override List<Point> Outline(List<Point> points)
        {
            if (points.Count == 0)
            {
                return points;
            }
            List<Point> area = points.ToList();
            area.Add(new Point(points[points.Count - 1].X, Top));
            area.Add(new Point(points[0].X, Top));
            return area;
        }

        private double Top
        {
            get { return -m_ptOffset.Y + (double)VerticalLength; }
        }
    }
}
