/*
 * Lays out a 3 by 3 grid: the vertical axis, the graph area and an optional right axis across the
 * top row, the sub-graph strip and its axis in a middle row that stays zero high until a sub-graph
 * arrives, and the horizontal axis in a 30-pixel bottom row. Whenever an axis scale, the origin or
 * a grid's size changes, every layer is resized or rescaled from the axes' start values and
 * lengths and the grid's pixels. Dragging in the graph area moves the origin and raises
 * UserChangedOrigin, and the axes' user scale changes are re-raised by the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// Graph layers over a vertical axis (and, when asked, its mate on the right) and a horizontal
    /// axis; an optional strip below (SubGrid) holds sub-graphs on their own vertical axis. Dragging
    /// the graphs moves the origin; the mouse wheel over an axis zooms it.
    /// </summary>
    public class GraphPanel : UserControl
    {
        private readonly Grid m_gridLayout = new Grid();
        private readonly Grid m_gridGraphs = new Grid { Background = Brushes.Transparent, ClipToBounds = true };
        private readonly Grid m_gridSub = new Grid { ClipToBounds = true };
        private readonly VAxis m_axisRight = new VAxis { IsRightSide = true, Visibility = Visibility.Collapsed };
        private readonly List<Graph> m_listGraphs = new List<Graph>();
        private readonly List<Graph> m_listSubGraphs = new List<Graph>();
        private IAxis m_axisHorz;
        private IAxis m_axisVert;
        private Point m_ptMouse;
        private Point m_ptDragOrigin;
        private bool m_bDragging;

        public GraphPanel()
        {
            m_gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            m_gridLayout.ColumnDefinitions.Add(new ColumnDefinition());
            m_gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            m_gridLayout.RowDefinitions.Add(new RowDefinition());
            m_gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            m_gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            Place(m_gridGraphs, 0, 1);
            Place(m_gridSub, 1, 1);
            Place(m_axisRight, 0, 2);
            // The sub axis is made first; UpdateGraphScaling ignores its scale changes until both
            // main axes below are set.
            VerticalSubAxis = new VAxis();
            Place((UIElement)VerticalSubAxis, 1, 0);
            VerticalSubAxis.ScaleChanged += (sender, e) => UpdateGraphScaling();
            Content = m_gridLayout;
            // Going through the setters hooks each axis's events and places it in the layout.
            HorizontalAxis = new HAxis();
            VerticalAxis = new VAxis();
            // Both grids resize every layer to their actual size, which Graph needs to put its
            // origin at the bottom.
            m_gridGraphs.SizeChanged += (sender, e) => UpdateSizing();
            m_gridSub.SizeChanged += (sender, e) => UpdateSizing();
            m_gridGraphs.MouseLeftButtonDown += GridGraphs_MouseLeftButtonDown;
            m_gridGraphs.MouseMove += GridGraphs_MouseMove;
            m_gridGraphs.MouseLeftButtonUp += (sender, e) =>
            {
                m_bDragging = false;
                m_gridGraphs.ReleaseMouseCapture();
            };
        }

        public event EventHandler UserChangedOrigin;
        public event EventHandler UserChangedHorizontalScale;
        public event EventHandler UserChangedVerticalScale;

        public IAxis HorizontalAxis
        {
            get { return m_axisHorz; }
            set { m_axisHorz = SetAxis(m_axisHorz, value, 2, 1, UserChangedHorizontalScale_Fire); }
        }

        public IAxis VerticalAxis
        {
            get { return m_axisVert; }
            set
            {
                // The old vertical axis drops its pairing with the right-hand axis before being
                // replaced, and only a VAxis gets m_axisRight as Mate, so any other IAxis leaves
                // the right axis unpaired.
                if (m_axisVert is VAxis)
                {
                    ((VAxis)m_axisVert).Mate = null;
                }
                m_axisVert = SetAxis(m_axisVert, value, 0, 0, UserChangedVerticalScale_Fire);
                if (m_axisVert is VAxis)
                {
                    ((VAxis)m_axisVert).Mate = m_axisRight;
                }
            }
        }

        /// <summary>
        /// The vertical axis of the strip of sub-graphs.
        /// </summary>
        public IAxis VerticalSubAxis { get; private set; }

        /// <summary>
        /// The strip below the graphs, where the sub-graphs (and any labels for them) go.
        /// </summary>
        public Grid SubGrid
        {
            get { return m_gridSub; }
        }

        public bool IsRightVerticalAxisVisible
        {
            get { return m_axisRight.Visibility == Visibility.Visible; }
            set { m_axisRight.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// The values at the bottom left of the graphs.
        /// </summary>
        public Point Origin
        {
            get { return new Point((double)m_axisHorz.StartValue, (double)m_axisVert.StartValue); }
            set
            {
                // Both start values are set before either applies its changes, then all layers are
                // rescaled once with the new origin.
                m_axisHorz.StartValue = (decimal)value.X;
                m_axisVert.StartValue = (decimal)value.Y;
                m_axisHorz.ApplyChanges();
                m_axisVert.ApplyChanges();
                UpdateGraphScaling();
            }
        }

        public void AddGraph(Graph graph)
        {
            InsertGraph(graph, null);
        }

        /// <summary>
        /// Puts a graph under the one given (on top of all when that is null or not here).
        /// </summary>
        public void InsertGraph(Graph graph, Graph graphBefore)
        {
            Insert(m_listGraphs, m_gridGraphs, graph, graphBefore);
        }

        public void InsertSubGraph(Graph graph, Graph graphBefore)
        {
            // The first sub-graph opens the strip to 0.25 star against the graphs' 1 star, so it
            // takes a fifth of their joint height; later calls leave the height as it is.
            if (m_gridLayout.RowDefinitions[1].Height.Value == 0)
            {
                m_gridLayout.RowDefinitions[1].Height = new GridLength(0.25, GridUnitType.Star);
            }
            Insert(m_listSubGraphs, m_gridSub, graph, graphBefore);
        }

        public void ReplaceGraph(Graph graph, Graph graphOld)
        {
            // Inserting before the old graph first puts the new one in its place in the stacking
            // order; if the old one is not in the list, the new one goes on top.
            InsertGraph(graph, graphOld);
            RemoveGraph(graphOld);
        }

        public void RemoveGraph(Graph graph)
        {
            m_listGraphs.Remove(graph);
            m_gridGraphs.Children.Remove(graph);
        }

        public bool ContainsGraph(Graph graph)
        {
            return m_listGraphs.Contains(graph);
        }

        public void ClearGraphs()
        {
            // Each graph is removed from whichever grid holds it through its Parent, covering both
            // lists in one pass.
            foreach (Graph graph in m_listGraphs.Concat(m_listSubGraphs))
            {
                ((Panel)graph.Parent).Children.Remove(graph);
            }
            m_listGraphs.Clear();
            m_listSubGraphs.Clear();
        }

        /// <summary>
        /// Sizes the graphs to the panel and redraws them.
        /// </summary>
        public void UpdateSizing()
        {
            foreach (Graph graph in m_listGraphs)
            {
                // Explicit sizes are set because graphs are aligned top-left rather than
                // stretched, and Graph reads Height to put the origin at its bottom.
                graph.Width = m_gridGraphs.ActualWidth;
                graph.Height = m_gridGraphs.ActualHeight;
            }
            foreach (Graph graph in m_listSubGraphs)
            {
                graph.Width = m_gridSub.ActualWidth;
                graph.Height = m_gridSub.ActualHeight;
            }
            UpdateGraphScaling();
        }

        private void Place(UIElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            m_gridLayout.Children.Add(element);
        }

        private IAxis SetAxis(IAxis old, IAxis axis, int row, int column, EventHandler userChanged)
        {
            // The old axis loses both handlers and its place in the layout, so it no longer drives
            // this panel; the new one must be a UIElement, or the cast in Place throws.
            if (old != null)
            {
                old.ScaleChanged -= Axis_ScaleChanged;
                old.UserChangedScale -= userChanged;
                m_gridLayout.Children.Remove((UIElement)old);
            }
            axis.ScaleChanged += Axis_ScaleChanged;
            axis.UserChangedScale += userChanged;
            Place((UIElement)axis, row, column);
            return axis;
        }

        private void Insert(List<Graph> list, Grid grid, Graph graph, Graph graphBefore)
        {
            graph.HorizontalAlignment = HorizontalAlignment.Left;
            graph.VerticalAlignment = VerticalAlignment.Top;
            graph.Width = grid.ActualWidth;
            graph.Height = grid.ActualHeight;
            // The new graph goes right before graphBefore in both the list and the grid's
            // children, so it is drawn beneath it and the two orders stay alike; with no
            // graphBefore, or one not in this list, it is appended and drawn on top.
            int index = graphBefore != null ? list.IndexOf(graphBefore) : -1;
            if (index >= 0)
            {
                list.Insert(index, graph);
                grid.Children.Insert(grid.Children.IndexOf(graphBefore), graph);
            }
            else
            {
                list.Add(graph);
                grid.Children.Add(graph);
            }
            // Which list the graph joined decides whether the main or the sub vertical axis scales
            // it.
            Scale(graph, list == m_listSubGraphs ? VerticalSubAxis : m_axisVert, grid);
        }

        private void Axis_ScaleChanged(object sender, EventArgs e)
        {
            UpdateGraphScaling();
        }

        private void UpdateGraphScaling()
        {
            if (m_axisHorz == null || m_axisVert == null)
            {
                return;
            }
            m_listGraphs.ForEach(graph => Scale(graph, m_axisVert, m_gridGraphs));
            m_listSubGraphs.ForEach(graph => Scale(graph, VerticalSubAxis, m_gridSub));
        }

        /// <summary>
        /// Gives a graph the axes' lengths, origin and pixels per unit.
        /// </summary>
        private void Scale(Graph graph, IAxis vertical, Grid grid)
        {
            if (m_axisHorz == null || vertical == null)
            {
                return;
            }
            graph.HorizontalLength = m_axisHorz.AxisLength;
            graph.VerticalLength = vertical.AxisLength;
            GridGraph gridGraph = graph as GridGraph;
            if (gridGraph != null)
            {
                // Grid layers also get the axes' start values, major steps and lengths, for where
                // to draw their lines.
                gridGraph.SetLineInfo(m_axisHorz.StartValue, m_axisHorz.MajorIncrement, m_axisHorz.AxisLength, vertical.StartValue, vertical.MajorIncrement, vertical.AxisLength);
            }
            // Pixels per unit are the grid's size over the axis length, e.g. 400 pixels over a
            // length of 200 gives 2, with 1 used before layout gives a size. The offset passed is
            // the negated start values, which Graph turns into the shift that puts the origin at
            // the layer's bottom left.
            Point scaling = new Point(
                grid.ActualWidth > 0 ? grid.ActualWidth / (double)m_axisHorz.AxisLength : 1,
                grid.ActualHeight > 0 ? grid.ActualHeight / (double)vertical.AxisLength : 1);
            graph.SetOffsetAndScaling(new Point(-(double)m_axisHorz.StartValue, -(double)vertical.StartValue), scaling);
        }

        private void GridGraphs_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_ptMouse = e.GetPosition(m_gridGraphs);
            m_ptDragOrigin = Origin;
            // Dragging starts only if the mouse capture succeeds; the press point and the origin
            // at that moment are kept so each move is measured from them, not from the last move.
            m_bDragging = m_gridGraphs.CaptureMouse();
        }

        private void GridGraphs_MouseMove(object sender, MouseEventArgs e)
        {
            // A zero-sized area is skipped, since the units per pixel below divide by its size.
            if (!m_bDragging || m_gridGraphs.ActualWidth <= 0 || m_gridGraphs.ActualHeight <= 0)
            {
                return;
            }
            Point position = e.GetPosition(m_gridGraphs);
            double unitsX = (double)m_axisHorz.AxisLength / m_gridGraphs.ActualWidth;
            double unitsY = (double)m_axisVert.AxisLength / m_gridGraphs.ActualHeight;
            // The move in pixels becomes units: with an AxisLength of 100 over 500 pixels, 0.2
            // units a pixel, a 50-pixel drag to the right lowers Origin.X by 10, so the graphs
            // follow the mouse; Y is added because screen Y grows downward.
            Origin = new Point(m_ptDragOrigin.X - (position.X - m_ptMouse.X) * unitsX, m_ptDragOrigin.Y + (position.Y - m_ptMouse.Y) * unitsY);
            if (UserChangedOrigin != null)
            {
                UserChangedOrigin(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The axis's UserChangedScale is re-raised with the panel as sender.
        /// </summary>
        private void UserChangedHorizontalScale_Fire(object sender, EventArgs e)
        {
            if (UserChangedHorizontalScale != null)
            {
                UserChangedHorizontalScale(this, EventArgs.Empty);
            }
        }

        private void UserChangedVerticalScale_Fire(object sender, EventArgs e)
        {
            if (UserChangedVerticalScale != null)
            {
                UserChangedVerticalScale(this, EventArgs.Empty);
            }
        }
    }
}
