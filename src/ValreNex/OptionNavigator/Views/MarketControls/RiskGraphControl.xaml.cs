/*
 * Draws a small payoff-shaped icon for an option strategy as a WPF user control, using one Path on
 * the canvas d_cvsMain. Setting SpreadType, Direction, OptionType, StrokeWidth or CustomSpread
 * stores the value and calls UpdateView. UpdateView picks a Create method that refills the shared
 * PathGeometry in unflipped canvas coordinates, then rebuilds the render transforms that mirror it
 * for sells and calls. Until the canvas has loaded, UpdateView returns without drawing, so the
 * Loaded handler does the first draw. A left-button release raises Clicked.
 */
namespace ValreNex.OptionNavigator.Views.MarketControls
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Markup;
  using System.Windows.Media;
  using System.Windows.Shapes;

  using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.Models.MarketInterfaces;
    using ValreNex.OptionNavigator.Models.MarketClasses.Options;
    using EventHelpers = ValreNex.OptionNavigator.CoreResources.EventHelpers;

  public partial class RiskGraphControl : UserControl
  {
    private SpreadType      m_spreadType = SpreadType.Single;
    private Direction       m_direction;    
    private OptionType      m_optionType;   
    /// <summary>
    /// Rebuilt on every UpdateView. Children apply in order, so the offset runs before any flip:
    /// with height 40, an offset Y of -40 followed by the vertical flip maps y to 40 - y, mirroring
    /// the shape inside the canvas.
    /// </summary>
    private TransformGroup  m_transform = new TransformGroup();
    private ScaleTransform  m_trxFlipVert = new ScaleTransform(1.0, -1.0);
    private ScaleTransform  m_trxFlipHorz = new ScaleTransform(-1.0, 1.0);    
    private TranslateTransform m_trxOffset = new TranslateTransform();
    /// <summary>
    /// Created once and reused. Each Create method clears and refills m_geometry's figures instead
    /// of replacing the geometry.
    /// </summary>
    private Path            m_path = new Path();
    private PathGeometry    m_geometry = new PathGeometry();
    private List<Point>     m_listPoints = new List<Point>();
    private Models.MarketClasses.Options.SpreadNew m_customSpread;
    
    public RiskGraphControl()
    {
      this.Background = Brushes.White; // workaround for render with TransparentBrush
      InitializeComponent();
      this.Background = Brushes.Transparent;
      // Copies the Foreground value present at construction. Later Foreground changes do not reach
      // the path.
      Stroke = this.Foreground;
      StrokeWidth = 4.0;
      m_path.RenderTransform = m_transform;
      m_path.Data = m_geometry;      
      d_cvsMain.Children.Add(m_path);
    }

    /// <summary>
    /// The parameterless constructor runs first, so the path and canvas exist before the SpreadType
    /// setter calls UpdateView.
    /// </summary>
    public RiskGraphControl(SpreadType spreadType) : this()
    {
      SpreadType = spreadType;
    }

    public SpreadNew CustomSpread
    {
        get
        {
            return this.m_customSpread;
        }

        set
        {
            // Assigning any value, null included, switches the control to Custom. A null spread
            // draws the question mark.
            this.m_customSpread = value;
            this.m_spreadType = SpreadType.Custom;
            this.UpdateView();
        }
    }

    public event EventHandler Clicked;

    public Brush Stroke
    {
      get { return m_path.Stroke; }
      set { m_path.Stroke = value; }
    }

    public double StrokeWidth
    {
      get { return m_path.StrokeThickness; }
      set 
      { 
        m_path.StrokeThickness = value;
        // Insets the canvas by half the stroke at top and bottom, so a line along y = 0 or y =
        // height, whose stroke spreads half its thickness each way, stays inside the control. A
        // width of 4 gives 2 units on each side.
        d_cvsMain.Margin = new Thickness(0.0, value / 2.0, 0.0, value / 2.0);
        UpdateView();
      }
    }

    public SpreadType SpreadType
    {
      get { return this.m_spreadType; }
      set { this.m_spreadType = value; this.UpdateView(); }
    }

    public Direction Direction
    {
      get { return this.m_direction; }
      set { this.m_direction = value; this.UpdateView(); }
    }

    public OptionType OptionType
    {
      get { return this.m_optionType; }
      set { this.m_optionType = value;  this.UpdateView(); }
    }

    /// <summary>
    /// Builds a new collection on each read from the first figure only, in untransformed canvas
    /// coordinates. Arcs add just their end points, and an empty polyline adds nothing.
    /// </summary>
    public PointCollection Points
    {
      get
      {
        PointCollection points = new PointCollection();
        if (m_geometry.Figures.Count > 0)
        {
          points.Add(m_geometry.Figures[0].StartPoint);
          foreach (PathSegment seg in m_geometry.Figures[0].Segments)
          {
            if (seg is ArcSegment)
            {
              points.Add(((ArcSegment)seg).Point);
            }
            else if (seg is LineSegment)
            {
              points.Add(((LineSegment)seg).Point);
            }
            else if (seg is PolyLineSegment)
            {
              foreach (Point point in ((PolyLineSegment)seg).Points)
              {
                points.Add(point);
              }
            }
          }
        }
        return points;
      }
    }

    private void UpdateView()
    {
      // Setters called before load only store their values here. d_cvsMain_Loaded then draws with
      // the final settings.
      if (!d_cvsMain.IsInitialized || !d_cvsMain.IsLoaded || Double.IsNaN(d_cvsMain.ActualWidth)
        || Double.IsNaN(d_cvsMain.ActualHeight))
      {
        return;
      }

      double width = d_cvsMain.ActualWidth;
      double height = d_cvsMain.ActualHeight;

      // A spread type with no case here leaves the previous geometry in place, but the transforms
      // below are still rebuilt.
      switch (m_spreadType)
      {
        case SpreadType.Butterfly:
          CreateButterfly(m_geometry, width, height);
          break;
        case SpreadType.IronButterfly:
          CreateIronButterfly(m_geometry, width, height);
          break;
        case SpreadType.Condor:
          CreateCondor(m_geometry, width, height);
          break;
        case SpreadType.Covered:
          CreateCovered(m_geometry, width, height);
          break;
        case SpreadType.Combo:
        case SpreadType.Spread:
          CreateSingle(m_geometry, width, height);
          break;
        case SpreadType.IronCondor:
          CreateIronCondor(m_geometry, width, height);
          break;
        case SpreadType.Ratio:
          CreateRatio(m_geometry, width, height);
          break;
        case SpreadType.Single:
          CreateSingle(m_geometry, width, height);
          break;
        case SpreadType.Straddle:
          CreateStraddle(m_geometry, width, height);
          break;
        case SpreadType.Strangle:
          CreateStrangle(m_geometry, width, height);
          break;
        case SpreadType.Vertical:
        case SpreadType.VerticalCash:
          CreateVertical(m_geometry, width, height);
          break;
        case SpreadType.Custom:
            if (this.CustomSpread == null)
                CreateQuestionMark(m_geometry, width, height);
            else
                this.CreateCustom(this.CustomSpread, m_geometry, width, height);
            break;
        case SpreadType.Calendar:
          CreateCalendar(m_geometry, width, height);
          break;
      }

      m_transform.Children.Clear();
      m_trxOffset.X = 0.0;
      m_trxOffset.Y = 0.0;
      m_transform.Children.Add(m_trxOffset);
      // Sell mirrors the shape top to bottom. Y grows downward, so a shape rising toward y = 0 now
      // falls.
      if (Direction == Direction.Sell)
      {
        m_transform.Children.Add(m_trxFlipVert);
        m_trxOffset.Y = -height;
      }
      // Adds a second vertical flip for covered calls. Sell then has two flips, which cancel, with
      // offset 0, so it is unflipped. Buy has one flip with offset -height, so it is flipped. This
      // reverses the rule above.
      if (SpreadType == SpreadType.Covered && OptionType == OptionType.Call)
      {
        m_transform.Children.Add(m_trxFlipVert);
        if (Direction == Direction.Buy)
        {
          m_trxOffset.Y = -height;
        }
        else
        {
          m_trxOffset.Y = 0.0;
        }
      }
      // A call mirrors left to right: x goes to x - width, then is negated, giving width - x.
      if (OptionType == OptionType.Call)
      {
        m_transform.Children.Add(m_trxFlipHorz);
        m_trxOffset.X = -width;
      }
    }

    /// <summary>
    /// Shared by Single, Spread and Combo. It runs flat along the bottom to the middle, then rises
    /// to the top right. For width 60 and height 40: (0,40), (30,40), (60,0).
    /// </summary>
    private void CreateSingle(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, height);
      bottomline.Points.Add(new Point(width / 2.0, height));
      bottomline.Points.Add(new Point(width, 0.0));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// A V shape with its tip at the bottom centre.
    /// </summary>
    private void CreateStraddle(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, 0);

      bottomline.Points.Add(new Point(width / 2.0, height));
      bottomline.Points.Add(new Point(width, 0.0));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// Like the straddle, but with a flat bottom across the middle third.
    /// </summary>
    private void CreateStrangle(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, 0);

      bottomline.Points.Add(new Point(width / 3.0, height));
      bottomline.Points.Add(new Point(width / 3.0 * 2.0, height));
      bottomline.Points.Add(new Point(width, 0.0));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// Flat along the bottom, with a single peak reaching the top at the centre, between the
    /// quarter marks.
    /// </summary>
    private void CreateButterfly(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, height);

      bottomline.Points.Add(new Point(width / 4.0, height));
      bottomline.Points.Add(new Point(width / 4.0 * 2.0, 0.0));
      bottomline.Points.Add(new Point(width / 4.0 * 3.0, height));
      bottomline.Points.Add(new Point(width, height));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// The butterfly inverted: flat along the top, with a dip to the bottom at the centre.
    /// </summary>
    private void CreateIronButterfly(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, 0);

      bottomline.Points.Add(new Point(width / 4.0, 0.0));
      bottomline.Points.Add(new Point(width / 4.0 * 2.0, height));
      bottomline.Points.Add(new Point(width / 4.0 * 3.0, 0.0));
      bottomline.Points.Add(new Point(width, 0.0));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// Flat along the bottom, with a plateau along the top between the second and third fifths.
    /// </summary>
    private void CreateCondor(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, height);

      bottomline.Points.Add(new Point(width / 5.0 * 1.0, height));
      bottomline.Points.Add(new Point(width / 5.0 * 2.0, 0.0));
      bottomline.Points.Add(new Point(width / 5.0 * 3.0, 0.0));
      bottomline.Points.Add(new Point(width / 5.0 * 4.0, height));
      bottomline.Points.Add(new Point(width / 5.0 * 5.0, height));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// Rises from bottom-left to the top at mid-width, then stays flat.
    /// </summary>
    private void CreateCovered(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, height);

      bottomline.Points.Add(new Point(width / 2.0, 0.0));
      bottomline.Points.Add(new Point(width, 0.0));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// The condor inverted: flat along the top, with a trough along the bottom between the second
    /// and third fifths.
    /// </summary>
    private void CreateIronCondor(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, 0);

      bottomline.Points.Add(new Point(width / 5.0 * 1.0, 0.0));
      bottomline.Points.Add(new Point(width / 5.0 * 2.0, height));
      bottomline.Points.Add(new Point(width / 5.0 * 3.0, height));
      bottomline.Points.Add(new Point(width / 5.0 * 4.0, 0.0));
      bottomline.Points.Add(new Point(width / 5.0 * 5.0, 0.0));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }
    
    /// <summary>
    /// Starts at half height and stays level for the first third. It falls to the bottom at two
    /// thirds, then climbs to the top right.
    /// </summary>
    private void CreateRatio(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0.0, height / 2.0);

      bottomline.Points.Add(new Point(width / 3.0, height / 2.0));
      bottomline.Points.Add(new Point(width / 3.0 * 2.0, height));
      bottomline.Points.Add(new Point(width, 0.0));


      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    /// <summary>
    /// Flat at the bottom for the first third, rises across the middle third, then stays flat at
    /// the top.
    /// </summary>
    private void CreateVertical(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0, height);

      bottomline.Points.Add(new Point(width / 3.0, height));
      bottomline.Points.Add(new Point(width / 3.0 * 2.0, 0.0));
      bottomline.Points.Add(new Point(width, 0.0));

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      geometry.Figures[0].Segments.Add(bottomline);
    }

    private void CreateCalendar(PathGeometry geometry, double width, double height)
    {
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(0.0, height);

      // Two arcs join at the centre, peaking at one sixth of the height from the top. The height *
      // 1.25 radius keeps each arc shallow.
      ArcSegment arc = new ArcSegment(new Point(width / 2.0, height / 6.0),
        new System.Windows.Size(width / 2.0, height * 1.25), 0.0, false, SweepDirection.Counterclockwise, true);
      path.Segments.Add(arc);
      arc = new ArcSegment(new Point(width, height),
        new System.Windows.Size(width / 2.0, height * 1.25), 0.0, false, SweepDirection.Counterclockwise, true);
      path.Segments.Add(arc);

      geometry.Figures.Clear();
      geometry.Figures.Add(path);
      // This polyline has no points, so it adds nothing to the drawing or to Points.
      geometry.Figures[0].Segments.Add(bottomline);
    }

    private void CreateCustom(SpreadNew spread, PathGeometry geometry, double width, double height)
    {
        // Values are treated as steps. The running sum after each one is the level plotted, and
        // min and max track the lowest and highest running sums.
        var dataGraph = spread.GenerateGraph();

        // Starting at 0 and 1 keeps the range from including less than 0..1, so max - min is never
        // zero.
        var min = 0;
        var max = 1;
        var sum = 0;

        foreach (var item in dataGraph.Values)
        {
            sum = sum + item;

            if (sum > max)
            {
                max = sum;
            }

            if (sum < min)
            {
                min = sum;
            }
        }

        if (min >= max)
        {
            max = 1;
            min = 0;
        }

        var xPosition = 1;
        PathFigure path = new PathFigure();

        // Integer division after truncating width: width 100 over 3 values gives 33. An empty
        // Values collection makes this throw DivideByZeroException.
        int xLocation = (int)width / dataGraph.Values.Count;

        // Pixels per unit of sum, never less than 1. start is the zero level's distance above the
        // bottom edge.
        double yLocation = Math.Abs(height / (max - min));
        yLocation = yLocation < 1 ? 1 : yLocation;
        int start = (int)(-min * yLocation);
        path.StartPoint = new Point(0, height - start);

        PolyLineSegment услуга = new PolyLineSegment();

        // Worked example with width 90, height 40 and values 2, -1, 1. Sums are 2, 1, 2, so the
        // range is 0..2, the scale is 20 and the step is 30. Points are (30,0→4), (60,20),
        // (90,0→4).
        foreach (var item in dataGraph.Values)
        {
            
            Point b = new Point(xPosition * xLocation, height - (start + (item * yLocation)));

            // Keeps points at least 4 units below the top edge. Nothing clamps the bottom.
            if (b.Y < 4)
            {
                b.Y = 4;
            }

            услуга.Points.Add(b);
            xPosition = xPosition + 1;
            // start is truncated to an integer at each step, so fractional scales build up
            // rounding along the line.
            start = (int)(start + (item * yLocation));
        }

        geometry.Figures.Clear();
        geometry.Figures.Add(path);
        geometry.Figures[0].Segments.Add(услуга);
    }

    /// <summary>
    /// The first figure is the hook: a large clockwise arc ending at mid-width, then a line down to
    /// five sixths of the height. The second figure is the short dot stroke at the bottom. Points
    /// reads only the first figure.
    /// </summary>
    private void CreateQuestionMark(PathGeometry geometry, double width, double height)
    {
      geometry.Figures.Clear();
      PolyLineSegment bottomline = new PolyLineSegment();
      PathFigure path = new PathFigure();
      path.StartPoint = new Point(width * 2.0 / 6.0, height * 2.5 / 6.0);

      ArcSegment arc = new ArcSegment(new Point(width * 3.0 / 6.0, height * 4.0 / 6.0),
        new System.Windows.Size(width / 5.0, height / 5.0), 0.0, true, SweepDirection.Clockwise, true);
      path.Segments.Add(arc);
      path.Segments.Add(new LineSegment(new Point(width * 3.0 / 6.0, height * 5.0 / 6.0), true));
      geometry.Figures.Add(path);

      path = new PathFigure();
      path.StartPoint = new Point(width * 3.0 / 6.0, height * 5.5 / 6.0);
      path.Segments.Add(new LineSegment(new Point(width * 3.0 / 6.0, height), true));
      geometry.Figures.Add(path);

      geometry.Figures[0].Segments.Add(bottomline);
    }

    private void d_cvsMain_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // The first draw happens here, because UpdateView skips drawing before the canvas
            // loads. Exceptions are logged rather than raised, unlike calls made through the
            // property setters.
            UpdateView();
        }
        catch (Exception exc)
        {
            Log.Error(exc);
        }
    }

    private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        try
        {
            // Raises Clicked with this control as sender and null event arguments, and logs any
            // exception thrown by it.
            EventHelpers.FireEvent.FireEventHandler(this.Clicked, this, null);
        }
        catch (Exception exc)
        {
            Log.Error(exc);
        }
    }
  }
}
