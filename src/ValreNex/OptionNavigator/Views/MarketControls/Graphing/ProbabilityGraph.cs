/*
 * Draws a filled band of Monte Carlo price ranges whose X axis is time in DateTime ticks. RunCalcs
 * snapshots its inputs and starts a BackgroundWorker. The worker computes a range per sampled day
 * count, and the completion handler builds one closed polygon from those ranges. It stores the raw
 * vertices, applies the current scaling and raises CalculationsDone. UpdateScaling reapplies the
 * scaling factors to the stored vertices.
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
	public class ProbabilityGraph : Graph
	{
		private readonly MonteCarloCalc m_calculator = new MonteCarloCalc();
		/// <summary>
		/// Snapshot of the inputs for the worker thread, written only by RunCalcs while no run is
		/// active.
		/// </summary>
		private double mt_dProbability;
		private double mt_dCurrentPrice;
		private double mt_dVolatility;
		private int mt_nDays;
		private readonly PathGeometry m_geometry = new PathGeometry();
		private readonly BackgroundWorker m_worker = new BackgroundWorker();
		private event EventHandler mg_dCalculationsDone;
		/// <summary>
		/// Raw vertices in drawing order; element 0 is the figure start and element i backs segment
		/// i-1.
		/// </summary>
		private readonly List<Point> m_listCurrentPoints = new List<Point>();

		// Constructors
		#region Constructors and Initialization
		public ProbabilityGraph()
		{
		    m_path.Stroke = Brushes.Transparent;
		    m_path.StrokeThickness = 0.0;
		    m_path.Fill = Brushes.Blue;
		    m_path.Data = m_geometry;
		    // Negative Y scale so higher prices appear higher on screen.
		    m_path.RenderTransform = new ScaleTransform(1.0, -1.0);
		    Children.Add(m_path);

		    m_worker.DoWork += m_worker_DoWork;
		    m_worker.RunWorkerCompleted += m_worker_RunWorkerCompleted;
		}
		
		public ProbabilityGraph(double probability, Brush color, int days) : this()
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

		public bool RunCalcs(double currentPrice, double volatility)
		{
		    // A run is already in progress: the call is ignored and reports false.
		    if (m_worker.IsBusy)
		        return false;

		    mt_dProbability = Probability;
		    mt_dCurrentPrice = currentPrice;
		    mt_dVolatility = volatility;
		    mt_nDays = Days;
			
			// Both the drawn figure and its raw points are reset so a new run starts from an empty
			// outline.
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

		    // The start vertex sits at midnight today in ticks, at the current price.
		    figure.StartPoint = new Point(DateTime.Today.Ticks, mt_dCurrentPrice);
		    figure.IsClosed = true;

		    foreach (KeyValuePair<int, MonteCarloCalc.RangeResult> keyValuePair in rangeResults)
		    {
		        MonteCarloCalc.RangeResult value = keyValuePair.Value;
				// Each day count is added to the current time, so vertices fall at now plus key
				// days, converted to ticks for X.
				DateTime dtTime = DateTime.Now.AddDays(keyValuePair.Key);

		        LineSegment upper = new LineSegment(new Point(dtTime.Ticks, value.AtExpiration.UpperBound), true);
		        LineSegment lower = new LineSegment(new Point(dtTime.Ticks, value.AtExpiration.LowerBound), true);
				listUpperBound.Add(upper);
		        listLowerBound.Add(lower);
		    }
			
			m_listCurrentPoints.Add(figure.StartPoint);

		    foreach (LineSegment segment in listUpperBound)
		    {
		        m_listCurrentPoints.Add(segment.Point);
		        figure.Segments.Add(segment);
		    }

		    // Lower bounds are walked in reverse so the closed outline returns to the start along
		    // the bottom edge instead of crossing the band.
		    listLowerBound.Reverse();

		    foreach (LineSegment segment in listLowerBound)
		    {
		        m_listCurrentPoints.Add(segment.Point);
		        figure.Segments.Add(segment);
		    }

		    m_geometry.Figures.Add(figure);
		    
			// Scaling is applied before CalculationsDone fires, so handlers see the final drawn
			// positions.
			UpdateScaling();

		    // Notify
		    if (mg_dCalculationsDone != null)
		        mg_dCalculationsDone(this, EventArgs.Empty);
		}
		
		private Dictionary<int, MonteCarloCalc.RangeResult> CalcProbability(double probability, double currentPrice, double volatility, int days)
		{
			Dictionary<int, MonteCarloCalc.RangeResult> dictResult = new Dictionary<int, MonteCarloCalc.RangeResult>();

			// Day counts double below days and days is added last: days = 20 gives keys 1, 2, 4,
			// 8, 16 and 20.
			for (int nDay = 1; nDay < days; nDay *= 2)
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
				// A failed run leaves e.Result null, so the call throws on the Count check and the
				// exception is only logged.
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
				// Works on a pool thread and touches only the snapshot fields, not the public
				// properties.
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
		    // Returns when no result has been drawn yet or the geometry was cleared.
		    if (m_geometry.Figures.Count == 0 || m_listCurrentPoints.Count == 0)
		        return;

			m_geometry.Figures[0].StartPoint = new Point(
				m_listCurrentPoints[0].X * m_ptScaling.X,
				m_listCurrentPoints[0].Y * m_ptScaling.Y);

		    for(int nIndex = 1; nIndex < m_listCurrentPoints.Count; ++nIndex)
		    {
		        // Point nIndex maps to segment nIndex-1 because the start point has no segment of
		        // its own.
		        LineSegment segment = m_geometry.Figures[0].Segments[nIndex-1] as LineSegment;
		        segment.Point = new Point(
					m_listCurrentPoints[nIndex].X * m_ptScaling.X,
					m_listCurrentPoints[nIndex].Y * m_ptScaling.Y);
		    }
		}
		#endregion
	}
}
