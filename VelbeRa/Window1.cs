/*
 * Runs a WPF window that reads a start file named on the command line and uses its first line to
 * choose one of two trade grids. It then fetches today's trades, sizes contracts from an account
 * value and a risk percentage, and writes the submitted orders to a tab-separated dcSignals.txt.
 * The constructor runs ReadinArgs to set enablement, loads config values, hands the matching
 * render method to GetData as a dataready delegate and starts the fetch. The render methods fill
 * renderList or gmajRenderList, which the total, submit and focus handlers then read or clear. The
 * click and focus handlers branch on enablement. Submitting sets submittedFile, so Window_Closed
 * does not replace the order file with an empty one.
 */
namespace VelbeRa
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.IO;
    using System.Net.NetworkInformation;
    using System.Security.Cryptography;
    using System.Windows.Media.Imaging;
    using System.Threading;

    /// <summary>
    /// Interaction logic for dctrades.xaml
    /// </summary>
    public partial class Window1 : Window
    {

        /// <summary>
        /// Sampled once, when the window is constructed; GoGetData and GoGetGmajData read this
        /// stored value and do not probe the network again.
        /// </summary>
        private bool networkUp = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        /// <summary>
        /// Becomes true only after a submit whose order builder returned 1; while false, closing
        /// the window writes an empty signals file.
        /// </summary>
        private bool submittedFile = false;
        /// <summary>
        /// Rows as returned by GetData; the render methods copy each one into a display row in
        /// renderList, so these are never edited.
        /// </summary>
        private List<TradeData> dataList = null;
        private List<gmajTradeData> gmajDataList = null;
        /// <summary>
        /// Receives the render callback (dr or gmajDr) before the fetch starts, and serves the
        /// fetched lists back through GetTrades and getGmajTrades.
        /// </summary>
        private GetData retData = new GetData();
        /// <summary>
        /// Rows bound to dgMain; they carry the contracts the user types, which
        /// RenderTotalValueSold and BuildOrderMessage read, and the focus handlers clear them
        /// because the render method appends rather than replaces.
        /// </summary>
        private List<TradeData> renderList = new List<TradeData>();
        private List<gmajTradeData> gmajRenderList = new List<gmajTradeData>();
        private TimeZoneInfo timeZoneInfo;
        /// <summary>
        /// Copied from config in LoadDataFromConfig; useShut is compared case-insensitively to
        /// "true" or "false", and startShut and endShut hold short time strings that TimeIsGood
        /// parses back.
        /// </summary>
        private string useShut;
        private string startShut;
        private string endShut;
        private contacting contact = new contacting();
        private Config config = new Config();
        /// <summary>
        /// Field separator between the columns of each order line written to dcSignals.txt.
        /// </summary>
        private const char tab = '\t';
        private const string begin = "BEGIN";
        private const string end = "END";
        private string nowTime;
        /// <summary>
        /// Element 0 is the program path and element 1 the start file, so at least two elements are
        /// needed to go on.
        /// </summary>
        private string[] startArg = Environment.GetCommandLineArgs();
        private string startFile;
        /// <summary>
        /// Every line of the start file is collected here, but only the first one is used, as
        /// enablement.
        /// </summary>
        private List<string> args = new List<string>();
        /// <summary>
        /// DCFOREX, DCFUTURE or DCPLUS select the contracts grid (dgMain); DCPROFX, DCPROFUT or
        /// GMAJPRO select the GMAJ grid. Each test uppercases this value first, so case in the
        /// start file does not matter.
        /// </summary>
        private string enablement = "";

        public Window1()
        {
            try
            {
                // The UI thread gets en-US so that decimal.Parse, DateTime.Parse and
                // Convert.ToString later read and write "." decimals and US short times, whatever
                // the machine's own culture is.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // The shut-time check is made against Mountain time; FindSystemTimeZoneById throws
                // when that id is missing on the machine, and the catch at the end shows the
                // failure.
                this.timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("Mountain Standard Time");
                // nowTime is taken again on each recalculation, so a window left open past the
                // cut-off no longer passes TimeIsGood.
                this.nowTime = TimeZoneInfo.ConvertTime(DateTime.Now, this.timeZoneInfo).ToShortTimeString();
                this.InitializeComponent();
                // With no start-file argument the window shows a message and asks the application
                // to shut down without fetching anything.
                if (startArg.Count() >= 2)
                {
                    this.startFile = startArg[1];
                    this.startFile.Replace("\"", "");
                    // The contacting window stays open during the fetch; GetTradeData or
                    // GetGmajTradeData closes it once GetData returns.
                    this.contact.Show();
                    this.WriteLogFile("Contacting Shown");
                    if (System.IO.File.Exists(this.startFile))
                    {
                        // Sets enablement from the first line and deletes the start file, so the
                        // branch below depends on this call having run.
                        this.ReadinArgs(startFile);
                        if (enablement.ToUpper() == "DCFOREX" || enablement.ToUpper() == "DCFUTURE" || enablement.ToUpper() == "DCPLUS")
                        {
                            this.Title = string.Format("Ixridex Genie Pro");
                            Uri iconUri = new Uri("pack://application:,,,/DCPro16.ico", UriKind.RelativeOrAbsolute);
                            this.Icon = BitmapFrame.Create(iconUri);
                            this.dgMain.Visibility = Visibility.Visible;
                            this.dgGmajMain.Visibility = Visibility.Hidden;
                            // The delegate is assigned before GoGetData runs, so GetData already
                            // holds the render method when trades are generated.
                            this.retData.dr = new dataready(this.RenderContractsAtRiskGrid);
                            this.InitializeComponent();
                            this.LoadDataFromConfig();
                            this.GoGetData();
                        }
                        else if (enablement.ToUpper() == "DCPROFX" || enablement.ToUpper() == "DCPROFUT" || enablement.ToUpper() == "GMAJPRO")
                        {
                            this.Title = String.Format("DC GMAJ Pro");
                            Uri iconUri = new Uri("pack://application:,,,/DCPro16.ico", UriKind.RelativeOrAbsolute);
                            this.Icon = BitmapFrame.Create(iconUri);
                            this.dgMain.Visibility = Visibility.Hidden;
                            this.dgGmajMain.Visibility = Visibility.Visible;
                            // The GMAJ path fills gmajDr instead of dr and shows dgGmajMain
                            // instead of dgMain; the two paths share the text boxes and buttons.
                            this.retData.gmajDr = new dataready(this.RenderGMAJGrid);
                            this.InitializeComponent();
                            this.LoadDataFromConfig();
                            this.GoGetGmajData();
                        }
                        else
                        {
                            // An unrecognised first line sets enablement to null and fetches
                            // nothing, so the window opens with no data.
                            this.enablement = null;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Harborline Market Tools");
                        Application.Current.Shutdown();
                    }
                }
                else
                {
                    MessageBox.Show("Harborline Market Tools");
                    Application.Current.Shutdown();
                }
            }
            catch (Exception exc)
            {
                // Any exception thrown while the window is being built ends up here, including a
                // missing time zone or a failed icon load.
                MessageBox.Show("Window1.Exception : trace: {0}", exc.StackTrace);
            }
        }
        /// <summary>
        /// Reads the arguments from the start file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        private void ReadinArgs(string filename)
        {
            // Reads every line into args, then uses args[0] as enablement. An empty start file
            // makes args[0] throw ArgumentOutOfRangeException, so the catch logs it and shuts the
            // application down.
            try
            {
                StreamReader sr = new StreamReader(filename);
                while (!sr.EndOfStream)
                {
                    args.Add(sr.ReadLine().ToString());
                }

                if (args[0] != null)
                {
                    enablement = args[0];
                }
                sr.Close();
                // The start file is kept while a debugger is attached, so the same run can be
                // repeated; otherwise it is deleted once it has been read.
                if (!System.Diagnostics.Debugger.IsAttached)
                {
                    System.IO.File.Delete(this.startFile);
                }

            }
            catch (Exception ex)
            {
                WriteErrorLog("Error in File Name: " + ex.Message);
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Go Gets the trade Data
        /// </summary>
        public void GoGetData()
        {
            // Relies on the network flag taken at construction; without a connection the user is
            // told and the application shuts down before any fetch.
            if (this.networkUp)
            {
                this.WriteLogFile("NetWork up");
                this.GetTradeData();
            }
            else
            {
                MessageBox.Show("A required internet connection was not found.");
                Application.Current.Shutdown();
            }
        }

        public void GoGetGmajData()
        {
            if (networkUp)
            {
                this.WriteLogFile("Network up");
                this.GetGmajTradeData();
            }
            else
            {
                MessageBox.Show("A required internet connection was not found.");
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Loads from config file the Account Value and Risk Value
        /// </summary>
        public void LoadDataFromConfig()
        {
            // Loads values in two steps, text first and then INI, before copying the account
            // value, the risk value and the shut settings into the window.
            this.config.GetValsFromText();
            this.config.GetValuesFromINI();
            this.txtAccVal.Text = string.Format("{0}", this.config.acctVal);
            this.txtRiskVal.Text = string.Format("{0}", this.config.riskVal);
            // This label also acts as the mode flag that btnCalc_Click tests: with this text,
            // Calculate totals the value sold rather than rebuilding the grid.
            this.btnCalculate.Content = "Calculate Total Value Sold";
            if (this.config.startShut != null)
                this.startShut = this.config.startShut.ToShortTimeString();
            if (this.config.endShut != null)
                this.endShut = this.config.endShut.ToShortTimeString();
            if (this.config.useShutTime != null)
                this.useShut = this.config.useShutTime;
        }

        /// <summary>
        /// Makes the call to gen trades in DCTrades class
        /// </summary>
        public void GetTradeData()
        {
            try
            {
                // GetData is called with the current local time and the enablement value. On
                // failure Shutdown is requested, but the method keeps running, so the contacting
                // window is still closed and the log line is still written.
                this.retData.GenerateTrades(DateTime.Now, enablement);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem gathering data for todays trade date. Please try again. " + ex.Message);
                this.submittedFile = false;
                Application.Current.Shutdown();
            }


            this.contact.Close();
            // An empty enablement is logged as "All Trades".
            if (enablement == "")
            {
                this.WriteLogFile(string.Format("Got trade Data (Enablement: {0}) & Contacting closed", "All Trades"));
            }
            else
            {
                this.WriteLogFile(string.Format("Got trade Data (Enablement: {0}) & Contacting closed", enablement));
            }
        }

        public void GetGmajTradeData()
        {
            try
            {
                this.retData.GenerateGmajTrades(DateTime.Now, enablement);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem gathering data for todays trade date. Please try again. " + ex.Message);
                this.submittedFile = false;
                Application.Current.Shutdown();
            }


            this.contact.Close();
            if (enablement == "")
            {
                this.WriteLogFile(string.Format("Got trade Data (Enablement: {0}) & Contacting closed", "All Trades"));
            }
            else
            {
                this.WriteLogFile(string.Format("Got trade Data (Enablement: {0}) & Contacting closed", enablement));
            }
        }


        /// <summary>
        /// Handles the Closed event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            string path = System.IO.Directory.GetCurrentDirectory() + "\\dcSignals.txt";
            // Closing without a submit writes an empty message. "".Split(' ') yields one empty
            // part, so dcSignals.txt ends up holding a single blank line.
            if (!this.submittedFile)
            {
                this.WriteFile("");
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Handles the Click event of the btnSubmit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // The enablement value chooses which render list is submitted; an empty list means the
            // grid was never built, so the user is asked to generate trades first.
            if (enablement.ToUpper() == "DCFOREX" || enablement.ToUpper() == "DCFUTURE" || enablement.ToUpper() == "DCPLUS")
            {
                if (this.renderList.Count != 0)
                {
                    try
                    {
                        // Only a return of 1 marks the file as submitted before shutdown, which
                        // stops Window_Closed from writing an empty order file over it.
                        if (this.BuildOrderMessage(this.renderList) == 1)
                        {
                            this.submittedFile = true;
                            Application.Current.Shutdown();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("There was a problem generating the orders.");
                        this.WriteErrorLog("Submit button click: " + ex.Message);
                        this.submittedFile = false;
                        Application.Current.Shutdown();
                    }
                }
                else
                {
                    MessageBox.Show("Please Generate the trades first.");
                    return;
                }
            }
            else if (enablement.ToUpper() == "DCPROFX" || enablement.ToUpper() == "DCPROFUT" || enablement.ToUpper() == "GMAJPRO")
            {
                // Same flow as the contracts path, using gmajRenderList and gmajBuildOrderMessage.
                if (this.gmajRenderList.Count != 0)
                {
                    try
                    {
                        if (this.gmajBuildOrderMessage(this.gmajRenderList) == 1)
                        {
                            this.submittedFile = true;
                            Application.Current.Shutdown();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("There was a problem generating the orders.");
                        this.WriteErrorLog("Submit button click: " + ex.Message);
                        this.submittedFile = false;
                        Application.Current.Shutdown();
                    }
                }
                else
                {
                    MessageBox.Show("Please Generate the trades first.");
                    return;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnCalc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCalc_Click(object sender, RoutedEventArgs e)
        {
            // The button label holds the mode. "Calculate Contracts at Defined Risk", set by the
            // focus handlers, rebuilds the grid from the account and risk values; "Calculate Total
            // Value Sold" totals the contracts the user has typed into the grid.
            if (this.btnCalculate.Content.ToString() != "Calculate Total Value Sold")
            {
                // A lone "$" or "%" counts as empty, because the LostFocus handlers add those
                // signs even to blank text.
                if ((this.txtAccVal.Text != string.Empty && this.txtAccVal.Text != "$") && (this.txtRiskVal.Text != string.Empty && this.txtRiskVal.Text != "%"))
                {
                    if (enablement.ToUpper() == "DCFOREX" || enablement.ToUpper() == "DCFUTURE" || enablement.ToUpper() == "DCPLUS")
                    {
                        // The ItemsSource is cleared before the render appends to the list and
                        // binds it again, so the grid picks up the rebuilt rows.
                        this.dgMain.ItemsSource = null;
                        this.RenderContractsAtRiskGrid();
                    }
                    else if (enablement.ToUpper() == "DCPROFX" || enablement.ToUpper() == "DCPROFUT" || enablement.ToUpper() == "GMAJPRO")
                    {
                        this.dgGmajMain.ItemsSource = null;
                        this.RenderGMAJGrid();
                    }
                    // Switching the label back means the next click totals the value sold instead
                    // of rebuilding the grid.
                    this.btnCalculate.Content = "Calculate Total Value Sold";
                    try
                    {
                        // The account value, risk value and shut settings are saved after each
                        // grid rebuild, so they reload on the next start through
                        // LoadDataFromConfig.
                        this.SaveValuesToConfig(this.txtAccVal.Text, this.txtRiskVal.Text, this.useShut, this.startShut, this.endShut);
                    }
                    catch
                    {
                        MessageBox.Show("Can not write Config file");
                    }
                }
                else
                {
                    MessageBox.Show(string.Format("Please enter an Account Value and Risk Value"));
                    return;
                }
            }
            else if (this.txtAccVal.Text != string.Empty && this.txtRiskVal.Text != string.Empty)
            {
                try
                {
                    if (enablement.ToUpper() == "DCFOREX" || enablement.ToUpper() == "DCFUTURE" || enablement.ToUpper() == "DCPLUS")
                    {
                        this.RenderTotalValueSold();
                    }
                    else if (enablement.ToUpper() == "DCPROFX" || enablement.ToUpper() == "DCPROFUT" || enablement.ToUpper() == "GMAJPRO")
                    {
                        this.RenderGmajTotalValueSold();
                    }
                }
                catch (Exception ex)
                {
                    // A zero or non-numeric account value gives no risk percentage.
                    this.WriteErrorLog("Calculate Total Value Sold: " + ex.Message);
                    MessageBox.Show(string.Format("Please enter an Account Value and Risk Value"));
                }
            }
            else
            {
                MessageBox.Show(string.Format("Please enter an Account Value and Risk Value"));
            }
        }

        /// <summary>
        /// Handles the Click event of the btnExit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown is requested before Close; Window_Closed still runs, and it writes the
            // empty order file when nothing was submitted.
            Application.Current.Shutdown();
            this.Close();
        }

        /// <summary>
        /// Renders the total value sold.
        /// </summary>
        public void RenderTotalValueSold()
        {
            // Recomputes, for each row, the stop distance in units and the money at risk for the
            // contracts typed, then sums these into the total and its share of the account value.
            this.dgMain.ItemsSource = null;
            decimal tolTrvs = 0;
            for (int x = 0; x < this.renderList.Count; x++)
            {
                // Buy: nrtVal = round(entry - stop, deci) * nrt. Example: entry 1.2050, stop
                // 1.2000, deci 4, nrt 10000 gives 0.0050 * 10000 = 50. Sell rows take the absolute
                // value, so entry 1.2000 and stop 1.2050 also give 50.
                if (this.renderList[x].signal == "Buy")
                {
                    this.renderList[x].nrtVal = Math.Round(this.renderList[x].entry - this.renderList[x].stop, (int)this.renderList[x].deci) * this.renderList[x].nrt;
                }
                else
                {
                    this.renderList[x].nrtVal = Math.Abs(Math.Round(this.renderList[x].entry - this.renderList[x].stop, (int)this.renderList[x].deci) * this.renderList[x].nrt);
                }

                // A row with no contracts value, or zero contracts, adds nothing to the total and
                // shows 0.
                if (this.renderList[x].contracts != null)
                {
                    if (this.renderList[x].contracts != 0 || this.renderList[x].contracts == null)
                    {
                        // trvs = round(tickVal * nrtVal * contracts, 2). Example: tickVal 1,
                        // nrtVal 50, 3 contracts gives 150.00, which is added to tolTrvs.
                        this.renderList[x].trvs = Math.Round((decimal)this.renderList[x].tickVal * (decimal)this.renderList[x].nrtVal * (decimal)this.renderList[x].contracts, 2);
                        tolTrvs += this.renderList[x].trvs;
                    }
                    else
                    {
                        this.renderList[x].trvs = 0;
                    }
                }
                else
                {
                    this.renderList[x].trvs = 0;
                }
            }
            this.dgMain.ItemsSource = this.renderList;
            this.dgMain.CanUserAddRows = false;
            this.dgMain.AutoGenerateColumns = false;
            // The total is shown with a leading "$". The percentage is tolTrvs / account * 100,
            // rounded to 2 places: 150 against $10000 gives 1.50, shown as "1.50%".
            this.txtTotRiskVal.Text = tolTrvs.ToString();
            this.ConvertToCurrency(this.txtTotRiskVal);
            // Leading "$" signs are trimmed so that the text the LostFocus handler formatted
            // parses as a plain number.
            char tmpTxtAccVal = '$';
            decimal temp;

            // Throws on a non-numeric account value. With "$0" the division below throws
            // DivideByZeroException; the Calculate click catches both.
            temp = decimal.Parse(this.txtAccVal.Text.TrimStart(tmpTxtAccVal));
            this.txtTotRiskPerc.Text = Math.Round((tolTrvs / temp) * 100, 2).ToString();
            this.ConvertToRisk(this.txtTotRiskPerc);
        }

        /// <summary>
        /// Renders the GMAJ total value sold.
        /// </summary>
        public void RenderGmajTotalValueSold()
        {
            // Same calculation as RenderTotalValueSold, but over gmajRenderList, using EntryPrc
            // and StopPrc and writing gmajTrvs.
            this.dgGmajMain.ItemsSource = null;
            decimal tolTrvs = 0;
            for (int x = 0; x < this.gmajRenderList.Count; x++)
            {
                if (this.gmajRenderList[x].signal == "Buy")
                {
                    // Buy rows keep the sign of entry minus stop, while sell rows take the
                    // absolute value, as in the contracts grid.
                    this.gmajRenderList[x].nrtVal = Math.Round(this.gmajRenderList[x].EntryPrc - this.gmajRenderList[x].StopPrc, (int)this.gmajRenderList[x].deci) * this.gmajRenderList[x].nrt;
                }
                else
                {
                    this.gmajRenderList[x].nrtVal = Math.Abs(Math.Round(this.gmajRenderList[x].EntryPrc - this.gmajRenderList[x].StopPrc, (int)this.gmajRenderList[x].deci) * this.gmajRenderList[x].nrt);
                }

                if (this.gmajRenderList[x].contracts != null)
                {
                    if (this.gmajRenderList[x].contracts != 0 || this.gmajRenderList[x].contracts == null)
                    {
                        // Money at risk per row is tickVal * nrtVal * contracts, rounded to cents;
                        // rows with null or zero contracts show 0.
                        this.gmajRenderList[x].gmajTrvs = Math.Round((decimal)this.gmajRenderList[x].tickVal * (decimal)this.gmajRenderList[x].nrtVal * (decimal)this.gmajRenderList[x].contracts, 2);
                        tolTrvs += this.gmajRenderList[x].gmajTrvs;
                    }
                    else
                    {
                        this.gmajRenderList[x].gmajTrvs = 0;
                    }
                }
                else
                {
                    this.gmajRenderList[x].gmajTrvs = 0;
                }
            }
            this.dgGmajMain.ItemsSource = this.gmajRenderList;
            this.dgGmajMain.CanUserAddRows = false;
            this.dgGmajMain.AutoGenerateColumns = false;
            // The total and its percentage of the account value land in the same two text boxes
            // the contracts grid uses.
            this.txtTotRiskVal.Text = tolTrvs.ToString();
            this.ConvertToCurrency(this.txtTotRiskVal);
            char tmpTxtAccVal = '$';
            decimal temp;

            // Throws on a non-numeric or zero account value; the Calculate click catches it.
            temp = decimal.Parse(this.txtAccVal.Text.TrimStart(tmpTxtAccVal));
            this.txtTotRiskPerc.Text = Math.Round((tolTrvs / temp) * 100, 2).ToString();
            this.ConvertToRisk(this.txtTotRiskPerc);
        }

        /// <summary>
        /// Renders the GMAJ grid.
        /// </summary>
        public void RenderGMAJGrid()
        {
            // The cut-off is checked against the current Mountain time before the fetched rows are
            // read.
            this.nowTime = TimeZoneInfo.ConvertTime(DateTime.Now, this.timeZoneInfo).ToShortTimeString();
            bool timeCheck = this.TimeIsGood(this.nowTime);
            // A null list means no trades today; the checks after the main block report that and
            // shut down.
            this.gmajDataList = this.retData.getGmajTrades();
            try
            {
                // Only emptiness is tested here. A non-numeric value makes decimal.Parse throw on
                // the first row before anything is added, so the catch logs it and the grid stays
                // as it was.
                if (this.txtAccVal.Text != string.Empty && this.txtRiskVal.Text != string.Empty)
                {
                    if (gmajDataList != null)
                    {
                        // Fails when buy or Sell of the first row contains 'P', as the pending
                        // check below. An empty, non-null list throws on index 0, and the catch
                        // only logs it.
                        if (!this.gmajDataList[0].buy.Contains('P') && !this.gmajDataList[0].Sell.Contains('P'))
                        {
                            if (timeCheck)
                            {
                                // Each source row is copied into a new display row, so the list
                                // held by GetData keeps its original values.
                                foreach (gmajTradeData x in this.gmajDataList)
                                {
                                    gmajTradeData gmajTradeDataa = new gmajTradeData();
                                    gmajTradeDataa.Market = x.Market;
                                    gmajTradeDataa.signal = x.signal;
                                    gmajTradeDataa.corr = x.corr;
                                    gmajTradeDataa.DisplayDate = x.DisplayDate;
                                    gmajTradeDataa.EntryPrc = x.EntryPrc;
                                    gmajTradeDataa.StopPrc = x.StopPrc;
                                    gmajTradeDataa.TargetPrc = x.TargetPrc;
                                    gmajTradeDataa.margin = x.margin;
                                    // Rows of type 1 get a "$" prefix on their display symbol; the
                                    // symbol goes into the order file unchanged from this display
                                    // form.
                                    if (x.type == 1)
                                    {
                                        gmajTradeDataa.genMarkets = "$" + x.genMarkets;
                                    }
                                    else
                                    {
                                        gmajTradeDataa.genMarkets = x.genMarkets;
                                    }
                                    gmajTradeDataa.deci = x.deci;
                                    // nrt keeps the integer part of the source nrtVal, since the
                                    // int cast truncates. nrtVal becomes round(range + 2 * pmtVal,
                                    // deci) * source nrtVal: high 1.2100, low 1.2000, pmt 0.0002,
                                    // deci 4 gives 0.0104 * 10000 = 104.
                                    gmajTradeDataa.nrt = (int)x.nrtVal;
                                    gmajTradeDataa.nrtVal = Math.Round((x.TrueHigh + x.pmtVal) - (x.TrueLow - x.pmtVal), (int)x.deci) * x.nrtVal;
                                    gmajTradeDataa.pmtVal = x.pmtVal;
                                    gmajTradeDataa.tickVal = x.tickVal;
                                    gmajTradeDataa.TrueHigh = x.TrueHigh;
                                    gmajTradeDataa.TrueLow = x.TrueLow;
                                    gmajTradeDataa.type = x.type;
                                    gmajTradeDataa.SL = x.SL;
                                    // A zero or negative correlation is replaced by 1, so it can
                                    // neither zero out nor flip the sign of the risk computed
                                    // below.
                                    if (x.Correlation > 0)
                                    {
                                        gmajTradeDataa.Correlation = x.Correlation;
                                    }
                                    else
                                    {
                                        gmajTradeDataa.Correlation = 1;
                                    }
                                    char cleanAccVal = '$';
                                    char cleanRiskVal = '%';
                                    // Money to risk = account * risk% / 100. Example: "$10000" and
                                    // "2%" give 10000 * 0.02 = 200. It is recomputed for each row
                                    // from the text boxes.
                                    decimal totalRisk = decimal.Parse(this.txtAccVal.Text.TrimStart(cleanAccVal)) * (decimal.Parse(this.txtRiskVal.Text.TrimEnd(cleanRiskVal)) / 100);
                                    decimal riskPerc;
                                    // Type 3 and other types use the same formula. The stop
                                    // distance is taken as stop minus entry for sells and entry
                                    // minus stop otherwise, so it is positive when the stop lies
                                    // on the losing side.
                                    if (x.type != 3)
                                    {
                                        if (x.signal == "Sell")
                                        {
                                            // riskPerc = distance * nrtVal * tickVal *
                                            // correlation. Example: 0.0050 * 10000 * 1 * 1 = 50,
                                            // so with 200 to risk the contracts come to round(200
                                            // / 50, 1) = 4.0.
                                            riskPerc = Math.Round(x.StopPrc - x.EntryPrc, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal *
                                                        (decimal)gmajTradeDataa.Correlation;
                                        }
                                        else
                                        {
                                            riskPerc = Math.Round(x.EntryPrc - x.StopPrc, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal *
                                                        (decimal)gmajTradeDataa.Correlation;
                                        }
                                    }
                                    else
                                    {
                                        if (x.signal == "Sell")
                                        {
                                            riskPerc = Math.Round(x.StopPrc - x.EntryPrc, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal *
                                                       (decimal)gmajTradeDataa.Correlation;
                                        }
                                        else
                                        {
                                            riskPerc = Math.Round(x.EntryPrc - x.StopPrc, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal *
                                                       (decimal)gmajTradeDataa.Correlation;
                                        }
                                    }
                                    // A zero risk per contract would divide by zero, so the row
                                    // shows no contract count.
                                    if (riskPerc != 0)
                                        gmajTradeDataa.conAtRisk = Math.Round((totalRisk / riskPerc), 1);
                                    else
                                        gmajTradeDataa.conAtRisk = null;
                                    this.gmajRenderList.Add(gmajTradeDataa);
                                }
                                // Rows are sorted by display symbol, with the "$" prefix included;
                                // a row with a null symbol makes CompareTo throw, which ends up in
                                // the catch below.
                                this.gmajRenderList.Sort(delegate(gmajTradeData gmajTd1, gmajTradeData gmajTd2)
                                {
                                    return gmajTd1.genMarkets.CompareTo(gmajTd2.genMarkets);
                                });
                                this.dgGmajMain.ItemsSource = this.gmajRenderList;
                                this.dgGmajMain.AutoGenerateColumns = false;
                                // The date label comes from the first row after sorting; the rows
                                // are expected to share one trade date.
                                this.lblDate.Content = String.Format("Trades for: {0:M/dd/yyyy}", this.gmajRenderList[0].DisplayDate);
                                this.dgGmajMain.CanUserAddRows = false;
                                // Submit becomes usable only once a grid has been built; the
                                // method then returns before the pending and no-trade checks
                                // below.
                                this.btnSubmit.IsEnabled = true;
                                return;
                            }
                            else
                            {
                                // The trades have passed the cut-off window, so the user is told
                                // they expired and the application shuts down.
                                this.WriteLogFile("TimeIsGood() = False");
                                MessageBox.Show("The Daniel Code trades for today have expired.");
                                Application.Current.Shutdown();
                                return;
                            }
                        }
                    }
                    // Reached only when the list is null or its first row is pending, since a list
                    // that is not pending returns from inside the block above.
                    if (gmajDataList != null)
                        if (this.gmajDataList[0].buy.Contains('P') || this.gmajDataList[0].Sell.Contains('P'))
                        {
                            this.WriteLogFile("Pending Trades");
                            MessageBox.Show("The Daniel Code Trades are Pending");
                            Application.Current.Shutdown();
                        }
                    if (this.gmajDataList == null)
                    {
                        this.WriteLogFile("No Trades Today");
                        MessageBox.Show("There are no Daniel Code trades today.");
                        Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                this.WriteErrorLog(string.Format("Render Gmaj Contracts: {0}", ex.Message));
                this.WriteErrorLog(string.Format("Error: {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Renders the contracts at risk grid.
        /// </summary>
        public void RenderContractsAtRiskGrid()
        {
            // Mirrors RenderGMAJGrid for the contracts grid, using GetTrades, lower-case field
            // names, genSymbol and mainType.
            this.nowTime = TimeZoneInfo.ConvertTime(DateTime.Now, this.timeZoneInfo).ToShortTimeString();
            bool timeCheck = this.TimeIsGood(this.nowTime);
            this.dataList = this.retData.GetTrades();
            try
            {
                if (this.txtAccVal.Text != string.Empty && this.txtRiskVal.Text != string.Empty)
                {
                    if (dataList != null)
                    {
                        // This test fails when dailyBuy or dailySell of the first row contains
                        // 'P'; one pending side alone is reported as pending below.
                        if (!this.dataList[0].dailyBuy.Contains('P') && !this.dataList[0].dailySell.Contains('P'))
                        {
                            if (timeCheck)
                            {
                                // Each copied row takes its fields from the fetched row; nothing
                                // is written back to dataList.
                                foreach (TradeData x in this.dataList)
                                {
                                    TradeData trdData = new TradeData();
                                    trdData.market = x.market;
                                    trdData.signal = x.signal;
                                    trdData.corr = x.corr;
                                    trdData.displayDate = x.displayDate;
                                    trdData.entry = x.entry;
                                    trdData.stop = x.stop;
                                    trdData.target = x.target;
                                    trdData.margin = x.margin;

                                    if (x.type == 1)
                                    {
                                        trdData.genSymbol = "$" + x.genSymbol;
                                    }
                                    else
                                    {
                                        trdData.genSymbol = x.genSymbol;
                                    }

                                    trdData.deci = x.deci;
                                    trdData.nrt = (int)x.nrtVal;
                                    // nrtVal becomes round((high + pmtVal) - (low - pmtVal), deci)
                                    // * source nrtVal, that is, the day's range widened by pmtVal
                                    // on both sides.
                                    trdData.nrtVal = Math.Round((x.high + x.pmtVal) - (x.low - x.pmtVal), (int)x.deci) * x.nrtVal;
                                    trdData.pmtVal = x.pmtVal;
                                    trdData.tickVal = x.tickVal;
                                    trdData.high = x.high;
                                    trdData.low = x.low;
                                    trdData.type = x.type;
                                    trdData.mainType = x.mainType;
                                    // A non-positive correlation falls back to 1, as in the GMAJ
                                    // grid.
                                    if (x.correlation > 0)
                                    {
                                        trdData.correlation = x.correlation;
                                    }
                                    else
                                    {
                                        trdData.correlation = 1;
                                    }
                                    char cleanAccVal = '$';
                                    char cleanRiskVal = '%';
                                    // (account * risk) / 100 gives the same value as the GMAJ
                                    // form: "$10000" and "2%" give 200.
                                    decimal totalRisk = (decimal.Parse(this.txtAccVal.Text.TrimStart(cleanAccVal)) * decimal.Parse(this.txtRiskVal.Text.TrimEnd(cleanRiskVal))) / 100;
                                    decimal riskPerc;
                                    // Both type branches share one formula; sells measure stop
                                    // minus entry and buys entry minus stop before scaling by
                                    // nrtVal, tickVal and correlation.
                                    if (x.type != 3)
                                    {
                                        if (x.signal == "Sell")
                                        {
                                            riskPerc = Math.Round(x.stop - x.entry, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal * (decimal)trdData.correlation;
                                        }
                                        else
                                        {
                                            riskPerc = Math.Round(x.entry - x.stop, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal * (decimal)trdData.correlation;
                                        }
                                    }
                                    else
                                    {
                                        if (x.signal == "Sell")
                                        {
                                            riskPerc = Math.Round(x.stop - x.entry, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal * (decimal)trdData.correlation;
                                        }
                                        else
                                        {
                                            riskPerc = Math.Round(x.entry - x.stop, (int)x.deci) * (decimal)x.nrtVal * (decimal)x.tickVal * (decimal)trdData.correlation;
                                        }
                                    }
                                    // Contracts at risk = round(totalRisk / riskPerc, 1), or null
                                    // when the stop distance rounds to zero.
                                    if (riskPerc != 0)
                                        trdData.conAtRisk = Math.Round(totalRisk / riskPerc, 1);
                                    else
                                        trdData.conAtRisk = null;
                                    this.renderList.Add(trdData);
                                }
                                // Rows are sorted by display symbol before binding, so the grid
                                // and the order file follow that order.
                                this.renderList.Sort(delegate(TradeData td1, TradeData td2)
                                {
                                    return td1.genSymbol.CompareTo(td2.genSymbol);
                                });
                                this.dgMain.ItemsSource = this.renderList;
                                this.dgMain.AutoGenerateColumns = false;
                                this.lblDate.Content = String.Format("Trades for:  {0:M/dd/yyyy}", this.renderList[0].displayDate);
                                this.dgMain.CanUserAddRows = false;
                                this.btnSubmit.IsEnabled = true;
                                return;
                            }
                            else
                            {
                                this.WriteLogFile("TimeIsGood() = False");
                                MessageBox.Show("The Daniel Code trades for today have expired.");
                                Application.Current.Shutdown();
                                return;
                            }
                        }
                    }
                    // Reached when the list is null or its first row is pending, because every
                    // non-pending path returns above.
                    if (this.dataList != null)
                        if (this.dataList[0].dailyBuy.Contains('P') || this.dataList[0].dailySell.Contains('P'))
                        {
                            this.WriteLogFile("Pending Trades");
                            MessageBox.Show("The Daniel Code Trades are Pending");
                            Application.Current.Shutdown();
                        }
                    if (this.dataList == null)
                    {
                        this.WriteLogFile("No Trades Today");
                        MessageBox.Show("There are no Daniel Code trades today.");
                        Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                this.WriteErrorLog(string.Format("Render Contracts: {0}", ex.Message));
                this.WriteErrorLog(string.Format("Error: {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Builds the order message.
        /// </summary>
        /// <param name="gData">The data.</param>
        /// <returns>Result (1 == success; 0 == failure)</returns>
        public int gmajBuildOrderMessage(List<gmajTradeData> gData)
        {
            // Builds one record for each row with a non-null, non-zero contract count: symbol,
            // signal, entry, stop, target, contracts and margin, separated by tabs, then a letter,
            // then a space. WriteFile splits on spaces, so the trailing space is what puts each
            // record on its own line.
            StringBuilder sbGmaj = new StringBuilder();
            try
            {
                foreach (gmajTradeData x in gData)
                {
                    string gmajLtr = "";
                    if (x.contracts != null)
                    {
                        if (x.contracts != 0 || x.contracts == null)
                        {
                            // Only gmajContinuation rows get the letter "G"; other rows end with
                            // an empty letter column followed by the space.
                            switch (x.SL)
                            {
                                case "gmajContinuation":
                                    gmajLtr = "G";
                                    break;
                                default:
                                    break;
                            }
                            StringBuilder sb = new StringBuilder();
                            sb.Append(x.genMarkets + tab + x.signal);
                            // Convert.ToString formats with the thread culture, which the
                            // constructor set to en-US, so prices use "." decimals.
                            sb.Append(tab + (string)Convert.ToString(x.EntryPrc) + tab);
                            sb.Append((string)Convert.ToString(x.StopPrc) + tab);
                            sb.Append((string)Convert.ToString(x.TargetPrc) + tab);
                            sb.Append((string)Convert.ToString(x.contracts) + tab);
                            sb.Append(Convert.ToString(x.margin + tab));
                            // Example record: "ABC\tBuy\t1.2\t1.19\t1.23\t4\t500\tG " splits into
                            // the record and an empty part, so WriteFile writes it as one line
                            // followed by a blank line. A symbol containing a space would break
                            // across lines.
                            sb.Append(Convert.ToString(gmajLtr + " "));
                            sbGmaj.Append(sb);
                            this.WriteLogFile(Convert.ToString(sb));
                        }
                    }
                }
                // All records go out in a single write after the loop, so nothing is written when
                // the loop throws.
                this.WriteFile(Convert.ToString(sbGmaj));
                return 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem building the order message");
                this.WriteErrorLog("GMAJ BuildOrderMessage: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Builds the order message.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Result (1 == success; 0 == failure)</returns>
        public int BuildOrderMessage(List<TradeData> data)
        {
            // Same record layout as gmajBuildOrderMessage, with entry, stop, target and margin
            // formatted with the invariant culture and the letter taken from mainType.
            StringBuilder sbGen = new StringBuilder();
            try
            {
                foreach (TradeData x in data)
                {
                    string gemLtr = "";
                    if (x.contracts != null)
                    {
                        if (x.contracts != 0 || x.contracts == null)
                        {
                            // Continuation maps to "C", Weak to "R" and Threes to "3"; any other
                            // mainType leaves the letter empty.
                            switch (x.mainType)
                            {
                                case "Continuation":
                                    gemLtr = "C";
                                    break;
                                case "Weak":
                                    gemLtr = "R";
                                    break;
                                case "Threes":
                                    gemLtr = "3";
                                    break;
                                default:
                                    break;
                            }
                            // Resets the thread culture on each row; the contract count is
                            // formatted with Convert.ToString, which uses this culture.
                            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                            StringBuilder sb = new StringBuilder();
                            sb.Append(x.genSymbol + tab + x.signal);
                            sb.Append(tab + (string)Convert.ToString(x.entry.ToString(CultureInfo.InvariantCulture)) + tab);
                            sb.Append((string)Convert.ToString(x.stop.ToString(CultureInfo.InvariantCulture)) + tab);
                            sb.Append((string)Convert.ToString(x.target.ToString(CultureInfo.InvariantCulture)) + tab);
                            sb.Append((string)Convert.ToString(x.contracts) + tab);
                            // A null margin still writes its tab, so every record keeps the same
                            // number of columns.
                            if (x.margin != null)
                            {
                                sb.Append(Convert.ToString((x.margin.ToString(CultureInfo.InvariantCulture) + tab)));
                            }
                            else
                            {
                                sb.Append(tab);
                            }
                            sb.Append(Convert.ToString(gemLtr + " "));
                            sbGen.Append(sb);
                            this.WriteLogFile(Convert.ToString(sb));
                        }
                    }
                }
                // Returns 1 once the combined text has been passed to WriteFile.
                this.WriteFile(Convert.ToString(sbGen));
                return 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem building the order message");
                this.WriteErrorLog("BuildOrderMessage Error: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Writes the file.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteFile(string message)
        {
            // Lines are written to temp.txt first and then renamed to dcSignals.txt, so the
            // signals file appears only after all its lines are written.
            string tempPath = System.IO.Directory.GetCurrentDirectory() + "\\temp.txt";
            string finalPath = System.IO.Directory.GetCurrentDirectory() + "\\dcSignals.txt";
            char[] splitWord = { ' ' };
            // Splitting on spaces turns each space-terminated record into one line; tabs inside a
            // record are kept.
            string[] parts = message.Split(splitWord);
            try
            {
                // The writer appends, so any text already in temp.txt stays ahead of the new
                // lines.
                using (StreamWriter sr = new StreamWriter(tempPath, true))
                {
                    foreach (string part in parts)
                    {
                        sr.WriteLine(part);
                    }
                    sr.Close();
                }
                // File.Move requires that dcSignals.txt not already exist; when it does, Move
                // throws and the catch reports it and clears submittedFile.
                System.IO.File.Move(tempPath, finalPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem writing the order file");
                this.WriteErrorLog("Write dcTest.txt File Error: " + ex.Message);
                this.submittedFile = false;
            }
        }

        /// <summary>
        /// Writes the log file.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteLogFile(string message)
        {
            // Before appending, the log is deleted when its first entry is at least five days old.
            // The Exists test comes first so that PurgeLog never opens a missing file.
            string path = System.IO.Directory.GetCurrentDirectory() + "\\dcLog.txt";
            if (System.IO.File.Exists(path) && this.PurgeLog())
            {
                System.IO.File.Delete(path);
            }
            try
            {
                using (StreamWriter sr = new StreamWriter((path), true))
                {
                    // Each entry starts with DateTime.Now in the thread culture followed by a
                    // space; PurgeLog reads the date back from the text before that first space.
                    sr.WriteLine(DateTime.Now + " " + message);
                }
            }
            catch (Exception ex)
            {
                // A failed log write is sent to the error log, whose own failures are silently
                // dropped, so logging does not throw back to the caller.
                this.WriteErrorLog("Write dcLog.txt File Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the error log.
        /// </summary>
        /// <param name="errorMsg">The error MSG.</param>
        public void WriteErrorLog(string errorMsg)
        {
            try
            {
                using (StreamWriter sr = new StreamWriter((System.IO.Directory.GetCurrentDirectory() + "\\dcErrors.txt"), true))
                {
                    sr.WriteLine(DateTime.Now + " " + errorMsg);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Times the is good.
        /// </summary>
        /// <param name="nowTime">The now time.</param>
        /// <returns>if time is good then true; else false</returns>
        public bool TimeIsGood(string nowTime)
        {
            // Times are parsed as today's clock times. With useShut "true", a time strictly
            // between startShut and endShut fails and a time at or outside them passes: with 3:00
            // PM to 5:00 PM, 4:00 PM gives false and 3:00 PM or 6:00 PM gives true.
            try
            {
                if (this.useShut.ToLower() == "true")
                {
                    // Start must be earlier than end; if start is later, no time can lie between
                    // them, so every time passes.
                    if (DateTime.Parse(nowTime) > DateTime.Parse(this.startShut) && DateTime.Parse(nowTime) < DateTime.Parse(this.endShut))
                    {
                        return false;
                    }
                    if (DateTime.Parse(nowTime) <= DateTime.Parse(this.startShut) || DateTime.Parse(nowTime) >= DateTime.Parse(this.endShut))
                    {
                        return true;
                    }
                }
                else if (this.useShut.ToLower() == "false")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                this.WriteErrorLog(string.Format("Error in TimeIsGood: {0}", ex.Message));
                this.WriteErrorLog(string.Format("StackTrace: {0}", ex.StackTrace));
                return false;
            }
        }

        public bool PurgeLog()
        {
            // Reads only the first line. An empty first line counts as no purge; otherwise its
            // first space-separated token is parsed as a date and compared with now minus five
            // days.
            string firstLine;
            using (StreamReader sr = new StreamReader(System.IO.Directory.GetCurrentDirectory() + "\\dcLog.txt"))
            {
                firstLine = sr.ReadLine();
            }
            if (firstLine != null && firstLine != "")
            {
                char[] splitWord = { ' ' };
                string[] firstArr = firstLine.Split(splitWord);
                DateTime tmpDate = DateTime.Parse(firstArr[0]);
                // Example: a first entry six days old returns true, so WriteLogFile deletes the
                // log and starts a new one.
                if (tmpDate <= DateTime.Now.AddDays(-5))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public void SaveValuesToConfig(string AccVal, string risk, string useShut, string startShut, string endShut)
        {
            try
            {
                // The config class writes all five values; a failure is shown here rather than
                // passed up to btnCalc_Click.
                this.config.SaveValuesToFiles(AccVal, risk, useShut, startShut, endShut);
            }
            catch (Exception)
            {
                MessageBox.Show("Can not write Config file");
            }
        }

        /// <summary>
        /// Converts to currency.
        /// </summary>
        /// <param name="textBox">The text box.</param>
        private void ConvertToCurrency(object textBox)
        {
            // The sender is cast to TextBox, so this only works for text-box senders. The "$" is
            // added without checking, so callers test StartsWith first when the text may already
            // carry it.
            TextBox txtBox = (TextBox)textBox;
            txtBox.Text = string.Format("${0}", txtBox.Text);
        }
        /// <summary>
        /// Converts to Risk.
        /// </summary>
        /// <param name="textBox">The text box.</param>
        private void ConvertToRisk(object textBox)
        {
            TextBox txtBox = (TextBox)textBox;
            txtBox.Text = string.Format("{0}%", txtBox.Text);
        }

        /// <summary>
        /// Handles the LostFocus event of the txtAccVal control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void txtAccVal_LostFocus(object sender, RoutedEventArgs e)
        {
            // The "$" is added only when it is missing, so tabbing through the box repeatedly does
            // not stack signs.
            if (!this.txtAccVal.Text.StartsWith("$"))
            {
                this.ConvertToCurrency(sender);
            }
        }

        /// <summary>
        /// Handles the LostFocus event of the txtRiskVal control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void txtRiskVal_LostFocus(object sender, RoutedEventArgs e)
        {
            int fixRisk;
            // Only whole numbers above 5 are capped: "7" becomes "5%". "7.5" fails int.TryParse,
            // leaving fixRisk 0, so it stays "7.5%".
            int.TryParse(this.txtRiskVal.Text, out fixRisk);
            if (fixRisk > 5)
                this.txtRiskVal.Text = "5";
            if (!this.txtRiskVal.Text.EndsWith("%"))
            {
                this.ConvertToRisk(sender);
            }
        }

        /// <summary>
        /// Determines whether [is whole number] [the specified text].
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>
        /// <c>true</c> if [is whole number] [the specified text]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsWholeNumber(string text)
        {
            // Null is treated as empty. The result is true when no character is outside 0-9, so ""
            // and "12" pass and "1.5" and "-3" fail.
            if (text == null)
                text = "";
            Regex regex = new Regex("[^0-9]");
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Handles the KeyDown event of the txtContracts control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void txtContracts_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox contracts = (TextBox)sender;
            // KeyDown runs before the pressed key changes the text, so the check sees the content
            // as it was before this keystroke.
            if (IsWholeNumber(contracts.Text))
            {
                contracts.Text = contracts.Text;
            }
            else
            {
                MessageBox.Show("Only whole numbers are allowed");
            }
        }
        /// <summary>
        /// Handles the LostFocus event of the txtContracts control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void txtContracts_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox contracts = (TextBox)sender;
            // Text that is not a whole number but parses as a decimal is cut to its integer part:
            // "3.7" becomes "3" and "-2.5" becomes "-2". Other text is left as it is.
            if (IsWholeNumber(contracts.Text))
            {
                contracts.Text = contracts.Text;
            }
            else
            {
                decimal typed;
                if (decimal.TryParse(contracts.Text, out typed))
                {
                    contracts.Text = Math.Truncate(typed).ToString();
                }
            }
        }

        /// <summary>
        /// Handles the GotFocus event of the txtAccVal control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void txtAccVal_GotFocus(object sender, RoutedEventArgs e)
        {
            // Entering the account box clears the risk value, the totals, the grid and the
            // matching render list, and sets the button to rebuild mode. The next Calculate
            // therefore appends to an empty list instead of doubling its rows.
            this.txtAccVal.Clear();
            if (enablement.ToUpper() == "DCFOREX" || enablement.ToUpper() == "DCFUTURE" || enablement.ToUpper() == "DCPLUS")
            {
                this.dgMain.ItemsSource = null;
                this.btnCalculate.Content = "Calculate Contracts at Defined Risk";
                this.btnCalculate.IsTabStop = true;
                this.txtTotRiskVal.Clear();
                this.txtTotRiskPerc.Clear();
                this.txtRiskVal.Clear();
                this.renderList.Clear();
            }
            else if (enablement.ToUpper() == "DCPROFX" || enablement.ToUpper() == "DCPROFUT" || enablement.ToUpper() == "GMAJPRO")
            {
                this.dgGmajMain.ItemsSource = null;
                this.btnCalculate.Content = "Calculate Contracts at Defined Risk";
                this.btnCalculate.IsTabStop = true;
                this.txtTotRiskVal.Clear();
                this.txtTotRiskPerc.Clear();
                this.txtRiskVal.Clear();
                this.gmajRenderList.Clear();
            }

        }

        /// <summary>
        /// Handles the GotFocus event of the txtRiskVal control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void txtRiskVal_GotFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the account handler, this one clears both render lists whatever the
            // enablement, and it leaves the account value in place.
            this.txtRiskVal.Clear();
            if (enablement.ToUpper() == "DCFOREX" || enablement.ToUpper() == "DCFUTURE" || enablement.ToUpper() == "DCPLUS")
            {
                this.dgMain.ItemsSource = null;
            }
            else if (enablement.ToUpper() == "DCPROFX" || enablement.ToUpper() == "DCPROFUT" || enablement.ToUpper() == "GMAJPRO")
            {
                this.dgGmajMain.ItemsSource = null;
            }
            this.btnCalculate.Content = "Calculate Contracts at Defined Risk";
            this.btnCalculate.IsTabStop = true;
            this.txtTotRiskVal.Clear();
            this.txtTotRiskPerc.Clear();
            this.renderList.Clear();
            this.gmajRenderList.Clear();
        }

        /// <summary>
        /// Enter moves focus to the next control, as Tab does; marking the key handled keeps Enter
        /// from reaching the focused control.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var FocusedElement = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                FocusedElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        /// <summary>
        /// The text is taken as UTF-16 bytes, and a 32-byte key and a 16-byte IV are derived from
        /// the password with a fixed salt, the IV coming from the next bytes of the same
        /// derivation. The cipher bytes are returned as Base64.
        /// </summary>
        public static string Encrypt(string clearText, string Password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                    new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07,
              0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D });
            byte[] encryptedData = Encrypt(clearBytes,
                     pdb.GetBytes(32), pdb.GetBytes(16));
            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Rijndael.Create uses its default mode and padding. Closing the CryptoStream flushes the
        /// final padded block into the MemoryStream, so it has to happen before ToArray.
        /// </summary>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms,
                alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            cs.Close();
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }
    }
}
