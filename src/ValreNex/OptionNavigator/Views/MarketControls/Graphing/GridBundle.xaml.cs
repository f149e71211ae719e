using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Views.GenericControls.Graphing;

namespace ValreNex.OptionNavigator.Views.MarketControls.Graphing
{
	public partial class GridBundle : UserControl
	{
		/// <summary>
		/// Grid position where the left button went down; a drag measures its movement from this
		/// point, not from the previous move.
		/// </summary>
		private Point m_ptMouse = new Point( 0, 0 );
		/// <summary>
		/// Origin captured at the start of a drag, so every move sets the origin as start plus
		/// total travel and does not accumulate rounding per move.
		/// </summary>
		private Point m_ptOffsetOrigin = new Point( 0, 0 );
		private Point m_pointOffset = new Point( 0, 0 );
		private List<Graph> m_listGraphs = new List<Graph>();
		private IAxis m_axisHorz = new HAxis();
		private IAxis m_axisVert = new VAxis();
		/// <summary>
		/// Never set to true in this class; while false, UpdateGraphScaling only waits for the
		/// control to be loaded.
		/// </summary>
		private bool m_bSuspendUpdates = false;


		//*******************************************************************
		// GridBundle
		//*******************************************************************
		public GridBundle()
			: base()
		{
			this.InitializeComponent();

			// For some reason, we can't set this solid color resource in XAML, but we CAN set it here....
			this.d_gridMain.Background = Brushes.Transparent;
		}


		//*******************************************************************
		// CurrentScale
		//*******************************************************************
		public Point CurrentScale
		{
			// Pixels per axis unit on each axis. A zero or negative axis length, or a zero-sized
			// grid before layout, gives 1 so callers can always divide by it. Example: 600 px wide
			// over an axis length of 200 gives 3.
			get
			{
				// Just to be safe, check for divide by zeros
				double y = ( this.m_axisVert.AxisLength <= 0 ) ? 1 : ( this.d_gridMain.ActualHeight / ( double )( this.m_axisVert.AxisLength ) );
				double x = ( this.m_axisHorz.AxisLength <= 0 ) ? 1 : ( this.d_gridMain.ActualWidth / ( double )( this.m_axisHorz.AxisLength ) );

				if( x == 0.0 )
				{
					x = 1.0;
				}

				if( y == 0.0 )
				{
					y = 1.0;
				}

				return new Point( x, y );
			}
		}


		//*******************************************************************
		// HorizontalAxis
		//*******************************************************************
		public IAxis HorizontalAxis
		{
			set
			{
				// Clean up the old axis event handlers.
				if( this.m_axisHorz != null )
				{
					// Removing a freshly created delegate works because delegate equality compares
					// target and method, so the handlers added earlier are found.
					this.m_axisHorz.UserChangedScale -= new EventHandler( m_axisHorz_UserChangedScale );
					this.m_axisHorz.ScaleChanged -= new EventHandler( m_axisHorz_ScaleChanged );
				}

				// Update to the new axis
				this.m_axisHorz = value;

				// Register our new axis event handlers.
				this.m_axisHorz.UserChangedScale += new EventHandler( m_axisHorz_UserChangedScale );
				// The new axis must not be null; the subscriptions above dereference it without a
				// check.
				this.m_axisHorz.ScaleChanged += new EventHandler( m_axisHorz_ScaleChanged );
			}
			get
			{
				return this.m_axisHorz;
			}
		}


		//*******************************************************************
		// Offset
		//*******************************************************************
		public Point Offset
		{
			get
			{
				return this.m_pointOffset;
			}
			set
			{
				this.m_pointOffset = value;

				// The offset is the negated start value, so panning right lowers the offset while
				// raising the axis start.
				this.m_axisHorz.StartValue = ( decimal )( -this.m_pointOffset.X );
				this.m_axisVert.StartValue = ( decimal )( -this.m_pointOffset.Y );

				// Apply the changes here to avoid firing multiple scale changes
				this.m_axisHorz.ApplyChanges();
				// Each axis may adjust the start value it was given, so ApplyChanges has to run
				// before the offset is read back below.
				this.m_axisVert.ApplyChanges();

				// Update to the changed value.
				this.m_pointOffset.X = -( double )( this.m_axisHorz.StartValue );
				// Read back from the axes so the stored offset matches the values the axes
				// actually accepted.
				this.m_pointOffset.Y = -( double )( this.m_axisVert.StartValue );

				this.UpdateGraphScaling();
			}
		}


