/*
 * Builds and maintains one row of an option chain: a label for each chain column, showing a call
 * spread on one side, a put spread on the other and up to four strike cells between them. The
 * constructor calls Initialize, which takes every label from the shared LabelCache into
 * m_dictCells, so every property setter and mouse handler can then index that dictionary directly.
 * UpdateView later rewrites only the visible columns from the current spread values. The bid and
 * ask cells keep their resting brush in Tag, which lets hover, selection and background changes
 * repaint a whole side and then restore the at-the-money color. Clicks, hovers and context-menu
 * choices on the bid and ask cells become Buy or Sell directions for events, alerts and the
 * analyzer, and Dispose unhooks the labels and returns them to the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.CoreResources;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows;
#pragma warning disable 618 //use of new markets
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Views.MarketControls;
using ValreNex.OptionNavigator.Controllers.ClientControllers;

namespace ValreNex.OptionNavigator.Views.Chain
{
    /// <summary>
    /// Owns borrowed cache labels rather than being a control itself; callers read them through
    /// Cells, and Dispose must run so the labels go back to LabelCache with their handlers removed.
    /// </summary>
    class OptionSeriesRow : IDisposable
    {
        /// <summary>
        /// Drives UpdateView, which refreshes only these columns; cells for other columns keep
        /// whatever they showed when last refreshed.
        /// </summary>
        private List<Column> m_listVisibleColumns;
        /// <summary>
        /// Same instance as m_spreadPut when the constructor gets no put spread, so both sides of
        /// the row then show one spread.
        /// </summary>
        private Spread m_spreadCall;
        private Spread m_spreadPut;
        /// <summary>
        /// Exactly one label per Column key after Initialize; Add throws on a duplicate key, and
        /// the indexers used across the class throw KeyNotFoundException once Dispose has cleared
        /// it.
        /// </summary>
        private Dictionary<Column, Label> m_dictCells = new Dictionary<Column, Label>();
        /// <summary>
        /// Formats prices, bid/ask and strikes; chosen in Initialize from the first leg's security,
        /// with a fallback.
        /// </summary>
        private PriceFormat m_priceFormat;
        /// <summary>
        /// Formats Greeks and implied volatility; null from the constructor is replaced with a
        /// default in Initialize.
        /// </summary>
        private PriceFormat m_priceFormatGreeks;
        /// <summary>
        /// Captured once when the row is created and passed as the reference date to
        /// ProbabilityOfProfit and the analyzer; callers may overwrite it.
        /// </summary>
        public DateTime Today = DateTime.Now;

        /// <summary>
        /// These three defaults are overwritten by the constructor before Initialize reads them.
        /// </summary>
        private Brush m_brushBackground = Brushes.White;
        private Brush m_brushAtmBk = Brushes.Olive;
        private Brush m_brushStrikeBk = Brushes.Tan;
        private bool m_bSelected = false;

        /// <summary>
        /// One TextBlock serves as the tooltip for both ask cells and another for both bid cells;
        /// the words match the directions the click handlers raise.
        /// </summary>
        private TextBlock m_txbBuy = new TextBlock();
        private TextBlock m_txbSell = new TextBlock();
        /// <summary>
        /// One menu shared by the four bid/ask cells; its Tag is set by the right-click handlers to
        /// the label that was clicked, which the menu handlers use to pick the spread and
        /// direction.
        /// </summary>
        private ContextMenu m_ctxMenuRightClick = new ContextMenu();

        /// <summary>
        /// Read only in Initialize to decide whether the call or the put bid/ask pair gets the
        /// at-the-money brush.
        /// </summary>
        private decimal m_dcATM;

        /// <summary>
        /// UI-thread dispatcher used to post probability-of-profit results from the background task
        /// back to the buttons.
        /// </summary>
        Dispatcher m_dispatcher;

        /// <summary>
        /// Stores every brush and format before calling Initialize, because Initialize reads
        /// Background, AtmBackground, StrikeBackground and the Greek format while it builds the
        /// cells.
        /// </summary>
        public OptionSeriesRow(Dispatcher dispatcher, Spread spreadCall, Spread spreadPut, List<Column> visibleColumns, decimal atmPrice, Brush background, Brush atmBackground, Brush strikeBackground, PriceFormat priceFormatGreeks = null)
        {
            m_dispatcher = dispatcher;
            m_txbBuy.FontWeight = FontWeights.Bold;
            m_txbSell.FontWeight = FontWeights.Bold;
            m_txbBuy.Foreground = Brushes.Green;
            m_txbSell.Foreground = Brushes.DarkRed;
            m_txbSell.Text = "Sell";
            m_txbBuy.Text = "Buy";

            m_dcATM = atmPrice;

            // A null put spread falls back to the call spread, so the put-side cells are filled
            // from the same data instead of failing on null.
            if (spreadPut == null)
                spreadPut = spreadCall;

            m_listVisibleColumns = visibleColumns;

            m_spreadCall = spreadCall;
            m_spreadPut = spreadPut;

            m_brushBackground = background;
            m_brushAtmBk = atmBackground;
            m_brushStrikeBk = strikeBackground;

            m_priceFormatGreeks = priceFormatGreeks;

            // Must stay last; it fills m_dictCells, which every setter and handler depends on.
            Initialize();
        }
        /// <summary>
        /// Fills m_dictCells with every call, strike and put cell, sets the ATM coloring, the
        /// Calculate buttons, bid/ask cursors and tooltips, and the shared context menu; it runs
        /// once per row.
        /// </summary>
        void Initialize()
        {
            // Set before any cell exists; Selected and the hover handlers read these later.
            SelectedBackground = Brushes.LightCoral;
            HighlightBackground = Brushes.LightBlue;

            // Uses the first leg's security format when the spread has a leg and that format
            // string is non-empty; otherwise the fixed fallback format is used for every price
            // cell of the row.
            if (m_spreadCall.LegCount > 0 && m_spreadCall.GetLeg(0).Security.PricingInfo.PriceFormat.FormatString.Length > 0)
                m_priceFormat = m_spreadCall.GetLeg(0).Security.PricingInfo.PriceFormat;
            else
                m_priceFormat = new PriceFormat("0N2");

            if (m_priceFormatGreeks == null)
                m_priceFormatGreeks = new PriceFormat("0N4");

            // Each strike text starts empty, so Strike2 to Strike4 stay blank for spreads with
            // fewer legs, and all four stay blank for zero legs or more than four.
            string strStrike1 = "";
            string strStrike2 = "";
            string strStrike3 = "";
            string strStrike4 = "";
            // Formats one strike per leg for the first LegCount legs, up to four; e.g. a two-leg
            // spread with strikes 100 and 105 fills Strike1 and Strike2 only.
            switch (m_spreadCall.LegCount)
            {
                case 1:
                    strStrike1 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(0).StrikePrice);
                    break;
                case 2:
                    strStrike1 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(0).StrikePrice);
                    strStrike2 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(1).StrikePrice);
                    break;
                case 3:
                    strStrike1 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(0).StrikePrice);
                    strStrike2 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(1).StrikePrice);
                    strStrike3 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(2).StrikePrice);
                    break;
                case 4:
                    strStrike1 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(0).StrikePrice);
                    strStrike2 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(1).StrikePrice);
                    strStrike3 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(2).StrikePrice);
                    strStrike4 = m_priceFormat.FormatPrice(m_spreadCall.GetLegOption(3).StrikePrice);
                    break;
            }

            // Despite the names, these brushes become the bid/ask cell backgrounds and are stored
            // in their Tag; both start as the row background and one is switched to AtmBackground.
            Brush brushCallBorder = Background;
            Brush brushPutBorder = Background;

            // Four-leg spreads compare the ATM price with the second leg's strike, others with the
            // first leg's. Example: one leg at strike 100 and ATM 105 gives 105 > 100, so the call
            // pair is colored; ATM exactly 100 is not greater, so the put pair is. With no legs
            // neither pair changes.
            if (m_spreadCall.LegCount == 4)
            {
                if (m_dcATM > m_spreadCall.GetLegOption(1).StrikePrice)
                    brushCallBorder = AtmBackground;
                else
                    brushPutBorder = AtmBackground;
            }
            else if (m_spreadCall.LegCount > 0)
            {
                if (m_dcATM > m_spreadCall.GetLegOption(0).StrikePrice)
                    brushCallBorder = AtmBackground;
                else
                    brushPutBorder = AtmBackground;
            }

            // Volume and open interest are cast to int so they take the int overload, which has no
            // price format.
            m_dictCells.Add(Column.CallSymbol, GetCachedLabel(m_spreadCall.Symbol, Side.Call));
            m_dictCells.Add(Column.CallLast, GetCachedLabel(m_spreadCall.Last, m_priceFormat, Side.Call));
            m_dictCells.Add(Column.CallTPrice, GetCachedLabel(m_spreadCall.TheoreticalPrice, m_priceFormat, Side.Call));
            m_dictCells.Add(Column.CallIV, GetCachedLabel(m_spreadCall.ImpliedVolatility, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CallVolume, GetCachedLabel((int)m_spreadCall.Volume, Side.Call));
            m_dictCells.Add(Column.CallOI, GetCachedLabel((int)m_spreadCall.OpenInterest, Side.Call));
            m_dictCells.Add(Column.CallDelta, GetCachedLabel(m_spreadCall.Delta, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CallTheta, GetCachedLabel(m_spreadCall.Theta, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CallGamma, GetCachedLabel(m_spreadCall.Gamma, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CallVega, GetCachedLabel(m_spreadCall.Vega, m_priceFormatGreeks, Side.Call));
            // Only the bid/ask cells use the overloads with an explicit brush, which also stores
            // that brush in Tag as the cell's resting color.
            m_dictCells.Add(Column.CallBid, GetCachedLabel(m_spreadCall.Bid, m_priceFormat, Side.Call, brushCallBorder));
            m_dictCells.Add(Column.CallAsk, GetCachedLabel(m_spreadCall.Ask, m_priceFormat, Side.Call, brushCallBorder));
            
            m_dictCells.Add(Column.CustomCallDelta, GetCachedLabel(m_spreadCall.CustomDelta, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CustomCallGamma, GetCachedLabel(m_spreadCall.CustomGamma, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CustomCallIV, GetCachedLabel(m_spreadCall.CustomIV, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CustomCallTheta, GetCachedLabel(m_spreadCall.CustomTheta, m_priceFormatGreeks, Side.Call));
            m_dictCells.Add(Column.CustomCallTPrice, GetCachedLabel(m_spreadCall.CustomTheoreticalPrice, m_priceFormat, Side.Call));
            m_dictCells.Add(Column.CustomCallVega, GetCachedLabel(m_spreadCall.CustomVega, m_priceFormatGreeks, Side.Call));
            // Intrinsic and time value are computed here once for the first display; UpdateView
            // recomputes them on every refresh of those columns.
            m_dictCells.Add(Column.CallIntrinsic, GetCachedLabel(m_spreadCall.IntrinsicValue(), m_priceFormat, Side.Call));
            m_dictCells.Add(Column.CallTimeValue, GetCachedLabel(m_spreadCall.TimeValue(), m_priceFormat, Side.Call));

            // The button sits as content inside an empty cache label so it occupies the CallPoP
            // cell; both Calculate buttons share click_Calculate, which tells them apart by
            // sender.
            Button cmdCallCalculate = new Button()
            {
                Content = "Calculate",
                Padding = new Thickness(0),
                FontSize = SystemFonts.CaptionFontSize - 1
            };
            cmdCallCalculate.Click += new RoutedEventHandler(click_Calculate);
            m_dictCells.Add(Column.CallPoP, GetCachedLabel(cmdCallCalculate, Side.Call));
            
            // Each strike cell defaults to a 1-unit left/right border, and the outer edges of the
            // strikes in use are widened to 2. Example: three legs give Strike1 a left edge of 2
            // and Strike3 a right edge of 2, while Strike2 keeps 1 on both sides; one leg widens
            // both edges of Strike1.
            Thickness borderThinkness = new Thickness(1, 0, 1, 0);
            Thickness borderThinkness1 = borderThinkness;
            Thickness borderThinkness3 = borderThinkness;
            Thickness borderThinkness2 = borderThinkness;
            Thickness borderThinkness4 = borderThinkness;
            switch (m_spreadCall.LegCount)
            {
                case 1:
                    borderThinkness1 = new Thickness(2, 0, 2, 0);
                    break;
                case 2:
                    borderThinkness1 = new Thickness(2, 0, 1, 0);
                    borderThinkness2 = new Thickness(1, 0, 2, 0);
                    break;
                case 3:
                    borderThinkness1 = new Thickness(2, 0, 1, 0);
                    borderThinkness3 = new Thickness(1, 0, 2, 0);
                    break;
                case 4:
                    borderThinkness1 = new Thickness(2, 0, 1, 0);
                    borderThinkness4 = new Thickness(1, 0, 2, 0);
                    break;
            }

            m_dictCells.Add(Column.Strike1, GetStrikeLabel(strStrike1, borderThinkness1));
            m_dictCells.Add(Column.Strike2, GetStrikeLabel(strStrike2, borderThinkness2));
            m_dictCells.Add(Column.Strike3, GetStrikeLabel(strStrike3, borderThinkness3));
            m_dictCells.Add(Column.Strike4, GetStrikeLabel(strStrike4, borderThinkness4));

            m_dictCells[Column.Strike1].FontWeight = FontWeights.Bold;
            m_dictCells[Column.Strike2].FontWeight = FontWeights.Bold;
            m_dictCells[Column.Strike3].FontWeight = FontWeights.Bold;
            m_dictCells[Column.Strike4].FontWeight = FontWeights.Bold;

            // The put side mirrors the call side, using the put bid/ask brush chosen above.
            m_dictCells.Add(Column.PutBid, GetCachedLabel(m_spreadPut.Bid, m_priceFormat, Side.Put, brushPutBorder));
            m_dictCells.Add(Column.PutAsk, GetCachedLabel(m_spreadPut.Ask, m_priceFormat, Side.Put, brushPutBorder));
            m_dictCells.Add(Column.PutVega, GetCachedLabel(m_spreadPut.Vega, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.PutGamma, GetCachedLabel(m_spreadPut.Gamma, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.PutTheta, GetCachedLabel(m_spreadPut.Theta, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.PutDelta, GetCachedLabel(m_spreadPut.Delta, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.PutOI, GetCachedLabel((int)m_spreadPut.OpenInterest, Side.Put));
            m_dictCells.Add(Column.PutVolume, GetCachedLabel((int)m_spreadPut.Volume, Side.Put));
            m_dictCells.Add(Column.PutIV, GetCachedLabel(m_spreadPut.ImpliedVolatility, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.PutTPrice, GetCachedLabel(m_spreadPut.TheoreticalPrice, m_priceFormat, Side.Put));
            m_dictCells.Add(Column.PutLast, GetCachedLabel(m_spreadPut.Last, m_priceFormat, Side.Put));
            m_dictCells.Add(Column.PutSymbol, GetCachedLabel(m_spreadPut.Symbol, Side.Put));
            
            m_dictCells.Add(Column.CustomPutDelta, GetCachedLabel(m_spreadPut.CustomDelta, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.CustomPutGamma, GetCachedLabel(m_spreadPut.CustomGamma, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.CustomPutIV, GetCachedLabel(m_spreadPut.CustomIV, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.CustomPutTheta, GetCachedLabel(m_spreadPut.CustomTheta, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.CustomPutTPrice, GetCachedLabel(m_spreadPut.CustomTheoreticalPrice, m_priceFormat, Side.Put));
            m_dictCells.Add(Column.CustomPutVega, GetCachedLabel(m_spreadPut.CustomVega, m_priceFormatGreeks, Side.Put));
            m_dictCells.Add(Column.PutIntrinsic, GetCachedLabel(m_spreadPut.IntrinsicValue(), m_priceFormat, Side.Put));
            m_dictCells.Add(Column.PutTimeValue, GetCachedLabel(m_spreadPut.TimeValue(), m_priceFormat, Side.Put));

            Button cmdPutCalculate = new Button()
            {
                Content = "Calculate",
                Padding = new Thickness(0),
                FontSize = SystemFonts.CaptionFontSize - 1
            };
            cmdPutCalculate.Click += new RoutedEventHandler(click_Calculate);
            m_dictCells.Add(Column.PutPoP, GetCachedLabel(cmdPutCalculate, Side.Put));

            // Only the four bid/ask cells get a hand cursor and tooltip; their Sell/Buy text
            // matches what Call_ and Put_MouseLeftButtonDown raise.
            m_dictCells[Column.CallBid].Cursor = Cursors.Hand;
            m_dictCells[Column.CallBid].ToolTip = m_txbSell;

            m_dictCells[Column.CallAsk].Cursor = Cursors.Hand;
            m_dictCells[Column.CallAsk].ToolTip = m_txbBuy;

            m_dictCells[Column.PutBid].Cursor = Cursors.Hand;
            m_dictCells[Column.PutBid].ToolTip = m_txbSell;

            m_dictCells[Column.PutAsk].Cursor = Cursors.Hand;
            m_dictCells[Column.PutAsk].ToolTip = m_txbBuy;

            // Built once and shared; each item handler reads m_ctxMenuRightClick.Tag to find which
            // cell opened it.
            ContextMenu contextMenu = m_ctxMenuRightClick;
            MenuItem menuItem;
            menuItem = new MenuItem();
            menuItem.Header = "Analyzer";
            menuItem.Click += new RoutedEventHandler(ContextMenu_Analyze_Click);
            contextMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Header = "Set Alert";
            menuItem.Click += new RoutedEventHandler(ContextMenu_SetAlert_Click);
            contextMenu.Items.Add(menuItem);

            // Attached to the four bid/ask cells only, so the menu handlers find a spread only
            // when the Tag is one of these cells.
            m_dictCells[Column.CallBid].ContextMenu = contextMenu;
            m_dictCells[Column.CallAsk].ContextMenu = contextMenu;
            m_dictCells[Column.PutBid].ContextMenu = contextMenu; 
            m_dictCells[Column.PutAsk].ContextMenu = contextMenu;
        }
        /// <summary>
        /// Setting it while the row is selected only stores the brush; it is applied on deselect or
        /// mouse leave. Otherwise both sides are repainted and the bid/ask cells are put back to
        /// their Tag brush, because SetCallBackground and SetPutBackground also overwrite them.
        /// </summary>
        public Brush Background
        {
            get { return m_brushBackground; }
            set
            {
                m_brushBackground = value;
                if (!Selected)
                {
                    SetCallBackground(m_brushBackground);
                    SetPutBackground(m_brushBackground);
                    m_dictCells[Column.CallBid].Background = (Brush)m_dictCells[Column.CallBid].Tag;
                    m_dictCells[Column.CallAsk].Background = (Brush)m_dictCells[Column.CallAsk].Tag;
                    m_dictCells[Column.PutBid].Background = (Brush)m_dictCells[Column.PutBid].Tag;
                    m_dictCells[Column.PutAsk].Background = (Brush)m_dictCells[Column.PutAsk].Tag;
                }
            }
        }
        /// <summary>
        /// Finds the side that currently shows the ATM color by checking whether CallAsk's Tag is
        /// the same object as the old brush; that side's Tag and background take the new brush,
        /// otherwise the put pair does. The change shows at once even while the row is selected or
        /// hovered.
        /// </summary>
        public Brush AtmBackground
        {
            get { return m_brushAtmBk; }
            set
            {
                if (m_dictCells[Column.CallAsk].Tag == m_brushAtmBk)
                {
                    m_dictCells[Column.CallBid].Tag = value;
                    m_dictCells[Column.CallAsk].Tag = value;
                    m_dictCells[Column.CallBid].Background = value;
                    m_dictCells[Column.CallAsk].Background = value;
                }
                else
                {
                    m_dictCells[Column.PutBid].Tag = value;
                    m_dictCells[Column.PutAsk].Tag = value;
                    m_dictCells[Column.PutBid].Background = value;
                    m_dictCells[Column.PutAsk].Background = value;
                }
                // Updated only after the comparison above, which needs the previous brush.
                m_brushAtmBk = value;
            }
        }
        /// <summary>
        /// Live dictionary, not a copy; it is emptied by Dispose.
        /// </summary>
        public Dictionary<Column, Label> Cells
        {
            get { return m_dictCells; }
        }
        public Brush HighlightBackground { get; set; }
        public Brush SelectedBackground { get; set; }
        public Spread SpreadCall
        {
            get { return m_spreadCall; }
        }
        public Spread SpreadPut
        {
            get { return m_spreadPut; }
        }
        /// <summary>
        /// Repaints only the four strike cells; selection and hover never recolor strikes, so this
        /// brush stays visible.
        /// </summary>
        public Brush StrikeBackground
        {
            get { return m_brushStrikeBk; }
            set
            {
                m_brushStrikeBk = value;
                m_dictCells[Column.Strike1].Background = value;
                m_dictCells[Column.Strike2].Background = value;
                m_dictCells[Column.Strike3].Background = value;
                m_dictCells[Column.Strike4].Background = value;
            }
        }
        /// <summary>
        /// Assigning a new list refreshes the newly visible cells immediately.
        /// </summary>
        public List<Column> VisibleColumns
        {
            get { return m_listVisibleColumns; }
            set
            {
                m_listVisibleColumns = value;
                UpdateView();
            }
        }
        /// <summary>
        /// Refreshes visible cells right away, but every Greek and IV cell that is not visible
        /// keeps its old formatting until a later UpdateView after it becomes visible.
        /// </summary>
        public PriceFormat PriceFormatGreeks
        {
            get { return m_priceFormatGreeks; }
            set
            {
                m_priceFormatGreeks = value;
                UpdateView();
            }
        }
        /// <summary>
        /// Tallest laid-out visible cell; 0 before layout, when no cell is visible, or after
        /// Dispose has emptied the dictionary.
        /// </summary>
        public double Height
        {
            get
            {
                double dbl = 0;
                if (m_dictCells.Count > 0)
                {
                    foreach (KeyValuePair<Column, Label> pair in m_dictCells)
                    {
                        Label label = pair.Value;
                        if (label.IsVisible && label.ActualHeight > 0 && label.ActualHeight > dbl)
                            dbl = label.ActualHeight;
                    }
                }
                return dbl;
            }
        }
        /// <summary>
        /// Strike of the first leg, or 0 for a spread without legs.
        /// </summary>
        public decimal FirstStrike
        {
            get
            {
                if (m_spreadCall.LegCount > 0)
                    return m_spreadCall.GetLegOption(0).StrikePrice;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Selecting paints every call and put cell, bid/ask included, with SelectedBackground and
        /// hides the ATM color; deselecting restores Background and then the Tag brush on the
        /// bid/ask cells. Strike cells keep their color; only their tooltips change to describe the
        /// next click.
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_bSelected;
            }
            set
            {
                m_bSelected = value;
                if (m_bSelected)
                {
                    SetCallBackground(SelectedBackground);
                    SetPutBackground(SelectedBackground);

                    m_dictCells[Column.Strike1].ToolTip = "Left click to remove highlight.";
                    m_dictCells[Column.Strike2].ToolTip = "Left click to remove highlight.";
                    m_dictCells[Column.Strike3].ToolTip = "Left click to remove highlight.";
                    m_dictCells[Column.Strike4].ToolTip = "Left click to remove highlight.";
                }
                else
                {
                    SetCallBackground(Background);
                    SetPutBackground(Background);
                    
                    m_dictCells[Column.CallBid].Background = (Brush)m_dictCells[Column.CallBid].Tag;
                    m_dictCells[Column.CallAsk].Background = (Brush)m_dictCells[Column.CallAsk].Tag;
                    m_dictCells[Column.PutBid].Background = (Brush)m_dictCells[Column.PutBid].Tag;
                    m_dictCells[Column.PutAsk].Background = (Brush)m_dictCells[Column.PutAsk].Tag;

                    m_dictCells[Column.Strike1].ToolTip = "Left click to highlight row.";
                    m_dictCells[Column.Strike2].ToolTip = "Left click to highlight row.";
                    m_dictCells[Column.Strike3].ToolTip = "Left click to highlight row.";
                    m_dictCells[Column.Strike4].ToolTip = "Left click to highlight row.";
                }
            }
        }

        /// <summary>
        /// Raised on a left click of the bid cell with Sell or the ask cell with Buy; other cells
        /// on that side raise nothing.
        /// </summary>
        public event SingleEventArgHandler<Direction> CallClicked;
        public event SingleEventArgHandler<Direction> PutClicked;
        /// <summary>
        /// Raised on hover over a bid or ask cell with the option side and Sell for bid, Buy for
        /// ask.
        /// </summary>
        public event DoubleArgEventHandler<OptionType, Direction> MouseInBidAsk;

        /// <summary>
        /// Selects which handler set RegisterEvents attaches.
        /// </summary>
        enum Side { Call, Put, Strike };
        /// <summary>
        /// Each label is unhooked before it goes back to the cache, so a reused label cannot call
        /// into this row. An exception is logged and ends the loop, leaving later labels in the
        /// dictionary.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (Label label in m_dictCells.Values)
                {
                    UnregisterEvents(label);
                    LabelCache.Instance.ReturnToCache(label);
                }
                m_dictCells.Clear();
            }
            catch (Exception e)
            { Log.Error(e); }
        }
        /// <summary>
        /// Rewrites each visible cell from the spreads' current values; symbol, strike and PoP
        /// columns have no case and stay as built. Each column has its own try, so one failing
        /// value is logged and the rest still update.
        /// </summary>
        public void UpdateView()
        {
            // VisibleColumns must not be null; the loop itself is outside the per-column try.
            foreach (Column column in VisibleColumns)
            {
                try
                {
                    switch (column)
                    {
                        case Column.CallAsk:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.Ask, m_priceFormat);
                            break;
                        case Column.CallBid:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.Bid, m_priceFormat);
                            break;
                        case Column.CallDelta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.Delta, m_priceFormatGreeks);
                            break;
                        case Column.CallGamma:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.Gamma, m_priceFormatGreeks);
                            break;
                        case Column.CallIV:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.ImpliedVolatility, m_priceFormatGreeks);
                            break;
                        case Column.CallLast:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.Last, m_priceFormat);
                            break;
                        case Column.CallOI:
                            // The int columns and the intrinsic/time value columns pass an extra
                            // true flag to UpdateLabel, unlike the price and Greek columns.
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], (int)m_spreadCall.OpenInterest, true);
                            break;
                        case Column.CallTheta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.Theta, m_priceFormatGreeks);
                            break;
                        case Column.CallTPrice:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.TheoreticalPrice, m_priceFormat);
                            break;
                        case Column.CallVega:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.Vega, m_priceFormatGreeks);
                            break;
                        case Column.CallVolume:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], (int)m_spreadCall.Volume, true);
                            break;
                        case Column.CallIntrinsic:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.IntrinsicValue(), m_priceFormat, true);
                            break;
                        case Column.CallTimeValue:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.TimeValue(), m_priceFormat, true);
                            break;
                        case Column.PutAsk:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.Ask, m_priceFormat);
                            break;
                        case Column.PutBid:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.Bid, m_priceFormat);
                            break;
                        case Column.PutDelta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.Delta, m_priceFormatGreeks);
                            break;
                        case Column.PutGamma:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.Gamma, m_priceFormatGreeks);
                            break;
                        case Column.PutIV:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.ImpliedVolatility, m_priceFormatGreeks);
                            break;
                        case Column.PutLast:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.Last, m_priceFormat);
                            break;
                        case Column.PutOI:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], (int)m_spreadPut.OpenInterest, true);
                            break;
                        case Column.PutTheta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.Theta, m_priceFormatGreeks);
                            break;
                        case Column.PutTPrice:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.TheoreticalPrice, m_priceFormat);
                            break;
                        case Column.PutVega:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.Vega, m_priceFormatGreeks);
                            break;
                        case Column.PutVolume:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], (int)m_spreadPut.Volume, true);
                            break;
                        case Column.PutIntrinsic:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.IntrinsicValue(), m_priceFormat, true);
                            break;
                        case Column.PutTimeValue:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.TimeValue(), m_priceFormat, true);
                            break;
                        case Column.CustomCallDelta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.CustomDelta, m_priceFormatGreeks);
                            break;
                        case Column.CustomCallGamma:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.CustomGamma, m_priceFormatGreeks);
                            break;
                        case Column.CustomCallTheta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.CustomTheta, m_priceFormatGreeks);
                            break;
                        case Column.CustomCallTPrice:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.CustomTheoreticalPrice, m_priceFormat);
                            break;
                        case Column.CustomCallIV:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.CustomIV, m_priceFormatGreeks);
                            break;
                        case Column.CustomCallVega:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadCall.CustomVega, m_priceFormatGreeks);
                            break;
                        case Column.CustomPutDelta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.CustomDelta, m_priceFormatGreeks);
                            break;
                        case Column.CustomPutGamma:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.CustomGamma, m_priceFormatGreeks);
                            break;
                        case Column.CustomPutIV:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.CustomIV, m_priceFormatGreeks);
                            break;
                        case Column.CustomPutTheta:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.CustomTheta, m_priceFormatGreeks);
                            break;
                        case Column.CustomPutTPrice:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.CustomTheoreticalPrice, m_priceFormat);
                            break;
                        case Column.CustomPutVega:
                            LabelCache.Instance.UpdateLabel(m_dictCells[column], m_spreadPut.CustomVega, m_priceFormatGreeks);
                            break;
                    }
                }
                catch (Exception e)
                { Log.Error(e); }
            }
        }
        /// <summary>
        /// Looks up both buttons from the PoP cells' Content and compares the sender against each
        /// to pick the call or put spread. The button shows "working..." while ProbabilityOfProfit
        /// runs on a pool thread; the result is formatted with "P0", so 0.4567 becomes 46 % in the
        /// current culture, and posted back through the dispatcher because only the UI thread may
        /// set Content.
        /// </summary>
        private void click_Calculate(object sender, RoutedEventArgs e)
        {
            Button cmdCallPop = m_dictCells[Column.CallPoP].Content as Button;
            Button cmdPutPop = m_dictCells[Column.PutPoP].Content as Button;
            try
            {
                //The calculation is slow, so it runs on a task and the result is posted back through the dispatcher.
                if (sender == cmdCallPop)
                {
#pragma warning disable 618 //uses deprecated POP calc.
                    cmdCallPop.Content = "working...";
                    Task.Factory.StartNew(() =>
                    {
                        // Reads Today when the task runs, not when the button was clicked.
                        string strResult = m_spreadCall.ProbabilityOfProfit(Today).ToString("P0");
                        m_dispatcher.BeginInvoke(new Action(() =>
                        {
                            cmdCallPop.Content = strResult;
                        }));
                    });
                }
                else if (sender == cmdPutPop)
                {
                    cmdPutPop.Content = "working...";
                    Task.Factory.StartNew(() =>
                    {
                        string strResult = m_spreadPut.ProbabilityOfProfit(Today).ToString("P0");
                        m_dispatcher.BeginInvoke(new Action(() =>
                        {
                            cmdPutPop.Content = strResult;
                        }));
                    });
                }
#pragma warning restore
            }
            catch (Exception ex)
            {
                // Covers only exceptions raised on the UI thread before the task starts; the task
                // body runs later and is outside this catch.
                if (sender == cmdCallPop)
                    cmdCallPop.Content = "Error";
                else if (sender == cmdPutPop)
                    cmdPutPop.Content = "Error";
                Log.Error(ex);
            }
        }
        /// <summary>
        /// Strike cells register only the left-click handler, which toggles selection.
        /// </summary>
        private Label GetStrikeLabel(String value, Thickness borderThickness)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, StrikeBackground, borderThickness, Brushes.Black);
            label.ToolTip = "Left click to highlight row.";
            label.Cursor = Cursors.Hand;
            RegisterEvents(label, Side.Strike);
            return label;
        }
        /// <summary>
        /// Starts from an empty cell so the button can be its content; the Side still wires the
        /// hover and click handlers onto the surrounding label.
        /// </summary>
        private Label GetCachedLabel(Button button, Side side)
        {
            Label label = LabelCache.Instance.GetEmptyCachedCell(Background, HorizontalAlignment.Right);
            label.Content = button;
            RegisterEvents(label, side);
            return label;
        }
        /// <summary>
        /// The brush-less overloads paint with the row Background and leave Tag unset; only bid/ask
        /// cells depend on Tag.
        /// </summary>
        private Label GetCachedLabel(String value, Side side)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, Background, HorizontalAlignment.Right);
            RegisterEvents(label, side);
            return label;
        }
        private Label GetCachedLabel(double value, Side side)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, Background, HorizontalAlignment.Right);
            RegisterEvents(label, side);
            return label;
        }
        private Label GetCachedLabel(double value, PriceFormat priceFormat, Side side)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, priceFormat, Background, HorizontalAlignment.Right);
            RegisterEvents(label, side);
            return label;
        }
        /// <summary>
        /// Stores the given brush in Tag; Background, Selected and the mouse-leave handlers read it
        /// back to restore the bid/ask color after repainting the side.
        /// </summary>
        private Label GetCachedLabel(double value, PriceFormat priceFormat, Side side, Brush background)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, priceFormat, background, HorizontalAlignment.Right);
            label.Tag = background;
            RegisterEvents(label, side);
            return label;
        }
        private Label GetCachedLabel(decimal value, PriceFormat priceFormat, Side side, Brush background)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, priceFormat, background, HorizontalAlignment.Right);
            label.Tag = background;
            RegisterEvents(label, side);
            return label;
        }
        private Label GetCachedLabel(decimal value, PriceFormat priceFormat, Side side)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, priceFormat, Background, HorizontalAlignment.Right);
            RegisterEvents(label, side);
            return label;
        }
        private Label GetCachedLabel(int value, Side side)
        {
            Label label = LabelCache.Instance.GetCachedCell(value, Background, HorizontalAlignment.Right);
            RegisterEvents(label, side);
            return label;
        }
        /// <summary>
        /// Call and put cells get enter, leave, left-click and right-click handlers, so hovering
        /// any cell highlights its whole side, while only the bid/ask cells turn clicks into
        /// events.
        /// </summary>
        private void RegisterEvents(Label label, Side side)
        {
            switch (side)
            {
                case Side.Call:
                    label.MouseEnter += Call_MouseEnter;
                    label.MouseLeave += Call_MouseLeave;
                    label.MouseLeftButtonDown += Call_MouseLeftButtonDown;
                    label.MouseRightButtonDown += Call_MouseRightButtonDown;
                    break;
                case Side.Put:
                    label.MouseEnter += Put_MouseEnter;
                    label.MouseLeave += Put_MouseLeave;
                    label.MouseLeftButtonDown += Put_MouseLeftButtonDown;
                    label.MouseRightButtonDown += Put_MouseRightButtonDown;
                    break;
                case Side.Strike:
                    label.MouseLeftButtonDown += Strike_MouseLeftButtonDown;
                    break;
            }
        }
        /// <summary>
        /// Covers every call-side cell, bid/ask and PoP included; callers that want the ATM color
        /// back must restore the bid/ask cells from Tag afterwards.
        /// </summary>
        private void SetCallBackground(Brush brush)
        {
            m_dictCells[Column.CallSymbol].Background = brush;
            m_dictCells[Column.CallLast].Background = brush;
            m_dictCells[Column.CallTPrice].Background = brush;
            m_dictCells[Column.CallIV].Background = brush;
            m_dictCells[Column.CallVolume].Background = brush;
            m_dictCells[Column.CallOI].Background = brush;
            m_dictCells[Column.CallDelta].Background = brush;
            m_dictCells[Column.CallTheta].Background = brush;
            m_dictCells[Column.CallGamma].Background = brush;
            m_dictCells[Column.CallVega].Background = brush;
            m_dictCells[Column.CallBid].Background = brush;
            m_dictCells[Column.CallAsk].Background = brush;
            m_dictCells[Column.CallPoP].Background = brush;
            m_dictCells[Column.CallIntrinsic].Background = brush;
            m_dictCells[Column.CallTimeValue].Background = brush;

            m_dictCells[Column.CustomCallDelta].Background = brush;
            m_dictCells[Column.CustomCallGamma].Background = brush;
            m_dictCells[Column.CustomCallIV].Background = brush;
            m_dictCells[Column.CustomCallTheta].Background = brush;
            m_dictCells[Column.CustomCallTPrice].Background = brush;
            m_dictCells[Column.CustomCallVega].Background = brush;
        }
        /// <summary>
        /// Put-side counterpart of SetCallBackground with the same rule about restoring bid/ask
        /// from Tag.
        /// </summary>
        private void SetPutBackground(Brush brush)
        {
            m_dictCells[Column.PutSymbol].Background = brush;
            m_dictCells[Column.PutLast].Background = brush;
            m_dictCells[Column.PutTPrice].Background = brush;
            m_dictCells[Column.PutIV].Background = brush;
            m_dictCells[Column.PutVolume].Background = brush;
            m_dictCells[Column.PutOI].Background = brush;
            m_dictCells[Column.PutDelta].Background = brush;
            m_dictCells[Column.PutTheta].Background = brush;
            m_dictCells[Column.PutGamma].Background = brush;
            m_dictCells[Column.PutVega].Background = brush;
            m_dictCells[Column.PutBid].Background = brush;
            m_dictCells[Column.PutAsk].Background = brush;
            m_dictCells[Column.PutPoP].Background = brush;
            m_dictCells[Column.PutIntrinsic].Background = brush;
            m_dictCells[Column.PutTimeValue].Background = brush;

            m_dictCells[Column.CustomPutDelta].Background = brush;
            m_dictCells[Column.CustomPutGamma].Background = brush;
            m_dictCells[Column.CustomPutIV].Background = brush;
            m_dictCells[Column.CustomPutTheta].Background = brush;
            m_dictCells[Column.CustomPutTPrice].Background = brush;
            m_dictCells[Column.CustomPutVega].Background = brush;
        }
        /// <summary>
        /// Removes every handler whatever side the label had; removing one that was never added
        /// leaves the event unchanged. Tooltip and cursor are cleared so the cached label is reused
        /// without them.
        /// </summary>
        private void UnregisterEvents(Label label)
        {
            label.MouseEnter -= Call_MouseEnter;
            label.MouseLeave -= Call_MouseLeave;
            label.MouseLeftButtonDown -= Call_MouseLeftButtonDown;
            label.MouseRightButtonDown -= Call_MouseRightButtonDown;
            label.MouseEnter -= Put_MouseEnter;
            label.MouseLeave -= Put_MouseLeave;
            label.MouseLeftButtonDown -= Put_MouseLeftButtonDown;
            label.MouseRightButtonDown -= Put_MouseRightButtonDown;
            label.MouseLeftButtonDown -= Strike_MouseLeftButtonDown;
            label.ToolTip = null;
            label.Cursor = null;
        }
        private void BidAsk_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        /// <summary>
        /// Paints the whole call side with HighlightBackground, over selection and ATM colors, then
        /// reports a hover over bid or ask only when someone subscribes.
        /// </summary>
        private void Call_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                SetCallBackground(HighlightBackground);

                if (MouseInBidAsk != null)
                {
                    if (sender == m_dictCells[Column.CallBid] || sender == m_dictCells[Column.CallAsk])
                    {
                        Direction dir = Direction.Buy;
                        if (sender == m_dictCells[Column.CallBid])
                            dir = Direction.Sell;

                        MouseInBidAsk(this, new DoubleArgEvent<OptionType, Direction>(OptionType.Call, dir));
                    }
                }
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Selected rows return to SelectedBackground, which also covers bid/ask; otherwise the
        /// side gets Background and bid/ask take their Tag brush again.
        /// </summary>
        private void Call_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (Selected)
                {
                    SetCallBackground(SelectedBackground);
                }
                else
                {
                    SetCallBackground(Background);
                    m_dictCells[Column.CallBid].Background = (Brush)m_dictCells[Column.CallBid].Tag;
                    m_dictCells[Column.CallAsk].Background = (Brush)m_dictCells[Column.CallAsk].Tag;
                }
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Bid maps to Sell and ask to Buy; clicks on other call cells do nothing.
        /// </summary>
        private void Call_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (CallClicked != null)
                {
                    if (sender == m_dictCells[Column.CallBid])
                        CallClicked(this, new SingleEventArg<Direction>(Direction.Sell));
                    else if (sender == m_dictCells[Column.CallAsk])
                        CallClicked(this, new SingleEventArg<Direction>(Direction.Buy));
                }
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Records the clicked label so the shared menu's handlers know which cell opened the menu.
        /// </summary>
        private void Call_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ctxMenuRightClick.Tag = sender;
        }
        /// <summary>
        /// Ask keeps the spread's leg directions and bid flips every leg, e.g. a Buy/Sell call
        /// spread becomes Sell/Buy. The spread is converted and parked as an order, and only when
        /// PortfolioMgr accepts it is a price-equals-last alert created, named after the spread or
        /// its AlertInfo text, and opened for editing.
        /// </summary>
        private void ContextMenu_SetAlert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Get local clone that supports multi-leg modification of Direction.
                object errorSender = m_ctxMenuRightClick.Tag;

                Spread spread = null;
                if (errorSender == m_dictCells[Column.CallAsk])
                {
                    spread = new Spread(m_spreadCall);
                }
                else if (errorSender == m_dictCells[Column.CallBid])
                {
                    spread = new Spread(m_spreadCall);
                    // Flips each leg of the copy; the row's own spread keeps its directions.
                    foreach (Leg leg in spread.LegsDeprecated)
                        leg.Order.Direction = (leg.Order.Direction == Direction.Buy ? Direction.Sell : Direction.Buy);
                }
                else if (errorSender == m_dictCells[Column.PutAsk])
                {
                    spread = new Spread(m_spreadPut);
                }
                else if (errorSender == m_dictCells[Column.PutBid])
                {
                    spread = new Spread(m_spreadPut);
                    foreach (Leg leg in spread.LegsDeprecated)
                        leg.Order.Direction = (leg.Order.Direction == Direction.Buy ? Direction.Sell : Direction.Buy);
                }
                if (spread != null)
                {
                    var native = Spread.ConvertToSpreadNew(spread);
                    if (PortfolioMgr.Instance.ParkSpreadOrder(native))
                    {
                        Alert alert = new SpreadAlert(native, native.Last, MetricAlert.MetricType.Price, CompareAlert.ComparerType.Equal);
                        alert.Description =
                            (spread.Name.Length > 0 ?
                            spread.Name :
                            alert.AlertInfo());

                        AlertsMgr.Instance.EditNewAlert(alert);
                    }
                }
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Picks and orients the spread as the alert handler does, then sets every leg's limit
        /// price to its security's BestPrice before opening the analyzer with this row's Today.
        /// </summary>
        private void ContextMenu_Analyze_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Get local clone that supports multi-leg modification of Direction and LimitPrice.
                object errorSender = m_ctxMenuRightClick.Tag;

                Spread spread = null;
                if (errorSender == m_dictCells[Column.CallAsk])
                {
                    spread = new Spread(m_spreadCall);
                }
                else if (errorSender == m_dictCells[Column.CallBid])
                {
                    spread = new Spread(m_spreadCall);
                    foreach (Leg leg in spread.LegsDeprecated)
                        leg.Order.Direction = (leg.Order.Direction == Direction.Buy ? Direction.Sell : Direction.Buy);
                }
                else if (errorSender == m_dictCells[Column.PutAsk])
                {
                    spread = new Spread(m_spreadPut);
                }
                else if (errorSender == m_dictCells[Column.PutBid])
                {
                    spread = new Spread(m_spreadPut);
                    foreach (Leg leg in spread.LegsDeprecated)
                        leg.Order.Direction = (leg.Order.Direction == Direction.Buy ? Direction.Sell : Direction.Buy);
                }
                if (spread != null)
                {
                    // Runs after any direction flip, on the copy only.
                    foreach (Leg leg in spread.LegsDeprecated)
                        leg.Order.LimitPrice = leg.Security.BestPrice;
                }
                if (spread != null)
                    ValreNex.OptionNavigator.Views.Analyzer.AnalyzerFactory.Instance.ShowAnalyzerWindow(spread, Today);
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Put-side counterpart of Call_MouseEnter, reporting OptionType.Put.
        /// </summary>
        private void Put_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                SetPutBackground(HighlightBackground);

                if (MouseInBidAsk != null)
                {
                    if (sender == m_dictCells[Column.PutBid] || sender == m_dictCells[Column.PutAsk])
                    {
                        Direction dir = Direction.Buy;
                        if (sender == m_dictCells[Column.PutBid])
                            dir = Direction.Sell;

                        MouseInBidAsk(this, new DoubleArgEvent<OptionType, Direction>(OptionType.Put, dir));
                    }
                }
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Put-side counterpart of Call_MouseLeave.
        /// </summary>
        private void Put_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (Selected)
                {
                    SetPutBackground(SelectedBackground);
                }
                else
                {
                    SetPutBackground(Background);
                    m_dictCells[Column.PutBid].Background = (Brush)m_dictCells[Column.PutBid].Tag;
                    m_dictCells[Column.PutAsk].Background = (Brush)m_dictCells[Column.PutAsk].Tag;
                }
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Bid maps to Sell and ask to Buy; other put cells raise nothing.
        /// </summary>
        private void Put_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (PutClicked != null)
                {
                    if (sender == m_dictCells[Column.PutBid])
                        PutClicked(this, new SingleEventArg<Direction>(Direction.Sell));
                    else if (sender == m_dictCells[Column.PutAsk])
                        PutClicked(this, new SingleEventArg<Direction>(Direction.Buy));
                }
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
        /// <summary>
        /// Same Tag bookkeeping as the call side, so the menu handlers can tell a put bid from a
        /// put ask.
        /// </summary>
        private void Put_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_ctxMenuRightClick.Tag = sender;
        }
        /// <summary>
        /// Only the four strike cells toggle selection; the sender check keeps the handler tied to
        /// this row's strike labels.
        /// </summary>
        private void Strike_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (sender == m_dictCells[Column.Strike1] || sender == m_dictCells[Column.Strike2] || sender == m_dictCells[Column.Strike3] || sender == m_dictCells[Column.Strike4])
                    Selected = !Selected;
            }
            catch (Exception ex)
            { Log.Error(ex); }
        }
    }
}
