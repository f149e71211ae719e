/*
 * Displays one spread: its underlying symbol, a row control per leg, a risk graph, and delta and
 * equity labels. Assigning Spread rebuilds the leg rows and the graph and then refreshes the
 * labels, while UpdateView only refreshes the labels and the existing rows. The Flatten button
 * raises Flattened for the hosting container to handle, and clicking the risk graph opens an
 * analyzer window for the spread at CurrentDate.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.Analyzer;
using ValreNex.OptionNavigator.Views.MarketControls;

namespace ValreNex.OptionNavigator.Views.History.Views
{
  /// <summary>
  /// Interaction logic for SpreadNewControl.xaml
  /// </summary>
  public partial class SpreadNewControl : UserControl
  {
    private SpreadNew m_spreadNew = new SpreadNew();

    public DateTime CurrentDate { get; set; }

    public SpreadNewControl()
    {
      // CurrentDate defaults to the moment of construction until a container sets it, and it is
      // the date the analyzer receives when the graph is clicked.
      CurrentDate = DateTime.Now;
      InitializeComponent();
    }

    public SpreadNewControl(SpreadNew spread)
      :this()
    {
      Spread = spread;
    }

    public SpreadNew Spread
    {
      get { return m_spreadNew; }
      set
      {
        m_spreadNew = value;
        BuildView();
      }
    }

    private event EventHandler m_eventHandlerFlattened;

    public event EventHandler Flattened
    {
      add { m_eventHandlerFlattened = (EventHandler)System.Delegate.Combine(m_eventHandlerFlattened, value); }
      remove { m_eventHandlerFlattened = (EventHandler)System.Delegate.Remove(m_eventHandlerFlattened, value); }
    }

    public void UpdateView()
    {
      d_lblDelta.Content = "Delta: " + m_spreadNew.Delta.ToString("F2");
      d_lblEquity.Content = "Equity: " + m_spreadNew.SpreadPositionsTotalEquity.ToString("C");

      foreach (SpreadPositionControl spdPosCtrl in d_stkLegs.Children)
      {
        spdPosCtrl.UpdateView();
      }
    }

    private void BuildView()
    {
      // Rows are cleared first so that reassigning Spread does not duplicate legs. The symbol
      // label comes from the first leg only: an option leg shows its underlying's symbol and any
      // other security shows its own. With no legs, the label keeps its previous content.
      d_stkLegs.Children.Clear();

      bool bFirstAdd = true;
      foreach(SpreadPosition spdPos in m_spreadNew.SpreadPositions)
      {
        d_stkLegs.Children.Add(new SpreadPositionControl(spdPos));

        if (bFirstAdd)
        {
          bFirstAdd = false;
          if (spdPos.Security is Models.MarketClasses.Option)
          {
            d_lblUnderlyingSymbol.Content = ((Models.MarketClasses.Option)spdPos.Security).Underlying.Symbol;
          }
          else
          {
            d_lblUnderlyingSymbol.Content = spdPos.Security.Symbol;
          }
        }
      }

      d_riskGraph.SpreadType = ValreNex.OptionNavigator.Models.MarketInterfaces.SpreadType.Custom;
      d_riskGraph.CustomSpread = m_spreadNew;

      UpdateView();
    }

    private void d_cmdCollapse_Collapsed(object sender, EventArgs e)
    {
      try
      {
        // This fixes the grid at 32 units high. Expanding sets NaN, which WPF treats as automatic
        // sizing, so the grid grows back to fit its content.
        d_gridMain.Height = 32;
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }

    private void d_cmdCollapse_Expanded(object sender, EventArgs e)
    {
      try
      {
        d_gridMain.Height = double.NaN;
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }

    private void d_cmdFlatten_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // The event is raised through FireEventHandlerAsync with null arguments, and the
        // container's handler re-posts its work to the dispatcher.
        FireEvent.FireEventHandlerAsync(m_eventHandlerFlattened, this, null);
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }

    private void d_riskGraph_Clicked(object sender, EventArgs e)
    {
      try
      {
        // The analyzer receives a Spread built from this SpreadNew, together with CurrentDate.
        AnalyzerFactory.Instance.ShowAnalyzerWindow(new Models.MarketClasses.Spread(m_spreadNew), CurrentDate);
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }

    private void d_riskGraph_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      try
      {
        d_riskGraph.BorderBrush = System.Windows.Media.Brushes.Orange;
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }

    private void d_riskGraph_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      try
      {
        d_riskGraph.BorderBrush = System.Windows.Media.Brushes.Transparent;
      }
      catch (Exception x)
      {
        Log.Error(x);
      }
    }
  }
}
