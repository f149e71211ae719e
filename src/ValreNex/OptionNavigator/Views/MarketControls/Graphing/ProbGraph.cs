/*
 * Draws a filled band of Monte Carlo price ranges against day offsets. RunCalcs copies its inputs
 * into snapshot fields and starts a BackgroundWorker. DoWork computes a range for each sampled day
 * count, and the completion handler turns the results into one closed polygon, rescales it and
 * raises CalculationsDone. The unscaled vertices are kept in m_listCurrentPoints so UpdateScaling
 * can recompute the drawn positions whenever the scaling factors change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MathLib;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing
{
	public class ProbGraph : Graph
	{
		private readonly MonteCarloCalc m_calculator = new MonteCarloCalc();
		/// <summary>
		/// Copies of the inputs taken by RunCalcs, read by the worker thread instead of the public
		/// properties.
		/// </summary>
		private double mt_dProbability;
		private double mt_dCurrentPrice;
		private double mt_dVolatility;
		private int mt_nDays;
		private readonly PathGeometry m_geometry = new PathGeometry();
		private readonly BackgroundWorker m_worker = new BackgroundWorker();
		private event EventHandler mg_dCalculationsDone;
		/// <summary>
		/// Unscaled polygon vertices: index 0 is the start point and index i matches segment i-1 of
		/// the single figure.
		/// </summary>
		private readonly List<Point> m_listCurrentPoints = new List<Point>();
		/// <summary>
		/// X shift added to every vertex of the current run, set by RunCalcs.
		/// </summary>
		private double m_dOffset;

		// Constructors
		#region Constructors and Initialization
		public ProbGraph()
		{
		    m_path.Stroke = Brushes.Transparent;
		    m_path.StrokeThickness = 0.0;
		    m_path.Fill = Brushes.Blue;
		    m_path.Data = m_geometry;
		    // Flips the Y axis so larger prices plot higher on screen.
		    m_path.RenderTransform = new ScaleTransform(1.0, -1.0);
		    Children.Add(m_path);

		    // DoWork runs off the UI thread; RunWorkerCompleted builds the geometry from its
		    // result.
		    m_worker.DoWork += m_worker_DoWork;
		    m_worker.RunWorkerCompleted += m_worker_RunWorkerCompleted;
		}
		
		public ProbGraph(double probability, Brush color, int days) : this()
		{
		    Probability = probability;
		    FillColor = color;
		    Days = days;
		}
		#endregion

		// Properties
		#region Properties
		public Brush FillColor
		{
			get { return m_path.Fill; }
			set { m_path.Fill = value; }
		}

		public int Days
		{
			get; set;
		}

		public double Probability
		{
			get; set;
		}
		#endregion

		// Events
		#region Events
		public event EventHandler CalculationsDone
		{
			add { mg_dCalculationsDone += value; }
			remove { mg_dCalculationsDone -= value; }
		}
		#endregion

		// Public Methods
		#region Public Methods
		public void Clear()
		{
		    m_geometry.Clear();
		}

		public bool RunCalcs(double currentPrice, double volatility, double offset = 0.0)
		{
		    // Only one run at a time: a call made while the worker is busy changes nothing and
		    // returns false.
		    if (m_worker.IsBusy)
		        return false;

		    // Snapshot for the worker so later property changes do not affect a run in progress;
		    // the offset too, which places the run's band when it draws.
		    m_dOffset = offset;
		    mt_dProbability = Probability;
		    mt_dCurrentPrice = currentPrice;
		    mt_dVolatility = volatility;
		    mt_nDays = Days;
			
			// Removes the previous band before the new one is computed, so nothing is drawn until
			// the run completes.
			m_geometry.Clear();
		    m_listCurrentPoints.Clear();

		    m_worker.RunWorkerAsync();

		    return true;
		}
		#endregion

		#region Private Methods
		private void GraphProbability(Dictionary<int, MonteCarloCalc.RangeResult> rangeResults)
		{
		    if (rangeResults.Count == 0)
		        return;

		    PathFigure figure = new PathFigure();
		    List<LineSegment> listUpperBound = new List<LineSegment>();
		    List<LineSegment> listLowerBound = new List<LineSegment>();

		    // The outline starts at the current price at the offset (day zero) and, being closed,
		    // ends back there.
		    figure.StartPoint = new Point(m_dOffset, mt_dCurrentPrice);
		    figure.IsClosed = true;

		    // Each key is a day count; its upper and lower bounds become vertices at X = offset +
		    // days.
		    foreach (KeyValuePair<int, MonteCarloCalc.RangeResult> keyValuePair in rangeResults)
		    {
		        MonteCarloCalc.RangeResult value = keyValuePair.Value;
                var dOffset = m_dOffset + keyValuePair.Key;

                LineSegment upper = new LineSegment(new Point(dOffset, value.AtExpiration.UpperBound), true);
                LineSegment lower = new LineSegment(new Point(dOffset, value.AtExpiration.LowerBound), true);
				listUpperBound.Add(upper);
		        listLowerBound.Add(lower);
		    }
			
			m_listCurrentPoints.Add(figure.StartPoint);

		    foreach (LineSegment segment in listUpperBound)
		    {
		        m_listCurrentPoints.Add(segment.Point);
		        figure.Segments.Add(segment);
		    }

		    // Upper bounds run left to right and lower bounds come back right to left, so the
		    // outline encloses the band without crossing itself. For keys 1, 2 and 4 the order is
		    // start, U1, U2, U4, L4, L2, L1.
		    listLowerBound.Reverse();

		    foreach (LineSegment segment in listLowerBound)
		    {
		        m_listCurrentPoints.Add(segment.Point);
		        figure.Segments.Add(segment);
		    }

		    m_geometry.Figures.Add(figure);
		    
			// Maps the newly stored raw points through the current scaling before handlers are
			// notified.
			UpdateScaling();

		    // Notify
		    if (mg_dCalculationsDone != null)
		        mg_dCalculationsDone(this, EventArgs.Empty);
		}
		
		private Dictionary<int, MonteCarloCalc.RangeResult> CalcProbability(double probability, double currentPrice, double volatility, int days)
		{
			Dictionary<int, MonteCarloCalc.RangeResult> dictResult = new Dictionary<int, MonteCarloCalc.RangeResult>();
            
			// Samples day counts by doubling below days, then adds days itself: days = 10 gives
			// keys 1, 2, 4, 8 and 10; days = 8 gives 1, 2, 4 and 8, so the final Add never
			// duplicates a key. With days of 1 or less only the final entry is made.
			for (int nDay = 1; nDay < days; nDay*=2)
		    {
		        MonteCarloCalc.RangeResult result = m_calculator.CalculateRange(probability, 10000, currentPrice, nDay, volatility, 4);
		        dictResult.Add(nDay, result);
		    }

		    MonteCarloCalc.RangeResult result1 = m_calculator.CalculateRange(probability, 10000, currentPrice, days, volatility, 4);
		    dictResult.Add(days, result1);

		    return dictResult;
		}
		#endregion

		#region Events
		void m_worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// If DoWork logged a failure, e.Result is null, the Count check throws and the
				// catch logs it; nothing is drawn.
				GraphProbability(e.Result as Dictionary<int, MonteCarloCalc.RangeResult>);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		void m_worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Runs on a thread-pool thread, so it reads only the snapshot fields.
				Dictionary<int, MonteCarloCalc.RangeResult> results = CalcProbability(mt_dProbability, mt_dCurrentPrice, mt_dVolatility, mt_nDays);

				e.Result = results;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}
		#endregion

		#region Overridables
		protected override void UpdateScaling()
		{
		    // Nothing to rescale before the first result or after Clear.
		    if (m_geometry.Figures.Count == 0 || m_listCurrentPoints.Count == 0)
		        return;

			m_geometry.Figures[0].StartPoint = new Point(
				m_listCurrentPoints[0].X * m_ptScaling.X,
				m_listCurrentPoints[0].Y * m_ptScaling.Y);

		    for(int nIndex = 1; nIndex < m_listCurrentPoints.Count; ++nIndex)
		    {
		        // Segments were added in the same order as the points after index 0, so point
		        // nIndex moves segment nIndex-1.
		        LineSegment segment = m_geometry.Figures[0].Segments[nIndex-1] as LineSegment;
		        segment.Point = new Point(
					m_listCurrentPoints[nIndex].X * m_ptScaling.X,
					m_listCurrentPoints[nIndex].Y * m_ptScaling.Y);
		    }
		}
		#endregion
	}
}
