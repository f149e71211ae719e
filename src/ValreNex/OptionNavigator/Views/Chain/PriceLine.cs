/*
 * Draws a horizontal last-price marker made of two black triangles and a line between them, all
 * held in a Grid that goes into row 1 of the given panel. SetPosition moves and sizes the marker
 * and colours it green or red by comparing the new price with the one stored on the previous call.
 * It hides the marker whenever the y coordinate is zero.
 */
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace ValreNex.OptionNavigator.Views.Chain
{
    class PriceLine
    {
        /// <summary>
        /// Starts at 0. This makes the first positive price colour the marker green, and an
        /// unchanged price keeps whatever colours were set before.
        /// </summary>
        decimal                 m_dcLastPrice;
        Polygon                 m_polyLastPriceLeft = new Polygon();
        Polygon                 m_polyLastPriceRight = new Polygon();
        Line                    m_lineLastPrice = new Line();
        Grid                    m_grid = new Grid();
        /// <summary>
        /// Alpha 136 of 255 makes the line roughly half transparent, while the triangles use opaque
        /// Lime or Red.
        /// </summary>
        System.Windows.Media.Brush m_brushGreen = new SolidColorBrush( System.Windows.Media.Color.FromArgb(136, 0, 170, 0) ); // Plan Green
        System.Windows.Media.Brush m_brushRed = new SolidColorBrush( System.Windows.Media.Color.FromArgb(136, 170, 0, 0) ); // Plan Red

        /// <summary>
        /// Builds no visuals, and only the Panel overload styles the shapes and attaches them.
        /// </summary>
        public PriceLine()
        {
        }

        public PriceLine(Panel panel) : this()
        {

            // Last price arrow left

            m_polyLastPriceLeft.Fill = Brushes.Black;
            m_polyLastPriceLeft.Stroke = Brushes.Black;
            // Makes a triangle 10 wide and 12 tall that points right, with its tip at y=6 on the
            // line's height.
            m_polyLastPriceLeft.Points.Add(new Point(0, 0));
            m_polyLastPriceLeft.Points.Add(new Point(0, 12));
            m_polyLastPriceLeft.Points.Add(new Point(10, 6));
            m_grid.Children.Add(m_polyLastPriceLeft);

            // Last price arrow right

            m_polyLastPriceRight.Fill = Brushes.Black;
            m_polyLastPriceRight.Stroke = Brushes.Black;
            m_polyLastPriceRight.HorizontalAlignment = HorizontalAlignment.Right;
            // Mirror of the left triangle, pointing left. Right alignment pins it to the grid's
            // right edge.
            m_polyLastPriceRight.Points.Add(new Point(0, 6));
            m_polyLastPriceRight.Points.Add(new Point(10, 0));
            m_polyLastPriceRight.Points.Add(new Point(10, 12));
            m_grid.Children.Add(m_polyLastPriceRight);

            // Last price line

            m_lineLastPrice.Stroke = Brushes.Black;
            m_lineLastPrice.StrokeThickness = 2;
            // The line starts at the left triangle's tip. It has zero length until SetPosition
            // sets X2.
            m_lineLastPrice.X1 = 10;
            m_lineLastPrice.Y1 = 6;
            m_lineLastPrice.X2 = 10;
            m_lineLastPrice.Y2 = 6;
            m_lineLastPrice.SnapsToDevicePixels = true;
            m_grid.Children.Add(m_lineLastPrice);

            // Grid

            m_grid.SetValue(Grid.RowProperty, 1);
            m_grid.SetValue(Panel.ZIndexProperty, 0);
            m_grid.HorizontalAlignment = HorizontalAlignment.Left;
            m_grid.VerticalAlignment = VerticalAlignment.Top;

            panel.Children.Add(m_grid);

        }

        public bool IsVisible
        {
            get
            {
                // WPF IsVisible is also false when an ancestor is hidden, so it can differ from
                // the value last set.
                return ( m_grid.IsVisible );
            }
            set
            {
                if ( value == true )
                    m_grid.Visibility = Visibility.Visible;
                else
                    m_grid.Visibility = Visibility.Hidden;
            }
        }

        public void SetPosition(Point pt, double width, decimal price)
        {

            // Subtracting 6 centres the line on pt.Y. For example, pt.Y=100 puts the grid top at
            // 94 and the line at 100.
            m_grid.Margin = new Thickness(pt.X, pt.Y - 6, 0, 0);
            m_grid.Width = width;
            // With width 200, the line runs from 10 to 194 and ends under the right triangle,
            // which spans 190 to 200.
            m_lineLastPrice.X2 = width - 6;
            if ( price > m_dcLastPrice )
            {
                // Last up
                m_polyLastPriceLeft.Fill = System.Windows.Media.Brushes.Lime;
                m_polyLastPriceRight.Fill = System.Windows.Media.Brushes.Lime;
                m_lineLastPrice.Stroke = m_brushGreen;
            }
            else if ( price < m_dcLastPrice )
            {
                // Last down
                m_polyLastPriceLeft.Fill = System.Windows.Media.Brushes.Red;
                m_polyLastPriceRight.Fill = System.Windows.Media.Brushes.Red;
                m_lineLastPrice.Stroke = m_brushRed;
            }
            m_dcLastPrice = price;

            // The price is stored before this check, so a hidden update still sets the baseline
            // for the next comparison.
            if ( pt.Y == 0 )
            {
                m_grid.Visibility = Visibility.Hidden;
            }
            else
            {
                m_grid.Visibility = Visibility.Visible;
            }
        }

    }
}
