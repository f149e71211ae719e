using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.Chain;

/// <summary>
///     User control for entering the pricing calculator settings:
///     underlying price, dividend rate, volatility and risk free rate.
/// </summary>
public partial class CalculatorSettings : UserControl
{
    /// <summary>
    /// Light grey fill shown while default settings are in use.
    /// </summary>
    private Brush m_brushDisabled = new SolidColorBrush(Color.FromRgb(238,238,238));

    /// <summary>
    ///     default constructor
    /// </summary>

    public CalculatorSettings()
    {
        InitializeComponent();
    }

    /// <summary>
    ///     get a decimal indicating underlying price
    /// </summary>

    public decimal UnderlyingPrice
    {
        get
        {
            // -1 means "no usable value": it is returned for an empty field and for text that does
            // not parse.
            if (d_txtPrice.Text.Length > 0)
            {
                decimal price = -1;
                // Parsed with the invariant culture so '.' is the decimal separator, matching the
                // input filter; text that does not parse makes the getter return -1.
                if (!decimal.TryParse(d_txtPrice.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out price))
                    price = -1;
                return price;
            }

            return -1;
        }

        set
        {
            // Any negative value clears the field, so setting -1 round-trips to the getter's -1.
            // Setting 12.345 shows "12.35", because F2 rounds to two places.
            if (value >= 0)
            {
                d_txtPrice.Text = value.ToString("F2", CultureInfo.InvariantCulture);
                return;
            }

            d_txtPrice.Text = "";
        }
    }

    /// <summary>
    ///     get a decimal indicating dividend percentage
    /// </summary>

    public decimal DividendRate
    {
        get
        {
            if (d_txtDividend.Text.Length > 0)
            {
                decimal rate = -1;
                if (!decimal.TryParse(d_txtDividend.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out rate))
                    rate = -1;
                return rate;
            }

            return -1;
        }

        set
        {
            if (value >= 0)
            {
                d_txtDividend.Text = value.ToString("F2", CultureInfo.InvariantCulture);
                return;
            }

            d_txtDividend.Text = "";
        }
    }

    /// <summary>
    ///     get a decimal indicating volatility percentage
    /// </summary>

    public decimal Volatility
    {
        get
        {
            if (d_txtVolatility.Text.Length > 0)
            {
                decimal volatility = -1;
                if (!decimal.TryParse(d_txtVolatility.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out volatility))
                    volatility = -1;
                return volatility;
            }

            return -1;
        }

        set
        {
            if (value >= 0)
            {
                d_txtVolatility.Text = value.ToString("F2", CultureInfo.InvariantCulture);
                return;
            }

            d_txtVolatility.Text = "";
        }
    }

    /// <summary>
    ///     get a decimal indicating the risk free rate
    /// </summary>

    public decimal RiskFreeRate
    {
        get
        {
            if (d_txtRiskFreeRate.Text.Length > 0)
            {
                decimal rate = -1;
                if (!decimal.TryParse(d_txtRiskFreeRate.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out rate))
                    rate = -1;
                return rate;
            }

            return -1;
        }

        set
        {
            if (value >= 0)
            {
                // Four decimals here instead of two, so 0.05 shows as "0.0500".
                d_txtRiskFreeRate.Text = value.ToString("F4", CultureInfo.InvariantCulture);
                return;
            }

            d_txtRiskFreeRate.Text = "";
        }
    }

    /// <summary>
    ///     returns true if user wants to use default settings, false otherwise.
    /// </summary>

    public bool UseDefault
    {
        get
        {
            // IsChecked is a bool?, so both null and false count as not using defaults.
            if (d_chkUseDefault.IsChecked is true)
            {
                return true;
            }

            return false;
        }

        set
        {
            d_chkUseDefault.IsChecked = value;
        }
    }

    /// <summary>
    ///     restricts typed input to digits and '.'
    /// </summary>

    private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Sets UseDefault to false even when the typed text is rejected, so any keystroke in a
        // field turns the defaults off and its Unchecked handler restores the field backgrounds.
        try
        {
            // allow only numbers and '.'

            e.Handled = !e.Text.All(cc => char.IsNumber(cc) || (cc == '.'));

            // if user is dropping data into the cells we want to start using custom values

            UseDefault = false;
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    ///     greys out the value fields while default settings are in use
    /// </summary>

    private void d_chkUseDefault_CheckChanged(object sender, RoutedEventArgs e)
    {
        try
        {
            // Only the backgrounds change and the fields stay editable, which lets typing switch
            // the defaults off.
            if (d_chkUseDefault.IsChecked is true)
            {
                d_txtRiskFreeRate.Background = m_brushDisabled;
                d_txtDividend.Background = m_brushDisabled;
                d_txtVolatility.Background = m_brushDisabled;
                d_txtPrice.Background = m_brushDisabled;
            }
            else
            {
                d_txtRiskFreeRate.Background = Brushes.Transparent;
                d_txtDividend.Background = Brushes.Transparent;
                d_txtVolatility.Background = Brushes.Transparent;
                d_txtPrice.Background = Brushes.Transparent;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }
}
