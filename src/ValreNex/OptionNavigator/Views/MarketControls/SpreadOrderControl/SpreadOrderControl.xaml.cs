using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.MarketControls.SpreadOrderControl.Models;
using ValreNex.OptionNavigator.Views.MarketControls.SpreadOrderControl.ViewModels;

namespace ValreNex.OptionNavigator.Views.MarketControls.SpreadOrderControl
{
/// <summary>
///     An order ticket for spreads.
/// </summary>
public partial class SpreadOrderControl
{
    #region Events

    /// <summary>
    /// Occurs when the cancel order button is clicked.
    /// </summary>
public event EventHandler CancelOrderClicked;

    /// <summary>
    /// Occurs when the place order button is clicked.
    /// </summary>
public event EventHandler PlaceOrderClicked;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the SpreadOrderControl class.
    /// </summary>
public SpreadOrderControl()
    {
        // The view model instance is created by InitializeComponent from the XAML resources, so
        // this subscription must come after it.
        InitializeComponent();
        d_vmMain.PropertyChanged += d_vmMain_PropertyChanged;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The view model, which the XAML keeps as the resource d_vmMain.
    /// </summary>
private ViewModels.SpreadOrderControl_VM d_vmMain
    {
        get { return (ViewModels.SpreadOrderControl_VM)Resources["d_vmMain"]; }
    }

    /// <summary>
    /// Gets or sets the background of the rows of the position display.
    /// </summary>
public Brush GridRowBackground
    {
        get
        {
            // Setting this brush colours the whole positions grid, header row included, behind all
            // leg rows.
            return d_gridPositions.Background;
        }
        set
        {
            d_gridPositions.Background = value;
        }
    }

    /// <summary>
    /// Gets or sets the visibility of the order type combo box.
    /// </summary>
public Visibility OrderTypeVisibility
    {
        get
        {
            return d_vmMain.OrderTypeVisibility;
        }
        set
        {
            d_vmMain.OrderTypeVisibility = value;
        }
    }

    /// <summary>
    /// Gets or sets the spread that is being traded.
    /// </summary>
    public Spread Spread
    {
        get
        {
            return d_vmMain.Spread;
        }
        set
        {
            // The incoming spread is wrapped in a new Spread instance, so edits made on the ticket
            // go to that instance while the getter returns it.
            d_vmMain.Spread = new Spread(value);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds a leg the spread order ticket.
    /// </summary>
    /// <param name="leg">The leg to add.</param>
public void AddLeg(Leg leg)
    {
        d_vmMain.AddPosition(leg);
    }

    /// <summary>
    /// Clears all the current legs. 
    /// </summary>
public void ClearLegs()
    {
        d_vmMain.ClearPositions();
    }

    /// <summary>
    /// Updates the total and color.
    /// </summary>
private void UpdateTotal()
    {
        decimal total = 0;

        // This writes Content and Foreground directly, replacing the label's bindings to TotalCost
        // and TotalCostColor, which then no longer update.
        d_lblTotal.Content = "Total: " + total;
        d_lblTotal.Foreground = total >= 0 ? Brushes.Green : Brushes.Red;
    }

    /// <summary>
    /// Handles the Click event of the d_cmdPlaceOrder control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
private void d_cmdPlaceOrder_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // With no subscriber the click does nothing; host handler exceptions are logged and
            // swallowed so the UI thread keeps running.
            if (PlaceOrderClicked != null)
            {
                PlaceOrderClicked.Invoke(this, EventArgs.Empty);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Handles the Click event of the d_cmdCancel control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Same as place order: no subscriber means no effect, and handler exceptions are only
            // logged.
            if (CancelOrderClicked != null)
            {
                CancelOrderClicked.Invoke(this, EventArgs.Empty);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Handles the PropertyChanged event of the d_vmMain control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
private void d_vmMain_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // No property name is acted on; all changes reach the view through bindings instead.
        switch (e.PropertyName)
        {
            default:
                break;
        }
    }

    #endregion
}
}
