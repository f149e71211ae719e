using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// The vertical axis: values grow upwards from StartValue at the bottom. A Mate (the axis on
    /// the panel's other side) takes its values each time it is drawn.
    /// </summary>
    public class VAxis : HAxis
    {
        public VAxis()
        {
            Width = 50;
        }

        /// <summary>
        /// The axis that shows the same values on the other side of the panel.
        /// </summary>
        public VAxis Mate { get; set; }

        /// <summary>
        /// True when the labels stand left of the ticks (the axis on the right side).
        /// </summary>
        public bool IsRightSide { get; set; }

        protected override double PixelLength
        {
            get { return m_gridMain.ActualHeight - m_dMargin; }
        }

        protected override int Orientation
        {
            get { return 1; }
        }

        protected override void UpdateText()
        {
            if (Mate != null)
            {
                Mate.StartValue = StartValue;
                Mate.AxisLength = AxisLength;
                Mate.DecimalPlaces = DecimalPlaces;
                Mate.FormatString = FormatString;
                Mate.MinorTicks = MinorTicks;
                Mate.MajorIncrement = MajorIncrement;
                Mate.ApplyChanges();
            }
            if (!IsLoaded || m_dcMinorIncrement <= 0)
            {
                return;
            }
            m_gridMain.Children.Clear();
            double height = m_gridMain.ActualHeight;
            double width = m_gridMain.ActualWidth;
            for (decimal value = FirstTick(m_dcMinorIncrement); value <= StartValue + AxisLength; value += m_dcMinorIncrement)
            {
                double pos = height - ((double)(value - StartValue) * Scale + m_dMargin);
                bool major = value % m_dcMajorIncrement == 0;
                double tick = major ? 6 : 3;
                double x1 = IsRightSide ? 0 : width - tick;
                m_gridMain.Children.Add(new Line { X1 = x1, X2 = x1 + tick, Y1 = pos, Y2 = pos, Stroke = Foreground, StrokeThickness = 1, SnapsToDevicePixels = true });
                if (major)
                {
                    m_gridMain.Children.Add(new TextBlock
                    {
                        Text = FormatValue(value),
                        Foreground = Foreground,
                        Width = width - 7,
                        TextAlignment = IsRightSide ? TextAlignment.Left : TextAlignment.Right,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top,
                        Margin = new Thickness(IsRightSide ? 7 : 0, pos - 8, 0, 0)
                    });
                }
            }
        }
    }
}