		//*******************************************************************
		// Origin
		//*******************************************************************
		public Point Origin
		{
			get
			{
				Point pointOffset = this.Offset;
				return new Point( -pointOffset.X, -pointOffset.Y );
			}
			set
			{
				// Origin is only a negated view of Offset and has no storage of its own; all
				// validation and graph updates run through the Offset setter.
				this.Offset = new Point( -value.X, -value.Y );

				// UpdateGraphScaling() will be invoked when the Offset set function is hit.
			}
		}


		//*******************************************************************
		// VerticalAxis
		//*******************************************************************
		public IAxis VerticalAxis
		{
			set
			{
				// Clean up the old axis event handlers.
				if( this.m_axisVert != null )
				{
					this.m_axisVert.UserChangedScale -= new EventHandler( m_axisVert_UserChangedScale );
					this.m_axisVert.ScaleChanged -= new EventHandler( m_axisVert_ScaleChanged );
				}

				// Update to the new axis
				this.m_axisVert = value;

				// Register our new axis event handlers.
				this.m_axisVert.UserChangedScale += new EventHandler( m_axisVert_UserChangedScale );
				this.m_axisVert.ScaleChanged += new EventHandler( m_axisVert_ScaleChanged );
			}
			get
			{
				return this.m_axisVert;
			}
		}


		//*******************************************************************
		// AddGraph
		//*******************************************************************
		public void AddGraph( Graph graph )
		{
			// A null anchor always appends, so this graph draws on top of every graph already
			// added.
			this.InsertGraph( graph, null );
		}


		//*******************************************************************
		// ClearGraphs
		//*******************************************************************
		public void ClearGraphs()
		{
			// Graphs are removed from the grid one by one instead of clearing Children, so
			// elements the bundle did not add stay in place.
			foreach( Graph graph in this.m_listGraphs )
			{
				this.d_gridMain.Children.Remove( graph );
			}
			this.m_listGraphs.Clear();
		}


		//*******************************************************************
		// ContainsGraph
		//*******************************************************************
		public bool ContainsGraph( Graph graph )
		{
			return this.d_gridMain.Children.Contains( graph );
		}


		//*******************************************************************
		// InsertGraph
		//*******************************************************************
		public void InsertGraph( Graph graph, Graph graphBefore )
		{
			// Force size and alignment update to make sure that graph Canvas resizes properly
			graph.VerticalAlignment = VerticalAlignment.Top;
			graph.HorizontalAlignment = HorizontalAlignment.Left;
			// On a graph added before layout these sizes are 0; the Loaded handler sizes every
			// graph again.
			graph.Height = this.d_gridMain.ActualHeight;
			graph.Width = this.d_gridMain.ActualWidth;

			GridGraph gridGraph = graph as GridGraph;
			if( gridGraph != null )
			{
				// Grid graphs need the start value and major increment to place their lines; other
				// graphs only need the axis lengths.
				gridGraph.SetLineInfo(
					this.m_axisHorz.StartValue, this.m_axisHorz.MajorIncrement, this.m_axisHorz.AxisLength,
					this.m_axisVert.StartValue, this.m_axisVert.MajorIncrement, this.m_axisVert.AxisLength );
			}
			else
			{
				graph.HorizontalLength = this.m_axisHorz.AxisLength;
				graph.VerticalLength = this.m_axisVert.AxisLength;
			}

			// Update the origin and scale on the new graph
			graph.SetOffsetAndScaling( this.Offset, this.CurrentScale );

			// Add the graph to our Grid
			if( ( graphBefore != null ) && ( this.d_gridMain.Children.Contains( graphBefore ) ) )
			{
				// Both collections get the same position so m_listGraphs keeps the grid's draw
				// order. This relies on every graph in the grid also being in the list.
				this.m_listGraphs.Insert( this.m_listGraphs.IndexOf( graphBefore ), graph );
				this.d_gridMain.Children.Insert( this.d_gridMain.Children.IndexOf( graphBefore ), graph );
			}
			else
			{
				this.m_listGraphs.Add( graph );
				this.d_gridMain.Children.Add( graph );
			}
		}


		//*******************************************************************
		// RemoveGraph
		//*******************************************************************
		public void RemoveGraph( Graph graph )
		{
			// Membership is checked in the grid, not the list, so a graph outside the grid is left
			// alone.
			if( this.d_gridMain.Children.Contains( graph ) )
			{
				this.d_gridMain.Children.Remove( graph );
				this.m_listGraphs.Remove( graph );
			}
		}


