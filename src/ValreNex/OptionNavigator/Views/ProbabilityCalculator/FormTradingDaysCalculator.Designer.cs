 namespace ValreNex.OptionNavigator.Views.ProbabilityCalculator
{
    partial class FormTradingDaysCalculator
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.d_calEndDate = new System.Windows.Forms.MonthCalendar();
            this.d_calStartDate = new System.Windows.Forms.MonthCalendar();
            this.d_txtTradingDays = new System.Windows.Forms.TextBox();
            this.d_lblTradingDays = new System.Windows.Forms.Label();
            this.d_cmdOK = new System.Windows.Forms.Button();
            this.d_cmdCancel = new System.Windows.Forms.Button();
            this.d_radTradingDays = new System.Windows.Forms.RadioButton();
            this.d_radTotalDays = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Start Date:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(240, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "End Date:";
            // 
            // d_calEndDate
            // 
            this.d_calEndDate.Location = new System.Drawing.Point(243, 63);
            this.d_calEndDate.Name = "d_calEndDate";
            this.d_calEndDate.ShowToday = false;
            this.d_calEndDate.ShowTodayCircle = false;
            this.d_calEndDate.TabIndex = 4;
            this.d_calEndDate.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.d_calEndDate_DateChanged);
            // 
            // d_calStartDate
            // 
            this.d_calStartDate.Location = new System.Drawing.Point(16, 63);
            this.d_calStartDate.Name = "d_calStartDate";
            this.d_calStartDate.ShowToday = false;
            this.d_calStartDate.ShowTodayCircle = false;
            this.d_calStartDate.TabIndex = 5;
            this.d_calStartDate.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.d_calStartDate_DateChanged);
            // 
            // d_txtTradingDays
            // 
            this.d_txtTradingDays.Location = new System.Drawing.Point(144, 231);
            this.d_txtTradingDays.Name = "d_txtTradingDays";
            this.d_txtTradingDays.ReadOnly = true;
            this.d_txtTradingDays.Size = new System.Drawing.Size(122, 20);
            this.d_txtTradingDays.TabIndex = 6;
            // 
            // d_lblTradingDays
            // 
            this.d_lblTradingDays.AutoSize = true;
            this.d_lblTradingDays.Location = new System.Drawing.Point(13, 234);
            this.d_lblTradingDays.Name = "d_lblTradingDays";
            this.d_lblTradingDays.Size = new System.Drawing.Size(125, 13);
            this.d_lblTradingDays.TabIndex = 7;
            this.d_lblTradingDays.Text = "Number of Trading Days:";
            // 
            // d_cmdOK
            // 
            this.d_cmdOK.Location = new System.Drawing.Point(314, 228);
            this.d_cmdOK.Name = "d_cmdOK";
            this.d_cmdOK.Size = new System.Drawing.Size(75, 23);
            this.d_cmdOK.TabIndex = 8;
            this.d_cmdOK.Text = "OK";
            this.d_cmdOK.UseVisualStyleBackColor = true;
            this.d_cmdOK.Click += new System.EventHandler(this.d_cmdOK_Click);
            // 
            // d_cmdCancel
            // 
            this.d_cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.d_cmdCancel.Location = new System.Drawing.Point(395, 229);
            this.d_cmdCancel.Name = "d_cmdCancel";
            this.d_cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.d_cmdCancel.TabIndex = 9;
            this.d_cmdCancel.Text = "&Cancel";
            this.d_cmdCancel.UseVisualStyleBackColor = true;
            // 
            // d_radTradingDays
            // 
            this.d_radTradingDays.AutoSize = true;
            this.d_radTradingDays.Location = new System.Drawing.Point(16, 12);
            this.d_radTradingDays.Name = "d_radTradingDays";
            this.d_radTradingDays.Size = new System.Drawing.Size(88, 17);
            this.d_radTradingDays.TabIndex = 10;
            this.d_radTradingDays.Text = "Trading Days";
            this.d_radTradingDays.UseVisualStyleBackColor = true;
            // 
            // d_radTotalDays
            // 
            this.d_radTotalDays.AutoSize = true;
            this.d_radTotalDays.Checked = true;
            this.d_radTotalDays.Location = new System.Drawing.Point(110, 12);
            this.d_radTotalDays.Name = "d_radTotalDays";
            this.d_radTotalDays.Size = new System.Drawing.Size(76, 17);
            this.d_radTotalDays.TabIndex = 11;
            this.d_radTotalDays.TabStop = true;
            this.d_radTotalDays.Text = "Total Days";
            this.d_radTotalDays.UseVisualStyleBackColor = true;
            this.d_radTotalDays.CheckedChanged += new System.EventHandler(this.d_radTotalDays_CheckedChanged);
            // 
            // FormTradingDaysCalculator
            // 
            this.AcceptButton = this.d_cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.d_cmdCancel;
            this.ClientSize = new System.Drawing.Size(488, 262);
            this.Controls.Add(this.d_radTotalDays);
            this.Controls.Add(this.d_radTradingDays);
            this.Controls.Add(this.d_cmdCancel);
            this.Controls.Add(this.d_cmdOK);
            this.Controls.Add(this.d_lblTradingDays);
            this.Controls.Add(this.d_txtTradingDays);
            this.Controls.Add(this.d_calStartDate);
            this.Controls.Add(this.d_calEndDate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTradingDaysCalculator";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Trading Days Calculator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MonthCalendar d_calEndDate;
        private System.Windows.Forms.MonthCalendar d_calStartDate;
        private System.Windows.Forms.TextBox d_txtTradingDays;
        private System.Windows.Forms.Label d_lblTradingDays;
        private System.Windows.Forms.Button d_cmdOK;
        private System.Windows.Forms.Button d_cmdCancel;
        private System.Windows.Forms.RadioButton d_radTradingDays;
        private System.Windows.Forms.RadioButton d_radTotalDays;

    }
 }
