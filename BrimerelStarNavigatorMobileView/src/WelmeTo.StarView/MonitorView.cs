/*
 * Shows up to three live readings above a chart and redraws both as new data arrives. The
 * constructor gets a monitor object from the session, subscribes EventNewData to it and sets the
 * Start/Stop button to match the monitor's status; Dispose releases the monitor and unsubscribes.
 * Each EventNewData call is moved onto the UI thread. There it copies the last row's monitor
 * columns into the value labels and rebinds the chart. When auto-scroll is on, it also zooms the X
 * axis to a window of MaxXAxisRange ending at the newest X value. The setup dialog and the chart
 * designer are both refused while monitoring is on.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using SoftwareFX.ChartFX;
using SoftwareFX.ChartFX.Borders;
using Sherpa.View;
using Sherpa.View.Chart;
using Topos.SessionTypes;


namespace WelmeTo.StarView
{
	/// <summary>
	/// View for displaying trend graphs and real-time monitors.
	/// </summary>
	public class MonitorView : ChartView
	{
		/// <summary>
		/// The view's properties cast to MonitorViewProp; they supply the monitor columns and
		/// aliases, the table name and the auto-scroll settings read throughout the class.
		/// </summary>
		MonitorViewProp mProp;
		DataSet mDataSet;
		/// <summary>
		/// Latest text of each value label, kept so InitMonitorControls can show the last reading
		/// again after setup.
		/// </summary>
		string mMonitor1 = "";
		string mMonitor2 = "";
		string mMonitor3 = "";

		#region Constructors and Clean up

		/// <summary>
		/// Monitor object taken from the session; it raises EventNewData and handles start, stop
		/// and status queries.
		/// </summary>
		WelmeTo.Intf.IMonitor mIMonitor;
		/// <summary>
		/// Cached result of MonitorStatus(), refreshed after each Start/Stop click; it blocks setup
		/// and the designer while true.
		/// </summary>
		bool isMonitoring;
		private System.Windows.Forms.Panel pnlToolBar;
		private System.Windows.Forms.Label lblMonitorVal1;
		private System.Windows.Forms.Label lblMonitorVal2;
		private System.Windows.Forms.Label lblMonitorVal3;
		private System.Windows.Forms.Label lblMonitorLabel1;
		private System.Windows.Forms.Button btnStartStop;
		private System.Windows.Forms.Button btnSetup;
		private System.Windows.Forms.Label lblMonitorLabel2;
		private System.Windows.Forms.Label lblMonitorLabel3;
		/// <summary>
		/// Set while the UI-thread branch of EventNewData runs; a cross-thread notification that
		/// arrives while it is true is not posted at all.
		/// </summary>
		bool isOverrun = false;
        /// <summary>
        /// Row count of the data table at the last update; while it is zero, btnSetup_Click uses 0
        /// as the newest X instead of reading a last row.
        /// </summary>
        private int mNumReadings = 0;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The monitor is released and its event unsubscribed before base disposal, so the monitor
        /// no longer holds this view's handler.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(mIMonitor != null)
				{
					mIMonitor.MonitorDispose();
					mIMonitor.EventNewData -= new WelmeTo.Intf.NewDataHandle(EventNewData);
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public MonitorView()
		{
			InitializeComponent();
		}

	/// <summary>
	/// Controls must exist before MonitorButtonState touches them, and mProp must be assigned
	/// before InitMonitorControls reads it.
	/// </summary>
	public MonitorView( SherpaViewProp prop, ISession iSess ) : base(prop, iSess)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			// The session's dependent object is cast to IMonitor; the cast throws if it is another
			// type.
			mIMonitor = (WelmeTo.Intf.IMonitor)iSess.SessionBSTier.GetDepSessionObject();
			mIMonitor.EventNewData += new WelmeTo.Intf.NewDataHandle(EventNewData);

			// The monitor may already be running when the view opens, so the button shows its
			// actual state rather than assuming it is stopped.
			isMonitoring = mIMonitor.MonitorStatus();
			MonitorButtonState = isMonitoring;

			mProp = (MonitorViewProp)prop;
			InitMonitorControls();
		}
		#endregion

		#region Monitoring

		/// <summary>
		/// Write-only. True shows Stop, disables Setup and starts the marquee of the status panel
		/// keyed Running; false does the reverse.
		/// </summary>
		private bool MonitorButtonState 
		{
			set 
			{
				if (value) 
				{
					btnStartStop.Text = "Stop";
					btnSetup.Enabled = false;
                    ultraStatusBar1.Panels["Running"].MarqueeInfo.IsActive = true;

				} 
				else 
				{
					btnStartStop.Text = "Start";
					btnSetup.Enabled = true;
                    ultraStatusBar1.Panels["Running"].MarqueeInfo.IsActive = false;
                    
				}
			}
		}

		/// <summary>
		/// Shows one label pair per configured monitor column, up to three. MonitorAlias is indexed
		/// in step with MonitorColumns. With two columns, pairs 1 and 2 show their alias and last
		/// value, while pair 3 is blanked and hidden.
		/// </summary>
		private void InitMonitorControls()
		{
			// Initialize the labels of the monitor display buttons.
			if (mProp.MonitorColumns.Count > 2) 
			{
				lblMonitorLabel3.Text = (string)mProp.MonitorAlias[2];
                lblMonitorVal3.Text = mMonitor3;
				lblMonitorLabel3.Visible = true;
				lblMonitorVal3.Visible = true;
			}
			else 
			{
				lblMonitorLabel3.Text = "";
				lblMonitorVal3.Text = "";
				lblMonitorLabel3.Visible = false;
				lblMonitorVal3.Visible = false;
			}
			if (mProp.MonitorColumns.Count > 1) 
			{
				lblMonitorLabel2.Text = (string)mProp.MonitorAlias[1];
                lblMonitorVal2.Text = mMonitor2;
				lblMonitorLabel2.Visible = true;
				lblMonitorVal2.Visible = true;
			}
			else 
			{
				lblMonitorLabel2.Text = "";
				lblMonitorVal2.Text = "";
				lblMonitorLabel2.Visible = false;
				lblMonitorVal2.Visible = false;
			}
			if (mProp.MonitorColumns.Count > 0) 
			{
				lblMonitorLabel1.Text = (string)mProp.MonitorAlias[0];
				lblMonitorVal1.Text = mMonitor1;
				lblMonitorLabel1.Visible = true;
				lblMonitorVal1.Visible = true;
			}
			else 
			{
				lblMonitorLabel1.Text = "";
				lblMonitorVal1.Text = "";
				lblMonitorLabel1.Visible = false;
				lblMonitorVal1.Visible = false;
			}

			if (mProp.MonitorColumns.Count == 0) 
			{
				lblMonitorLabel1.Text = "";
				lblMonitorVal1.Text = "";
				lblMonitorLabel1.Visible = false;
				lblMonitorVal1.Visible = false;
				lblMonitorLabel2.Text = "";
				lblMonitorVal2.Text = "";
				lblMonitorLabel2.Visible = false;
				lblMonitorVal2.Visible = false;
				lblMonitorLabel3.Text = "";
				lblMonitorVal3.Text = "";
				lblMonitorLabel3.Visible = false;
				lblMonitorVal3.Visible = false;
			}
		}
		#endregion

		#region AutoScroll

		/// <summary>
		/// Returns the first column index whose chart data type is XValue, or 0 when none is. The
		/// loop runs over ChartData's columns, but the test reads Chart.DataType.
		/// </summary>
		private int findXAxisColumnIdx()
		{
			int i = 0;
			DataTable chartData = this.ChartData;
			for(int colIdx = 0; colIdx < chartData.Columns.Count; colIdx++) 
			{
				if(Chart.DataType[colIdx] == DataType.XValue) 
				{
					i = colIdx;
					break;
				}
			}
			return i;
		}

		/// <summary>
		/// Start of the auto-scroll axis: 1 when the first data column is named SplID, and 0
		/// otherwise, including when there is no data.
		/// </summary>
		private double GetMinXValue() 
		{
			double minVal = 0.0;
			DataTable dt = ChartData;
			if(dt != null) 
			{
				if(dt.Columns[0].ColumnName == "SplID") 
				{
					minVal = 1;
				}
			}
			return minVal;
		}

		/// <summary>
		/// Auto-scroll needs a numeric first column. A string column, or a DateTime column with day
		/// intervals, returns false, and so do a missing table and a table with no columns.
		/// </summary>
		private bool CheckAutoScrollSupport() 
		{
			bool autoScrollSupported = false;
			DataTable dt = ChartData;
			if((dt != null) && (dt.Columns.Count > 0)) 
			{
				// Date column of form 'dd-MMM-yyyy' can't be plotted with auto-scaling due to ChartFX limitation.
				// The format must be 'yyyy-MM-dd' which will sort correctly in ChartFX to see the horizontal "window shift".
				string colType = dt.Columns[0].DataType.ToString();
				if((colType == "System.String") || 
                    ((colType == "System.DateTime") && (mProp.IntervalType == ChartViewProp.ChartIntervalType.DATE_DAY)))
				{
					autoScrollSupported = false;
				}
				else 
				{
					autoScrollSupported = true;
				}
			}
			return autoScrollSupported;
		}

		#endregion

		private void InstallCheckLimits() 
		{
		}

		#region HelperFunctions

		/// <summary>
		/// Shrinks the font when text would overflow, estimating width as character count times
		/// point size. Example: 10 characters at 36pt estimate 360 against a 160-pixel label, so
		/// the new size is 160/360*36+1 = 17pt. The replaced font is disposed only after the label
		/// holds the new one.
		/// </summary>
		private void MatchLabelFont(Label label) 
		{
			if(label.Text.Length > 0)
			{
				float fontSize = label.Font.SizeInPoints;
				int strLen = label.Text.Length;
				int labelSize = label.Width;
				int textSize = (int)(strLen*fontSize);
				if(textSize > labelSize) 
				{
					float newFontSize = (((float)labelSize/textSize)*fontSize)+1;
					Font oldFont = label.Font;
					label.Font = new Font(label.Font.FontFamily,newFontSize);
					oldFont.Dispose();
				}
			}
		}
		#endregion

		#region ViewOverridden

		/// <summary>
		/// Entering the designer is refused while monitoring. Otherwise the chart's own toolbar
		/// takes the place of the status bar and monitor panel, which InitializeStandardView adds
		/// back.
		/// </summary>
		protected override void InitializeDesignerView()
		{
			if (isMonitoring) 
			{
				System.Windows.Forms.MessageBox.Show("Please STOP Monitoring before entering chart designer");
				return;
			}

			base.InitializeDesignerView();
			Chart.ToolBar = true;
			PanelMain.Controls.Remove(this.ultraStatusBar1);
			PanelMain.Controls.Remove(this.pnlToolBar);

		}

		protected override void InitializeStandardView()
		{
			base.InitializeStandardView();
			Chart.ToolBar = false;
			PanelMain.Controls.Add(this.ultraStatusBar1);
			PanelMain.Controls.Add(pnlToolBar);
		}


		/// <summary>
		/// Only a new session moves the panels and sets the fixed X window; later calls just rebind
		/// the data through the base class.
		/// </summary>
		public override void InitializeView( DataSet dataSet, ViewDataState dataInit )
		{
			base.InitializeView(dataSet, dataInit);
			if( dataInit == ViewDataState.NEW_SESSION ) 
			{
				mDataSet = dataSet;
				//remove from panel before adding to come at top of the z order stack
				this.Controls.Remove(this.ultraStatusBar1);	
				this.PanelMain.Controls.Add(this.ultraStatusBar1);
				this.Controls.Remove(this.pnlToolBar);	
				this.PanelMain.Controls.Add(pnlToolBar);
				Chart.ToolBar = false;		// Start with the toolbar off.
				Chart.DataEditor = false;
				Chart.BorderObject = new ImageBorder(ImageBorderType.Work);
				// Auto-scroll fixes the axis at GetMinXValue..MaxXAxisRange with AutoScale off;
				// EventNewData later shifts this window.
				if (mProp.AutoScroll) 
				{
					Chart.AxisX.Min = this.GetMinXValue();
					Chart.AxisX.Max = mProp.MaxXAxisRange;
					Chart.AxisX.AutoScale = false;
				}
			}
			InstallCheckLimits();
		}
		#endregion
	
		#region WindowsFormDesigner generated code

		/// <summary>
		/// MonitorButtonState finds the marquee panel by its key, so that panel's Key must stay
		/// "Running".
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel4 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            this.pnlToolBar = new System.Windows.Forms.Panel();
            this.lblMonitorLabel3 = new System.Windows.Forms.Label();
            this.lblMonitorLabel2 = new System.Windows.Forms.Label();
            this.btnSetup = new System.Windows.Forms.Button();
            this.lblMonitorLabel1 = new System.Windows.Forms.Label();
            this.lblMonitorVal3 = new System.Windows.Forms.Label();
            this.lblMonitorVal2 = new System.Windows.Forms.Label();
            this.lblMonitorVal1 = new System.Windows.Forms.Label();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.ultraStatusBar1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.pnlToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlToolBar
            // 
            this.pnlToolBar.BackColor = System.Drawing.SystemColors.Control;
            this.pnlToolBar.Controls.Add(this.lblMonitorLabel3);
            this.pnlToolBar.Controls.Add(this.lblMonitorLabel2);
            this.pnlToolBar.Controls.Add(this.btnSetup);
            this.pnlToolBar.Controls.Add(this.lblMonitorLabel1);
            this.pnlToolBar.Controls.Add(this.lblMonitorVal3);
            this.pnlToolBar.Controls.Add(this.lblMonitorVal2);
            this.pnlToolBar.Controls.Add(this.lblMonitorVal1);
            this.pnlToolBar.Controls.Add(this.btnStartStop);
            this.pnlToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolBar.Location = new System.Drawing.Point(0, 0);
            this.pnlToolBar.Name = "pnlToolBar";
            this.pnlToolBar.Size = new System.Drawing.Size(752, 112);
            this.pnlToolBar.TabIndex = 0;
            // 
            // lblMonitorLabel3
            // 
            this.lblMonitorLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonitorLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonitorLabel3.Location = new System.Drawing.Point(552, 8);
            this.lblMonitorLabel3.Name = "lblMonitorLabel3";
            this.lblMonitorLabel3.Size = new System.Drawing.Size(160, 32);
            this.lblMonitorLabel3.TabIndex = 8;
            this.lblMonitorLabel3.Text = "label 3";
            this.lblMonitorLabel3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblMonitorLabel2
            // 
            this.lblMonitorLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonitorLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonitorLabel2.Location = new System.Drawing.Point(368, 8);
            this.lblMonitorLabel2.Name = "lblMonitorLabel2";
            this.lblMonitorLabel2.Size = new System.Drawing.Size(160, 32);
            this.lblMonitorLabel2.TabIndex = 7;
            this.lblMonitorLabel2.Text = "label 2";
            this.lblMonitorLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnSetup
            // 
            this.btnSetup.BackColor = System.Drawing.SystemColors.Control;
            this.btnSetup.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetup.Location = new System.Drawing.Point(8, 72);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(104, 32);
            this.btnSetup.TabIndex = 6;
            this.btnSetup.Text = "Setup...";
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // lblMonitorLabel1
            // 
            this.lblMonitorLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.lblMonitorLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonitorLabel1.Location = new System.Drawing.Point(184, 8);
            this.lblMonitorLabel1.Name = "lblMonitorLabel1";
            this.lblMonitorLabel1.Size = new System.Drawing.Size(160, 32);
            this.lblMonitorLabel1.TabIndex = 5;
            this.lblMonitorLabel1.Text = "label 1";
            this.lblMonitorLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblMonitorVal3
            // 
            this.lblMonitorVal3.BackColor = System.Drawing.SystemColors.HighlightText;
            this.lblMonitorVal3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMonitorVal3.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonitorVal3.Location = new System.Drawing.Point(552, 40);
            this.lblMonitorVal3.Name = "lblMonitorVal3";
            this.lblMonitorVal3.Size = new System.Drawing.Size(160, 64);
            this.lblMonitorVal3.TabIndex = 4;
            this.lblMonitorVal3.Text = "Val 3";
            this.lblMonitorVal3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMonitorVal2
            // 
            this.lblMonitorVal2.BackColor = System.Drawing.SystemColors.HighlightText;
            this.lblMonitorVal2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMonitorVal2.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonitorVal2.Location = new System.Drawing.Point(368, 40);
            this.lblMonitorVal2.Name = "lblMonitorVal2";
            this.lblMonitorVal2.Size = new System.Drawing.Size(160, 64);
            this.lblMonitorVal2.TabIndex = 3;
            this.lblMonitorVal2.Text = "Val 2";
            this.lblMonitorVal2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMonitorVal1
            // 
            this.lblMonitorVal1.BackColor = System.Drawing.SystemColors.HighlightText;
            this.lblMonitorVal1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMonitorVal1.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMonitorVal1.Location = new System.Drawing.Point(184, 40);
            this.lblMonitorVal1.Name = "lblMonitorVal1";
            this.lblMonitorVal1.Size = new System.Drawing.Size(160, 64);
            this.lblMonitorVal1.TabIndex = 2;
            this.lblMonitorVal1.Text = "Val 1";
            this.lblMonitorVal1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnStartStop
            // 
            this.btnStartStop.BackColor = System.Drawing.SystemColors.Control;
            this.btnStartStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStartStop.Location = new System.Drawing.Point(8, 16);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(104, 48);
            this.btnStartStop.TabIndex = 0;
            this.btnStartStop.Text = "Start/Stop";
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // ultraStatusBar1
            // 
            this.ultraStatusBar1.Location = new System.Drawing.Point(0, 399);
            this.ultraStatusBar1.Name = "ultraStatusBar1";
            ultraStatusPanel1.Key = "InfoText";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel2.Key = "Running";
            ultraStatusPanel2.MarqueeInfo.Delay = 20;
            ultraStatusPanel2.MarqueeInfo.MarqueeDirection = Infragistics.Win.UltraWinStatusBar.Direction.Left;
            ultraStatusPanel2.MarqueeInfo.MarqueeStyle = Infragistics.Win.UltraWinStatusBar.MarqueeStyle.Bouncing;
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
            ultraStatusPanel2.Text = "<<< o >>>";
            ultraStatusPanel3.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Time;
            ultraStatusPanel4.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Date;
            this.ultraStatusBar1.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3,
            ultraStatusPanel4});
            this.ultraStatusBar1.Size = new System.Drawing.Size(752, 23);
            this.ultraStatusBar1.TabIndex = 1;
            // 
            // MonitorView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(752, 534);
            this.Controls.Add(this.pnlToolBar);
            this.Name = "MonitorView";
            this.Text = "MonitorView";
            this.ViewText = "MonitorView";
            this.Controls.SetChildIndex(this.pnlToolBar, 0);
            this.pnlToolBar.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// Starting with auto-scroll on but an unsupported X column asks the user first. No returns
		/// without starting. Yes turns auto-scroll off, restores axis auto-scaling and rebinds the
		/// data, then starts.
		/// </summary>
		private void btnStartStop_Click(object sender, System.EventArgs e)
		{
			if (!isMonitoring) 
			{
				// Handle cases where autoscroll can't be supported (eg Date format).
				if (mProp.AutoScroll && !CheckAutoScrollSupport()) 
				{
					string message = "X-Axis Auto-scroll is only supported for Sample Number and Elapsed times.  Auto-scroll will be turned off.  Continue?";
					System.Windows.Forms.DialogResult response = System.Windows.Forms.MessageBox.Show(message, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					if (response == System.Windows.Forms.DialogResult.No) 
					{
						return;
					}
					else 
					{
						mProp.AutoScroll = false;
						Chart.AxisX.AutoScale = true;
						Chart.AxisX.ForceZero = false;
						base.InitializeView(mDataSet, ViewDataState.INTERVAL);
					}
				}
				mIMonitor.StartMonitoring();
			}
			else {
				mIMonitor.StopMonitoring();
			}
			// The state is read back from the monitor rather than toggled, so the button follows
			// whatever status the monitor reports after the call.
			isMonitoring = mIMonitor.MonitorStatus();
			MonitorButtonState = isMonitoring;
		}

		/// <summary>
		/// The first call runs off the UI thread and posts itself with BeginInvoke; the posted call
		/// then takes the else branch on the UI thread.
		/// </summary>
		private void EventNewData() 
		{
			// Don't allow to be called concurrently for the same monitor since a delay in processing could cause
			// the data readings to arrive out of order (and a possibly erroneous plot range in autoscroll mode).
			if(InvokeRequired) 
			{
				if(isOverrun == false) 
				{
					WelmeTo.Intf.NewDataHandle evHdlr = new WelmeTo.Intf.NewDataHandle(EventNewData);
					BeginInvoke(evHdlr);
				}
			}
			else 
			{
				String colName;
				int colIdx = -1;
				isOverrun = true;

				// The monitor labels update only when the configured table exists; the chart is
				// rebound either way.
				if (mDataSet.Tables.Contains(mProp.TableName)) 
				{
					DataTable Table;
					Table = mDataSet.Tables[mProp.TableName];
					mNumReadings = Table.Rows.Count;
					int r = Table.Rows.Count-1;
					// Update the monitors.
					for (int i = 0;i < mProp.MonitorColumns.Count;i++) 
					{
						// Position i picks the label: 0, 1 and 2 map to the three value labels.
						// Columns past the third, and names not found in the table, are skipped.
						colName = mProp.MonitorColumns[i].ToString();
						colIdx = Table.Columns.IndexOf(colName);
						if (colIdx != -1) 
						{
							if (i == 0) 
							{
								mMonitor1 = Table.Rows[r][colIdx].ToString();
								lblMonitorVal1.Text = mMonitor1;
								MatchLabelFont(lblMonitorVal1);
							} 
							else if (i == 1) 
							{
								mMonitor2 = Table.Rows[r][colIdx].ToString();
								lblMonitorVal2.Text = mMonitor2;
								MatchLabelFont(lblMonitorVal2);
							} 
							else if (i == 2) 
							{
								mMonitor3 = Table.Rows[r][colIdx].ToString();
								lblMonitorVal3.Text = mMonitor3;
								MatchLabelFont(lblMonitorVal3);
							}
						}
					}
				}
				base.InitializeView(mDataSet, ViewDataState.INTERVAL);

				// 
				// Autoscroll.  Maintain the same Max X attribute while updating only the lower limit scale
				//
				if (mProp.AutoScroll) 
				{
					// Example: MaxXAxisRange is 100 and the newest X is 250 in column 0, so the
					// axis shows 151..250. For an X column at another index it shows 150..250.
					// Until X exceeds the range, the fixed axis is left as it is.
					int xAxisColIdx = this.findXAxisColumnIdx();
					DataTable dt = this.ChartData;
					// The X cell is unboxed as double, so the X column must hold doubles.
					double maxXVal = (double)((dt.Rows[dt.Rows.Count-1])[xAxisColIdx]);
					if (maxXVal > mProp.MaxXAxisRange) 
					{
						double maxVal = maxXVal;	// Set scale to newest Max X
						double minVal = maxXVal - (mProp.MaxXAxisRange) + ((xAxisColIdx == 0) ? 1 : 0);  // Avoid stair-step plot deterioration
						Chart.AxisX.Max = maxVal; // Changing the X-axis Zoom property does not automatically updated the Max property
						Chart.AxisX.Zoom(minVal,maxVal);
					}
					Chart.Update();
				}
				isOverrun = false;
			}
		}

		/// <summary>
		/// Refused while monitoring. It uses the saved table if that still exists, otherwise the
		/// first session table, stored back into mProp, and passes that table's column names to the
		/// dialog.
		/// </summary>
		private void btnSetup_Click(object sender, System.EventArgs e)
		{
			if (isMonitoring) 
			{
				System.Windows.Forms.MessageBox.Show("Please STOP Monitoring before entering setup");
				return;
			}
			ArrayList ColumnList = new ArrayList();
			String tname = null;
			if ((mProp.TableName != null) && (SessData.Tables.Contains(mProp.TableName))) 
			{
				tname = mProp.TableName;
			}
			if (tname == null && SessData.Tables.Count > 0 ) 
			{
				tname = SessData.Tables[0].TableName;
				mProp.TableName = tname;
			}
			if (SessData.Tables.Contains(tname)) 
			{
				DataTable Table = SessData.Tables[tname];
				foreach (DataColumn C in Table.Columns) 
				{
					ColumnList.Add(C.ColumnName);
				}
			}
			// An unsupported X column forces AutoScroll off before the dialog opens, and the
			// dialog is told to disable the option.
			bool AutoScroll_Supported = CheckAutoScrollSupport();
			if (!AutoScroll_Supported) 
			{
                mProp.AutoScroll = false;
			}
			MonitorSetupDlg dlg = new MonitorSetupDlg(mProp,ColumnList);
			dlg.EnableAutoScrollSupport(AutoScroll_Supported);
			if (dlg.ShowDialog() == DialogResult.OK) 
			{
				InitMonitorControls();
				
				// With auto-scroll on after OK, the window is rebuilt from the newest X. With no
				// readings, or X still within range, Max becomes MaxXAxisRange and the zoom is
				// removed.
				if (mProp.AutoScroll) 
				{
					int xAxisColIdx = this.findXAxisColumnIdx();
					DataTable dt = this.ChartData;
					double maxXVal = (mNumReadings > 0) ? (double)((dt.Rows[dt.Rows.Count-1])[xAxisColIdx]) : 0;
					if(maxXVal > mProp.MaxXAxisRange) 
					{
						Chart.AxisX.ZoomOff();
						double maxVal = maxXVal;	// Set scale to newest Max X
                        double minVal = maxXVal - (mProp.MaxXAxisRange) + ((xAxisColIdx == 0) ? 1 : 0);  // Avoid stair-step plot deterioration
                        Chart.AxisX.Max = maxVal;
						Chart.AxisX.Zoom(minVal,maxVal);
					}
					else 
					{
						Chart.AxisX.Max = mProp.MaxXAxisRange;
						Chart.AxisX.ZoomOff();
					}
				}
				else 
				{
					// With auto-scroll off: if the X values have outgrown the range, the zoom is
					// removed and Max widened to the newest X. Auto-scaling is then restored and
					// the data rebound.
					if (AutoScroll_Supported) 
					{
						int xAxisColIdx = this.findXAxisColumnIdx();
						DataTable dt = this.ChartData;
						double maxXVal = (mNumReadings > 0) ? (double)((dt.Rows[dt.Rows.Count-1])[xAxisColIdx]) : 0;
						if(maxXVal > mProp.MaxXAxisRange) 
						{
							Chart.AxisX.ZoomOff();
							Chart.AxisX.Max = maxXVal;
						}
					}
					Chart.AxisX.AutoScale = true;
					Chart.AxisX.ForceZero = false;
					base.InitializeView(mDataSet, ViewDataState.INTERVAL);
				}


				// Change the range
				Chart.Update();
			}
		}
	}
}