		//*******************************************************************
		// ReplaceGraph
		//*******************************************************************
		public void ReplaceGraph( Graph graph, Graph graphOld )
		{
			if( this.d_gridMain.Children.Contains( graphOld ) )
			{
				// Insert the new graph just before the old graph
				this.InsertGraph( graph, graphOld );

				// Remove the old graph
				this.RemoveGraph( graphOld );
			}
			else
			{
				this.AddGraph( graph );
			}
		}


		//*******************************************************************
		// UpdateSizing
		//*******************************************************************
		public void UpdateSizing()
		{
			try
			{
				foreach( Graph graph in this.m_listGraphs )
				{
					graph.Height = this.d_gridMain.ActualHeight;
					graph.Width = this.d_gridMain.ActualWidth;
				}
			}
			catch( Exception e )
			{
				Log.Error( e );
			}
		}


		//*******************************************************************
		// UserChangedOrigin
		//*******************************************************************
		public event EventHandler UserChangedOrigin;


		//*******************************************************************
		// UpdateGraphScaling
		//*******************************************************************
		public void UpdateGraphScaling()
		{
			// Before Loaded, ActualWidth and ActualHeight are 0, so CurrentScale would return a
			// placeholder of 1; scaling waits for the Loaded handler.
			if( this.IsLoaded && !this.m_bSuspendUpdates )
			{
				foreach( Graph graph in this.m_listGraphs )
				{
					GridGraph gridGraph = graph as GridGraph;
					if( gridGraph != null )
					{
						gridGraph.SetLineInfo(
							this.m_axisHorz.StartValue, this.m_axisHorz.MajorIncrement, this.m_axisHorz.AxisLength,
							this.m_axisVert.StartValue, this.m_axisVert.MajorIncrement, this.m_axisVert.AxisLength );
					}
					else
					{
						graph.HorizontalLength = this.m_axisHorz.AxisLength;
						graph.VerticalLength = this.m_axisVert.AxisLength;
					}

					// Update the origin and scale for the graph
					graph.SetOffsetAndScaling( this.Offset, this.CurrentScale );
				}
			}
		}


