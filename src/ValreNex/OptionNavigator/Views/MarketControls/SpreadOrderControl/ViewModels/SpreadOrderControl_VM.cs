/*
 * Keeps a Spread model and an observable list of Position_VM wrappers, one for each leg in the
 * spread's LegsDeprecated, and keeps the two in step. Setting Spread rebuilds the whole list,
 * AddPosition appends to both, and ClearPositions empties both. The order type chosen through
 * TypeOfOrder sets which price fields are visible, is pushed to every existing leg and is
 * remembered so later legs get it too. Each wrapper's "Cost" notification is forwarded as
 * TotalCost and TotalCostColor. Hiding the order type selector forces market orders.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using System.Collections.ObjectModel;

namespace ValreNex.OptionNavigator.Views.MarketControls.SpreadOrderControl.ViewModels
{
    /// <summary>
    /// View model for the spread order ticket.
    /// </summary>
    class SpreadOrderControl_VM : INotifyPropertyChanged
    {
        #region Fields

        // Backing view data
        private ObservableCollection<Position_VM> m_colPositions = new ObservableCollection<Position_VM>();

        // Backing model data
        private Spread m_spread = new Spread();

        /// <summary>
        /// Backing value for OrderTypeVisibility; setting it to Hidden or Collapsed also switches
        /// the order type to Market.
        /// </summary>
        private Visibility m_vizOrderType;
        /// <summary>
        /// Limit, Price and Stop visibilities are normally set together by the TypeOfOrder setter
        /// for the chosen order type.
        /// </summary>
        private Visibility m_vizLimit;
        private Visibility m_vizPrice;
        private Visibility m_vizStop;
        /// <summary>
        /// Last order type assigned through TypeOfOrder, applied to each Position_VM created
        /// afterwards by the Spread setter or AddPosition.
        /// </summary>
        private OrderType m_orderType;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SpreadOrderControl_VM class.
        /// </summary>
public SpreadOrderControl_VM()
    {
        // Runs before TypeOfOrder: Visible does not force Market, so the Limit assignment that
        // follows stays in effect.
        OrderTypeVisibility = Visibility.Visible;
        // Sets m_orderType to Limit and shows only the limit field; without this the field would
        // hold the enum's default value and no visibility would be set.
        TypeOfOrder = (int)OrderType.Limit;
    }

    /// <summary>
    /// Chains to the default constructor so m_orderType is already Limit when the spread's legs are
    /// wrapped.
    /// </summary>
    public SpreadOrderControl_VM(Spread spread)
        : this()
    {
        Spread = spread;
    }

    #endregion

    #region Properties

    #region IsPlaceOrderEnabled

    /// <summary>
    /// Indicates whether or not the order can be placed.
    /// </summary>
public bool IsPlaceOrderEnabled
    {
        get
        {
            // Placing an order requires at least one leg; an empty ticket disables it.
            if (m_colPositions.Count == 0)
            {
                return false;
            }

            return true;
        }
    }

    #endregion

    #region OrderTypeVisibility
    /// <summary>
    /// Shows or hides the order type ComboBox
    /// </summary>
    public Visibility OrderTypeVisibility
    {
        get
        {
            return m_vizOrderType;
        }
        set
        {
            m_vizOrderType = value;
            // Visible leaves the current order type as it is; only Hidden or Collapsed changes it.
            switch (m_vizOrderType)
            {
                case Visibility.Hidden:
                case Visibility.Collapsed:
                    // With no selector visible, market is the only order type the user can end up
                    // with.
                    TypeOfOrder = (int)OrderType.Market;
                    break;
            }
            FirePropertyChanged("OrderTypeVisibility");
        }
    }
    #endregion

    #region LimitVisibility
    /// <summary>
    /// Shows or hides 
    /// </summary>
    public Visibility LimitVisibility
    {
        get
        {
            return m_vizLimit;
        }
        set
        {
            m_vizLimit = value;
            FirePropertyChanged("LimitVisibility");
        }
    }
    #endregion

    #region Name

    public string Name
    {
        get
        {
            return m_spread.Name;
        }
        set
        {
            m_spread.Name = value;
        }
    }
    #endregion

    #region TypeOfOrder

    /// <summary>
    /// The getter reports the first leg's order type, or Limit when the spread has no legs, while
    /// the setter also stores the choice in m_orderType.
    /// </summary>
    public int TypeOfOrder
    {
        get
        {
            OrderType orderType = OrderType.Limit;
            if (m_spread.LegsDeprecated.Count > 0)
            {
                orderType = m_spread.LegsDeprecated[0].Order.OrderType;
            }

            return (int)orderType;
        }
        set
        {
            OrderType oType = (OrderType)value;
            m_orderType = oType;
            // Example: StopLimit shows both the limit and stop fields and hides price; Market
            // shows only price. A value outside these four cases leaves the visibilities as they
            // were but is still stored and applied.
            switch (oType)
            {
                case OrderType.Market:
                    LimitVisibility = System.Windows.Visibility.Collapsed;
                    StopVisibility = System.Windows.Visibility.Collapsed;
                    PriceVisibility = System.Windows.Visibility.Visible;
                    break;
                case OrderType.Limit:
                    LimitVisibility = System.Windows.Visibility.Visible;
                    StopVisibility = System.Windows.Visibility.Collapsed;
                    PriceVisibility = System.Windows.Visibility.Collapsed;
                    break;
                case OrderType.Stop:
                    LimitVisibility = System.Windows.Visibility.Collapsed;
                    StopVisibility = System.Windows.Visibility.Visible;
                    PriceVisibility = System.Windows.Visibility.Collapsed;
                    break;
                case OrderType.StopLimit:
                    LimitVisibility = System.Windows.Visibility.Visible;
                    StopVisibility = System.Windows.Visibility.Visible;
                    PriceVisibility = System.Windows.Visibility.Collapsed;
                    break;
            }

            // Every existing leg gets the new order type, and each one raises "Cost", so the total
            // is refreshed once for each leg.
            foreach (Position_VM position in m_colPositions)
            {
                position.OrderType = oType;
            }
        }
    }

    #endregion

    #region Positions

    public ObservableCollection<Position_VM> Positions
    {
        get
        {
            return m_colPositions;
        }
    }
    #endregion

    #region PriceVisibility
    /// <summary>
    /// Shows or hides 
    /// </summary>
    public Visibility PriceVisibility
    {
        get
        {
            return m_vizPrice;
        }
        set
        {
            m_vizPrice = value;
            FirePropertyChanged("PriceVisibility");
        }
    }
    #endregion

    #region Spread

    public Spread Spread
    {
        get
        {
            return m_spread;
        }
        set
        {
            // A null spread is replaced by an empty one, so m_spread is never null after this
            // setter runs.
            if (value == null)
            {
                m_spread = new Spread();
            }
            else
            {
                m_spread = value;
            }

            // The spread's name is always replaced by the generated one, overwriting any name it
            // came with.
            m_spread.Name = Spread.GenerateName(m_spread);

            // Unsubscribes the old wrappers before clearing so they stop forwarding cost changes
            // into this view model.
            foreach (Position_VM position in m_colPositions)
            {
                position.PropertyChanged -= Position_VM_PropertyChanged;
            }
            m_colPositions.Clear();

            Position_VM position_VM;
            foreach (Leg position in m_spread.LegsDeprecated)
            {
                // The constructor forces a limit order, and the next line then overrides it with
                // the ticket's current order type.
                position_VM = new Position_VM(position);
                position_VM.OrderType = m_orderType;
                position_VM.PropertyChanged += Position_VM_PropertyChanged;
                m_colPositions.Add(position_VM);
            }

            FirePropertyChanged("TotalCost");
            FirePropertyChanged("Name");
            FirePropertyChanged("IsPlaceOrderEnabled");
        }
    }

    #endregion
    #region StopVisibility
    /// <summary>
    /// Shows or hides 
    /// </summary>
    public Visibility StopVisibility
    {
        get
        {
            return m_vizStop;
        }
        set
        {
            m_vizStop = value;
            FirePropertyChanged("StopVisibility");
        }
    }
    #endregion

    #region TotalCost
    /// <summary>
    /// Example: a spread cost of 12.5 in an en-US culture gives "Total: $12.50".
    /// </summary>
    public string TotalCost
    {
        get
        {
            return "Total: " + m_spread.Cost.ToString("C");
        }
    }

    #endregion

    #region TotalCostColor

    public Brush TotalCostColor
    {
        get
        {
            // A zero cost counts as non-negative and is shown in green.
            if (m_spread.Cost >= 0)
            {
                return Brushes.Green;
            }
            return Brushes.Red;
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

    #endregion

    #region AddPosition

    /// <summary>
    /// Adds a new position to the control.
    /// </summary>
    /// <param name="position"></param>
    public void AddPosition(Leg position)
    {
        // The leg is shared between the model and its wrapper, and the wrapper's constructor
        // changes the leg's order type and limit price.
        m_spread.LegsDeprecated.Add(position);
        Position_VM position_VM = new Position_VM(position);
        position_VM.OrderType = m_orderType;
        // The subscription is made before the wrapper is added, so cost edits made after it
        // appears in the list reach the total.
        position_VM.PropertyChanged += Position_VM_PropertyChanged;
        m_colPositions.Add(position_VM);

        FirePropertyChanged("TotalCost");
        FirePropertyChanged("TotalCostColor");
        FirePropertyChanged("IsPlaceOrderEnabled");
    }
    #endregion

    #region ClearPositions

    /// <summary>
    /// Removes all positions from the control.
    /// </summary>
    public void ClearPositions()
    {
        // Handlers are detached before the list is cleared, while the old wrappers can still be
        // reached.
        foreach (Position_VM position in m_colPositions)
        {
            position.PropertyChanged -= Position_VM_PropertyChanged;
        }
        m_spread.LegsDeprecated.Clear();
        m_colPositions.Clear();

        FirePropertyChanged("TotalCost");
        FirePropertyChanged("TotalCostColor");
        FirePropertyChanged("IsPlaceOrderEnabled");
    }

    #endregion

    #region FirePropertyChanged

    /// <summary>
    /// Raises the PropertyChanged event.
    /// </summary>
    /// <param name="property">The name of the changed property.</param>
    private void FirePropertyChanged(string property)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
    #endregion

    #region Position_VM_PropertyChanged

    /// <summary>
    /// Handles the PropertyChanged event of the Position_VM control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
private void Position_VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only "Cost" from a leg affects the ticket's total and its color; every other property
        // name is ignored.
        switch (e.PropertyName)
        {
            case "Cost":
                FirePropertyChanged("TotalCost");
                FirePropertyChanged("TotalCostColor");
                break;
            default:
                break;
        }
    }
    #endregion

    #endregion
}
}
