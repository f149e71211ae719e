/*
 * A Windows Forms harness for driving an option data service by hand, which also serves as the
 * IHostForm that the service configuration points back to. Buttons drive DoStart, DoStop and
 * symbol subscription, and SetButtons keeps the service-dependent controls and Start in opposite
 * enabled states. The IHostForm members forward screen metrics, window state and cross-thread
 * invocation to the underlying Form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Server.Common;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
	public class TnTestDriver : Form, IHostForm
	{
		IOptionDataSvc _svc;
		List<OptionSeries> _series;
		
		private IContainer components;
		private Button getChainButton;
		private TextBox symbolTextBox;
		private Label label1;
		private Button startButton;
		private Button stopButton;
		private Button exitButton;
		private Button subscribeButton;
		private Button unsubscribeButton;
		
		public TnTestDriver()
		{
			InitializeComponent();
			Initialize();
		}
		
		/// <summary>
		/// True enables Stop, Get Chain, the symbol box and both subscription buttons and disables
		/// Start; false gives the reverse, the state used before the service runs.
		/// </summary>
		void SetButtons(bool disable)
		{
			stopButton.Enabled = disable;
			getChainButton.Enabled = disable;
			this.symbolTextBox.Enabled = disable;
			this.subscribeButton.Enabled = disable;
			this.unsubscribeButton.Enabled = disable;
			
			startButton.Enabled = !disable;
		}
		
		// private methods
		void Initialize()
		{
			this.SetButtons(false);
		}
		
		/// <summary>
		/// Builds a provider configuration naming the TnFrance provider, a one-entry server list
		/// and this form as host.
		/// </summary>
		void DoStart()
		{
			List<string> serverLst = new List<string>{"203.0.113.10:8400"};
			var config = new DataProviderConfig{
			                 	ProviderType = OptionsDataProvider.TnFrance,
			                 	ServerList = serverLst,
			                 	HostForm = this,
			                 };
		}
		
		/// <summary>
		/// With no service, the Stop call is skipped; either way the buttons return to the
		/// not-started state.
		/// </summary>
		void DoStop()
		{
			if (_svc != null)
			{
				_svc.Stop();
			}
			this.SetButtons(false);
		}
		
		void _svc_OptionDataProviderReady(object sender, EventArgs e)
		{
			this.SetButtons(true);
		}
		
		void DoGetChain()
		{
		}
		
		void startButton_Click(object sender, EventArgs e)
		{
			this.DoStart();
		}
		
		void stopButton_Click(object sender, EventArgs e)
		{
			this.DoStop();
		}
		
		void exitButton_Click(object sender, EventArgs e)
		{
			this.DoStop();
		}
		
		void getChainButton_Click(object sender, EventArgs e)
		{
			this.DoGetChain();
		}
		
		/// <summary>
		/// Requires _series to hold at least one series; the call and put symbols of each
		/// CallPutQuote in the first one go out as additions with an empty removal list.
		/// </summary>
		void subscribeButton_Click(object sender, EventArgs e)
		{
			if (_series != null)
			{
				this.unsubscribeButton.Enabled = true;
				this.subscribeButton.Enabled = false;
				
				List<string> LstSymbols = new List<string>();
				List<string> abandon = new List<string>();
				
				foreach(CallPutQuote callPut in _series[0].CallPutQuotes)
				{
					LstSymbols.Add(callPut.Call.Symbol);
					LstSymbols.Add(callPut.Put.Symbol);
				}
				_svc.SymbolSubscription(LstSymbols, abandon);
			}
			
		}
		
		/// <summary>
		/// Sends the same symbols as the subscribe handler, this time in the removal list. Here the
		/// buttons toggle before the null check, so they change even with no series.
		/// </summary>
		void unsubscribeButton_Click(object sender, EventArgs e)
		{
			this.unsubscribeButton.Enabled = false;
			this.subscribeButton.Enabled = true;
			if (_series != null)
			{
				List<string> LstSymbols = new List<string>();
				List<string> abandon = new List<string>();
				
				foreach(CallPutQuote callPut in _series[0].CallPutQuotes)
				{
					abandon.Add(callPut.Call.Symbol);
					abandon.Add(callPut.Put.Symbol);
				}
				_svc.SymbolSubscription(LstSymbols, abandon);
			}
		}	
		
		#region IHostForm Members
		/// <summary>
		/// Creates a Graphics on each read and disposes it once the resolution is copied out.
		/// </summary>
		public float DpiX
		{
			get
			{
				float retval;
				using (Graphics g = CreateGraphics())
				{
					retval = g.DpiX;	
				}
				return retval;
			}
		}

		public float DpiY
		{
			get
			{
				float retval;
				using (Graphics g = CreateGraphics())
				{
					retval = g.DpiY;	
				}
				return retval;
			}
		}

		public bool IsMinimized
		{
			get {return this.WindowState == FormWindowState.Minimized;}
		}

		public void RestoreFromMinimized()
		{
			this.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// Queues the delegate on the form's UI thread and returns without waiting, so other
		/// threads can update the form.
		/// </summary>
		public void DoBeginInvoke(Delegate method, params object[] args)
		{
			this.BeginInvoke(method, args);
		}
		#endregion
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.getChainButton = new Button();
			this.symbolTextBox = new TextBox();
			this.label1 = new Label();
			this.startButton = new Button();
			this.stopButton = new Button();
			this.exitButton = new Button();
			this.subscribeButton = new Button();
			this.unsubscribeButton = new Button();
			this.SuspendLayout();
			// 
			// getChainButton
			// 
			this.getChainButton.Location = new Point(188, 13);
			this.getChainButton.Name = "getChainButton";
			this.getChainButton.Size = new Size(75, 23);
			this.getChainButton.TabIndex = 0;
			this.getChainButton.Text = "Get Chain";
			this.getChainButton.UseVisualStyleBackColor = true;
			this.getChainButton.Click += new EventHandler(this.getChainButton_Click);
			// 
			// symbolTextBox
			// 
			this.symbolTextBox.Location = new Point(82, 15);
			this.symbolTextBox.Name = "symbolTextBox";
			this.symbolTextBox.Size = new Size(100, 20);
			this.symbolTextBox.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 18);
			this.label1.Name = "label1";
			this.label1.Size = new Size(41, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Symbol";
			// 
			// startButton
			// 
			this.startButton.Location = new Point(50, 129);
			this.startButton.Name = "startButton";
			this.startButton.Size = new Size(75, 23);
			this.startButton.TabIndex = 3;
			this.startButton.Text = "Start";
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new EventHandler(this.startButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.Location = new Point(144, 129);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new Size(75, 23);
			this.stopButton.TabIndex = 4;
			this.stopButton.Text = "Stop";
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new EventHandler(this.stopButton_Click);
			// 
			// exitButton
			// 
			this.exitButton.Location = new Point(107, 167);
			this.exitButton.Name = "exitButton";
			this.exitButton.Size = new Size(75, 23);
			this.exitButton.TabIndex = 5;
			this.exitButton.Text = "Exit";
			this.exitButton.UseVisualStyleBackColor = true;
			this.exitButton.Click += new EventHandler(this.exitButton_Click);
			// 
			// subscribeButton
			// 
			this.subscribeButton.Location = new Point(50, 86);
			this.subscribeButton.Name = "subscribeButton";
			this.subscribeButton.Size = new Size(75, 23);
			this.subscribeButton.TabIndex = 6;
			this.subscribeButton.Text = "Subscribe";
			this.subscribeButton.UseVisualStyleBackColor = true;
			this.subscribeButton.Click += new EventHandler(this.subscribeButton_Click);
			// 
			// unsubscribeButton
			// 
			this.unsubscribeButton.Location = new Point(144, 86);
			this.unsubscribeButton.Name = "unsubscribeButton";
			this.unsubscribeButton.Size = new Size(75, 23);
			this.unsubscribeButton.TabIndex = 7;
			this.unsubscribeButton.Text = "Unsubscribe";
			this.unsubscribeButton.UseVisualStyleBackColor = true;
			this.unsubscribeButton.Click += new EventHandler(this.unsubscribeButton_Click);
			// 
			// TnTestDriver
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(292, 199);
			this.Controls.Add(this.unsubscribeButton);
			this.Controls.Add(this.subscribeButton);
			this.Controls.Add(this.exitButton);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.symbolTextBox);
			this.Controls.Add(this.getChainButton);
			this.Name = "TnTestDriver";
			this.Text = "TnTestDriver";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		/// <summary>
		/// The explicit IHostForm members from here on forward to the matching Form members.
		/// </summary>
		void IHostForm.Activate()
		{
			this.Activate();
		}
		
		bool IHostForm.Focus()
		{
			return base.Focus();
		}
		
		void IHostForm.BringToFront()
		{
			this.BringToFront();
		}
		
		int IHostForm.Left {
			get { return base.Left; }
		}

		int IHostForm.Width {
			get { return base.Width; }
		}

		int IHostForm.Top {
			get { return base.Top; }
		}

		int IHostForm.Height {
			get { return base.Height; }
		}

		bool IHostForm.TopMost {
			get { return base.TopMost; }
			set { base.TopMost = value; }
		}

		bool IHostForm.Enabled {
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		bool IHostForm.ContainsFocus {
			get { return base.ContainsFocus; }
		}

		bool IHostForm.TopLevel {
			get { return base.TopLevel; }
			set { base.TopLevel = value; }
		}

		bool IHostForm.Visible {
			get { return base.Visible; }
			set { base.Visible = value; }
		}
	}
}
