/*
 * Hosts the options explorer control in a WPF window and manages the application's lifetime around
 * it. The constructor sets up file logging, loads the config and scanner groups, gives d_oeControl
 * its parts, subscribes to its events and starts a ten-minute timer. When the control raises
 * DataProviderConfigInitialized, a TradeNavigatorSvc is built from the provider settings;
 * ControllersInitialized passes the chain manager to the volatility graph. The timer switches the
 * dated log file when the day changes. Shutdown runs either through the control's InitiateShutdown
 * event or through closing the window, which asks for confirmation or just hides the window.
 */
namespace ValreNex.OptionNavigator.Client.OptionsExplorer
{
    using System;
    using System.Windows;
    using System.Threading;
    using ValreNex.OptionNavigator.CoreResources;
    using ValreNex.OptionNavigator.Client.OEControl;
    using ValreNex.OptionNavigator.Controllers.ClientControllers;
    using ValreNex.OptionNavigator.CoreResources.EventHelpers;
    using ValreNex.OptionNavigator.Views.GenericControls;
    using ValreNex.OptionNavigator.Views.WPFControls;
    using ValreNex.OptionNavigator.Views.Scanner;
    using ValreNex.OptionNavigator.Views.Volatility;
    using ValreNex.OptionNavigator.Controllers.TradeNavigator;
    using System.IO;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Windows.Threading;
    using System.Diagnostics;
    using ValreNex.OptionNavigator.Models.DataProvider;
    using System.Collections.Generic;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Parameterless delegate type, so the shutdown lambda can be passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void ShutdownDelegate();
        /// <summary>
        /// DispatcherTimer raises Tick on the window's dispatcher, so m_timer_Tick runs on the UI
        /// thread.
        /// </summary>
        DispatcherTimer m_timer = new DispatcherTimer();
        /// <summary>
        /// The dated listener added by the timer; it stays null until the first day change after
        /// startup.
        /// </summary>
        private TraceListener m_listener = null;

