/*
 * Hosts the volatility graph, the skew graph and the underlying selector, passing one ChainMgr to
 * all three. When the control becomes visible, its main grid fades in over half a second, and both
 * graphs recompute their sizing when the fade ends. Switching tabs deactivates the graph being
 * hidden and activates the one being shown. A wait cursor is shown between the selector's start
 * and done events.
 */
using System.Windows.Controls;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using System;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media.Animation;

namespace ValreNex.OptionNavigator.Views.Volatility
{
    /// <summary>
    /// Interaction logic for VolatilityGraphControl.xaml
    /// </summary>
    public partial class VolatilityGraphControl : UserControl
    {
        #region Constructors
        public VolatilityGraphControl()
        {
            InitializeComponent();
        }
        #endregion //Constructors

        #region Properties
        public ChainMgr ChainMgr
        {
            get { return m_chainMgr; }
            // Each child receives the same ChainMgr; the skew graph subscribes to its
            // UnderlyingChanged event in its own setter.
            set { 
                m_chainMgr = value;
                d_volGraph.ChainMgr = value;
                d_skewGraph.ChainMgr = value;
                d_underlyingSelector.ChainMgr = value;
            }
        }
        #endregion //Properties

        #region Member Variables
        private ChainMgr m_chainMgr;
        #endregion //Member Variables

        /// <summary>
        /// Called when the fade-in ends, so both graphs recompute their sizing each time the
        /// control is shown.
        /// </summary>
        private void animation_Completed(object sender, EventArgs e)
        {
            d_skewGraph.UpdateSizing();
            d_volGraph.UpdateSizing();
        }

        private void d_underlyingSelector_SelectStart(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }

        private void d_underlyingSelector_SelectDone(object sender, SingleEventArg<string> e)
        {
            try
            {
                this.Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                DoubleAnimation anim = new DoubleAnimation();
                anim.From = 0d;
                anim.To = 1d;
                anim.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
                anim.Completed += animation_Completed;
                d_gridMain.BeginAnimation(OpacityProperty, anim);
            }
            else
            {
                d_gridMain.Opacity = 0;
            }
        }

        private void d_tabGraph_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Tab index 0 is the volatility graph and any other index is the skew graph; the
                // hidden graph is deactivated before the shown one is activated.
                if (d_tabGraph.SelectedIndex == 0)
                {
                    d_skewGraph.TabDeactivated();
                    d_volGraph.TabActivated();
                }
                else
                {
                    d_volGraph.TabDeactivated();
                    d_skewGraph.TabActivated();
                }
            }
            catch (Exception ex)
            {
                ValreNex.OptionNavigator.CoreResources.Log.Error(ex);
            }
        }
    }
}
