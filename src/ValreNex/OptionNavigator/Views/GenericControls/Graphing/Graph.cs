using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A layer of a graph panel, drawn in the panel's units. A graph keeps its points in those units
    /// and draws them times m_ptScaling (pixels per unit), with Y flipped by its shapes'
    /// ScaleTransform(1, -1); the layer itself is moved so that the panel's origin sits at its bottom left.
    /// </summary>
    public class Graph : Canvas
    {
        protected Path m_path = new Path();
        protected Point m_ptScaling = new Point(1, 1);
        protected Point m_ptOffset = new Point(0, 0);

        public Graph()
        {
            ClipToBounds = true;
            SizeChanged += (sender, e) => UpdateOffset();
        }

        /// <summary>
        /// The stroke of the graph's line.
        /// </summary>
        public Brush Color
        {
            get { return m_path.Stroke; }
            set { m_path.Stroke = value; }
        }

        /// <summary>
        /// The lengths of the panel's axes, in their units.
        /// </summary>
        public decimal HorizontalLength { get; set; }
        public decimal VerticalLength { get; set; }

        /// <summary>
        /// The panel's offset (the negated origin) and its pixels per unit; the graph redraws.
        /// </summary>
        public void SetOffsetAndScaling(Point offset, Point scaling)
        {
            m_ptOffset = offset;
            m_ptScaling = scaling;
            UpdateOffset();
            UpdateScaling();
        }

        /// <summary>
        /// Redraws the graph's points at m_ptScaling.
        /// </summary>
        protected virtual void UpdateScaling()
        {
        }

        /// <summary>
        /// A point of the panel's units at the layer's pixels (before the move to the origin).
        /// </summary>
        protected Point Scale(Point point)
        {
            return new Point(point.X * m_ptScaling.X, point.Y * m_ptScaling.Y);
        }

        private void UpdateOffset()
        {
            double height = double.IsNaN(Height) ? ActualHeight : Height;
            RenderTransform = new TranslateTransform(m_ptOffset.X * m_ptScaling.X, height - m_ptOffset.Y * m_ptScaling.Y);
        }
    }
}
