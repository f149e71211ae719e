/*
 * Opens analyzer windows for a spread. Each ShowAnalyzerWindow overload asks the portfolio
 * manager, if one was supplied, for price history of the spread's symbol, passing 200. It then
 * builds an AnalyzerHostControl drawn white on black and takes the minimum strike distance from
 * the first option leg. Finally it hands the control the chain manager and the spread, and shows
 * it in a modeless window from WindowHostFactory. One shared instance exists:
 * CreateAnalyzerFactory must run before Instance is read. window_Hidden moves a hidden window from
 * the active list to the cache, and Dispose closes every window in both lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using ValreNex.OptionNavigator.Controllers.ClientControllers;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.GenericControls;
using System.Windows.Threading;

namespace ValreNex.OptionNavigator.Views.Analyzer
{
    public class AnalyzerFactory : IDisposable
    {
        /// <summary>
        /// The shared instance; CreateAnalyzerFactory sets it once, and nothing in this class
        /// resets it.
        /// </summary>
        private static AnalyzerFactory      m_instance;

        private ChainMgr                    m_chainMgr;
        private PortfolioMgr                m_portfolioMgr;

        private bool                        m_bDisposed = false;
        /// <summary>
        /// Hidden windows moved here by window_Hidden; Dispose closes them along with the active
        /// ones.
        /// </summary>
        private List<AnalyzerWindow>        m_listCache  = new List<AnalyzerWindow>(); 
        /// <summary>
        /// Windows still in use; window_Hidden takes a window out of this list when it is hidden.
        /// </summary>
        private List<AnalyzerWindow>        m_listActive = new List<AnalyzerWindow>();

        private DispatcherTimer             m_timerSize = new DispatcherTimer();
        private List<AnalyzerWindow>        m_listUpdateSize = new List<AnalyzerWindow>();

        public static AnalyzerFactory Instance
        {
            get
            {
                // Reading Instance before CreateAnalyzerFactory throws rather than returning null.
                if (m_instance == null)
                {
                    throw new ArgumentException("A singleton instance of AnalyzerFactory has not been created.  Call CreateAnalyzerFactory before accessing this property."); 
                }

                return m_instance;
            }
        }
        
        /// <summary>
        /// Only the first call builds the instance; later calls ignore their arguments. For
        /// example, a second call with other managers still returns the first instance, which keeps
        /// the first managers.
        /// </summary>
        public static AnalyzerFactory CreateAnalyzerFactory(ChainMgr chainMgr, PortfolioMgr portfolioMgr)
        {
            if (m_instance == null)
            {
                m_instance = new AnalyzerFactory(chainMgr, portfolioMgr);
            }

            return m_instance;
        }

        /// <summary>
        /// Private, so the only way to get an instance is through CreateAnalyzerFactory.
        /// </summary>
        private AnalyzerFactory(ChainMgr chainMgr, PortfolioMgr portfolioMgr)
        {
            m_chainMgr = chainMgr;
            m_portfolioMgr = portfolioMgr;
        }

        ~AnalyzerFactory()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            // The flag makes repeat calls do nothing. CloseWindow only posts the close to each
            // window's dispatcher, so the lists are cleared before the windows actually close.
            if (!m_bDisposed)
            {
                foreach (AnalyzerWindow window in m_listCache)
                {
                    window.CloseWindow();
                }
                m_listCache.Clear();

                foreach (AnalyzerWindow window in m_listActive)
                {
                    window.CloseWindow();
                }
                m_listActive.Clear();

                m_bDisposed = true;
            }
        }

        /// <summary>
        /// SpreadNew overload: the history is looked up by BaseName, the window is asked for 1024
        /// by 600, and the host gets a Spread built from the SpreadNew.
        /// </summary>
        public void ShowAnalyzerWindow(SpreadNew spread)
        {
            SortedBars chainData = null;

            if (m_portfolioMgr != null)
            {
                // With no portfolio manager, chainData stays null and the host control receives
                // null Bars.
                chainData = m_portfolioMgr.GetPriceHistory(spread.BaseName, 200);
            }

            AnalyzerHostControl hostControl = new AnalyzerHostControl();
            hostControl.Bars = chainData;
            hostControl.IsSpreadsVisible = false;
            hostControl.Background = Brushes.Black;
            hostControl.Foreground = Brushes.White;
            hostControl.IsPriceLinesVisible = true;
            
            // Defaults to 1.00 when no leg is an Option. The break makes the first option leg win:
            // legs [stock, option with 2.5, option with 5] give 2.5.
            hostControl.MinStrikeDistance = 1.00M;
            for (var i = 0; i < spread.Legs.Count; i++)
            {
                if (spread.Legs[i].Security is Option)
                {
                    hostControl.MinStrikeDistance = ((Option)spread.Legs[i].Security).OptionPricingInfo.MinStrikeDistance;
                    break;
                }
            }

            hostControl.SetChainMgr(m_chainMgr);
            hostControl.Spread = new ValreNex.OptionNavigator.Models.MarketClasses.Spread(spread);

            var window = WindowHostFactory.GetModelessWindow(hostControl, 1024, 600);

            window.WindowTitle = "Analyzer";

            window.ShowHost();
        }
        
        /// <summary>
        /// Sizes the control itself at 1000 by 600, passes 0 by 0 to the window factory, sets
        /// Today, and gives the host the caller's own Spread instance rather than a new one.
        /// </summary>
        public void ShowAnalyzerWindow(Spread spread, DateTime today)
        {
            SortedBars chainData = null;

            if (m_portfolioMgr != null)
            {
                chainData = m_portfolioMgr.GetPriceHistory(spread.Symbol, 200);
            }

            AnalyzerHostControl hostControl = new AnalyzerHostControl();
            hostControl.Bars = chainData;
            hostControl.IsSpreadsVisible = false;
            hostControl.Width = 1000.0;
            hostControl.Height = 600.0;
            hostControl.Background = Brushes.Black;
            hostControl.Foreground = Brushes.White;
            hostControl.IsPriceLinesVisible = true;
            
            hostControl.MinStrikeDistance = 1.00M;
            for (var i = 0; i < spread.LegsDeprecated.Count; i++)
            {
                if (spread.LegsDeprecated[i].Security is Option)
                {
                    hostControl.MinStrikeDistance = ((Option)spread.LegsDeprecated[i].Security).OptionPricingInfo.MinStrikeDistance;
                    break;
                }
            }

            hostControl.SetChainMgr(m_chainMgr);
            hostControl.Today = today;
            hostControl.Spread = spread;
            var window = WindowHostFactory.GetModelessWindow(hostControl, 0, 0);

            window.WindowTitle = "Analyzer";

            window.ShowHost();
        }
        
        /// <summary>
        /// Looks history up by the underlying's symbol and gives the host a new Spread built from
        /// the argument.
        /// </summary>
        public void ShowAnalyzerWindow(Spread spread, List<Spread> matchingSpreads)
        {
            SortedBars chainData = null;

            if (m_portfolioMgr != null)
            {
                chainData = m_portfolioMgr.GetPriceHistory(spread.Underlying.Symbol, 200);
            }

            AnalyzerHostControl hostControl = new AnalyzerHostControl();
            hostControl.Bars = chainData;
            hostControl.Width = 1000.0;
            hostControl.Height = 600.0;
            hostControl.Background = Brushes.Black;
            hostControl.Foreground = Brushes.White;
            hostControl.IsPriceLinesVisible = true;

            hostControl.MinStrikeDistance = 1.00M;
            for (var i = 0; i < spread.LegCount; i++)
            {
                if (spread.LegsDeprecated[i].Security is Option)
                {
                    hostControl.MinStrikeDistance = ((Option)spread.LegsDeprecated[i].Security).OptionPricingInfo.MinStrikeDistance;
                    break;
                }
            }

            hostControl.SetChainMgr(m_chainMgr);
            hostControl.Spread = new ValreNex.OptionNavigator.Models.MarketClasses.Spread(spread);

            var window = WindowHostFactory.GetModelessWindow(hostControl, 0, 0);

            window.WindowTitle = "Analyzer";

            // Set after the window is obtained but before ShowHost, so the matching spreads are in
            // place when the window appears.
            hostControl.IsSpreadsVisible = true;
            hostControl.MatchingSpreads = matchingSpreads;

            window.ShowHost();
        }

        /// <summary>
        /// Clears the spread so a hidden window no longer holds it, then moves the window from
        /// active to cache. Senders that are not AnalyzerWindow are ignored, and exceptions are
        /// logged rather than thrown.
        /// </summary>
        private void window_Hidden(object sender, EventArgs e)
        {
            try
            {
                AnalyzerWindow window = sender as AnalyzerWindow;

                if (window != null)
                {
                    window.HostControl.Spread = null;
                    m_listActive.Remove(window);
                    m_listCache.Add(window);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

    }
}
