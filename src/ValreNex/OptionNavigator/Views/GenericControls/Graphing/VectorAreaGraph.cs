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
    public class VectorAreaGraph : Graph
    {
        private readonly Path m_pathBackground = new Path { RenderTransform = new ScaleTransform(1, -1) };
        private readonly List<KeyValuePair<Path, List<Point>>> m_listLines = new List<KeyValuePair<Path, List<Point>>>();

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
            Path path = new Path { Fill = fill, Stroke = stroke, StrokeThickness = strokeWidth, RenderTransform = new ScaleTransform(1, -1) };
            m_listLines.Add(new KeyValuePair<Path, List<Point>>(path, points.OrderBy(p => p.X).ToList()));
            Children.Add(path);
            UpdateScaling();
        }

        public void ClearLines()
        {
            m_listLines.ForEach(line => Children.Remove(line.Key));
            m_listLines.Clear();
            m_pathBackground.Data = null;
        }

        protected override void UpdateScaling()
        {
            List<Point> all = m_listLines.SelectMany(line => line.Value).ToList();
            if (all.Count == 0)
            {
                return;
            }
            double top = -m_ptOffset.Y + (double)VerticalLength;
            double bottom = -m_ptOffset.Y;
            double right = all.Max(p => p.X);
            m_pathBackground.Data = AreaGraph.Polygon(new List<Point>
            {
                new Point(BoundaryMinValue, bottom), new Point(BoundaryMinValue, top), new Point(right, top), new Point(right, bottom)
            }.Select(Scale).ToList());
            foreach (KeyValuePair<Path, List<Point>> line in m_listLines.Where(l => l.Value.Count > 0))
            {
                List<Point> area = line.Value.ToList();
                area.Add(new Point(area[area.Count - 1].X, top));
                area.Add(new Point(area[0].X, top));
                line.Key.Data = AreaGraph.Polygon(area.Select(Scale).ToList());
            }
        }
    }
}
