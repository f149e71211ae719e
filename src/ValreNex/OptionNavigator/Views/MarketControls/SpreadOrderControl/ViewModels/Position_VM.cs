/*
 * Wraps one spread leg for display and editing in the order ticket, reading and writing the leg's
 * security and order directly rather than copying them. The constructor turns the leg's order into
 * a limit order priced at the security's best price. Each setter that changes the order also
 * raises "Cost", which SpreadOrderControl_VM listens for to refresh the spread total. Because the
 * leg is shared, an edit made here shows up in the parent's Spread model at once.
 */
using System;
using System.ComponentModel;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Views.MarketControls.SpreadOrderControl.ViewModels
{
    /// <summary>
    /// View model for a single leg of the spread order ticket.
    /// </summary>
    class Position_VM : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Number of significant digits used when Ask, Bid and Last are formatted with
        /// ToSignificantString.
        /// </summary>
        private const int SignificantDigits = 4;

        /// <summary>
        /// The wrapped leg, held by reference; the same object also sits in the parent spread's
        /// LegsDeprecated list.
        /// </summary>
        Leg m_position;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Position_VM class.
        /// </summary>
        public Position_VM(Leg position)
        {
            m_position = position;
            // Mutates the caller's leg. SpreadOrderControl_VM then assigns its own order type
            // right after construction, so this Limit default usually lasts only until that
            // assignment.
            m_position.Order.OrderType = OrderType.Limit;
            // Seeds the limit price from the security's best price, so Limit and Price start at a
            // market-derived value instead of the order's previous price.
            m_position.Order.LimitPrice = m_position.Security.BestPrice;
        }

        #endregion

        #region Properties

        #region Ask

        public string Ask
        {
            get
            {
                return m_position.Security.Ask.ToSignificantString(SignificantDigits);
            }
            set
            {
            }
        }
        #endregion

        #region Bid

        public string Bid
        {
            get
            {
                return m_position.Security.Bid.ToSignificantString(SignificantDigits);
            }
            set
            {
            }
        }

        #endregion

        #region Cost

        public string Cost
        {
            get
            {
                // Formats the leg's cost as currency in the current culture.
                return m_position.Cost.ToString("C");
            }
            set
            {
            }
        }

        #endregion

        #region Direction

        /// <summary>
        /// Exposed as an int for binding; the getter and setter cast between int and the Direction
        /// enum by the enum's underlying value.
        /// </summary>
        public int Direction
        {
            get
            {
                return (int)m_position.Direction;
            }
            set
            {
                // The cast does not check that the int is a defined Direction member.
                m_position.Direction = (Direction)value;
                FirePropertyChanged("Direction");
                // Direction affects the leg's cost, so the total shown by the parent needs a
                // refresh.
                FirePropertyChanged("Cost");
            }
        }
        #endregion

        #region Last

        public string Last
        {
            get
            {
                return m_position.Security.Last.ToSignificantString(SignificantDigits);
            }
            set
            {
            }
        }
        #endregion

        #region Limit

        /// <summary>
        /// Reads and writes the same LimitPrice as Price, so a change through either property also
        /// changes what the other returns.
        /// </summary>
        public decimal Limit
        {
            get
            {
                return m_position.Order.LimitPrice;
            }
            set
            {
                m_position.Order.LimitPrice = value;

                FirePropertyChanged("Limit");
                // Raising "Cost" is what makes SpreadOrderControl_VM update TotalCost and
                // TotalCostColor.
                FirePropertyChanged("Cost");
            }
        }
        #endregion

        #region OrderType

        public OrderType OrderType
        {
            get
            {
                return m_position.Order.OrderType;
            }
            set
            {
                m_position.Order.OrderType = value;
                FirePropertyChanged("OrderType");
                FirePropertyChanged("Cost");
            }
        }
        #endregion

        #region Price

        public decimal Price
        {
            get
            {
                // Same backing value as Limit: the order's LimitPrice.
                return m_position.Order.LimitPrice;
            }
            set
            {
                m_position.Order.LimitPrice = value;
                FirePropertyChanged("Price");
                FirePropertyChanged("Cost");
            }
        }
        #endregion

        #region Quantity

        /// <summary>
        /// Quantity changes the leg's cost, so "Cost" is raised after it.
        /// </summary>
        public int Quantity
        {
            get
            {
                return m_position.Order.Quantity;
            }
            set
            {
                m_position.Order.Quantity = value;

                FirePropertyChanged("Quantity");
                FirePropertyChanged("Cost");
            }
        }
        #endregion

        #region Stop

        /// <summary>
        /// Writes the order's stop price; a change triggers the same total refresh as Limit.
        /// </summary>
        public decimal Stop
        {
            get
            {
                return m_position.Order.StopPrice;
            }
            set
            {
                m_position.Order.StopPrice = value;

                FirePropertyChanged("Stop");
                FirePropertyChanged("Cost");
            }
        }

        #endregion

        #region Symbol

        public string Symbol
        {
            get
            {
                return m_position.Security.Symbol;
            }
            set
            {
            }
        }
        #endregion

        #region Type

        public string Type
        {
            get
            {
                // Options report their option type; any other security reports its general
                // security type.
                if (m_position.Security is Option)
                {
                    Option option = m_position.Security as Option;
                    return option.OptionType.ConvertToString();
                }

                return m_position.Security.SecurityType.ConvertToString();
            }
            set
            {

            }
        }

        #endregion

        #endregion

        #region Methods

        #region PropertyChanged

        /// <summary>
        /// Occurs when any properties are changed on this object.
        /// </summary>
public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="property">The name of the changed property.</param>
        private void FirePropertyChanged(string property)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        #endregion
    }
}
