/*
 * Draws an options strategy as a picture formula: one small payoff sketch per leg, joined by plus
 * signs, and when results are shown, an equals sign, a risk graph and the strategy name. Sample
 * spreads built in the constructor act as templates keyed by SpreadType. Each property setter
 * stores its value and calls UpdateView. UpdateView briefly changes the chosen template's leg
 * directions and option types to match Direction and OptionType, passes it to CreateSpreadFormula,
 * and then runs the same changes again to put the template back. Nothing is drawn until the
 * control is initialized and its stack panel is loaded, so the Loaded handler does the first draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.CoreResources;

using Spread = ValreNex.OptionNavigator.Models.MarketClasses.Spread;
using Option = ValreNex.OptionNavigator.Models.MarketClasses.Option;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Interaction logic for RiskGraphFormula.xaml
    /// </summary>
    public partial class RiskGraphFormula : UserControl
    {
        private bool m_bShowFormulaResults = false;
        /// <summary>
        /// Template spreads, one per supported SpreadType, all built as buy-side call spreads where
        /// a direction or option type applies. UpdateView changes them in place while drawing and
        /// then restores them, so every change made before drawing must be undone after it.
        /// </summary>
        Dictionary<SpreadType, Spread> m_dictSpreads = new Dictionary<SpreadType, Spread>();
        private Direction m_direction;
        private SpreadType m_spreadType;
        private OptionType m_optionType;

        /// <summary>
        /// Used as the Stroke of the RiskGraphControl in the results section; the constructor
        /// replaces this initial value with black.
        /// </summary>
        Brush m_brushResultBackground = Brushes.Transparent;
        Brush m_brushSymbols = Brushes.White;
        /// <summary>
        /// Short option legs are drawn in this orange brush and long option legs in this purple
        /// brush. Stock and future legs keep the white stroke set in CreateSpreadFormula.
        /// </summary>
        Brush m_brushShort = new SolidColorBrush(Color.FromRgb(250, 176, 103));
        Brush m_brushLong = new SolidColorBrush(Color.FromRgb(159, 136, 183));

        #region Constructor
        public RiskGraphFormula()
        {
            m_brushResultBackground = Brushes.Black;

            // Every template uses this one test equity, so covered call and collar get their stock
            // leg from the same security their options are written on.
            Security s1 = new Equity("TEST");
            m_dictSpreads.Add(SpreadType.Single, SpreadFactory.CreateSingle(Direction.Buy, new Option(OptionType.Call, 10, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.Condor, SpreadFactory.CreateCondor(Direction.Buy, new Option(OptionType.Call, 10, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), new Option(OptionType.Call, 30, s1, DateTime.Now), new Option(OptionType.Call, 40, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.IronCondor, SpreadFactory.CreateIronCondor(Direction.Buy, new Option(OptionType.Put, 10, s1, DateTime.Now), new Option(OptionType.Put, 20, s1, DateTime.Now), new Option(OptionType.Call, 30, s1, DateTime.Now), new Option(OptionType.Call, 40, s1, DateTime.Now), 0));
            // The butterfly repeats the 20 strike for its two middle legs, and the iron butterfly
            // uses 20 for both its put and its call.
            m_dictSpreads.Add(SpreadType.Butterfly, SpreadFactory.CreateButterfly(Direction.Buy, new Option(OptionType.Call, 10, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), new Option(OptionType.Call, 30, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.IronButterfly, SpreadFactory.CreateIronButterfly(Direction.Buy, new Option(OptionType.Put, 10, s1, DateTime.Now), new Option(OptionType.Put, 20, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), new Option(OptionType.Call, 30, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.Straddle, SpreadFactory.CreateStraddle(Direction.Buy, new Option(OptionType.Put, 10, s1, DateTime.Now), new Option(OptionType.Call, 10, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.Strangle, SpreadFactory.CreateStrangle(Direction.Buy, new Option(OptionType.Put, 10, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.CoveredCall, SpreadFactory.CreateCoveredCall(s1, new Option(OptionType.Call, 10, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.Collar, SpreadFactory.CreateCollar(s1, 1, new Option(OptionType.Put, 10, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), 0));
            m_dictSpreads.Add(SpreadType.Ratio, SpreadFactory.CreateRatioCall(new Option(OptionType.Call, 10, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), Direction.Buy, 0));
            m_dictSpreads.Add(SpreadType.Vertical, SpreadFactory.CreateVertical(Direction.Buy, new Option(OptionType.Call, 10, s1, DateTime.Now), new Option(OptionType.Call, 20, s1, DateTime.Now), 0));
            // The calendar uses the same strike twice, with the second option expiring 30 days
            // after the first.
            m_dictSpreads.Add(SpreadType.Calendar, SpreadFactory.CreateCalendar(Direction.Buy, new Option(OptionType.Call, 10, s1, DateTime.Now), new Option(OptionType.Call, 10, s1, DateTime.Now.AddDays(30)), 0));
            // The dictionary is filled before InitializeComponent, and d_stkMain is touched only
            // after it, because the named XAML elements exist only once InitializeComponent has
            // run.
            InitializeComponent();
            d_stkMain.Visibility = Visibility.Visible;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Each setter triggers a full redraw. UpdateView returns without drawing until the control
        /// is initialized, so values set earlier take effect at the first Loaded call.
        /// </summary>
        public Direction Direction
        {
            get { return m_direction; }
            set
            {
                m_direction = value;
                UpdateView();
            }
        }
        public OptionType OptionType
        {
            get { return m_optionType; }
            set
            {
                m_optionType = value;
                UpdateView();
            }
        }
        public bool ShowFormulaResults
        {
            get { return m_bShowFormulaResults; }
            set
            {
                m_bShowFormulaResults = value;
                UpdateView();
            }
        }
        public SpreadType SpreadType
        {
            get { return m_spreadType; }
            set
            {
                m_spreadType = value;
                UpdateView();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Picks the template for m_spreadType and adjusts it for Direction and OptionType. It then
        /// draws it at 40% of the control's height and undoes the adjustment. The second half
        /// mirrors the first branch by branch, because each change is a toggle or a reset to Call.
        /// </summary>
        private void UpdateView()
        {
            // An unknown spread type, or a height that is not a number, leaves the current drawing
            // as it is.
            if (IsInitialized && m_dictSpreads.ContainsKey(m_spreadType) && !(double.IsNaN(this.ActualHeight)))
            {
                Spread spread = m_dictSpreads[m_spreadType];
                Option option;

                // A ratio with puts is rebuilt from its first and third legs as a ratio put, but
                // only when it has three legs. With Put and any other leg count, the ratio is
                // drawn unchanged. The Sell toggle used by the other branches is not applied here,
                // because Direction goes straight to the factory.
                if(spread.SpreadType == SpreadType.Ratio && OptionType == OptionType.Put)
                {
                    if (spread.LegCount == 3)
                    {
                        spread.GetLegOption(0).OptionType = OptionType.Put;
                        spread.GetLegOption(2).OptionType = OptionType.Put;

                        // Only the local variable is replaced. The dictionary still holds the call
                        // version, and the matching block after drawing rebuilds a ratio call.
                        spread = SpreadFactory.CreateRatioPut(spread.GetLegOption(0), spread.GetLegOption(2), Direction, 0);
                    }
                }
                else if (spread.SpreadType == SpreadType.Vertical && m_optionType == OptionType.Put)
                {
                    // A vertical with puts switches both legs to Put and is rebuilt with the
                    // current direction. m_direction is then flipped, so while the drawing runs,
                    // the Direction property reads the opposite of what the caller set. The
                    // matching block after drawing flips it back.
                    spread.GetLegOption(0).OptionType = OptionType.Put;
                    spread.GetLegOption(1).OptionType = OptionType.Put;
                    spread = SpreadFactory.CreateVertical(m_direction, spread.GetLegOption(0), spread.GetLegOption(1));
                    // This flip reaches GetStrategyName and the RiskGraphControl. For example,
                    // choosing Vertical, Put, Buy makes them see Sell, which gives the name
                    // Vertical - Bear Put (Debit).
                    m_direction = m_direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                }
                else if(spread.SpreadType.ConvertToString().StartsWith("Iron"))
                {
                    // For spread types whose string form starts with Iron, only Sell matters: it
                    // reverses every leg's direction. The option types are left alone because
                    // these templates already mix puts and calls.
                    if(m_direction == Direction.Sell)
                        foreach (Leg leg in spread.LegsDeprecated)
                            leg.Direction = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                }
                else
                {
                    // The general case toggles directions for Sell and toggles Call and Put on
                    // every option leg for Put. Running this pass twice returns each leg to where
                    // it started.
                    if (m_direction == Direction.Sell || m_optionType == OptionType.Put)
                    {
                        foreach (Leg leg in spread.LegsDeprecated)
                        {
                            if (m_direction == Direction.Sell)
                                leg.Direction = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                            if (m_optionType == OptionType.Put)
                            {
                                option = leg.Security as Option;
                                if(option != null)
                                    option.OptionType = option.OptionType == OptionType.Call ? OptionType.Put : OptionType.Call;
                                // For a covered call with Put, the option leg's direction is
                                // toggled once more. With Sell as well, that leg's direction ends
                                // unchanged while the stock leg still flips.
                                if (spread.SpreadType == SpreadType.CoveredCall && leg.Security.GetType() == typeof(Option))
                                    leg.Direction = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                            }
                        }
                    }
                }

                // The formula icons are 40% of the control height. For example, a height of 120
                // gives dSize 48, with plus and equals signs on 24-unit canvases.
                CreateSpreadFormula(spread, d_stkMain, ActualHeight * 0.4, m_bShowFormulaResults);

                // Everything from here on undoes the changes made above, so that later redraws
                // start from the same templates.
                if (spread.SpreadType == SpreadType.Ratio && OptionType == OptionType.Put)
                {
                    if (spread.LegCount == 3)
                    {
                        spread.GetLegOption(0).OptionType = OptionType.Call;
                        spread.GetLegOption(2).OptionType = OptionType.Call;
                        spread = SpreadFactory.CreateRatioCall(spread.GetLegOption(0), spread.GetLegOption(2), Direction, 0);
                    }
                }
                else if (spread.SpreadType == SpreadType.Vertical && m_optionType == OptionType.Put)
                {
                    spread.GetLegOption(0).OptionType = OptionType.Call;
                    spread.GetLegOption(1).OptionType = OptionType.Call;
                    // The second m_direction flip restores the value the Direction setter stored.
                    spread = SpreadFactory.CreateVertical(m_direction, spread.GetLegOption(0), spread.GetLegOption(1));
                    m_direction = m_direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                }
                else if (spread.SpreadType.ConvertToString().StartsWith("Iron"))
                {
                    if (m_direction == Direction.Sell)
                        foreach (Leg leg in spread.LegsDeprecated)
                            leg.Direction = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                }
                else
                {
                    if (m_direction == Direction.Sell || m_optionType == OptionType.Put)
                    {
                        foreach (Leg leg in spread.LegsDeprecated)
                        {
                            if (m_direction == Direction.Sell)
                                leg.Direction = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                            if (m_optionType == OptionType.Put)
                            {
                                option = leg.Security as Option;
                                if (option != null)
                                    option.OptionType = option.OptionType == OptionType.Call ? OptionType.Put : OptionType.Call;
                                if (spread.SpreadType == SpreadType.CoveredCall && leg.Security.GetType() == typeof(Option))
                                    leg.Direction = leg.Direction == Direction.Buy ? Direction.Sell : Direction.Buy;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds stackPanel from nothing. For each leg it adds a bordered payoff sketch with a
        /// label, followed by an operator canvas: a plus sign between legs, and an equals sign or
        /// nothing after the last leg. It then adds the optional result block and the footer label.
        /// </summary>
        private void CreateSpreadFormula(Spread spread, StackPanel stackPanel, double dSize = 48.0, bool bShowFormulaResults = true)
        {
            // If the panel has not loaded yet, this does nothing and the previous children stay in
            // place.
            if (stackPanel.IsLoaded)
            {
                stackPanel.Children.Clear();

                for (int i = 0; i < spread.LegsDeprecated.Count; i++)
                {
                    Leg leg = spread.LegsDeprecated[i];
                    Border border = new Border();
                    Canvas canvas = new Canvas();
                    Polyline polyline = new Polyline();
                    
                    Label label = new Label();
                    StackPanel stkLeg = new StackPanel();
                    border.BorderBrush = Brushes.Transparent;
                    border.BorderThickness = new Thickness(0.0);
                    border.CornerRadius = new CornerRadius(4.0);

                    border.Child = stkLeg;

                    canvas.Width = dSize;
                    canvas.Height = dSize;
                    // Each leg icon is a dSize square with a quarter-size margin on every side.
                    // The label below it shows the leg's direction and option type.
                    canvas.Margin = new Thickness(dSize / 4.0);
                    polyline.Stroke = Brushes.White;
                    polyline.StrokeThickness = 4.0;

                    label.Foreground = Foreground;
                    label.Padding = new Thickness(0);
                    label.VerticalAlignment = VerticalAlignment.Bottom;
                    label.HorizontalAlignment = HorizontalAlignment.Center;

                    stkLeg.Orientation = Orientation.Vertical;
                    stkLeg.Children.Add(canvas);
                    stkLeg.Children.Add(label);

                    if (leg.Security is Option)
                    {
                        Option option = (Option)leg.Security;
                        label.Content = leg.Direction.ConvertToString() + " " + option.OptionType.ConvertToString();

                        // The sketches use WPF coordinates, where y grows downward. A long call is
                        // flat along the bottom 4 units above the edge, up to the midpoint, then
                        // rises to the top right. A long put is the same shape mirrored left to
                        // right.
                        if (leg.Direction == Direction.Buy)
                        {
                            polyline.Stroke = m_brushLong;
                            if (option.OptionType == OptionType.Call)
                            {
                                polyline.Points.Add(new Point(0, dSize - 4.0));
                                polyline.Points.Add(new Point(dSize / 2.0, dSize - 4.0));
                                polyline.Points.Add(new Point(dSize, 0.0));
                            }
                            else
                            {
                                polyline.Points.Add(new Point(dSize, dSize - 4.0));
                                polyline.Points.Add(new Point(dSize / 2.0, dSize - 4.0));
                                polyline.Points.Add(new Point(0.0, 0.0));
                            }
                        }
                        else
                        {
                            // Short legs are the long shapes turned upside down: flat 4 units
                            // below the top, then falling to the bottom edge.
                            polyline.Stroke = m_brushShort;
                            if (option.OptionType == OptionType.Call)
                            {
                                polyline.Points.Add(new Point(0, 4.0));
                                polyline.Points.Add(new Point(dSize / 2.0, 4.0));
                                polyline.Points.Add(new Point(dSize, dSize));
                            }
                            else
                            {
                                polyline.Points.Add(new Point(dSize, 4.0));
                                polyline.Points.Add(new Point(dSize / 2.0, 4.0));
                                polyline.Points.Add(new Point(0.0, dSize));
                            }
                        }

                    }
                    else if (leg.Security is Equity || leg.Security is Future)
                    {
                        // Stock and future legs are a straight diagonal: rising for Buy and
                        // falling for Sell. Any other security type gets a label with no content
                        // and an empty line.
                        label.Content = leg.Direction.ConvertToString() + " Equity/Future";
                        if (leg.Direction == Direction.Buy)
                        {
                            polyline.Points.Add(new Point(0, dSize));
                            polyline.Points.Add(new Point(dSize, 0.0));
                        }
                        else
                        {
                            polyline.Points.Add(new Point(0, 0.0));
                            polyline.Points.Add(new Point(dSize, dSize));
                        }
                    }

                    canvas.Children.Add(polyline);

                    stackPanel.Children.Add(border);

                    // The operator canvas is half the icon size and centered vertically next to
                    // the icon.
                    double dHalfSize = dSize / 2.0;
                    canvas = new Canvas();
                    polyline = new Polyline();
                    canvas.Margin = new Thickness(5, 0, 5, 0);

                    canvas.Width = dHalfSize;
                    canvas.Height = dHalfSize;
                    canvas.VerticalAlignment = VerticalAlignment.Center;

                    polyline.Stroke = Foreground;
                    polyline.StrokeThickness = 4.0;

                    if (i < spread.LegsDeprecated.Count - 1)
                    {
                        // A horizontal and a vertical line through the center form the plus sign.
                        // For example, with dHalfSize 24 both lines pass through the point 12,12.
                        polyline.Points.Add(new Point(0, dHalfSize / 2.0));
                        polyline.Points.Add(new Point(dHalfSize, dHalfSize / 2.0));
                        canvas.Children.Add(polyline);

                        polyline = new Polyline();
                        polyline.Stroke = Foreground;
                        polyline.StrokeThickness = 4.0;

                        polyline.Points.Add(new Point(dHalfSize / 2.0, 0.0));
                        polyline.Points.Add(new Point(dHalfSize / 2.0, dHalfSize));
                        canvas.Children.Add(polyline);
                    }
                    else
                    {
                        if (bShowFormulaResults)
                        {
                            polyline.Points.Add(new Point(0, dHalfSize / 2.0 - 4));
                            polyline.Points.Add(new Point(dHalfSize, dHalfSize / 2.0 - 4));
                            canvas.Children.Add(polyline);

                            polyline = new Polyline();
                            polyline.Stroke = Foreground;
                            polyline.StrokeThickness = 4.0;

                            polyline.Points.Add(new Point(0, dHalfSize / 2.0 + 4));
                            polyline.Points.Add(new Point(dHalfSize, dHalfSize / 2.0 + 4));
                            canvas.Children.Add(polyline);
                        }
                    }
                    // After the last leg this canvas is still added when results are hidden, even
                    // though it is empty. The else block below removes it again.
                    stackPanel.Children.Add(canvas);
                }
                if (bShowFormulaResults)
                {
                    StackPanel stkResult = new StackPanel();
                    Label label = new Label();
                    stkResult.Orientation = Orientation.Vertical;

                    label.Foreground = Foreground;
                    label.Content = GetStrategyName();
                    label.VerticalAlignment = VerticalAlignment.Bottom;
                    label.HorizontalAlignment = HorizontalAlignment.Center;

                    // The risk graph is twice the icon width and one and a half times its height.
                    // It gets Direction and OptionType from the properties, so for a put vertical
                    // it sees the flipped direction set in UpdateView.
                    RiskGraphControl rg = new RiskGraphControl(spread.SpreadType);
                    rg.Margin = new Thickness(4, 0, 0, 0);
                    rg.Width = dSize * 2;
                    rg.Height = dSize * 1.5;
                    rg.Direction = Direction;
                    rg.OptionType = OptionType;
                    rg.Stroke = m_brushResultBackground;
                    rg.Background = Brushes.Transparent;
                    stkResult.Children.Add(rg);
                    stkResult.Children.Add(label);
                    stackPanel.Children.Add(stkResult);
                }
                else
                {
                    // Removes the empty trailing operator canvas added after the last leg, so the
                    // formula ends on the last leg icon.
                    stackPanel.Children.RemoveAt(stackPanel.Children.Count - 1);
                }

                Label l = new Label();
                l.FontSize = 9.0;
                l.Foreground = Foreground;
                l.Content = "Patented by ValreNex";
                // The label sits in a 1 by 1 canvas, so it overflows the canvas and shows without
                // widening or heightening the formula row.
                Canvas c = new Canvas();

                c.Width = 1;
                c.Height = 1;

                c.Children.Add(l);
                c.VerticalAlignment = VerticalAlignment.Bottom;
                c.Margin = new Thickness(4, 4, 0, 0);

                stackPanel.Children.Add(c);
            }
        }

        /// <summary>
        /// Starts from the string form of SpreadType and replaces it with a specific name only for
        /// the covered, synthetic-stock and vertical types. It reads the properties, so during a
        /// put vertical redraw it sees the flipped direction.
        /// </summary>
        private string GetStrategyName()
        {
            string sResult = SpreadType.ConvertToString();

            switch (SpreadType)
            {
                case SpreadType.CoveredCall:
                case SpreadType.CoveredPut:
                case SpreadType.SyntheticStock:
                    // CoveredCall, CoveredPut and SyntheticStock all get the same four names,
                    // chosen only by option type and direction.
                    switch (OptionType)
                    {
                        case OptionType.Call:
                            switch(Direction)
                            {
                                case Direction.Buy:
                                    sResult = "Covered Call";
                                    break;
                                case Direction.Sell:
                                    sResult = "Protective Call";
                                    break;
                            }
                            break;
                        case OptionType.Put:
                            if(Direction == Direction.Buy)
                            {
                                sResult = "Married Put";
                            }
                            else
                            {
                                sResult = "Covered Put";
                            }
                            break;
                    }
                    break;
                // Between the call and put cases, Buy and Sell give the opposite bull and bear
                // names. With the direction flip in UpdateView, a put vertical the caller set to
                // Buy is labeled as the debit bear put.
                case SpreadType.Vertical:
                    switch (OptionType)
                    {
                        case OptionType.Call:
                            switch (Direction)
                            {
                                case Direction.Buy:
                                    sResult = "Vertical -  Bull Call (Debit)";
                                    break;
                                case Direction.Sell:
                                    sResult = "Vertical -  Bear Call (Credit)";
                                    break;
                            }
                            break;
                        case OptionType.Put:
                            switch (Direction)
                            {
                                case Direction.Sell:
                                    sResult = "Vertical - Bear Put (Debit)";
                                    break;
                                case Direction.Buy:
                                    sResult = "Vertical - Bull Put (Credit)";
                                    break;
                            }
                            break;
                    }
                    break;
            }
            return sResult;
        }

        #endregion

        /// <summary>
        /// Makes the first draw once the control is loaded. Any exception from UpdateView is caught
        /// here and dropped, so the control shows whatever was drawn before the error.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateView();
            }
            catch(Exception)
            {
            }
        }
    }
}
