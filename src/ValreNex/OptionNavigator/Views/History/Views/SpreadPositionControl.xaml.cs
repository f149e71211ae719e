/*
 * Shows one spread position in a WPF control and reports when the user asks to flatten it. Setting
 * Position stores the position and refreshes every label at once. The constructor that takes a
 * position fills the view immediately. The flatten button only raises the Flattened event; the
 * control does not change the position itself.
 */
namespace ValreNex.OptionNavigator.Views.History.Views
{
    using System;
    using System.Windows;

    using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.CoreResources.EventHelpers;
    using ValreNex.OptionNavigator.Models.MarketClasses;
    using ValreNex.OptionNavigator.Models.MarketClasses.Options;

    public partial class SpreadPositionControl
    {
        private SpreadPosition m_position;

        public SpreadPositionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent creates the labels before
        /// the Position setter writes to them.
        /// </summary>
        public SpreadPositionControl(SpreadPosition position)
            : this()
        {
            Position = position;
        }

        public SpreadPosition Position
        {
            get { return m_position; }
            set
            {
                m_position = value;
                UpdateView();
            }
        }

        public event EventHandler Flattened;

        /// <summary>
        /// Reads m_position directly, so a position must be assigned first; a null position throws
        /// on the first line. "C" shows currency and "F2" shows two decimals, both in the current
        /// culture. Expiration is shown as a short date only when Security is an Option; otherwise
        /// it shows "N/A".
        /// </summary>
        public void UpdateView()
        {
            Log.Info(string.Format("SpreadPositionControl.UpdateView: {0}", m_position.Security.ToAllPricesString(true)));
            d_lblQuantity.Content = m_position.Quantity.ToString();
            d_lblSymbol.Content = m_position.Symbol;
            d_lblDirection.Content = m_position.Direction.ToString();
            d_lblEquity.Content = m_position.TotalEquity.ToString("C");
            d_lblCost.Content = m_position.CostBasis.ToString("C");
            d_lblBid.Content = m_position.Bid.ToString("F2");
            d_lblAsk.Content = m_position.Ask.ToString("F2");
            d_lblDelta.Content = m_position.Delta.ToString("F2");

            if (m_position.Security is Option)
                d_lblExpiration.Content = ((Option) m_position.Security).Expiration.ToString("d");
            else
                d_lblExpiration.Content = "N/A";
        }

        /// <summary>
        /// Passes Flattened to FireEvent with this control as the sender. Any exception from that
        /// call is logged rather than escaping the click handler.
        /// </summary>
        private void d_cmdFlatten_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FireEvent.FireEventHandlerAsync(Flattened, this, EventArgs.Empty);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
