/*
 * Lets the user pick a symbol from a list by typing or clicking, and reports the result through
 * ContentClosed. As the user types, TextChanged selects the first list item that starts with the
 * typed text, ignoring case, and shows the untyped rest in d_lblRemainder. Clicking an item copies
 * it into the text box, and OK or losing focus expands a typed prefix to the first full match. OK
 * keeps the result in SelectedSymbol, while Cancel and CloseContent clear it before raising the
 * event.
 */
using System.Collections.Generic ;
using System.Windows.Input      ;
using System.Windows            ;
using System.Windows.Controls   ;
using System.ComponentModel     ;

using ValreNex.OptionNavigator.Views          ;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels ;

using ValreNex.OptionNavigator.Views.GenericControls            ;
using ValreNex.OptionNavigator.CoreResources                    ;
using ValreNex.OptionNavigator.CoreResources.EventHelpers       ;

namespace ValreNex.OptionNavigator.Views.MarketControls 
  {
  /// <summary>Interaction logic for SymbolSelectorControl.xaml</summary>
  public partial class SymbolSelectorControl : UserControl, IWindowContent 
    {
    /// <summary>
    /// Sorted copy of the symbols, scanned in order by the OK and lost-focus handlers, so the first
    /// prefix match wins.
    /// </summary>
    private List<string>         m_listSymbols    = new List<string>() ;
		private SingleEventArgHandler<object> d_closeEvent      ;
    /// <summary>
    /// Set only while the code itself changes the list selection, so d_lstSymbols_SelectionChanged
    /// does not copy the item back into the text box.
    /// </summary>
    private bool                  m_bHighlighting   ;

    /// <summary>
    /// Raised by OK, Cancel and CloseContent with this control as sender; an empty SelectedSymbol
    /// means the selection was canceled.
    /// </summary>
    public event SingleEventArgHandler<object> ContentClosed
      {
      add    { this.d_closeEvent += value; }
      remove { this.d_closeEvent -= value; }
      } // event ContentClosed

    public SymbolSelectorControl()
      {
      InitializeComponent() ;
      SelectedSymbol = "" ;
      }

    public SymbolSelectorControl(List<string> symbols)
      {
      InitializeComponent() ;
      Symbols = symbols ;
      }

    /// <summary>
    /// Reads the ListBox items each time it is enumerated, so it reflects the items at that moment.
    /// </summary>
    public IEnumerable<string> Symbols
      {
      get 
        {
        foreach (ListBoxItem item in d_lstSymbols.Items)
          {
          string strReturn = item.Content as string ;
          yield return strReturn ;
          }
        }

      set 
        {
        // Both stores are cleared so a new set replaces the old one instead of appending to it.
        d_lstSymbols.Items.Clear() ;
        m_listSymbols.Clear() ;
        foreach(string strSymbol in value) 
          {
          ListBoxItem item = new ListBoxItem() ;
          item.Content = strSymbol ;
          d_lstSymbols.Items.Add( item ) ;
          m_listSymbols.Add( strSymbol ) ;
          }
        m_listSymbols.Sort() ;
        // Sorts the ListBox view by item text, so the TextChanged scan over the items finds the
        // alphabetically first match.
        d_lstSymbols.Items.SortDescriptions.Add
          (new SortDescription("Content", ListSortDirection.Ascending)) ;
        }
      } // Symbols class property

    public string SelectedSymbol
      {
      // The text box is the only store for the selection.
      get { return d_txtSymbol.Text ; }
      set { d_txtSymbol.Text = value ; }
      } // SelectedSymbol class property 

    #region IWindowContent Members
    public void CloseContent() 
      {
      SelectedSymbol = "" ; // canceled selection? 
      if (d_closeEvent != null) 
        {
        d_closeEvent(this, new SingleEventArg<object>()) ;
        } // if ()
      } // CloseContent()  
    #endregion

    private void d_cmdOK_Click(object sender, RoutedEventArgs e)
      {
      try
        {
        // Completes a partial entry: among IBM, INTC and MSFT, typing "in" matches "intc", so the
        // text becomes "INTC". With no match the typed text stays as it is, and an empty box skips
        // the scan.
        if (d_txtSymbol.Text.Length > 0) 
          {
          string strLower;
          foreach (string strSym in m_listSymbols)
            {
            strLower = strSym.ToLower();
            if (strLower.StartsWith(d_txtSymbol.Text.ToLower()))
              {               
              d_txtSymbol.Text = strSym;
              d_lblRemainder.Content = "";
              break;
              } // if (strLower.StartsWith(d_txtSymbol.Text.ToLower()))
            } // foreach (string...
          } // if (d_txtSymbol.Text.Length > 0) 
        // Whatever the box holds now, completed or not, becomes the result before the close event
        // fires.
        SelectedSymbol = d_txtSymbol.Text ;
				if (d_closeEvent != null) 
					{
					d_closeEvent(this, new SingleEventArg<object>()) ;
          }
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }

    private void d_cmdCancel_Click(object sender, RoutedEventArgs e)
      {
      try
        {
        SelectedSymbol = "" ; // canceled selection? 
				if (d_closeEvent != null) 
					{
					d_closeEvent(this, new SingleEventArg<object>()) ;
          }
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }

    private void d_lblRemainder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
      try
        {
        // Clicking the remainder hint puts the caret after the typed text so typing can continue.
        Keyboard.Focus(d_txtSymbol);
        d_txtSymbol.SelectionStart = d_txtSymbol.Text.Length ;
        d_txtSymbol.SelectionLength = 0 ;
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }

    private void d_lstSymbols_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
      try
        {
        // Copies only a selection the user made; the copy then runs TextChanged, which selects the
        // same item again under the flag.
        if (! m_bHighlighting)
          {
          d_txtSymbol.Text = (d_lstSymbols.SelectedValue as ListBoxItem).Content as string ;
          } // if (! m_bHighlighting)
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }

    private void d_txtSymbol_LostFocus(object sender, RoutedEventArgs e)
      {
      try
        {
        // Uses the same completion as OK but does not close, so leaving the box with "ms" turns it
        // into "MSFT".
        if (d_txtSymbol.Text.Length > 0) 
          {
          string strLower;
          foreach (string strSym in m_listSymbols)
            {
            strLower = strSym.ToLower();
            if (strLower.StartsWith(d_txtSymbol.Text.ToLower()))
              {               
              d_txtSymbol.Text = strSym;
              d_lblRemainder.Content = "";
              break;
              } // if (strLower.StartsWith(d_txtSymbol.Text.ToLower()))
            } // foreach (string...
          } // if (d_txtSymbol.Text.Length > 0) 
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }

    private void d_txtSymbol_GotFocus(object sender, RoutedEventArgs e)
      {
      try
        {
        // Lets the next keystroke replace the previous symbol.
        d_txtSymbol.SelectAll();
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }

    private void d_txtSymbol_TextChanged(object sender, TextChangedEventArgs e)
      {
      try
        {
        string      strText   = d_txtSymbol.Text.ToLower() ;
        string      strLower  ;         
        ListBoxItem item      ;
        // Hint and selection are reset first, so no stale remainder or highlight is left when
        // nothing matches.
        d_lblRemainder.Content = ""  ;

        m_bHighlighting = true ;
        d_lstSymbols.SelectedItem = null ;
        m_bHighlighting = false ;

        if (strText.Length > 0) 
          {
          foreach (ListBoxItem itemLoop in d_lstSymbols.Items)
            {
            item = itemLoop ;
            string strContent = (string)item.Content ;
            strLower = strContent.ToLower() ;
            // Only the first match is used: typing "i" among IBM and INTC selects IBM.
            if (strLower.StartsWith(strText))
              {               
              // The remainder keeps the item's own case, so "in" over INTC shows "TC".
              d_lblRemainder.Content = strContent.Substring(strText.Length);
              d_lstSymbols.ScrollIntoView(item) ;
              m_bHighlighting = true ;
              item.IsSelected = true ;
              m_bHighlighting = false ;
              break ;
              } // if (strLower.StartsWith(...
            } // foreach ...
          } // if (strText.Length > 0)
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }

    private void Window_Loaded(object sender, RoutedEventArgs e)
      {
      try
        {
        // On load the caret goes to the text box with its text selected, so the user can type at
        // once.
        Keyboard.Focus(d_txtSymbol);
        d_txtSymbol.SelectAll();
        }
      catch (System.Exception ex) 
        {
        Log.Error(ex);
        }
      }
    } // partial class SymbolSelectorControl
  } // namespace ValreNex.OptionNavigator.Views.MarketControls
