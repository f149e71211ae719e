/*
 * Shows a trade history summary. Each input property stores its value and writes it to its own
 * label, as currency or as a plain count. Setting TotalWinners, TotalLosers, GrossProfit or
 * GrossLoss also recomputes the derived labels from those four stored fields: average trade,
 * winning percentage, average win and loss, net profit and total trades. OpenEquity, LargestWin
 * and LargestLoss only update their own labels.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.History
{
  /// <summary>
  /// Interaction logic for SummaryControl.xaml
  /// </summary>
  public partial class SummaryControl : UserControl
  {
    private decimal _dcOpenEquity = 0;
    public decimal OpenEquity
    {
      get { return _dcOpenEquity; }
      set
      {
        _dcOpenEquity = value;
        d_lblOpenEquity.Content = _dcOpenEquity.ToString("C");        
      }
    }

    private int _nTotalWinners = 0;
    public int TotalWinners
    {
      get { return _nTotalWinners; }
      set
      {
        _nTotalWinners = value;
        d_lblTotalWinners.Content = _nTotalWinners.ToString();
        UpdateCalculatedValues();
      }
    }

    private decimal _dcGrossProfit = 0;
    public decimal GrossProfit
    {
      get { return _dcGrossProfit; }
      set
      {
        _dcGrossProfit = value;
        d_lblGrossProfit.Content = _dcGrossProfit.ToString("C");
        UpdateCalculatedValues();
      }
    }

    private decimal _dcLargestWin = 0;
    public decimal LargestWin
    {
      get { return _dcLargestWin; }
      set
      {
        _dcLargestWin = value;
        d_lblLargestWin.Content = _dcLargestWin.ToString("C");
      }
    }

    private int _nTotalLosers = 0;
    public int TotalLosers
    {
      get { return _nTotalLosers; }
      set
      {
        _nTotalLosers = value;
        d_lblTotalLosers.Content = _nTotalLosers.ToString();
        UpdateCalculatedValues();
      }
    }

    private decimal _dcGrossLoss = 0;
    public decimal GrossLoss
    {
      get { return _dcGrossLoss; }
      set
      {
        _dcGrossLoss = value;
        d_lblGrossLoss.Content = _dcGrossLoss.ToString("C");
        UpdateCalculatedValues();
      }
    }

    private decimal _dcLargestLoss = 0;
    public decimal LargestLoss
    {
      get { return _dcLargestLoss; }
      set
      {
        _dcLargestLoss = value;
        d_lblLargestLoss.Content = _dcLargestLoss.ToString("C");
      }
    }

    public SummaryControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// This goes through the setters, so every label is reset as well. The recompute runs after
    /// each of the four inputs, and only the last one, from GrossLoss, sees all of them at zero,
    /// which leaves the derived labels at zero.
    /// </summary>
    public void Clear()
    {
      OpenEquity = 0;
      TotalWinners = 0;
      GrossProfit = 0;
      LargestWin = 0;
      TotalLosers = 0;
      GrossLoss = 0;
      LargestLoss = 0;
    }

    /// <summary>
    /// Net profit is the plain sum of GrossProfit and GrossLoss, so losses are expected as negative
    /// amounts. For example, 3 winners, 1 loser, gross profit 600 and gross loss -200 give net 400,
    /// average trade 100, winning 75.00%, average win 200 and average loss -200. Each division is
    /// guarded, so a zero count shows zero instead of throwing.
    /// </summary>
    private void UpdateCalculatedValues()
    {
      int nTotalTrades = TotalWinners + TotalLosers;
      decimal dcTotalNetProfit = GrossProfit + GrossLoss;

      d_lblAverageTrade.Content = ((nTotalTrades > 0) ? (dcTotalNetProfit / nTotalTrades) : 0).ToString("C");
      d_lblWinningPct.Content = (((nTotalTrades > 0) ? ((decimal)TotalWinners / nTotalTrades) * 100 : 0).ToString("F2") + "%");
      d_lblAverageWin.Content = ((TotalWinners > 0) ? (GrossProfit / TotalWinners) : 0).ToString("C");
      d_lblAverageLoss.Content = ((TotalLosers > 0) ? (GrossLoss / TotalLosers) : 0).ToString("C");
      d_lblTotalNetProfit.Content = (GrossProfit + GrossLoss).ToString("C");
      d_lblTotalTrades.Content = nTotalTrades.ToString();

    }
  }
}
