// Generic using()'s
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

// Our using's
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.Views.Chain;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Controllers.DataProvider;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.History;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Views.Outlook;
using ValreNex.OptionNavigator.Views.Portfolio;
using ValreNex.OptionNavigator.Views.ProbabilityCalculator;
using ValreNex.OptionNavigator.Views.WPFControls;

namespace ValreNex.OptionNavigator.Client.OEControl
{
  public partial class SymbolSelectorWindow2 : UserControl, IWindowContent
  {
#region fields
#endregion

#region constructors
    public SymbolSelectorWindow2()
    {
      InitializeComponent();

      this.SelectedSymbol = "";
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one leaves the symbol text box at its XAML
    /// default.
    /// </summary>
    public SymbolSelectorWindow2( List<string> symbols )
    {
      InitializeComponent();

      this.Symbols = symbols;
    }

#endregion

#region events
    public event SingleEventArgHandler<object> ContentClosed;
#endregion

#region properties
    /// <summary>
    /// The getter is a lazy iterator that reads the list's items at enumeration time and assumes
    /// every item is a ListBoxItem, as the setter creates them. The setter replaces all existing
    /// items.
    /// </summary>
    public IEnumerable<string> Symbols
    {
      get
      {
        foreach (ListBoxItem item in d_lstSymbols.Items)
        {
          string strReturn = item.Content as string;
          yield return strReturn;
        }
      }
      set 
      {
        d_lstSymbols.Items.Clear();

        // Each symbol is wrapped in its own ListBoxItem, so the getter can read it back through
        // Content.
        foreach (string sym in value)
        {
          ListBoxItem item = new ListBoxItem();

          item.Content = sym;
          d_lstSymbols.Items.Add(item);
        }
      }
    }

    public string SelectedSymbol
    {
      get { return d_txtSymbol.Text; }
      set { d_txtSymbol.Text = value; }
    }
#endregion

#region event handlers

    /// <summary>
    /// Raises ContentClosed with an empty argument; the host reads the chosen symbol from
    /// SelectedSymbol afterwards.
    /// </summary>
    private void d_cmdOK_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        this.SelectedSymbol = d_txtSymbol.Text;

        if( ContentClosed != null )
          ContentClosed( this, new SingleEventArg<object>());
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Clearing SelectedSymbol before ContentClosed fires lets the host tell Cancel from OK, unless
    /// OK was pressed with an empty text box.
    /// </summary>
    private void d_cmdCancel_Click( object sender, RoutedEventArgs e )
    {
      try
      {
        this.SelectedSymbol = "";

        if (ContentClosed != null)
          ContentClosed(this, new SingleEventArg<object>());
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    /// <summary>
    /// Copies the clicked symbol into the text box, so OK returns it. If the selection is cleared,
    /// SelectedValue is null and the resulting exception is logged.
    /// </summary>
    private void d_lstSymbols_SelectionChanged( object sender, SelectionChangedEventArgs e )
    {
      try
      {
        d_txtSymbol.Text = ((ListBoxItem)d_lstSymbols.SelectedValue).Content as string;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private void d_txtSymbol_TextChanged( object sender, TextChangedEventArgs e )
    {
    }

#endregion

    public void CloseContent()
    {
    }

    /// <summary>
    /// Focusing the text box and selecting all its text lets typing replace any preset symbol
    /// immediately.
    /// </summary>
    private void Window_Loaded( object sender, RoutedEventArgs e )
    {
      try
      {
        Keyboard.Focus(d_txtSymbol);
        d_txtSymbol.SelectAll();
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }


  }
}
