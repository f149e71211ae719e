/*
 * Makes a 20-pixel toggle button showing a small triangle; checking it turns the triangle to -90
 * degrees and raises Collapsed, unchecking turns it back to 0 and raises Expanded. IsCollapsed
 * only reads and writes IsChecked, so setting it from code fires the same events as a click.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A round button with an arrow that folds a panel away and back: pressing it (or setting
    /// IsCollapsed) raises Collapsed or Expanded.
    /// </summary>
    public class CollapseButton : ToggleButton
    {
        private readonly RotateTransform m_rotate = new RotateTransform(0);

        public CollapseButton()
        {
            Width = 20;
            Height = 20;
            // The render origin at the centre makes the rotation turn the arrow in place rather
            // than about its corner.
            Path arrow = new Path
            {
                Data = Geometry.Parse("M 0,0 L 8,0 L 4,5 Z"),
                Fill = Brushes.Black,
                Stretch = Stretch.Uniform,
                Margin = new Thickness(3),
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = m_rotate
            };
            Content = arrow;
            Checked += (sender, e) => OnChanged(Collapsed, -90);
            Unchecked += (sender, e) => OnChanged(Expanded, 0);
        }

        public new event EventHandler Collapsed;
        public event EventHandler Expanded;

        public bool IsCollapsed
        {
            get { return IsChecked == true; }
            set { IsChecked = value; }
        }

        /// <summary>
        /// The angle is set before the handler runs, so handlers already see the arrow turned.
        /// </summary>
        private void OnChanged(EventHandler handler, double angle)
        {
            m_rotate.Angle = angle;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
