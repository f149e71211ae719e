/*
 * Drives a WPF scanner panel that edits one ScanStrategy. Combo boxes pick the spread shape,
 * option type, direction, valuation mode and default increment, while three width spinners built
 * in code and an expiration spinner hold the numeric inputs. Each selection or spinner handler
 * writes its value into m_strategy and sets IsChanged when something really changed; the strategy,
 * option type and direction handlers also raise StrategyChanged. UpdateView works the other way,
 * pushing a whole strategy into the controls, and m_isUpdatingView stops the handlers it triggers
 * from re-entering it or overwriting stored widths. DrawRiskGraph passes the shape to the formula
 * and graph controls, then lays strike lines, arrows and spinners over the points the graph
 * exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;
using ValreNex.OptionNavigator.Views.GenericControls;
using ValreNex.OptionNavigator.Views.MarketControls;

namespace ValreNex.OptionNavigator.Views.Scanner.Views
{
    /// <summary>
    /// Interaction logic for StrategyControl.xaml
    /// </summary>
    public partial class StrategyControl
    {
        /// <summary>
        /// Raised by the strategy, option type and direction handlers; the valuation, width and
        /// expiration handlers only set IsChanged without raising it.
        /// </summary>
        public event EventHandler StrategyChanged;
        private readonly Brush m_brushRisk = Brushes.Black;
        /// <summary>
        /// Colors the dashed vertical strike markers that PositionSpinners draws on
        /// d_gridBackground; m_brushArrow below colors the width arrows between them.
        /// </summary>
        private readonly Brush m_brushStrike = Brushes.SteelBlue;
        private readonly Brush m_brushArrow = Brushes.Red;
        private List<decimal> m_listStrikeWidths = new List<decimal>();

        /// <summary>
        /// The three width spinners are fields so the same instances survive each clear of
        /// d_gridSpinners and are re-added by PositionSpinners. Centre and bottom alignment means
        /// their horizontal place comes only from the Margin set there. All three share
        /// SpinnerWidths_ValueChanged.
        /// </summary>
        private Spinner m_spnLeft = new Spinner {
            Value = 1,
            Width = 60,
            MaxHeight = 30,
            DecimalPlaces = 1,
            ToolTip = "Strike Width",
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Bottom
        };
        /// <summary>
        /// Sits between the inner strikes; UpdateView and the strategy handler make it visible for
        /// two-strike shapes and iron butterflies.
        /// </summary>
        private Spinner m_spnMid = new Spinner {
            Value = 1,
            Width = 60,
            MaxHeight = 30,
            DecimalPlaces = 1,
            ToolTip = "Strike Width",
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Bottom
        };
        /// <summary>
        /// Mirror of the left spinner; PositionSpinners gives it the opposite margin offset.
        /// </summary>
        private Spinner m_spnRight = new Spinner {
            Value = 1,
            Width = 60,
            MaxHeight = 30,
            DecimalPlaces = 1,
            ToolTip = "Strike Width",
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Bottom
        };
        /// <summary>
        /// Edited in place by every handler; the Strategy setter stores a new value and refreshes
        /// the view.
        /// </summary>
        private ScanStrategy m_strategy = new ScanStrategy();
        /// <summary>
        /// True for the duration of UpdateView. While set, UpdateView returns at once,
        /// SpinnerWidths_ValueChanged ignores changes, and the strategy combo handler keeps the
        /// spinner values instead of resetting them to the default increment.
        /// </summary>
        private bool m_isUpdatingView;
        /// <summary>
        /// Order matters: InitializeStrategyCombo pairs the n-th entry here with the n-th
        /// ComboBoxItem label from the XAML, so the markup needs at least eleven items in the same
        /// order.
        /// </summary>
        private readonly List<SpreadType> m_listSpreadTypes = new List<SpreadType>();

        /// <summary>
        /// Default CTOR
        /// </summary>
        public StrategyControl() {
            // Must run before InitializeStrategyCombo, which reads the XAML items it loads.
            InitializeComponent();

            // One shared handler serves all three spinners; it stores whichever widths the current
            // shape uses.
            m_spnLeft.ValueChanged += SpinnerWidths_ValueChanged;
            m_spnMid.ValueChanged += SpinnerWidths_ValueChanged;
            m_spnRight.ValueChanged += SpinnerWidths_ValueChanged;

            new Equity("TEST");
            m_listSpreadTypes.Add(SpreadType.LongCall);
            m_listSpreadTypes.Add(SpreadType.CallPutSynthetic);
            m_listSpreadTypes.Add(SpreadType.CallDebitSpread);
            m_listSpreadTypes.Add(SpreadType.CallIronButterfly);
            m_listSpreadTypes.Add(SpreadType.PutIronButterfly);
            m_listSpreadTypes.Add(SpreadType.LongPut);
            m_listSpreadTypes.Add(SpreadType.CallCreditBoxSpread);
            m_listSpreadTypes.Add(SpreadType.CallDebitButterfly);
            m_listSpreadTypes.Add(SpreadType.CallCreditButterfly);
            m_listSpreadTypes.Add(SpreadType.PutCreditSpread);
            m_listSpreadTypes.Add(SpreadType.CalendarCallSpread);

            // Selecting an item inside InitializeStrategyCombo reaches
            // d_cboStrategy_SelectionChanged, which returns because the control is not loaded yet,
            // so m_strategy keeps its default type.
            InitializeStrategyCombo();
            // Layout has not run yet, so d_gridBackground.ActualHeight is 0 and the strike lines
            // drawn now have no length until a later redraw.
            DrawRiskGraph();
        }

        /// <summary>
        /// Setting stores the value and pushes it into every input; UpdateView does nothing until
        /// the control is initialized.
        /// </summary>
        public ScanStrategy Strategy {
            get { return m_strategy; }
            set {
                m_strategy = value;
                UpdateView();
            }
        }

        #region - Drawing -
        /// <summary>
        /// Dashed marker (dash and gap both 4) used as a vertical line through a strike; callers
        /// add its two points.
        /// </summary>
        private Polyline CreateStrikePolyline(Brush brush) {
            return new Polyline {
                StrokeThickness = 1,
                Stroke = brush,
                StrokeDashArray = new DoubleCollection(new[] { 4.0 })
            };
        }

        /// <summary>
        /// Builds a horizontal double-headed arrow 10 units tall spanning width from x 0 of its own
        /// box; the caller places it with Margin.
        /// </summary>
        private Polyline CreateArrowPolyline(double width) {
            const double arrowWidth = 10.0;
            const double arrowHalf = arrowWidth / 2;
            var p = new Polyline {
                Fill = Brushes.Transparent,
                StrokeLineJoin = PenLineJoin.Round,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                StrokeThickness = 2,
                Stroke = m_brushArrow
            };
            // arrow head
            p.Points.Add(new Point(arrowHalf, 0));          // top
            // The path returns to the left tip so the shaft starts there. For width 50:
            // (5,0),(0,5),(5,10),(0,5),(50,5),(45,0),(50,5),(45,10), a left chevron, the shaft,
            // then a right chevron.
            p.Points.Add(new Point(0, arrowHalf));
            p.Points.Add(new Point(arrowHalf, arrowWidth)); // bottom
            p.Points.Add(new Point(0, arrowHalf));
            p.Points.Add(new Point(width, arrowHalf));
            p.Points.Add(new Point(width - arrowHalf, 0));  // top
            p.Points.Add(new Point(width, arrowHalf));
            p.Points.Add(new Point(width - arrowHalf, arrowWidth));  // bottom
            return p;
        }
        #endregion

        #region - Events -

        /// <summary>
        /// The IsInitialized guard keeps handlers that fire while the XAML loads from reaching
        /// named controls too early.
        /// </summary>
        private void DrawRiskGraph() {
            if (!IsInitialized) return;

            // Formula and graph controls get the same three values; PositionSpinners then reads
            // d_riskGraph.Points, so the graph is set before it is queried.
            d_riskFormula.SpreadType = m_strategy.SpreadType;
            d_riskFormula.OptionType = m_strategy.OptionType;
            d_riskFormula.Direction = m_strategy.Direction;

            d_riskGraph.SpreadType = m_strategy.SpreadType;
            d_riskGraph.OptionType = m_strategy.OptionType;
            d_riskGraph.Direction = m_strategy.Direction;

            // Both grids are emptied first because PositionSpinners adds fresh lines and arrows
            // and re-adds the same spinner instances every time; without this the overlays pile up
            // and a spinner would be added to a panel that already holds it.
            d_gridSpinners.Children.Clear();
            d_gridBackground.Children.Clear();
            PositionSpinners(d_riskGraph.Points);
        }

        /// <summary>
        /// Reads the type from the Tag of the selected item's StackPanel, falling back to LongCall
        /// when nothing is selected or the first child is not a StackPanel. The selected item must
        /// be a Grid, as InitializeStrategyCombo builds it.
        /// </summary>
        private SpreadType GetSpreadTypeFromCombo() {
            var spreadType = SpreadType.LongCall;
            if (d_cboStrategy.SelectedIndex >= 0) {
                // Each item is a Grid holding a StackPanel, built in InitializeStrategyCombo
                var panelContaining = (d_cboStrategy.SelectedItem as Grid).Children[0] as StackPanel;
                if (panelContaining != null)
                    spreadType = (SpreadType)panelContaining.Tag;
            }
            return spreadType;
        }

        /// <summary>
        /// Replaces the plain text items from XAML with richer ones: each becomes a Grid holding a
        /// StackPanel of a small RiskGraphControl icon plus the original label, with the spread
        /// type in the panel's Tag.
        /// </summary>
        private void InitializeStrategyCombo() {
            // hack to get our inner ComboBoxItem labels
            var copyList = new List<string>(d_cboStrategy.Items.Count);
            // Every XAML item must be a ComboBoxItem or the foreach cast throws; the text is
            // copied before Items.Clear discards the items.
            foreach (ComboBoxItem item in d_cboStrategy.Items)
                copyList.Add(item.Content as string);

            d_cboStrategy.Items.Clear();
            // Now build the true content of each ComboBoxItem
            var select = 0;
            // idx2 walks copyList in step with m_listSpreadTypes, so a shorter XAML list throws
            // ArgumentOutOfRangeException.
            var idx2 = 0;
            foreach (var spreadType in m_listSpreadTypes) {
                // Draw the map
                var scanTooltip = new RiskGraphControl(spreadType) {
                    Width = 32,
                    Height = 18,
                    StrokeWidth = 2,
                    Margin = new Thickness(2, 1, 0, 1),
                    Stroke = Brushes.Black
                };

                // Draw the text
                var label = new Label {
                    Margin = scanTooltip.Margin,
                    Content = copyList[idx2++]
                };

                // Add to a child stackpanel
                var panel = new StackPanel {
                    Orientation = Orientation.Horizontal
                };
                panel.Children.Add(scanTooltip);
                panel.Children.Add(label);
                // GetSpreadTypeFromCombo and SelectStrategyByType both read this Tag to map an
                // item back to its type.
                panel.Tag = spreadType;

                // Add to outer grid
                var grid = new Grid {
                    Background = Brushes.White,
                    Margin = new Thickness(2, 0, 0, 0),
                    Width = d_cboStrategy.Width,
                    HorizontalAlignment = HorizontalAlignment.Stretch
                };
                grid.Children.Add(panel);
                var idx = d_cboStrategy.Items.Add(grid);
                // LongCall becomes the initial selection; with the current list that is index 0.
                if (spreadType == SpreadType.LongCall)
                    select = idx;
            }

            if (d_cboStrategy.Items.Count > 0)
                d_cboStrategy.SelectedIndex = select;
        }

        /// <summary>
        /// Overlays markers on the graph points. The checks are cumulative, so N points give strike
        /// lines at points[1] through points[N-2], an arrow between each pair of neighbouring
        /// strikes, and the spinners the shape needs. Example: 5 points at X 0,20,40,60,80 give
        /// strikes at 20, 40 and 60, two arrows 16 wide at left margins 22 and 42, the mid spinner
        /// centred, and left and right spinners offset by 20.
        /// </summary>
        private void PositionSpinners(PointCollection points) {
            // ActualHeight is 0 before the first layout pass, which yields zero-length strike
            // lines.
            var backgroundHeight = d_gridBackground.ActualHeight;
            var l1 = default(Polyline);
            var l2 = default(Polyline);

            // Add strike lines.
            if (points.Count >= 3) {
                l1 = CreateStrikePolyline(m_brushStrike);
                l1.Points.Add(new Point(points[1].X, 0));
                l1.Points.Add(new Point(points[1].X, backgroundHeight));
                d_gridBackground.Children.Add(l1);
            }
            if (points.Count >= 4) {
                m_spnMid.Margin = new Thickness(0, 0, 0, 0);
                d_gridSpinners.Children.Add(m_spnMid);

                // The arrow spans the gap between two strikes, shortened by 4 and moved in by 2 so
                // its tips clear both dashed lines; the later arrows follow the same rule.
                l2 = CreateArrowPolyline(points[2].X - points[1].X - 4);
                l2.Margin = new Thickness(points[1].X + 2, 0, 0, 0);
                d_gridSpinners.Children.Add(l2);

                l1 = CreateStrikePolyline(m_brushStrike);
                l1.Points.Add(new Point(points[2].X, 0));
                l1.Points.Add(new Point(points[2].X, backgroundHeight));
                d_gridBackground.Children.Add(l1);
            }
            if (points.Count >= 5) {
                // The offset equals the width of the first graph segment; with centred spinners, a
                // negative left margin pushes the left one leftward and a positive one pushes the
                // right one rightward.
                var spnMarginLeft = points[1].X - points[0].X;
                m_spnLeft.Margin = new Thickness(-spnMarginLeft, 0, 0, 0);
                m_spnRight.Margin = new Thickness(spnMarginLeft, 0, 0, 0);
                d_gridSpinners.Children.Add(m_spnLeft);
                d_gridSpinners.Children.Add(m_spnRight);

                l2 = CreateArrowPolyline(points[3].X - points[2].X - 4);
                l2.Margin = new Thickness(points[2].X + 2, 0, 0, 0);
                d_gridSpinners.Children.Add(l2);

                l1 = CreateStrikePolyline(m_brushStrike);
                l1.Points.Add(new Point(points[3].X, 0));
                l1.Points.Add(new Point(points[3].X, backgroundHeight));
                d_gridBackground.Children.Add(l1);
            }
            if (points.Count >= 6) {
                // Six points add one more strike, so the same offset is doubled to push the outer
                // spinners further out; they were already added in the five-point block.
                var spnMarginLeft = points[1].X - points[0].X;
                m_spnLeft.Margin = new Thickness(-spnMarginLeft * 2, 0, 0, 0);
                m_spnRight.Margin = new Thickness(spnMarginLeft * 2, 0, 0, 0);

                l2 = CreateArrowPolyline(points[4].X - points[3].X - 4);
                l2.Margin = new Thickness(points[3].X + 2, 0, 0, 0);
                d_gridSpinners.Children.Add(l2);

                l1 = CreateStrikePolyline(m_brushStrike);
                l1.Points.Add(new Point(points[4].X, 0));
                l1.Points.Add(new Point(points[4].X, backgroundHeight));
                d_gridBackground.Children.Add(l1);
            }
        }

        /// <summary>
        /// Copies spinner values into the strategy, but only the widths the shape uses: single-leg
        /// longs zero all three, two-strike shapes take the mid value, regular butterflies left and
        /// right, iron butterflies all three. Other types, such as CallPutSynthetic and
        /// CalendarCallSpread, leave the stored widths untouched.
        /// </summary>
        private void UpdateData_Widths() {
            switch (m_strategy.SpreadType) {
                case SpreadType.LongCall:
                case SpreadType.LongPut:
                    m_strategy.MidWidth = 0;
                    m_strategy.LeftWidth = 0;
                    m_strategy.RightWidth = 0;
                    break;
                case SpreadType.CallCreditBoxSpread:
                case SpreadType.CallDebitSpread:
                case SpreadType.CalendarPutSpread:
                case SpreadType.PutCreditSpread:
                    m_strategy.MidWidth = m_spnMid.Value;
                    break;
                case SpreadType.CallDebitButterfly:
                case SpreadType.CallCreditButterfly:
                    m_strategy.LeftWidth = m_spnLeft.Value;
                    m_strategy.RightWidth = m_spnRight.Value;
                    break;
                case SpreadType.CallIronButterfly:
                case SpreadType.PutIronButterfly:
                    m_strategy.LeftWidth = m_spnLeft.Value;
                    m_strategy.MidWidth = m_spnMid.Value;
                    m_strategy.RightWidth = m_spnRight.Value;
                    break;
            }
        }

        /// <summary>
        /// Pushes m_strategy into the controls. Changing a combo index here fires its
        /// SelectionChanged handler, and those handlers write back into m_strategy and may raise
        /// StrategyChanged; the width spinners and the strategy combo keep the stored widths.
        /// </summary>
        private void UpdateView() {
            // Nested calls return here; setting d_cboOptionType below runs its handler, which
            // calls UpdateView again.
            if (!IsInitialized || m_isUpdatingView) return;
            m_isUpdatingView = true;

            // These assignments run the option type and direction handlers only when the index
            // actually changes; those handlers write back values equal to the stored ones.
            if (m_strategy.OptionType == OptionType.Call)
                d_cboOptionType.SelectedIndex = 0;
            else
                d_cboOptionType.SelectedIndex = 1;

            if (m_strategy.Direction == Direction.Buy)
                d_cboDirection.SelectedIndex = 0;
            else
                d_cboDirection.SelectedIndex = 1;

            // clear values
            m_spnLeft.Value = 1;
            // Together with the left reset above, these placeholder 1s reach
            // SpinnerWidths_ValueChanged, which ignores them under the flag, so the stored widths
            // survive to be shown below.
            m_spnMid.Value = 1;
            m_spnRight.Value = 1;
            m_spnLeft.Visibility = Visibility.Hidden;
            m_spnMid.Visibility = Visibility.Hidden;
            m_spnRight.Visibility = Visibility.Hidden;
            d_spnExpirationDist.Visibility = Visibility.Hidden;

            // Only the inputs the shape uses are filled from the strategy and shown; LongCall,
            // LongPut and CallPutSynthetic show none, CalendarCallSpread only the expiration
            // spinner.
            switch (m_strategy.SpreadType) {
                case SpreadType.CallCreditBoxSpread:
                case SpreadType.CallDebitSpread:
                case SpreadType.PutCreditSpread:
                    m_spnMid.Value = m_strategy.MidWidth;
                    m_spnMid.Visibility = Visibility.Visible;
                    break;
                case SpreadType.CallDebitButterfly:
                case SpreadType.CallCreditButterfly:
                    m_spnLeft.Value = m_strategy.LeftWidth;
                    m_spnRight.Value = m_strategy.RightWidth;
                    m_spnLeft.Visibility = Visibility.Visible;
                    m_spnRight.Visibility = Visibility.Visible;
                    break;
                case SpreadType.CallIronButterfly:
                case SpreadType.PutIronButterfly:
                    m_spnLeft.Value = m_strategy.LeftWidth;
                    m_spnMid.Value = m_strategy.MidWidth;
                    m_spnRight.Value = m_strategy.RightWidth;
                    m_spnLeft.Visibility = Visibility.Visible;
                    m_spnMid.Visibility = Visibility.Visible;
                    m_spnRight.Visibility = Visibility.Visible;
                    break;
                case SpreadType.CalendarCallSpread: 
                    d_spnExpirationDist.Value = m_strategy.ExpirationSpan;    
                    d_spnExpirationDist.Visibility = Visibility.Visible;    
                    break;
            }

            // Both valuations positive selects 1, only High positive selects 2, anything else 0.
            // If the index changes to 0, the valuation handler zeroes HighValuation and lifts
            // LowValuation to at least 1, e.g. High 0 and Low 0 become Low 1 with IsChanged set.
            if (m_strategy.HighValuation > 0 && m_strategy.LowValuation > 0 )
                d_cboValuation.SelectedIndex = 1;
            else if (m_strategy.HighValuation > 0)
                d_cboValuation.SelectedIndex = 2;
            else
                d_cboValuation.SelectedIndex = 0;

            // F1 gives one decimal place using the current culture, e.g. 1m becomes "1.0".
            d_cboDefaultIncrement.Text = m_strategy.DefaultIncrement.ToString("F1");

            // update graph
            SelectStrategyByType(m_strategy.SpreadType);
            // Redrawn explicitly because reselecting the already selected strategy item raises no
            // SelectionChanged, so the handler would not redraw.
            DrawRiskGraph();
            m_isUpdatingView = false;
        }

        /// <summary>
        /// Linear search by the Tag type; if no item carries the type, such as CalendarPutSpread,
        /// the selection stays as it was. Every item must be a Grid, as built by
        /// InitializeStrategyCombo.
        /// </summary>
        private void SelectStrategyByType(SpreadType spreadType) {
            foreach (Grid gridItem in d_cboStrategy.Items) {
                var label = gridItem.Children[0] as StackPanel;
                if (label != null) {
                    var type = (SpreadType)label.Tag;
                    if (spreadType == type) {
                        d_cboStrategy.SelectedItem = gridItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a standalone Canvas with a spread's profit line. Graph entries are read in order
        /// as price keys whose values add up to a running profit, so each point's height is the sum
        /// so far, scaled to the canvas; x positions spread the inner points by their price gaps.
        /// </summary>
        private static Canvas CreateSpreadGraph(Spread spread, int width, int height, double lineWidth, Brush color) {
            // keys = decimal prices for profit at that price, values  = profit

            // Get graph
            var graphData = spread.GenerateGraph();
            // GenerateGraph is still called for an Empty spread; its result is ignored and a blank
            // canvas of the requested size comes back.
            if (spread.SpreadType == SpreadType.Empty) { 
                return new Canvas {
                    Width = width,
                    Height = height
                };
            }

            // Size graph
            var minY = 0;
            var maxY = 0;
            var componentY = 0;

            var listX = new List<decimal>();
            // Tracks the lowest and highest running sum, both starting at 0 so the zero level is
            // always in range, and keeps the keys in enumeration order for index access below.
            foreach (var row in graphData) {
                componentY += row.Value;
                if (componentY > maxY)
                    maxY = componentY;

                if (componentY < minY)
                    minY = componentY;
                listX.Add(row.Key);
            }
            // Since minY never exceeds 0 and maxY never drops below 0, this only happens when
            // every running sum is 0; the range is forced to 0..1 so the scale below has no zero
            // divisor.
            if (minY >= maxY) {
                maxY = 1;
                minY = 0;
            }

            var inverted = new decimal (0); // we need the price spread between the second
            var enumerator = graphData.GetEnumerator();   // and the last positions in the graph.
            // Two MoveNext calls leave Current on the second entry; with fewer than two entries
            // inverted stays 0.
            if (enumerator.MoveNext() && enumerator.MoveNext())
                inverted = graphData.Last().Key - enumerator.Current.Key;

            // Draw graph
            // start drawing the graph, graph is vertically reversed

            double dPercentage = width/(spread.LegsDeprecated.Count + 1);
            // Both width/(legs+1) above and height/(maxY-minY) here are integer divisions, e.g.
            // width 32 with 2 legs gives 10 and height 18 over a range of 4 gives 4; the scale is
            // then held at a minimum of 1.
            var scaleY = Math.Abs(height/(maxY - minY));
            scaleY = scaleY < 1 ? 1 : scaleY;
            // plateauY is the zero level's distance above the bottom edge; WPF y grows downward,
            // so every y is height minus a level.
            var plateauY = (int) (-minY*scaleY);

            var polyline = new Polyline();
            polyline.StrokeThickness = lineWidth;
            polyline.Stroke = color;
            polyline.Points.Add(new Point(0, (height - plateauY))); // start lower left

            var deltaX = 0.0;
            // Worked case: width 32, height 18, two legs, entries 90:0, 100:2, 110:-2. Sums span
            // 0..2, scale 9, inverted 10, dPercentage 10, giving points (0,18), (10,18), (20,0),
            // (32,18), a tent peaking at 100.
            for (var idx = 0; idx < listX.Count; ++idx) {
                var key = listX[idx];
                var value = graphData[key];
                if (idx == 0) {
                    // With fewer than two entries, or the last key equal to the second, the first
                    // point sits at mid-width.
                    if(inverted == 0)
                        deltaX = width/2;
                    else
                        deltaX = dPercentage;
                }
                else if (idx == listX.Count - 1) {  // last item
                    deltaX = width;
                }
                else if (inverted > 0){
                    var percentage = (double) ((listX[idx + 1] - key)/inverted);
                    deltaX += percentage*(dPercentage*(spread.LegsDeprecated.Count-1));
                }
                var point = new Point(deltaX, height - (plateauY + (value*scaleY)));
                polyline.Points.Add(point);

                // The running level moves by this entry's scaled value, truncated to int, so the
                // next point builds on it.
                plateauY = (int) (plateauY + (value*scaleY));
            }
            var drawingFrame = new Canvas {
                Height = height,
                Width = width
            };
            drawingFrame.Children.Clear();
            drawingFrame.Children.Add(polyline);
            return drawingFrame;
        }
        #endregion

        #region - Event Handlers -
        private void d_cboStrategy_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Ignored until loaded, so the selection made in the constructor leaves m_strategy
            // alone.
            if (!IsLoaded) return;

            try {
                // update strategy
                var newType = GetSpreadTypeFromCombo();
                if (newType != m_strategy.SpreadType) {
                    m_strategy.SpreadType = newType;
                    m_strategy.IsChanged = true;
                }

                // clear values, unless UpdateView is showing the strategy's own widths
                if (!m_isUpdatingView) {
                    // Outside UpdateView a new shape restarts all widths at the default increment.
                    // Each assignment also runs SpinnerWidths_ValueChanged, and UpdateData_Widths
                    // stores the values the new shape uses. The selected increment item must be a
                    // ComboBoxItem.
                    var incrementValue = ExtensionMethods.SafeParseDecimal(
                        ((ComboBoxItem) d_cboDefaultIncrement.SelectedItem).Content as string);
                    m_spnLeft.Value = incrementValue;
                    m_spnMid.Value = incrementValue;
                    m_spnRight.Value = incrementValue;
                    UpdateData_Widths();
                }
                // Visibility is recomputed on every pass, including during UpdateView, and
                // direction is re-enabled before the switch may lock it.
                m_spnLeft.Visibility = Visibility.Hidden;
                m_spnMid.Visibility = Visibility.Hidden;
                m_spnRight.Visibility = Visibility.Hidden;
                d_spnExpirationDist.Visibility = Visibility.Hidden;
                d_cboDirection.IsEnabled = true;

                switch (m_strategy.SpreadType) {
                    case SpreadType.CallCreditBoxSpread:
                    case SpreadType.CallDebitSpread:
                    case SpreadType.PutCreditSpread:
                        m_spnMid.Visibility = Visibility.Visible;
                        break;
                    case SpreadType.CallDebitButterfly:
                    case SpreadType.CallCreditButterfly:
                        m_spnLeft.Visibility = Visibility.Visible;
                        m_spnRight.Visibility = Visibility.Visible;
                        break;
                    case SpreadType.CallIronButterfly:
                    case SpreadType.PutIronButterfly:
                        m_spnLeft.Visibility = Visibility.Visible;
                        m_spnMid.Visibility = Visibility.Visible;
                        m_spnRight.Visibility = Visibility.Visible;
                        break;
                    case SpreadType.CalendarCallSpread:
                        d_spnExpirationDist.Visibility = Visibility.Visible;
                        break;
                    // These combined call/put shapes lock direction to Buy; if the index changes,
                    // the direction handler sets Direction.Buy, redraws and raises StrategyChanged
                    // on its own.
                    case SpreadType.CallPutSynthetic:
                    case SpreadType.CallPutCombo:
                    case SpreadType.CallPutCollar:
                        d_cboDirection.IsEnabled = false;
                        d_cboDirection.SelectedIndex = 0;
                        break;
                }

                // update graph
                DrawRiskGraph();
                // Raised even when the selected type equals the stored one, such as when
                // UpdateView selects a strategy's own type.
                if (StrategyChanged != null)
                    StrategyChanged(this, EventArgs.Empty);
            }
            catch (Exception ex) {
                // Exceptions are logged and not rethrown, so steps already done stay applied.
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Sets the stored default increment and the step of all three width spinners; their
        /// current values are not changed.
        /// </summary>
        private void d_cboDefaultIncrement_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                var item = d_cboDefaultIncrement.SelectedItem as ComboBoxItem;
                // With no selected item, item is null and the access lands in the catch block,
                // which only logs.
                var value = ExtensionMethods.SafeParseDecimal(item.Content as string);
                if (value != m_strategy.DefaultIncrement) {
                    m_strategy.DefaultIncrement = value;
                    m_strategy.IsChanged = true;
                }

                // Field initializers have built the spinners before InitializeComponent runs, so
                // these assignments work even while the XAML loads.
                m_spnLeft.Increment = value;
                m_spnMid.Increment = value;
                m_spnRight.Increment = value;
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Index 0 shows only the below valuation, index 1 both, any other index only the above
        /// one. The hidden side is zeroed and a visible side at or below 0 is raised to 1, so the
        /// chosen mode always has a positive bound.
        /// </summary>
        private void d_cboValuation_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (!IsInitialized) return;

            try {
                if (d_cboValuation.SelectedIndex == 0) {
                    d_spnBelowVal.Visibility = Visibility.Visible;
                    d_lblBelowVal.Visibility = Visibility.Visible;
                    d_spnAboveVal.Visibility = Visibility.Hidden;
                    d_lblAboveVal.Visibility = Visibility.Hidden;
                    if (m_strategy.HighValuation != 0) {
                        m_strategy.HighValuation = 0;
                        m_strategy.IsChanged = true;
                    }
                    if (m_strategy.LowValuation <= 0) {
                        m_strategy.LowValuation = 1;
                        m_strategy.IsChanged = true;
                    }
                }
                else if (d_cboValuation.SelectedIndex == 1) {
                    d_spnBelowVal.Visibility = Visibility.Visible;
                    d_lblBelowVal.Visibility = Visibility.Visible;
                    d_spnAboveVal.Visibility = Visibility.Visible;
                    d_lblAboveVal.Visibility = Visibility.Visible;
                    if (m_strategy.HighValuation <= 0) {
                        m_strategy.HighValuation = 1;
                        m_strategy.IsChanged = true;
                    }
                    if (m_strategy.LowValuation <= 0) {
                        m_strategy.LowValuation = 1;
                        m_strategy.IsChanged = true;
                    }
                }
                else {
                    d_spnBelowVal.Visibility = Visibility.Hidden;
                    d_lblBelowVal.Visibility = Visibility.Hidden;
                    d_spnAboveVal.Visibility = Visibility.Visible;
                    d_lblAboveVal.Visibility = Visibility.Visible;
                    if (m_strategy.LowValuation != 0) {
                        m_strategy.LowValuation = 0;
                        m_strategy.IsChanged = true;
                    }
                    if (m_strategy.HighValuation <= 0) {
                        m_strategy.HighValuation = 1;
                        m_strategy.IsChanged = true;
                    }
                }
                // Spinners are set after the strategy so their ValueChanged handlers find equal
                // values and leave IsChanged alone.
                d_spnBelowVal.Value = m_strategy.LowValuation;
                d_spnAboveVal.Value = m_strategy.HighValuation;
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Index 0 means Call, any other index Put.
        /// </summary>
        private void d_cboOptionType_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                if (d_cboOptionType.SelectedIndex == 0) {
                    if (m_strategy.OptionType != OptionType.Call) {
                        m_strategy.OptionType = OptionType.Call;
                        m_strategy.IsChanged = true;
                    }
                }
                else if (m_strategy.OptionType != OptionType.Put) {
                    m_strategy.OptionType = OptionType.Put;
                    m_strategy.IsChanged = true;
                }
                // Refreshes all inputs, but returns at once when this handler runs from inside
                // UpdateView, whose own flow redraws afterwards.
                UpdateView();
                if (StrategyChanged != null)
                    StrategyChanged(this, EventArgs.Empty);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }

        }

        /// <summary>
        /// Index 0 means Buy, any other index Sell; only the graph is redrawn, not the other
        /// inputs.
        /// </summary>
        private void d_cboDirection_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                if (d_cboDirection.SelectedIndex == 0) {
                    if (m_strategy.Direction != Direction.Buy) {
                        m_strategy.Direction = Direction.Buy;
                        m_strategy.IsChanged = true;
                    }
                }
                else if (m_strategy.Direction != Direction.Sell) {
                    m_strategy.Direction = Direction.Sell;
                    m_strategy.IsChanged = true;
                }
                DrawRiskGraph();
                if (StrategyChanged != null)
                    StrategyChanged(this, EventArgs.Empty);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }

        private void d_spnAboveVal_ValueChanged(object sender, EventArgs e) {
            try {
                // IsChanged is set only for a real change, so the write-back from
                // d_cboValuation_SelectionChanged does not mark the strategy; the below handler
                // works the same way.
                if (m_strategy.HighValuation != d_spnAboveVal.Value) {
                    m_strategy.HighValuation = d_spnAboveVal.Value;
                    m_strategy.IsChanged = true;
                }
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }

        private void d_spnBelowVal_ValueChanged(object sender, EventArgs e) {
            try {
                if (m_strategy.LowValuation != d_spnBelowVal.Value) {
                    m_strategy.LowValuation = d_spnBelowVal.Value;
                    m_strategy.IsChanged = true;
                }
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Any width spinner change by the user stores widths for the current shape and marks the
        /// strategy changed, even when that shape takes no widths.
        /// </summary>
        private void SpinnerWidths_ValueChanged(object sender, EventArgs e) {
            // The guard keeps UpdateView's placeholder resets and loaded values from being copied
            // back into the strategy.
            if (m_isUpdatingView) return;
            try {
                UpdateData_Widths();
                m_strategy.IsChanged = true;
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }

        private void d_spnExpirationDist_ValueChanged(object sender, EventArgs e) {
            try {
                // The int cast drops any fraction, e.g. 2.7 becomes 2; IsChanged is set even when
                // the span equals the stored one.
                m_strategy.ExpirationSpan = (int) d_spnExpirationDist.Value;
                m_strategy.IsChanged = true;
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }
        #endregion
    }
}
