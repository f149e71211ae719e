/*
 * A WPF row control shows one leg of a spread: its symbol, security type, direction, quantity,
 * price inputs, cost and bid/ask/last quotes. It writes the user's edits back into the leg's
 * order. The leg constructor sets up the price spinners from the security's price format, fills
 * the fields from the order, and then assigns OrderType, which rebuilds the price columns in the
 * stack panel. Each spinner change calls UpdateData, which copies all spinner values into the
 * order, refreshes the labels through UpdateView and raises DataChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for LegOrderControl.xaml
    /// </summary>
    public partial class LegOrderControl : QuoteUpdateControl, IMarqueeItem
    {
        #region Members

        /// <summary>
        /// Leg of the spread
        /// </summary>
        Leg m_leg = new Leg();
        /// <summary>
        /// List of the column elements
        /// </summary>
        List<UIElement> m_listColumns;

        /// <summary>
        /// Last ask, bid and last values shown, passed by ref to UpdateLabel on every UpdateView so
        /// it can read and replace them; they start at zero.
        /// </summary>
        decimal m_dcOldAsk;
        decimal m_dcOldBid;
        decimal m_dcOldLast;
        #endregion

        #region Constructor

        /// <summary>
        /// <c>LegOrderControl</c> constructor
        /// </summary>
        public LegOrderControl()
        {
            InitializeComponent();
            // Removes every price input so the panel holds none of them until OrderType inserts
            // the ones it needs; the Contains checks make each removal a no-op if the control is
            // already absent.
            if(d_stkMain.Children.Contains(d_lblPrice))
            {
                d_stkMain.Children.Remove(d_lblPrice);                
            }
            if(d_stkMain.Children.Contains(d_spnLimitPrice))
            {
                d_stkMain.Children.Remove(d_spnLimitPrice);
            }
            if (d_stkMain.Children.Contains(d_spnStopPrice))
            {
                d_stkMain.Children.Remove(d_spnStopPrice);
            }
        }

        /// <summary>
        /// Binds the control to an existing leg; the parameterless constructor runs first, so the
        /// price inputs start out of the panel.
        /// </summary>
        public LegOrderControl(Leg position)
            :this()
        {
            m_leg = position;
            decimal dcMinValue = 1;

            d_spnLimitPrice.Denominator = m_leg.Security.PricingInfo.PriceFormat.Fraction;
            // With a fractional format the tick is one fraction unit, e.g. Fraction 32 gives 1/32
            // = 0.03125.
            if (d_spnLimitPrice.Denominator != 1)
            {
                dcMinValue = 1.0m / m_leg.Security.PricingInfo.PriceFormat.Fraction;
            }
            else
            {
                // With a denominator of 1 the tick is 1 divided by 10 to the power returned by
                // GetSignificantDigit for the current limit price; a result of 2 gives 0.01.
                dcMinValue = (decimal)(1.0 / Math.Pow(10.0, ExtensionMethods.GetSignificantDigit(m_leg.Order.LimitPrice, 10)));
            }
            d_spnLimitPrice.FormatString = m_leg.Security.PricingInfo.PriceFormat.FractionString;
            d_spnLimitPrice.Increment = dcMinValue;


            d_spnStopPrice.Denominator = m_leg.Security.PricingInfo.PriceFormat.Fraction;
            d_spnStopPrice.FormatString = m_leg.Security.PricingInfo.PriceFormat.FractionString;
            d_spnStopPrice.Increment = dcMinValue;
            

            d_lblName.Content = m_leg.Security.Symbol;
            // Options show their option type; any other security shows its general security type.
            if (m_leg.Security is Option)
            {
                d_lblSecurityType.Content = (m_leg.Security as Option).OptionType.ConvertToString();
            }
            else
            {
                d_lblSecurityType.Content = m_leg.Security.SecurityType.ConvertToString();
            }
            
            d_lblDirection.Content = m_leg.Direction.ConvertToString();
            d_spnQuantity.Value = m_leg.QuantityDeprecated;
            d_spnLimitPrice.MinValue = dcMinValue;
            d_spnStopPrice.MinValue = dcMinValue;
            d_spnLimitPrice.Value = m_leg.Order.LimitPrice;
            d_spnStopPrice.Value = m_leg.Order.StopPrice;
            // The Direction setter acts only when the value differs from the leg's direction, so
            // assigning the leg's own direction changes nothing here.
            Direction = m_leg.Direction;
            // The OrderType setter always rebuilds the price columns, so this line puts the right
            // price inputs into the panel.
            OrderType = m_leg.Order.OrderType;
            UpdateView();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Collection of the ui elements, one for each column
        /// </summary>
        public List<UIElement> Columns
        {
            get
            {
                // The list is filled once, on first access, from the panel's current children;
                // price inputs that OrderType adds or removes later do not change it.
                if(m_listColumns == null)
                {
                    m_listColumns = new List<UIElement>();
                    foreach(UIElement element in d_stkMain.Children)
                    {
                        m_listColumns.Add(element);
                    }
                }
                return m_listColumns;
            }
        }
        /// <summary>
        /// The precalculated cost of the spread
        /// </summary>
        public decimal Cost
        {
            get
            {
                return m_leg.Cost;
            }
        }
         /// <summary>
        /// The direction for the spread
        /// </summary>
        public Direction Direction
        {
            get
            {
                return m_leg.Direction;
            }
            set
            {
                // Writes the new direction to the leg's order, then refreshes the labels and
                // notifies listeners; nothing happens when the value equals the leg's current
                // direction.
                if (m_leg.Direction != value)
                {
                    m_leg.Order.Direction = value;
                    UpdateView();
                    if(DataChanged != null)
                    {
                        DataChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// The order type of the leg; decides which price inputs are shown.
        /// </summary>
        public OrderType OrderType
        {
            get
            {
                return m_leg.Order.OrderType;
            }
            set
            {
                // All three price inputs are removed before the switch, so a change of type never
                // leaves stale or duplicate inputs in the panel.
                m_leg.Order.OrderType = value;
                if (d_stkMain.Children.Contains(d_lblPrice))
                {
                    d_stkMain.Children.Remove(d_lblPrice);
                }
                if (d_stkMain.Children.Contains(d_spnLimitPrice))
                {
                    d_stkMain.Children.Remove(d_spnLimitPrice);
                }
                if (d_stkMain.Children.Contains(d_spnStopPrice))
                {
                    d_stkMain.Children.Remove(d_spnStopPrice);
                }
                switch (m_leg.Order.OrderType)
                {
                    case (OrderType.Market):
                        // Inserting at Count - 1 puts the input just before the panel's last
                        // child, so that child stays at the end of the row.
                        d_stkMain.Children.Insert(d_stkMain.Children.Count - 1, d_lblPrice);
                        break;
                    case (OrderType.Limit):
                        d_stkMain.Children.Insert(d_stkMain.Children.Count - 1, d_spnLimitPrice);
                        break;
                    case (OrderType.Stop):
                        d_stkMain.Children.Insert(d_stkMain.Children.Count - 1, d_spnStopPrice);
                        break;
                    case (OrderType.StopLimit):
                        // StopLimit inserts the limit spinner first, so it sits to the left of the
                        // stop spinner; any other order type adds no price input.
                        d_stkMain.Children.Insert(d_stkMain.Children.Count - 1, d_spnLimitPrice);
                        d_stkMain.Children.Insert(d_stkMain.Children.Count - 1, d_spnStopPrice);
                        break;
                 }

            }
        
        
        }
        #endregion

        #region Methods
        public void UpdateView()
        {
            // Cost is formatted as currency in the current culture, while the market-price label
            // below always shows the last price with two decimals, whatever the fraction format.
            d_lblCost.Content = Cost.ToString("c");
            d_lblDirection.Content = m_leg.Direction.ConvertToString();
            d_lblPrice.Content = m_leg.Security.Last.ToString("F2");
            UpdateLabel(d_lblAsk, ref m_dcOldAsk, m_leg.Security.Ask, m_leg.Security.PricingInfo.PriceFormat);
            UpdateLabel(d_lblBid, ref m_dcOldBid, m_leg.Security.Bid, m_leg.Security.PricingInfo.PriceFormat);
            UpdateLabel(d_lblLast, ref m_dcOldLast, m_leg.Security.Last, m_leg.Security.PricingInfo.PriceFormat);
        }
        /// <summary>
        /// Copies every spinner into the order whatever the order type, so hidden limit or stop
        /// spinners still write their values.
        /// </summary>
        private void UpdateData()
        {
            // The cast drops any fractional part of the quantity spinner's value.
            m_leg.Order.Quantity = (int)d_spnQuantity.Value;
            m_leg.Order.StopPrice = d_spnStopPrice.Value;
            m_leg.Order.LimitPrice = d_spnLimitPrice.Value;
            UpdateView();
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IMarqueeItem Members

        /// <summary>
        /// The IMarqueeItem drag handler and drop zone are only stored here; the code in this
        /// control never reads them.
        /// </summary>
        public ValreNex.OptionNavigator.Views.GenericControls.BeginDragHandler BeginDrag
        {
            get;
            set;
        }

        public event EventHandler DataChanged;

        public ValreNex.OptionNavigator.Views.GenericControls.IMarqueeDropZone ParentDropZone
        {
            get;
            set;
        }

        #endregion

        #region Event Handlers

        private void d_spnLastPrice_ValueChanged(object sender, EventArgs e)
        {
            // Each value-changed handler routes to UpdateData; any exception is logged and
            // swallowed, so a failed update does not escape the spinner's event.
            try
            {
                UpdateData();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spnLimitPrice_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateData();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

        }

        private void d_spnQuantity_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateData();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_spnStopPrice_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateData();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion
    }
}
