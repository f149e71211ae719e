/*
 * Draws a horizontal axis into a clipped grid: a short tick every minor increment and a taller
 * tick with a centred label every major one. Ticks run from StartValue across AxisLength units,
 * and Scale converts units to pixels from the grid's width. ApplyChanges redraws and raises
 * ScaleChanged, and the resize and wheel handlers both go through it. Nothing is drawn until the
 * control has loaded.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// The horizontal axis: ticks every minor increment and a label every major one, from
    /// StartValue over AxisLength units. The mouse wheel over it zooms it.
    /// </summary>
    public class HAxis : UserControl, IAxis
    {
        /// <summary>
        /// Clipping keeps labels near the ends from spilling outside the control.
        /// </summary>
        protected Grid m_gridMain = new Grid { ClipToBounds = true };
        /// <summary>
        /// Pixels reserved before the first unit: PixelLength subtracts them, and every tick
        /// position is shifted by them.
        /// </summary>
        protected double m_dMargin;
        /// <summary>
        /// The defaults agree with MinorTicks 5, since 5 / 5 = 1.
        /// </summary>
        protected decimal m_dcMinorIncrement = 1;
        protected decimal m_dcMajorIncrement = 5;
        private decimal m_dcAxisLength = 20;
        private int m_nMinorTicks = 5;

        public HAxis()
        {
            Content = m_gridMain;
            FormatString = string.Empty;
            ScaleWithSize = true;
            // UpdateText returns early while the control is not loaded, so the first real draw
            // happens here.
            Loaded += (sender, e) => UpdateText();
            SizeChanged += HAxis_SizeChanged;
            MouseWheel += HAxis_MouseWheel;
        }

        public event EventHandler ScaleChanged;
        public event EventHandler UserChangedScale;

        public decimal StartValue { get; set; }
        public int DecimalPlaces { get; set; }
        public string FormatString { get; set; }
        public bool ScaleWithSize { get; set; }

        public decimal AxisLength
        {
            get { return m_dcAxisLength; }
            // Zero or negative lengths are ignored, which keeps the division in Scale meaningful.
            set { m_dcAxisLength = value > 0 ? value : m_dcAxisLength; }
        }

        public decimal MajorIncrement
        {
            get { return m_dcMajorIncrement; }
            set
            {
                m_dcMajorIncrement = value > 0 ? value : m_dcMajorIncrement;
                // Keeps the minor step a fixed fraction of the major step. For example, major 10
                // with 5 minor ticks gives 2.
                m_dcMinorIncrement = m_dcMajorIncrement / Math.Max(1, m_nMinorTicks);
            }
        }

        public int MinorTicks
        {
            get { return m_nMinorTicks; }
            set
            {
                // At least one tick, so the division below never divides by zero.
                m_nMinorTicks = Math.Max(1, value);
                m_dcMinorIncrement = m_dcMajorIncrement / m_nMinorTicks;
            }
        }

        /// <summary>
        /// Pixels per unit.
        /// </summary>
        public double Scale
        {
            // For example, a grid 400 pixels wide, no margin and a length of 20 give 20 pixels per
            // unit. Before layout the width is 0, and the result falls back to 1.
            get { return PixelLength > 0 && m_dcAxisLength > 0 ? PixelLength / (double)m_dcAxisLength : 1; }
        }

        /// <summary>
        /// The axis' length on screen.
        /// </summary>
        protected virtual double PixelLength
        {
            get { return m_gridMain.ActualWidth - m_dMargin; }
        }

        public void ApplyChanges()
        {
            UpdateText();
            if (ScaleChanged != null)
            {
                ScaleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A label's text for a value.
        /// </summary>
        protected virtual string FormatValue(decimal value)
        {
            // A non-empty FormatString wins. Otherwise a fixed-point format with DecimalPlaces
            // digits is used, so 2 places turn 12.5 into 12.50.
            return FormatString.Length > 0 ? value.ToString(FormatString, CultureInfo.CurrentCulture) : value.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The first tick at or after StartValue.
        /// </summary>
        protected decimal FirstTick(decimal increment)
        {
            // For example, StartValue 2.3 and increment 0.5 give ceiling(4.6) = 5, so the first
            // tick is at 2.5.
            return Math.Ceiling(StartValue / increment) * increment;
        }

        /// <summary>
        /// Draws the ticks and labels.
        /// </summary>
        protected virtual void UpdateText()
        {
            // A non-positive minor step would keep the loop from ending.
            if (!IsLoaded || m_dcMinorIncrement <= 0)
            {
                return;
            }
            // Every call rebuilds all ticks and labels from scratch.
            m_gridMain.Children.Clear();
            for (decimal value = FirstTick(m_dcMinorIncrement); value <= StartValue + m_dcAxisLength; value += m_dcMinorIncrement)
            {
                // Continuing the example, value 2.5 from start 2.3 at 20 pixels per unit sits 4
                // pixels past the margin.
                double pos = (double)(value - StartValue) * Scale + m_dMargin;
                // Decimal remainder is exact, so a tick is major only when it is an exact multiple
                // of the major increment. Major ticks are 6 pixels long and minor ones 3.
                bool major = value % m_dcMajorIncrement == 0;
                m_gridMain.Children.Add(new Line { X1 = pos, X2 = pos, Y1 = 0, Y2 = major ? 6 : 3, Stroke = Foreground, StrokeThickness = 1, SnapsToDevicePixels = true });
                if (major)
                {
                    // The label is 100 wide and shifted left by 50, so its centre sits on the
                    // tick. Its top at 7 is just below the 6-pixel major tick.
                    m_gridMain.Children.Add(new TextBlock
                    {
                        Text = FormatValue(value),
                        Foreground = Foreground,
                        Width = 100,
                        TextAlignment = TextAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top,
                        Margin = new Thickness(pos - 50, 7, 0, 0)
                    });
                }
            }
        }

        private void HAxis_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double before = Orientation == 0 ? e.PreviousSize.Width : e.PreviousSize.Height;
            double after = Orientation == 0 ? e.NewSize.Width : e.NewSize.Height;
            // When the axis does not stretch with its size, the length grows in proportion to the
            // size, so pixels per unit stay the same. For example, 20 units at width 400 become 30
            // units at width 600.
            if (!ScaleWithSize && before > 0 && after > 0)
            {
                m_dcAxisLength = m_dcAxisLength * (decimal)(after / before);
            }
            // Redraws on every resize, whichever mode is in use.
            ApplyChanges();
        }

        /// <summary>
        /// 0 for the horizontal axis, 1 for the vertical.
        /// </summary>
        protected virtual int Orientation
        {
            get { return 0; }
        }

        private void HAxis_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel forward zooms in and wheel back zooms out: 20 units become 16 or 25. The value
            // goes through the AxisLength setter, which keeps it positive.
            AxisLength = e.Delta > 0 ? m_dcAxisLength / 1.25m : m_dcAxisLength * 1.25m;
            ApplyChanges();
            // UserChangedScale comes only from the wheel, after ScaleChanged.
            if (UserChangedScale != null)
            {
                UserChangedScale(this, EventArgs.Empty);
            }
        }
    }
}
