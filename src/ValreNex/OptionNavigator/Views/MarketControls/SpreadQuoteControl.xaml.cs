/*
 * Displays a call spread and an optional put spread as one quote row: call columns on the left, up
 * to four strike labels in the middle, and put columns on the right. The constructor gathers the
 * distinct option strikes of the call spread's legs and picks their decimal format. UpdateView
 * copies spread values into labels, then UpdateColors shades the bid and ask of whichever side has
 * the underlying's last price beyond the first strike. SetVisibleColumns shows columns by moving
 * labels between a hidden store panel and the call, main and put panels. Mouse handlers select a
 * side from the label's name and raise Hover, MouseInSection or Clicked, while Select and DeSelect
 * keep the highlight and the selection flag in step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Input;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.ViewModels.MarketViewModels;
using ValreNex.OptionNavigator.Views.GenericControls;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for SpreadQuoteControl.xaml
    /// </summary>
    public partial class SpreadQuoteControl : QuoteUpdateControl, IMarqueeItem
    {
        #region Delegates and Events
        /// <summary>
        /// Hides the inherited Clicked event. Label_MouseDown raises it with "Ask" or "Bid" for the
        /// four bid/ask labels and with an empty string for any other label.
        /// </summary>
        public new event SingleEventArgHandler<string> Clicked;
        public event EventHandler Hover;
        /// <summary>
        /// Raised by the four bid/ask MouseEnter handlers with the side and a direction: an ask
        /// label gives Buy and a bid label gives Sell.
        /// </summary>
        public event DoubleArgEventHandler<OptionType, Direction> MouseInSection;
        #endregion
        #region Enums
        /// <summary>
        /// Columns a caller may request from SetVisibleColumns. Bid, ask and strike labels are not
        /// listed because SetVisibleColumns always shows them.
        /// </summary>
        public enum ColumnNames
        {
            Delta,
            Gamma,
            High,
            Intrinsic_Value,
            Implied_Volatility,
            Last,
            Low,
            Net_Change,
            Open_Interest,
            Open,
            Percent_Changed,
            Rho,
            Symbol,
            Theta,
            Time_Value,
            Theoretical_Price,
            Vega,
            Volume,
        }
        #endregion Enums

        #region InstanceVariables
        /// <summary>
        /// Vertical gradient built in the constructor, painted on the selected side's panel and on
        /// every strike label while selected.
        /// </summary>
        private LinearGradientBrush m_brushSelected = new LinearGradientBrush();
        private ColorAnimation m_colorAnimation = new ColorAnimation();
        /// <summary>
        /// Set by Select and cleared by DeSelect. While true, UpdateColors leaves the backgrounds
        /// alone so the selection highlight is not overwritten, and GetSelectedSpread returns a
        /// spread instead of null.
        /// </summary>
        private bool m_bSelected = false;
        private Spread m_spreadCall = new Spread();
        private Spread m_spreadPut = new Spread();
        /// <summary>
        /// Holds the last rectangle StrikeColumnsRect computed, so that property returns the
        /// previous value (an empty rect at the origin at first) when the strike count is outside
        /// one to four.
        /// </summary>
        private Rect m_rectStrikeColumns = new Rect();
        /// <summary>
        /// Numeric format for strike labels, rebuilt by the constructor as "F" plus the largest
        /// GetSignificantDigit(4) result over all strikes. It stays "F0" when the call spread has
        /// no option legs.
        /// </summary>
        private string m_strStrikeDecimalPlaces = "F0";
        /// <summary>
        /// Distinct strike prices from the call spread's option legs, in leg order. Index 0 is what
        /// StrikePrice returns and what UpdateColors compares against; only the first four are ever
        /// shown.
        /// </summary>
        private List<decimal> m_listStrikes = new List<decimal>();
        /// <summary>
        /// Side that GetSelectedSpread returns; it only matters while m_bSelected is true.
        /// </summary>
        private OptionType m_optionTypeSelected = OptionType.Call;
        /// <summary>
        /// Background captured in the Loaded handler and restored by DeSelect. Before Loaded it is
        /// Transparent.
        /// </summary>
        private Brush m_brushOriginalBk = Brushes.Transparent;
        /// <summary>
        /// Fill for the call bid/ask when the underlying trades above the first strike, and for the
        /// put bid/ask when it trades below.
        /// </summary>
        private SolidColorBrush m_brushBidAsk = new SolidColorBrush(Color.FromRgb((byte)217, (byte)234, (byte)213));
        /// <summary>
        /// Built lazily on the first read of Columns and never rebuilt, so it reflects the panel
        /// layout at that moment.
        /// </summary>
        private List<UIElement> m_listColumns;
        #endregion

        /// <summary>
        /// Call-side values passed by ref to the inherited UpdateLabel together with the fresh
        /// spread value. Each one lives across UpdateView calls, one field per label.
        /// </summary>
        private decimal m_dcCallAsk = 0;
        private decimal m_dcCallBid = 0;
        private decimal m_dcCallLast = 0;
        private decimal m_dcCallDelta = 0;
        private decimal m_dcCallVega = 0;
        private decimal m_dcCallTheta = 0;

        /// <summary>
        /// Put-side counterparts. They stay at zero while there is no put spread, because
        /// UpdateView then skips the UpdateLabel calls.
        /// </summary>
        private decimal m_dcPutAsk = 0;
        private decimal m_dcPutBid = 0;
        private decimal m_dcPutLast = 0;
        private decimal m_dcPutDelta = 0;
        private decimal m_dcPutVega = 0;
        private decimal m_dcPutTheta = 0;

        /// <summary>
        /// Starts transparent and builds the selection gradient: steel blue at the top (offset 0)
        /// and bottom (offset 1), fading to transparent at the middle (offset 0.5).
        /// </summary>
        public SpreadQuoteControl()
        {
            this.InitializeComponent();
            this.Background = Brushes.Transparent;
            this.m_brushSelected.StartPoint = new Point(0, 0);
            this.m_brushSelected.EndPoint = new Point(0, 1);
            this.m_brushSelected.GradientStops.Add(new GradientStop(Colors.LightSteelBlue, 0));
            this.m_brushSelected.GradientStops.Add(new GradientStop(Colors.Transparent, 0.5));
            this.m_brushSelected.GradientStops.Add(new GradientStop(Colors.LightSteelBlue, 1));
        }

        /// <summary>
        /// The call spread must be non-null because it is dereferenced straight away, but the put
        /// spread may be null; UpdateView then blanks the put labels. Symbol labels are filled only
        /// when the call spread has at least one leg.
        /// </summary>
        public SpreadQuoteControl(Spread callSpread, Spread putSpread)
            : this()
        {
            this.m_spreadCall = callSpread;
            this.m_spreadPut = putSpread;
            if (callSpread.LegsDeprecated.Count > 0)
            {
                this.d_lblCallSymbol.Content = callSpread.LegsDeprecated[0].Security.Symbol;
                if (putSpread != null)
                {
                    this.d_lblPutSymbol.Content = putSpread.LegsDeprecated[0].Security.Symbol;
                }
                else
                {
                    this.d_lblPutSymbol.Content = "";
                }
            }

            // Only legs whose security is an Option add a strike, and a strike already in the list
            // is skipped. Two legs at 100 and 105 give two strikes, while two legs at the same
            // strike give one.
            int iMaxNumDigits = 0;
            foreach (Leg leg in callSpread.LegsDeprecated)
            {
                Option opt = leg.Security as Option;
                if (opt != null)
                {
                    if (!this.m_listStrikes.Contains(opt.StrikePrice))
                    {
                        this.m_listStrikes.Add(opt.StrikePrice);
                        int iNumDigits = opt.StrikePrice.GetSignificantDigit(4);
                        if (iNumDigits > iMaxNumDigits)
                        {
                            iMaxNumDigits = iNumDigits;
                        }
                    }
                }
            }

            // The widest decimal count wins, so if GetSignificantDigit returns 0 for one strike
            // and 2 for another, every strike is formatted with "F2" and the labels line up.
            this.m_strStrikeDecimalPlaces = "F" + iMaxNumDigits.ToString();
        }

        #region Properties
        public Spread Call
        {
            get { return this.m_spreadCall; }
        }

        /// <summary>
        /// Flattens the row in display order: every child of the call panel, then only the Label
        /// children of the main panel (the strikes, which skips the nested put panel), then every
        /// child of the put panel.
        /// </summary>
        public List<UIElement> Columns
        {
            get
            {
                if (this.m_listColumns == null)
                {
                    this.m_listColumns = new List<UIElement>();
                    foreach (UIElement uiLabel in this.d_stkCalls.Children)
                    {
                        this.m_listColumns.Add(uiLabel);
                    }

                    foreach (UIElement uiLabel in this.d_stkMain.Children)
                    {
                        if (uiLabel is Label)
                        {
                            this.m_listColumns.Add(uiLabel);
                        }
                    }

                    foreach (UIElement uiLabel in this.d_stkPuts.Children)
                    {
                        this.m_listColumns.Add(uiLabel);
                    }
                }

                return this.m_listColumns;
            }
        }

        public bool IsSelected
        {
            get { return this.m_bSelected; }
        }

        public Spread Put
        {
            get { return this.m_spreadPut; }
        }

        /// <summary>
        /// Spans from the top-left of the first strike label to the bottom-right of the last one in
        /// use, in this control's coordinates. ActualWidth and ActualHeight are zero before layout,
        /// so the rectangle is only meaningful after the control has been measured.
        /// </summary>
        public Rect StrikeColumnsRect
        {
            get
            {
                switch (this.m_listStrikes.Count)
                {
                    case 1:
                        this.m_rectStrikeColumns = new Rect(this.d_lblStrike1.TranslatePoint(new Point(0, 0), this), this.d_lblStrike1.TranslatePoint(new Point(this.d_lblStrike1.ActualWidth, this.d_lblStrike1.ActualHeight), this));
                        break;
                    case 2:
                        this.m_rectStrikeColumns = new Rect(this.d_lblStrike1.TranslatePoint(new Point(0, 0), this), this.d_lblStrike2.TranslatePoint(new Point(this.d_lblStrike2.ActualWidth, this.d_lblStrike2.ActualHeight), this));
                        break;
                    case 3:
                        this.m_rectStrikeColumns = new Rect(this.d_lblStrike1.TranslatePoint(new Point(0, 0), this), this.d_lblStrike3.TranslatePoint(new Point(this.d_lblStrike3.ActualWidth, this.d_lblStrike3.ActualHeight), this));
                        break;
                    case 4:
                        this.m_rectStrikeColumns = new Rect(this.d_lblStrike1.TranslatePoint(new Point(0, 0), this), this.d_lblStrike4.TranslatePoint(new Point(this.d_lblStrike4.ActualWidth, this.d_lblStrike4.ActualHeight), this));
                        break;
                }
                return this.m_rectStrikeColumns;
            }
        }

        /// <summary>
        /// Returns the first distinct strike, or 0 when the call spread contributed none.
        /// </summary>
        public decimal StrikePrice
        {
            get
            {
                decimal dcStrikePrice = 0;
                if (this.m_listStrikes.Count > 0)
                {
                    dcStrikePrice = this.m_listStrikes[0];
                }
                return dcStrikePrice;
            }
        }

        /// <summary>
        /// Read from the call spread only; the put spread's underlying is never consulted.
        /// </summary>
        public Security Underlying
        {
            get { return this.m_spreadCall.Underlying; }
        }

        public BeginDragHandler BeginDrag { get; set; }

        public IMarqueeDropZone ParentDropZone { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// A NaN width restores WPF auto-sizing, so the first strike label sizes to its content
        /// again. Only that one label is reset.
        /// </summary>
        public void ResetColumnSizes()
        {
            this.d_lblStrike1.Width = double.NaN;
        }

        /// <summary>
        /// The flag is cleared before UpdateColors runs, because UpdateColors does nothing while
        /// the control is selected. Clearing it first lets UpdateColors reapply the bid/ask
        /// shading.
        /// </summary>
        public void DeSelect()
        {
            this.m_bSelected = false;
            this.Background = this.m_brushOriginalBk;
            this.d_stkCalls.Background = this.m_brushOriginalBk;
            this.d_stkPuts.Background = this.m_brushOriginalBk;
            // Strike labels go back to the "r_strikeBk" resource from the XAML; the cast will
            // throw if that key is missing or is not a Brush.
            this.d_lblStrike1.Background = ((Brush)this.Resources["r_strikeBk"]);
            this.d_lblStrike2.Background = ((Brush)this.Resources["r_strikeBk"]);
            this.d_lblStrike3.Background = ((Brush)this.Resources["r_strikeBk"]);
            this.d_lblStrike4.Background = ((Brush)this.Resources["r_strikeBk"]);
            this.UpdateColors();
        }

        /// <summary>
        /// Calls DeSelect first so the other side's highlight is removed. The selected side's bid
        /// and ask are made transparent so the gradient shows through them. The other side keeps
        /// whatever shading UpdateColors gave it.
        /// </summary>
        public void Select(OptionType optionSide)
        {
            this.DeSelect();
            this.m_optionTypeSelected = optionSide;
            this.m_bSelected = true;
            if (optionSide == OptionType.Call)
            {
                this.d_stkCalls.Background = this.m_brushSelected;
                this.d_lblCallBid.Background = Brushes.Transparent;
                this.d_lblCallAsk.Background = Brushes.Transparent;
            }
            else
            {
                this.d_stkPuts.Background = this.m_brushSelected;
                this.d_lblPutBid.Background = Brushes.Transparent;
                this.d_lblPutAsk.Background = Brushes.Transparent;
            }
            this.d_lblStrike1.Background = this.m_brushSelected;
            this.d_lblStrike2.Background = this.m_brushSelected;
            this.d_lblStrike3.Background = this.m_brushSelected;
            this.d_lblStrike4.Background = this.m_brushSelected;
        }

        /// <summary>
        /// Returns null when nothing is selected. It may also return null when the put side is
        /// selected and there is no put spread.
        /// </summary>
        public Spread GetSelectedSpread()
        {
            Spread spreadResult = null;
            if (this.m_bSelected)
            {
                if (this.m_optionTypeSelected == OptionType.Call)
                {
                    spreadResult = this.Call;
                }
                else
                {
                    spreadResult = this.Put;
                }
            }

            return spreadResult;
        }

        /// <summary>
        /// Every label is first returned to the store, then activated in order. Call labels are
        /// appended in list order, and the put labels are pushed onto a stack and added last, so
        /// the put side mirrors the call side around the strikes. For [Delta, Last] the row reads
        /// CallDelta, CallLast, CallBid, CallAsk, strikes, PutBid, PutAsk, PutLast, PutDelta. A
        /// duplicate entry is harmless because ActivateColumn ignores labels already taken out of
        /// the store.
        /// </summary>
        public void SetVisibleColumns(List<ColumnNames> columns)
        {
            this.DeactivateAllColumns();

            Stack<Label> putControls = new Stack<Label>();
            
            foreach(ColumnNames col in columns)
            {
                switch (col)
                {
                    case ColumnNames.Delta:
                        this.ActivateColumn(this.d_lblCallDelta);
                        putControls.Push(this.d_lblPutDelta);
                        break;
                    case ColumnNames.Gamma:
                        this.ActivateColumn(this.d_lblCallGamma);
                        putControls.Push(this.d_lblPutGamma);
                        break;
                    case ColumnNames.High:
                        this.ActivateColumn(this.d_lblCallHigh);
                        putControls.Push(this.d_lblPutHigh);
                        break;
                    case ColumnNames.Intrinsic_Value:
                        this.ActivateColumn(this.d_lblCallIValue);
                        putControls.Push(this.d_lblPutIValue);
                        break;
                    case ColumnNames.Implied_Volatility:
                        this.ActivateColumn(this.d_lblCallIV);
                        putControls.Push(this.d_lblPutIV);
                        break;
                    case ColumnNames.Last:
                        this.ActivateColumn(this.d_lblCallLast);
                        putControls.Push(this.d_lblPutLast);
                        break;
                    case ColumnNames.Net_Change:
                        this.ActivateColumn(this.d_lblCallNetChange);
                        putControls.Push(this.d_lblPutNetChange);
                        break;
                    case ColumnNames.Open_Interest:
                        this.ActivateColumn(this.d_lblCallOI);
                        putControls.Push(this.d_lblPutOI);
                        break;
                    case ColumnNames.Open:
                        this.ActivateColumn(this.d_lblCallOpen);
                        putControls.Push(this.d_lblPutOpen);
                        break;
                    case ColumnNames.Percent_Changed:
                        this.ActivateColumn(this.d_lblCallPctChange);
                        putControls.Push(this.d_lblPutPctChange);
                        break;
                    case ColumnNames.Rho:
                        this.ActivateColumn(this.d_lblCallRho);
                        putControls.Push(this.d_lblPutRho);
                        break;
                    case ColumnNames.Symbol:
                        this.ActivateColumn(this.d_lblCallSymbol);
                        putControls.Push(this.d_lblPutSymbol);
                        break;
                    case ColumnNames.Theta:
                        this.ActivateColumn(this.d_lblCallTheta);
                        putControls.Push(this.d_lblPutTheta);
                        break;
                    case ColumnNames.Time_Value:
                        this.ActivateColumn(this.d_lblCallTValue);
                        putControls.Push(this.d_lblPutTimeValue);
                        break;
                    case ColumnNames.Theoretical_Price:
                        this.ActivateColumn(this.d_lblCallTPrice);
                        putControls.Push(this.d_lblPutTPrice);
                        break;
                    case ColumnNames.Vega:
                        this.ActivateColumn(this.d_lblCallVega);
                        putControls.Push(this.d_lblPutVega);
                        break;
                    case ColumnNames.Volume:
                        this.ActivateColumn(this.d_lblCallVolume);
                        putControls.Push(this.d_lblPutVolume);
                        break;
                }
            }

            // Bid and ask are always shown and are added after the requested call columns, so they
            // sit next to the strikes.
            this.ActivateColumn(this.d_lblCallBid);
            this.ActivateColumn(this.d_lblCallAsk);
            // Each strike label is inserted at the put panel's current index in the main panel,
            // which keeps strikes 1 to 4 in order just before the put panel.
            this.ActivateColumn(this.d_lblStrike1);
            this.ActivateColumn(this.d_lblStrike2);
            this.ActivateColumn(this.d_lblStrike3);
            this.ActivateColumn(this.d_lblStrike4);

            // Shows as many strike labels as there are strikes and draws a left border on the
            // first and a right border on the last visible one, so the group is framed as a block.
            // Zero strikes or more than four fall to the default case: only the first label is
            // shown, with both borders.
            switch (this.m_listStrikes.Count)
            {
                case 2:
                    this.d_lblStrike1.Visibility = Visibility.Visible;
                    this.d_lblStrike2.Visibility = Visibility.Visible;
                    this.d_lblStrike1.BorderThickness = new Thickness(1, 0, 0, 0);
                    this.d_lblStrike2.BorderThickness = new Thickness(0, 0, 1, 0);
                    this.d_lblStrike2.Margin = this.d_lblStrike2.BorderThickness;
                    this.d_lblStrike3.Visibility = Visibility.Collapsed;
                    this.d_lblStrike4.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    this.d_lblStrike1.Visibility = Visibility.Visible;
                    this.d_lblStrike2.Visibility = Visibility.Visible;
                    this.d_lblStrike3.Visibility = Visibility.Visible;
                    this.d_lblStrike1.BorderThickness = new Thickness(1, 0, 0, 0);
                    this.d_lblStrike2.BorderThickness = new Thickness(0);
                    this.d_lblStrike3.BorderThickness = new Thickness(0, 0, 1, 0);
                    this.d_lblStrike3.Margin = this.d_lblStrike3.BorderThickness;
                    this.d_lblStrike4.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    this.d_lblStrike1.Visibility = Visibility.Visible;
                    this.d_lblStrike2.Visibility = Visibility.Visible;
                    this.d_lblStrike3.Visibility = Visibility.Visible;
                    this.d_lblStrike4.Visibility = Visibility.Visible;
                    this.d_lblStrike1.BorderThickness = new Thickness(1, 0, 0, 0);
                    this.d_lblStrike2.BorderThickness = new Thickness(0);
                    this.d_lblStrike3.BorderThickness = new Thickness(0);
                    this.d_lblStrike4.BorderThickness = new Thickness(0, 0, 1, 0);
                    this.d_lblStrike4.Margin = this.d_lblStrike4.BorderThickness;
                    break;
                default:
                    this.d_lblStrike1.Visibility = Visibility.Visible;
                    this.d_lblStrike1.BorderThickness = new Thickness(1, 0, 1, 0);
                    this.d_lblStrike1.Margin = new Thickness(0, 0, 1, 0);
                    this.d_lblStrike2.Visibility = Visibility.Collapsed;
                    this.d_lblStrike3.Visibility = Visibility.Collapsed;
                    this.d_lblStrike4.Visibility = Visibility.Collapsed;
                    break;
            }

            // Put bid and ask come before the stacked put columns so they border the strikes,
            // mirroring the call side.
            this.ActivateColumn(this.d_lblPutBid);
            this.ActivateColumn(this.d_lblPutAsk);

            // A Stack enumerates last-pushed first, which is what reverses the put columns
            // relative to the call columns.
            foreach (Label lblPut in putControls)
            {
                this.ActivateColumn(lblPut);
            }
        }

        /// <summary>
        /// Runs only when not selected and at least one strike exists, and it needs the call
        /// spread's Underlying to be non-null. With first strike 100 and underlying last 102, the
        /// call bid/ask are shaded and the put bid/ask are cleared; at 98 it is the reverse; at
        /// exactly 100 neither side is shaded.
        /// </summary>
        public void UpdateColors()
        {
            if (!this.IsSelected && this.m_listStrikes.Count > 0)
            {
                if (this.m_spreadCall.Underlying.Last > this.m_listStrikes[0])
                {
                    this.d_lblCallBid.Background = this.m_brushBidAsk;
                    this.d_lblCallAsk.Background = this.m_brushBidAsk;
                }
                else
                {
                    this.d_lblCallAsk.Background = Brushes.Transparent;
                    this.d_lblCallBid.Background = Brushes.Transparent;
                }

                // With no put spread, the put bid/ask are always cleared.
                if (this.m_spreadPut != null)
                {
                    if (this.m_spreadCall.Underlying.Last < this.m_listStrikes[0])
                    {
                        this.d_lblPutBid.Background = this.m_brushBidAsk;
                        this.d_lblPutAsk.Background = this.m_brushBidAsk;
                    }
                    else
                    {
                        this.d_lblPutAsk.Background = Brushes.Transparent;
                        this.d_lblPutBid.Background = Brushes.Transparent;
                    }
                }
                else
                {
                    this.d_lblPutBid.Background = Brushes.Transparent;
                    this.d_lblPutAsk.Background = Brushes.Transparent;
                }

                // Also clears any selection gradient left on the strike labels, which is why this
                // only runs while nothing is selected.
                this.d_lblStrike1.Background = ((Brush)this.Resources["r_strikeBk"]);
                this.d_lblStrike2.Background = ((Brush)this.Resources["r_strikeBk"]);
                this.d_lblStrike3.Background = ((Brush)this.Resources["r_strikeBk"]);
                this.d_lblStrike4.Background = ((Brush)this.Resources["r_strikeBk"]);
            }
        }

        /// <summary>
        /// Uses the first call leg's price format for both sides and falls back to "0N2" when the
        /// call spread has no legs. Ask, bid, last, delta, theta and vega go through UpdateLabel
        /// along with the cached previous value. Every other column is formatted directly.
        /// </summary>
        public void UpdateView()
        {
            PriceFormat priceFormat = new PriceFormat("0N2");
            if (this.m_spreadCall.LegCount > 0)
            {
                priceFormat = this.m_spreadCall.GetLeg(0).Security.PricingInfo.PriceFormat;
            }

            this.UpdateLabel(this.d_lblCallAsk, ref this.m_dcCallAsk, this.m_spreadCall.Ask, priceFormat);
            this.UpdateLabel(this.d_lblCallBid, ref this.m_dcCallBid, this.m_spreadCall.Bid, priceFormat);
            this.UpdateLabel(this.d_lblCallLast, ref this.m_dcCallLast, this.m_spreadCall.Last, priceFormat);
            this.UpdateLabel(this.d_lblCallDelta, ref this.m_dcCallDelta, this.m_spreadCall.Delta, priceFormat);
            this.UpdateLabel(this.d_lblCallTheta, ref this.m_dcCallTheta, this.m_spreadCall.Theta, priceFormat);
            this.UpdateLabel(this.d_lblCallVega, ref this.m_dcCallVega, this.m_spreadCall.Vega, priceFormat);
            // Gamma is a double here; NaN shows as an empty cell instead of the text "NaN".
            this.d_lblCallGamma.Content = double.IsNaN(this.m_spreadCall.Gamma) ? "" : this.m_spreadCall.Gamma.ToString("F2");
            // Implied volatility is held as a fraction, so 0.2534 becomes "25.34%".
            this.d_lblCallIV.Content = (this.m_spreadCall.ImpliedVolatility * 100).ToString("F2") + "%";
            this.d_lblCallOI.Content = this.m_spreadCall.OpenInterest.ToString("F0");
            this.d_lblCallTPrice.Content = priceFormat.FormatPrice(this.m_spreadCall.TheoreticalPrice);
            this.d_lblCallVolume.Content = this.m_spreadCall.Volume.ToString("F0");
            
            // Zero strikes or more than four leave the strike labels' content unchanged.
            switch (this.m_listStrikes.Count)
            {
                case 1:
                    this.d_lblStrike1.Content = this.m_listStrikes[0].ToString(this.m_strStrikeDecimalPlaces);
                    break;
                case 2:
                    this.d_lblStrike1.Content = this.m_listStrikes[0].ToString(this.m_strStrikeDecimalPlaces);
                    this.d_lblStrike2.Content = this.m_listStrikes[1].ToString(this.m_strStrikeDecimalPlaces);
                    break;
                case 3:
                    this.d_lblStrike1.Content = this.m_listStrikes[0].ToString(this.m_strStrikeDecimalPlaces);
                    this.d_lblStrike2.Content = this.m_listStrikes[1].ToString(this.m_strStrikeDecimalPlaces);
                    this.d_lblStrike3.Content = this.m_listStrikes[2].ToString(this.m_strStrikeDecimalPlaces);
                    break;
                case 4:
                    this.d_lblStrike1.Content = this.m_listStrikes[0].ToString(this.m_strStrikeDecimalPlaces);
                    this.d_lblStrike2.Content = this.m_listStrikes[1].ToString(this.m_strStrikeDecimalPlaces);
                    this.d_lblStrike3.Content = this.m_listStrikes[2].ToString(this.m_strStrikeDecimalPlaces);
                    this.d_lblStrike4.Content = this.m_listStrikes[3].ToString(this.m_strStrikeDecimalPlaces);
                    break;
            }

            // Without a put spread, the put labels are blanked instead of updated.
            if (this.m_spreadPut != null)
            {
                this.UpdateLabel(this.d_lblPutAsk, ref this.m_dcPutAsk, this.m_spreadPut.Ask, priceFormat);
                this.UpdateLabel(this.d_lblPutBid, ref this.m_dcPutBid, this.m_spreadPut.Bid, priceFormat);
                this.UpdateLabel(this.d_lblPutLast, ref this.m_dcPutLast, this.m_spreadPut.Last, priceFormat);
                this.UpdateLabel(this.d_lblPutDelta, ref this.m_dcPutDelta, this.m_spreadPut.Delta, priceFormat);
                this.UpdateLabel(this.d_lblPutTheta, ref this.m_dcPutTheta, this.m_spreadPut.Theta, priceFormat);
                this.UpdateLabel(this.d_lblPutVega, ref this.m_dcPutVega, this.m_spreadPut.Vega, priceFormat);
                this.d_lblPutGamma.Content = double.IsNaN(this.m_spreadPut.Gamma) ? "" : this.m_spreadPut.Gamma.ToString("F2");
                this.d_lblPutIV.Content = (this.m_spreadPut.ImpliedVolatility * 100).ToString("F2") + "%";
                this.d_lblPutOI.Content = this.m_spreadPut.OpenInterest.ToString("F0");
                this.d_lblPutTPrice.Content = priceFormat.FormatPrice(this.m_spreadPut.TheoreticalPrice);
                this.d_lblPutVolume.Content = this.m_spreadPut.Volume.ToString("F0");
            }
            else
            {
                this.d_lblPutAsk.Content = "";
                this.d_lblPutBid.Content = "";
                this.d_lblPutLast.Content = "";
                this.d_lblPutDelta.Content = "";
                this.d_lblPutTheta.Content = "";
                this.d_lblPutIV.Content = "";
                this.d_lblPutOI.Content = "";
                this.d_lblPutVolume.Content = "";
                this.d_lblPutTPrice.Content = "";
            }

            // Runs last so the bid/ask shading tracks the underlying price that was current for
            // this update.
            this.UpdateColors();
        }

        /// <summary>
        /// Only moves a label that is still in the store, so activating it twice does nothing. The
        /// panel is chosen from the label's name after the five-character "d_lbl" prefix:
        /// "d_lblCallAsk" goes to the call panel, "d_lblPutBid" to the put panel, and
        /// "d_lblStrike1" into the main panel just before the put panel. Every label name must
        /// therefore be at least nine characters long.
        /// </summary>
        private void ActivateColumn(Label label)
        {
            if (this.d_stkStore.Children.Contains(label))
            {
                this.d_stkStore.Children.Remove(label);
                if (label.Name.Substring(5, 4) == "Call")
                {
                    this.d_stkCalls.Children.Add(label);
                }
                else if (label.Name.Substring(5, 3) == "Put")
                {
                    this.d_stkPuts.Children.Add(label);
                }
                else
                {
                    int iPutControlsIndex = this.d_stkMain.Children.IndexOf(this.d_stkPuts);
                    this.d_stkMain.Children.Insert(iPutControlsIndex, label);
                }
            }
        }


        /// <summary>
        /// Moves every label back into the store panel. Children are first copied into a temporary
        /// list because a UIElementCollection cannot change while it is being enumerated. Only
        /// Label children leave the main panel, so the nested call and put panels stay in place.
        /// </summary>
        private void DeactivateAllColumns()
        {
            List<UIElement> listMain = new List<UIElement>();
            foreach (UIElement child in this.d_stkMain.Children)
            {
                if (child is Label)
                {
                    listMain.Add(child);
                }
            }
            foreach (UIElement child in listMain)
            {
                this.d_stkMain.Children.Remove(child);
                this.d_stkStore.Children.Add(child);
            }
            listMain.Clear();

            List<Label> listLabel = new List<Label>();
            // The foreach casts each child to Label, so the call and put panels must contain only
            // labels.
            foreach (Label child in this.d_stkCalls.Children)
            {
                listLabel.Add(child);
            }
            foreach (Label child in listLabel)
            {
                this.d_stkCalls.Children.Remove(child);
                this.d_stkStore.Children.Add(child);
            }
            listLabel.Clear();

            foreach (Label child in this.d_stkPuts.Children)
            {
                listLabel.Add(child);
            }
            foreach (Label child in listLabel)
            {
                this.d_stkPuts.Children.Remove(child);
                this.d_stkStore.Children.Add(child);
            }
        }

        #region EventHandlers
        /// <summary>
        /// Hovering the call ask selects a side from the label's name and raises Hover, then
        /// reports (Call, Buy) and marks the event handled. Any exception is logged and not
        /// rethrown.
        /// </summary>
        private void d_lblCallAsk_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Label lblSender = sender as Label;
                if (lblSender != null)
                {
                    if (lblSender.Name.Substring(5, 4) == "Call")
                    {
                        this.Select(OptionType.Call);
                    }
                    else if (lblSender.Name.Substring(5, 3) == "Put")
                    {
                        this.Select(OptionType.Put);
                    }

                    if (this.Hover != null)
                    {
                        this.Hover(this, EventArgs.Empty);
                    }
                }

                // Raised whenever there is a subscriber, even if the sender was not a Label.
                if (this.MouseInSection != null)
                {
                    this.MouseInSection(this, new DoubleArgEvent<OptionType, Direction>(OptionType.Call, Direction.Buy));
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Same flow as the call-ask handler, but it reports (Call, Sell) for the call bid.
        /// </summary>
        private void d_lblCallBid_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Label lblSender = sender as Label;
                if (lblSender != null)
                {
                    if (lblSender.Name.Substring(5, 4) == "Call")
                    {
                        this.Select(OptionType.Call);
                    }
                    else if (lblSender.Name.Substring(5, 3) == "Put")
                    {
                        this.Select(OptionType.Put);
                    }

                    if (this.Hover != null)
                    {
                        this.Hover(this, EventArgs.Empty);
                    }
                }

                if (this.MouseInSection != null)
                {
                    this.MouseInSection(this, new DoubleArgEvent<OptionType, Direction>(OptionType.Call, Direction.Sell));
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Same flow, reporting (Put, Buy) for the put ask.
        /// </summary>
        private void d_lblPutAsk_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Label lblSender = sender as Label;
                if (lblSender != null)
                {
                    if (lblSender.Name.Substring(5, 4) == "Call")
                    {
                        this.Select(OptionType.Call);
                    }
                    else if (lblSender.Name.Substring(5, 3) == "Put")
                    {
                        this.Select(OptionType.Put);
                    }

                    if (this.Hover != null)
                    {
                        this.Hover(this, EventArgs.Empty);
                    }
                }

                if (this.MouseInSection != null)
                {
                    this.MouseInSection(this, new DoubleArgEvent<OptionType, Direction>(OptionType.Put, Direction.Buy));
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Same flow, reporting (Put, Sell) for the put bid.
        /// </summary>
        private void d_lblPutBid_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Label lblSender = sender as Label;
                if (lblSender != null)
                {
                    if (lblSender.Name.Substring(5, 4) == "Call")
                    {
                        this.Select(OptionType.Call);
                    }
                    else if (lblSender.Name.Substring(5, 3) == "Put")
                    {
                        this.Select(OptionType.Put);
                    }

                    if (this.Hover != null)
                    {
                        this.Hover(this, EventArgs.Empty);
                    }
                }

                if (this.MouseInSection != null)
                {
                    this.MouseInSection(this, new DoubleArgEvent<OptionType, Direction>(OptionType.Put, Direction.Sell));
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// A press on any label selects its side, then raises Clicked with "Ask", "Bid" or an empty
        /// string. Unlike the hover handlers, there is no try/catch here.
        /// </summary>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Label lblSender = sender as Label;
            if (lblSender != null)
            {
                if (lblSender.Name.Substring(5, 4) == "Call")
                {
                    this.Select(OptionType.Call);
                }
                else if (lblSender.Name.Substring(5, 3) == "Put")
                {
                    this.Select(OptionType.Put);
                }

                string strClicked = "";
                if (sender == this.d_lblCallAsk || sender == this.d_lblPutAsk)
                {
                    strClicked = "Ask";
                }
                else if (sender == this.d_lblCallBid || sender == this.d_lblPutBid)
                {
                    strClicked = "Bid";
                }

                if (this.Clicked != null)
                {
                    this.Clicked(this, new SingleEventArg<string>(strClicked));
                }
            }
        }

        /// <summary>
        /// Hover handler for labels other than bid/ask: it selects the side and raises Hover but
        /// never MouseInSection.
        /// </summary>
        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Label lblSender = sender as Label;
                if (lblSender != null)
                {
                    if (lblSender.Name.Substring(5, 4) == "Call")
                    {
                        this.Select(OptionType.Call);
                    }
                    else if (lblSender.Name.Substring(5, 3) == "Put")
                    {
                        this.Select(OptionType.Put);
                    }

                    if (this.Hover != null)
                    {
                        this.Hover(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Captures the background as it stands at load time, so DeSelect can restore it later, and
        /// then fills the labels for the first time. Any exception from here is discarded without
        /// logging.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.m_brushOriginalBk = this.Background;

                this.UpdateView();
            }
            catch (Exception)
            {

            }
        }

        #endregion EventHandlers
        #endregion
    }
}
