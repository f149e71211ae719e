using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A dot of the given size at each point.
    /// </summary>
    public class ScatterGraph : Graph
    {
        private readonly double m_dSize;
        private List<Point> m_listPoints = new List<Point>();

        public ScatterGraph(List<Point> points, Brush color, double strokeWidth, double size)
        {
            m_dSize = size;
            m_path.Stroke = color;
            m_path.Fill = color;
            m_path.StrokeThickness = strokeWidth;
            m_path.RenderTransform = new ScaleTransform(1, -1);
            Children.Add(m_path);
            Points = points;
        }

        public List<Point> Points
        {
            get { return m_listPoints; }
            set
            {
                m_listPoints = value ?? new List<Point>();
                UpdateScaling();
            }
        }

        protected override void UpdateScaling()
        {
            GeometryGroup group = new GeometryGroup();
            foreach (Point point in m_listPoints)
            {
                group.Children.Add(new EllipseGeometry(Scale(point), m_dSize / 2, m_dSize / 2));
            }
            m_path.Data = group;
        }
    }
}
