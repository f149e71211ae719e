/*
 * Hosts a vertical stack of SpreadNewControl views, one per spread, and keeps a matching list of
 * the spread objects for the Spreads property. AddSpread creates and wires a control, and
 * UpdateView refreshes each child and totals their open equity into a green or red label. A
 * child's Flattened event is posted to the dispatcher, so OnFlatten can drop the control and add
 * closing legs. The CurrentDate setter pushes the date into each child present at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.MarketControls;

namespace ValreNex.OptionNavigator.Views.History.Views
{
  /// <summary>
  /// Interaction logic for SpreadControlContainer.xaml
  /// </summary>
  public partial class SpreadControlContainer : UserControl
  {
    /// <summary>
    /// This list is kept alongside the stack children. AddSpread, RemoveSpread and ClearSpreads
    /// update both, while OnFlatten removes only the control.
    /// </summary>
    private List<SpreadNew> m_listSpreads = new List<SpreadNew>();

    private DateTime m_dtCurrentDate = DateTime.MinValue;
    public DateTime CurrentDate
    {
      get
      {
        return m_dtCurrentDate;
      }
      set
      {
        m_dtCurrentDate = value;

        // Every child of the stack is cast to SpreadNewControl here and in the other loops, so
        // nothing else may be added to it. A control added later keeps the date its own
        // constructor set.
        foreach (SpreadNewControl spreadCtrl in d_stkMain.Children)
        {
          spreadCtrl.CurrentDate = m_dtCurrentDate;
        }
      }
    }

    public IEnumerable<SpreadNew> Spreads
    {
      get { return m_listSpreads; }
    }

    public ScrollBarVisibility VerticalScrollBarVisibility
    {
      get { return d_gridScrollMain.VerticalScrollBarVisibility; }
      set { d_gridScrollMain.VerticalScrollBarVisibility = value; }
    }

    public decimal TotalEquity
    {
      get
      {
        decimal dcTotal = 0;
        foreach (SpreadNewControl spreadCtrl in d_stkMain.Children)
        {
          dcTotal += spreadCtrl.Spread.SpreadPositionsTotalEquity;
        }

        return dcTotal;
      }
    }

    public SpreadControlContainer()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The control is subscribed to Flattened before it is shown, and the open-equity label is
    /// recomputed to include the new spread.
    /// </summary>
    public void AddSpread(SpreadNew spread)
    {
      SpreadNewControl spreadCtrl = new SpreadNewControl(spread);
      spreadCtrl.Flattened += new EventHandler(spreadCtrl_Flattened);
      
      d_stkMain.Children.Add(spreadCtrl);
      m_listSpreads.Add(spread);

      UpdateView();
    }

    void spreadCtrl_Flattened(object sender, EventArgs e)
    {
      try
      {
        // BeginInvoke queues OnFlatten on this control's dispatcher, so the removal from the stack
        // and the view update run on the UI thread, whichever thread raised Flattened.
        Dispatcher.BeginInvoke((Action<SpreadNewControl>)(OnFlatten), (SpreadNewControl)sender);
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }

    private void OnFlatten(SpreadNewControl control)
    {
      try
      {
        SpreadNew spreadClone = control.Spread;
        d_stkMain.Children.Remove(control);

        Models.MarketClasses.Options.FillNew fill;
        // For each leg, a fill is built at the security's current BestPrice with the same quantity
        // and the opposite direction, stamped with the spread's id, name and CurrentDate. It is
        // added back to the spread as a new position, so every leg gets an offsetting one.
        foreach (Models.MarketClasses.Options.SpreadPosition spdPos in spreadClone.SpreadPositions)
        {
          fill = new ValreNex.OptionNavigator.Models.MarketClasses.Options.FillNew(spdPos.Security.BestPrice,
                                                                                    spdPos.Quantity,
                                                                                    "",
                                                                                    "",
                                                                                    spreadClone.GuidID,
                                                                                    spreadClone.Name,
                                                                                    spdPos.Direction == Models.MarketInterfaces.Direction.Buy ? Models.MarketInterfaces.Direction.Sell : Models.MarketInterfaces.Direction.Buy,
                                                                                    spdPos.Security.Symbol,
                                                                                    CurrentDate,
                                                                                    100);

          spreadClone.AddSpreadPosition(new ValreNex.OptionNavigator.Models.MarketClasses.Options.SpreadPosition(fill, "", spdPos.Security), true);
        }

        UpdateView();
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }

    public void RemoveSpread(SpreadNew spread)
    {
      List<SpreadNewControl> listSpreadsToRemove = new List<SpreadNewControl>();

      // Matches are gathered first and removed in a second loop, because removing from Children
      // while enumerating it would invalidate the enumerator. Every control showing this spread is
      // removed, but only the first list entry.
      foreach (SpreadNewControl spreadCtrl in d_stkMain.Children)
      {
        if (spreadCtrl.Spread == spread)
        {
          listSpreadsToRemove.Add(spreadCtrl);
        }
      }

      foreach (SpreadNewControl spreadCtrl in listSpreadsToRemove)
      {
        d_stkMain.Children.Remove(spreadCtrl);
      }

      if (m_listSpreads.Contains(spread))
      {
        m_listSpreads.Remove(spread);
      }
    }

    public void ClearSpreads()
    {
      d_stkMain.Children.Clear();
      m_listSpreads.Clear();
    }

    public void UpdateView()
    {
      decimal dcOpenEquity = 0;
      foreach (SpreadNewControl spreadCtrl in d_stkMain.Children)
      {
        spreadCtrl.UpdateView();
        dcOpenEquity += spreadCtrl.Spread.SpreadPositionsTotalEquity;
      }

      d_lblOpenEquity.Content = "Open Equity: " + dcOpenEquity.ToString("C");
      
      // A zero total counts as non-negative and shows in the green brush. Both brushes are looked
      // up by key in this control's resources.
      if (dcOpenEquity >= 0)
      {
        d_lblOpenEquity.Foreground = (System.Windows.Media.Brush)Resources["r_brushGreen4"];
      }
      else
      {
        d_lblOpenEquity.Foreground = (System.Windows.Media.Brush)Resources["r_brushRed4"];
      }
    }

    private void SpreadControl_GraphClicked(object sender, SingleEventArg<SpreadControl> e)
    {
      try
      {
        SpreadControl spreadCtrlClicked = sender as SpreadControl;
        Models.MarketClasses.Spread spreadContext = spreadCtrlClicked.Spread;
        List<Models.MarketClasses.Spread> listOtherVisibleSpreads = new List<Models.MarketClasses.Spread>();
        
        // Collects every other child whose spread has the same underlying symbol, then opens the
        // analyzer for the clicked spread with those spreads as companions.
        foreach (SpreadControl spreadCtrl in d_stkMain.Children)
        {
          if (spreadCtrl != spreadCtrlClicked && spreadCtrl.Spread.Underlying.Symbol == spreadContext.Underlying.Symbol)
          {
            listOtherVisibleSpreads.Add(spreadCtrl.Spread);
          }
        }

        AnalyzerFactory.Instance.ShowAnalyzerWindow(((SpreadControl)sender).Spread, listOtherVisibleSpreads);
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }
  }
}