        /// <summary>
        /// The day whose dated log file is open; m_timer_Tick compares it with DateTime.Today.
        /// </summary>
        private DateTime m_dtToday = DateTime.Today;
        public MainWindow()
        {
            try
            {
                // The inner catch ignores logging setup failures, so the window still opens
                // without file logs.
                try
                {
                    if (Directory.Exists("OptNavLogs") == false)
                    {
                        Directory.CreateDirectory("OptNavLogs");
                    }
                    Log.RollLogFiles("OptNavLogs", 7);

                    // CreateText overwrites DebugOutput.txt on each start, while the dated log is
                    // appended to, so several starts on one day share one dated file.
                    TextWriterTraceListener listenner = new TextWriterTraceListener(File.CreateText("DebugOutput.txt"));
                    ValreNex.OptionNavigator.CoreResources.Log.AddListener(listenner);
                    ValreNex.OptionNavigator.CoreResources.Log.AddListener(new TextWriterTraceListener(File.AppendText(Path.Combine("OptNavLogs", m_dtToday.ToString("yyyyMMdd") + "-DO.log"))));

                    ValreNex.OptionNavigator.CoreResources.Log.AssertOnError = false;
                    ValreNex.OptionNavigator.CoreResources.Log.AssertOnError = false;
                }
                 catch (Exception ){}

                WindowHostFactory.RootWindow = this;

                System.Threading.Thread.CurrentThread.Name = "MAIN THREAD";
               
                InitializeComponent();

                // d_oeControl exists only after InitializeComponent, so its handlers can be
                // attached only here.
                d_oeControl.InitiateShutdown += new EventHandler(d_oeControl_InitiateShutdown);
                d_oeControl.ControllersInitialized += new EventHandler(d_oeControl_ControllersInitialized);

                // This default path is used unless the PathToConfig application property is set.
                string cfgFile = @"c:\examplecorp\optionnav\optionnav.cfg";
                
                if (Application.Current.Properties["PathToConfig"] != null)
                {
                    cfgFile = (string)Application.Current.Properties["PathToConfig"];
                }

                ScannerControl scannerControl = new ScannerControl();
                // GroupNames.txt is read from the folder that holds the config file.
                string scannerGroupFilePath = Path.Combine(Path.GetDirectoryName(cfgFile), "GroupNames.txt");
                scannerControl.LoadSymbolGroups(scannerGroupFilePath);

                d_oeControl.Scanner = scannerControl;
                d_oeControl.Volatility = new VolatilityGraphControl();
                d_oeControl.Provider = OptionsDataProvider.Trader;

                // A missing config file makes ReadAllLines throw; the outer catch logs the error
                // and rethrows it, so the window is never built.
                d_oeControl.Config = new ValreNex.OptionNavigator.Client.OEControl.Configuration(new List<String>(File.ReadAllLines(cfgFile)));
                d_oeControl.HostForm = new WPFHostAbstractor(this);
                // This is subscribed after Config is set, because the handler reads
                // Config.NextGroupID.
                d_oeControl.DataProviderConfigInitialized += new EventHandler(d_oeControl_DataProviderConfigInitialized);

                // The interval is ten minutes, so a new day is noticed up to ten minutes after
                // midnight.
                m_timer.Interval = new TimeSpan(0,10,0);

                m_timer.Tick += new EventHandler(m_timer_Tick);
                m_timer.Start();

            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }

        void d_oeControl_InitiateShutdown(object sender, EventArgs e)
        {
            ShutdownDelegate del = new ShutdownDelegate(() => { Shutdown(); });
            // Invoke runs Shutdown on the window's dispatcher thread and blocks the caller until
            // it returns.
            this.Dispatcher.Invoke(del);
        }

        void m_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // This is true only on the first tick of a new day, for example a tick at
                    // 00:04. The old listener is detached before it is disposed, so Log stops
                    // writing to a closed writer. Then a new dated file is opened and the old
                    // files are rolled.
                    if (DateTime.Today != m_dtToday)
                    {
                        if (m_listener != null)
                        {
                            Log.RemoveListener(m_listener);
                            m_listener.Dispose();
                        }
                        m_dtToday = DateTime.Today;
                        m_listener = new TextWriterTraceListener(File.AppendText(Path.Combine("OptNavLogs", m_dtToday.ToString("yyyyMMdd") + "-DO.log")));
                        Log.AddListener(m_listener);

                        Log.RollLogFiles("OptNavLogs", 7);
                    }
                }
                catch (Exception exc)
                {
                    // The outer catch swallows any failure in logging itself, so no exception
                    // leaves the Tick handler.
                    Log.Error(exc);
                }
            }
            catch (Exception){}
        }

        void d_oeControl_DataProviderConfigInitialized(object sender, EventArgs e)
        {
            // The logon string gets ":LocalTime=" and the current local time added to its end.
            d_oeControl.MyOptionDataSvc = new TradeNavigatorSvc(d_oeControl.DataProviderConfig.ServerList,
                                                                 String.Format("{0}:LocalTime={1}", d_oeControl.DataProviderConfig.LogonString, DateTime.Now),
                                                                 d_oeControl.DataProviderConfig.HostForm, d_oeControl.DataProviderConfig.IdGenerator, d_oeControl.Config.NextGroupID);
        }

        void d_oeControl_ControllersInitialized(object sender, EventArgs e)
        {
            try
            {
                // Volatility is cast through object to reach ChainMgr; an invalid cast is logged
                // and rethrown.
                if (d_oeControl.Volatility != null)
                {
                    ((VolatilityGraphControl)(object)d_oeControl.Volatility).ChainMgr = d_oeControl.ChainMgr;
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                throw;
            }
        }

        private void Shutdown()
        {
            try
            {
                // Content is cleared before the control is disposed, which detaches it from the
                // window.
                this.Content = null;
                d_oeControl.Dispose();
                Application.Current.Shutdown();
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // If IsTrusted is false, closing is cancelled and a Yes/No question is shown.
                // Otherwise closing is still cancelled, but the window is only hidden and the
                // application keeps running.
                if (ChainMgr.Instance().IsTrusted == false)
                {
                    e.Cancel = true;
                    SingleEventArgHandler<Object> handler = delegate(Object source, SingleEventArg<Object> evt)
                    {
                        try
                        {
                            // Only the answer "Yes" disposes the control and ends the application;
                            // any other answer leaves the window open.
                            if ((String)evt.ArgumentT == "Yes")
                            {
                                this.Content = null;
                                d_oeControl.Dispose();
                                Application.Current.Shutdown();
                                e.Cancel = false;
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        catch (Exception exc)
                        {
                            Log.Error(exc);
                        }
                    };

                    WinQuery.Show("Are you sure you want to shutdown Options Navigator?", "Shutdown Confirmation", handler, "No", "Yes");
                }
                else
                {
                    e.Cancel = true;
                    this.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
