using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ValreNex.OptionNavigator.Views.GenericControls
{
    /// <summary>
    /// A number box with up and down buttons: each press moves the value by Increment, within
    /// MinValue and MaxValue; typed text is taken on Enter or when the box loses focus.
    /// </summary>
    public class Spinner : UserControl
    {
        private readonly TextBox m_text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center, MinWidth = 30 };
        private decimal m_value;
        private int m_decimalPlaces;

        public Spinner()
        {
            Increment = 1;
            MinValue = 0;
            MaxValue = decimal.MaxValue;
            RepeatButton up = new RepeatButton { Content = "\u25B2", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
            RepeatButton down = new RepeatButton { Content = "\u25BC", FontSize = 6, Padding = new Thickness(2, 0, 2, 0) };
            up.Click += (sender, e) => Value = m_value + Increment;
            down.Click += (sender, e) => Value = m_value - Increment;
            Grid buttons = new Grid();
            buttons.RowDefinitions.Add(new RowDefinition());
            buttons.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(down, 1);
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(m_text);
            Content = panel;
            m_text.LostFocus += (sender, e) => TakeText();
            m_text.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    TakeText();
                }
            };
            ShowValue();
        }

        /// <summary>
        /// The value changed, by a button, by typing or by code.
        /// </summary>
        public event EventHandler ValueChanged;

        public decimal Increment { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }

        public int DecimalPlaces
        {
            get { return m_decimalPlaces; }
            set
            {
                m_decimalPlaces = value;
                ShowValue();
            }
        }

        /// <summary>
        /// The value, kept within MinValue and MaxValue.
        /// </summary>
        public decimal Value
        {
            get { return m_value; }
            set
            {
                decimal value2 = Math.Min(MaxValue, Math.Max(MinValue, value));
                bool changed = value2 != m_value;
                m_value = value2;
                ShowValue();
                if (changed && ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The value as the box shows it.
        /// </summary>
        protected virtual string FormatValue(decimal value)
        {
            return value.ToString("F" + m_decimalPlaces, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The value of a typed text, or null when it is no number.
        /// </summary>
        protected virtual decimal? ParseValue(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : (decimal?)null;
        }

        protected void ShowValue()
        {
            m_text.Text = FormatValue(m_value);
        }

        private void TakeText()
        {
            decimal? value = ParseValue(m_text.Text);
            if (value.HasValue)
            {
                Value = value.Value;
            }
            ShowValue();
        }
    }
}