		//*******************************************************************
		// m_axisHorz_ScaleChanged
		//*******************************************************************
		private void m_axisHorz_ScaleChanged( object sender, EventArgs e )
		{
			try
			{
				this.UpdateGraphScaling();
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}

		//*******************************************************************
		// m_axisHorz_UserChangedScale
		//*******************************************************************
		private void m_axisHorz_UserChangedScale( object sender, EventArgs e )
		{
			// This is fired by the Axes when the user causes an axis scale change
			// We don't use it for this control, because we are listening to the
			// ScaleChanged event, which is fired all the time.
		}


		//*******************************************************************
		// m_axisVert_ScaleChanged
		//*******************************************************************
		private void m_axisVert_ScaleChanged( object sender, EventArgs e )
		{
			try
			{
				this.UpdateGraphScaling();
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}

		//*******************************************************************
		// m_axisVert_UserChangedScale
		//*******************************************************************
		private void m_axisVert_UserChangedScale( object sender, EventArgs e )
		{
			// This is fired by the Axes when the user causes an axis scale change
			// We don't use it for this control, because we are listening to the
			// ScaleChanged event, which is fired all the time.
		}


		//*******************************************************************
		// d_gridMain_MouseLeftButtonDown
		//*******************************************************************
		private void d_gridMain_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			try
			{
				this.m_ptMouse = e.GetPosition( this.d_gridMain );
				this.m_ptOffsetOrigin = this.Origin;

				// Eat the mouse so we can draw without others intefering
				Mouse.Capture( this.d_gridMain, CaptureMode.Element );
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}

		//*******************************************************************
		// d_gridMain_MouseLeftButtonUp
		//*******************************************************************
		private void d_gridMain_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
		{
			try
			{
				// Release the mouse that was given to us when we received MouseLeftButtonDown
				if( Mouse.Captured != null )
				{
					Mouse.Capture( null );
				}
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}


		//*******************************************************************
		// d_gridMain_MouseMove
		//*******************************************************************
		private void d_gridMain_MouseMove( object sender, MouseEventArgs e )
		{
			try
			{
				// Verify we have ownership of mouse events first
				if( ( Mouse.Captured != null ) && ( Mouse.Captured == this.d_gridMain ) )
				{
					// Calculate how much user has moved the mouse
					Point ptMove = e.GetPosition( this.d_gridMain );
					// Pixel travel is divided by the scale to get axis units. Example: dragging 30
					// px left at 3 px per unit moves the origin by +10.
					ptMove.X = ( this.m_ptMouse.X - ptMove.X ) / this.CurrentScale.X;
					ptMove.Y = ( this.m_ptMouse.Y - ptMove.Y ) / this.CurrentScale.Y;

					// Handle actual mouse movement
					this.Origin = new Point( this.m_ptOffsetOrigin.X + ptMove.X, this.m_ptOffsetOrigin.Y - ptMove.Y );

					// Notify of change if needed
					if( this.UserChangedOrigin != null )
					{
						this.UserChangedOrigin( this, EventArgs.Empty );
					}
				}
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}


		//*******************************************************************
		// d_gridMain_MouseWheel
		//*******************************************************************
		private void d_gridMain_MouseWheel( object sender, MouseWheelEventArgs e )
		{
			try
			{
				// e.Delta / 120 is integer division, so partial notches from high-resolution
				// wheels count as 0 and do nothing. One notch forward (+120) gives -0.1, shrinking
				// each axis by 10% (zoom in); one notch back grows it by 10%.
				decimal decRatio = -( ( decimal )( ( double )( e.Delta / 120 ) * 0.1 ) );
				decimal decDeltaX = this.m_axisHorz.AxisLength * decRatio;
				decimal decDeltaY = this.m_axisVert.AxisLength * decRatio;

				// To preserve the center origin, record the previous center and adjust the origin after the scale changes
				decimal decCenterX = ( decimal )( this.Origin.X ) + ( this.m_axisHorz.AxisLength / 2.0m );
				// Center in axis units. Example: origin 100 with length 200 gives center 200;
				// after a 10% shrink to 180 the new origin is 110, so the center stays at 200.
				decimal decCenterY = ( decimal )( this.Origin.Y ) + ( this.m_axisVert.AxisLength / 2.0m );

				// Just to be safe, don't allow scales that are TOO large
				if( ( this.m_axisHorz.AxisLength + decDeltaX < this.m_axisHorz.MajorIncrement * 50 ) &&
					( this.m_axisVert.AxisLength + decDeltaY < this.m_axisVert.MajorIncrement * 50 ) )
				{
					// Modify the axis
					this.m_axisHorz.AxisLength += decDeltaX;
					this.m_axisVert.AxisLength += decDeltaY;
				}

				// Adjust origin to go back to preserving center
				this.Origin = new Point(
					( double )( decCenterX - ( this.m_axisHorz.AxisLength / 2.0m ) ),
					( double )( decCenterY - ( this.m_axisVert.AxisLength / 2.0m ) ) );

				// The Origin setter already applied the axes; this call also covers the case where
				// only the lengths changed.
				this.m_axisHorz.ApplyChanges();
				this.m_axisVert.ApplyChanges();
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}


		//*******************************************************************
		// UserControl_Loaded
		//*******************************************************************
		private void UserControl_Loaded( object sender, RoutedEventArgs e )
		{
			try
			{
				// When the control is first loaded, the graph has a width and height of "Auto", which means 0
				// When we update the bundle size below, the graph sizes are set to a width and height of 0, which
				// screws things up.  To fix this, after the bundle is loaded, we need to update the graph width and height.
				foreach( Graph graph in this.m_listGraphs )
				{
					// Graphs added before the first layout have width and height 0. They are
					// resized here, and scaling runs only once the control is loaded.
					graph.Height = this.d_gridMain.ActualHeight;
					graph.Width = this.d_gridMain.ActualWidth;
				}

				this.UpdateGraphScaling();
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}


		//*******************************************************************
		// UserControl_SizeChanged
		//*******************************************************************
		private void UserControl_SizeChanged( object sender, SizeChangedEventArgs e )
		{
			try
			{
				// The graph sizes need to be updated so the graph canvases don't overlap the scale and other graphs.
				foreach( Graph graph in this.m_listGraphs )
				{
					// Only sizes are updated here; the scale still uses the old axis lengths until
					// an axis raises ScaleChanged.
					graph.Height = this.d_gridMain.ActualHeight;
					graph.Width = this.d_gridMain.ActualWidth;
				}
			}
			catch( Exception exception )
			{
				Log.Error( exception );
			}
		}
	}
}
