/*
 * Shows DateTime tick values as dates; without a month count the base axis lays out ticks and
 * labels, and with one this class draws its own tick marks and labels on month starts.
 */
using System;
using System.Globalization;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// A horizontal axis of dates: its values are DateTime ticks and its labels dates. With a
    /// number of months, the labels fall on the first of every that many months.
    /// </summary>
    public class DateHorizontalAxis : HAxis
    {
        private readonly int m_nMonths;

        public DateHorizontalAxis()
            : this(0)
        {
        }

        public DateHorizontalAxis(int months)
        {
            m_nMonths = months;
            // The defaults span thirty days with a major step of one week, both counted in
            // DateTime ticks.
            AxisLength = TimeSpan.TicksPerDay * 30;
            MinorTicks = 1;
            MajorIncrement = TimeSpan.TicksPerDay * 7;
        }

        protected override string FormatValue(decimal value)
        {
            // The value is clamped into the range DateTime accepts, since its constructor throws
            // for ticks outside it.
            DateTime date = new DateTime((long)Math.Max(0, Math.Min(DateTime.MaxValue.Ticks, value)));
            return date.ToString(FormatString.Length > 0 ? FormatString : m_nMonths > 0 ? "MMM yy" : "d", CultureInfo.CurrentCulture);
        }

        protected override void UpdateText()
        {
            // The month loop below cannot advance with a zero step, so it runs only for a positive
            // count.
            if (m_nMonths <= 0)
            {
                base.UpdateText();
                return;
            }
            if (!IsLoaded)
            {
                return;
            }
            m_gridMain.Children.Clear();
            DateTime start = new DateTime((long)Math.Max(0, StartValue));
            // Labels start on the first of the month after the start: from 15 March with 3 months
            // they fall on 1 April, 1 July, 1 October and so on while within StartValue plus
            // AxisLength.
            for (DateTime date = new DateTime(start.Year, start.Month, 1).AddMonths(1); date.Ticks <= StartValue + AxisLength; date = date.AddMonths(m_nMonths))
            {
                double pos = (double)(date.Ticks - StartValue) * Scale + m_dMargin;
                // Each mark is a 6-pixel tick with a 100-pixel-wide label centred on it by the
                // left margin pos - 50.
                m_gridMain.Children.Add(new System.Windows.Shapes.Line { X1 = pos, X2 = pos, Y1 = 0, Y2 = 6, Stroke = Foreground, StrokeThickness = 1 });
                m_gridMain.Children.Add(new System.Windows.Controls.TextBlock
                {
                    Text = FormatValue(date.Ticks),
                    Foreground = Foreground,
                    Width = 100,
                    TextAlignment = System.Windows.TextAlignment.Center,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    Margin = new System.Windows.Thickness(pos - 50, 7, 0, 0)
                });
            }
        }
    }
}
