/*
 * A display row for one symbol whose volatility properties exist only as label text. Each setter
 * writes the value with two decimals and each getter parses that text back, so reading returns the
 * rounded value; for example, setting 0.2349 reads back as 0.23. Equity holds the EquityData that
 * MultiSymbolWindow loads for the row.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Client.Test
{
    /// <summary>
    /// Interaction logic for QuoteRowControl.xaml
    /// </summary>
    public partial class QuoteRowControl : UserControl
    {
        public string Symbol
        {
            get
            {
                return d_txtSymbol.Text;
            }
            set
            {
                d_txtSymbol.Text = value;
            }
        }

        public decimal InitialIV
        {
            get
            {
                return decimal.Parse((string)d_lblInitialIV.Content);
            }
            set
            {
                d_lblInitialIV.Content = value.ToString("F2");
            }
        }

        public decimal LastIV
        {
            get
            {
                return decimal.Parse((string)d_lblLastIV.Content);
            }
            set
            {
                d_lblLastIV.Content = value.ToString("F2");
            }
        }

        public decimal CurrentIV
        {
            get
            {
                return decimal.Parse((string)d_lblCurrentIV.Content);
            }
            set
            {
                d_lblCurrentIV.Content = value.ToString("F2");
            }
        }

        public decimal Delta
        {
            get
            {
                return decimal.Parse((string)d_lblDelta.Content);
            }
            set
            {
                d_lblDelta.Content = value.ToString("F2");
            }
        }

        public QuoteRowControl()
        {
            InitializeComponent();
        }

        public QuoteRowControl(string symbol, decimal initialIV = 0)
            : this()
        {
            Symbol = symbol;
            // InitialIV defaults to 0, so the label shows 0.00 until loading sets it.
            InitialIV = initialIV;
        }

        public EquityData Equity
        {
            get;
            set;
        }       

    }
}
