/*
 * Shows the calibration records of one DataSet table as a line chart above a grid of the same
 * rows. InitializeView looks up the table named by the subclass, calls BuildOrdinals so the
 * subclass fills the column-index lists, and then BuildChartSeries turns each table row into one
 * chart series of X/Y point pairs. Selecting grid rows rebuilds the list of rows to plot and
 * redraws the chart. The two subclasses supply the table name, labels and column names for
 * dissolved-oxygen and conductivity calibrations.
 */
namespace WelmeTo.StarView
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using SoftwareFX.ChartFX;
	using Infragistics.Win.UltraWinGrid;

	using Sherpa.View;

	public class NavigatorCalibChartView : Sherpa.View.SherpaView
	{
		/// <summary>
		/// -1 means there is no units column, so the X-axis title keeps its plain label.
		/// </summary>
		private int mUnitsOrdinal = -1;
		private DataTable mCalibTable;
		/// <summary>
		/// Row indexes of the table to plot. An empty list is refilled with every row index on the
		/// next build.
		/// </summary>
		private ArrayList mSeriesList;
		/// <summary>
		/// Column indexes: entry j of the X list and entry j of the Y list give point j of a
		/// series. The X list's Count sets the number of values per series.
		/// </summary>
		private ArrayList mXordinalList;
		private ArrayList mYordinalList;
		private int		mDateTimeOrdinal;
		private int		mNumPointsOrdinal;
		private int		mCalIdOrdinal;
		private System.Windows.Forms.Splitter splitter1;
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
		private SoftwareFX.ChartFX.Chart chart1;
		private System.Windows.Forms.Panel pnlChart;
		private System.Windows.Forms.Panel pnlGrid;
		private System.ComponentModel.Container components = null;

		public NavigatorCalibChartView()
		{
			InitializeComponent();
		}

		public NavigatorCalibChartView(Sherpa.View.SherpaViewProp prop, ISession iSess)
			: base(prop, iSess)
		{
			InitializeComponent();

			// BuildChartSeries and the grid selection handler both read and write this list.
			mSeriesList = new ArrayList();

			chart1.ToolBar=false;
			chart1.DataEditor=false;
			chart1.SerLegBox=true;
			
			// The virtual label properties resolve to the subclass overrides here. The subclasses
			// set their label fields in field initializers, and those run before this base
			// constructor body.
			chart1.AxisX.Title.Text = XAxisLabel;

			chart1.AxisY.Title.Text = YAxisLabel;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				chart1.Dispose();
				chart1 = null;

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected virtual string CalibTableName 
		{
			get { return null; }
		}

		protected virtual string CalibType 
		{
			get { return null; }
		}

		protected virtual string XAxisLabel 
		{
			get { return null; }
		}

		protected virtual string YAxisLabel 
		{
			get { return null; }
		}

		protected int UnitsOrdinal 
		{
			get { return mUnitsOrdinal; }
			set { mUnitsOrdinal = value; }
		}

		protected ArrayList XOrdinalList 
		{
			get { return mXordinalList; }
			set { mXordinalList = value; }
		}
		
		protected ArrayList YOrdinalList 
		{
			get {return mYordinalList; }
			set { mYordinalList = value; }
		}

		protected int DateTimeOrdinal 
		{
			get {return mDateTimeOrdinal; }
			set { mDateTimeOrdinal = value; }
		}

		protected int NumPointsOrdinal 
		{
			get {return mNumPointsOrdinal; }
			set { mNumPointsOrdinal = value; }
		}

		protected int CalIdOrdinal 
		{
			get {return mCalIdOrdinal; }
			set { mCalIdOrdinal = value; }
		}
	
		protected DataTable CalibTable
		{
			get { return mCalibTable; }
		}

		protected SoftwareFX.ChartFX.Chart Chart
		{
			get { return chart1; }
		}

		/// <summary>
		/// Hook that subclasses override to fill XOrdinalList, YOrdinalList and the DateTime,
		/// NumPoints and CalId ordinals. BuildChartSeries reads all of these, so this must run
		/// first.
		/// </summary>
		protected virtual void BuildOrdinals()
		{
			return;
		}

		/// <summary>
		/// Writes one chart series per table row, using the row's index as the series index. It
		/// sets each series' legend from its date and ID, builds the title from the date range, and
		/// appends units to the X-axis title.
		/// </summary>
		private void BuildChartSeries()
		{
			int numSeries = mCalibTable.Rows.Count;

			// An empty table clears the chart and leaves the title and axis labels as they were.
			if (numSeries == 0)
			{
				chart1.NSeries  = 0;
				chart1.NValues  = 0;
				chart1.DataSource = null;

				return;
			}

			// With no rows selected, every row is plotted.
			if (mSeriesList.Count == 0)
			{
				for (int i = 0; i < numSeries; ++i)
				{
					mSeriesList.Add(i);
				}
			}
			
			int numValuesPerSeries = XOrdinalList.Count;

			// Both value arrays stay open while the loop writes them. They are closed together
			// after the loop.
			chart1.OpenData(COD.Values,	 numSeries,	numValuesPerSeries);
			chart1.OpenData(COD.XValues, numSeries, numValuesPerSeries);

			// The bounds start at opposite extremes, so the first plotted row sets both of them.
			DateTime smallDate = DateTime.MaxValue;
			DateTime bigDate = DateTime.MinValue;
			string units = "";

			for (int i = 0; i < numSeries; ++i)
			{
				// Rows that are not selected keep their series slot, so series i still matches row
				// i. All of their values are filled with 1e+108 instead of data.
				if (mSeriesList.IndexOf(i) == -1)
				{
					for (int j = 0; j < numValuesPerSeries; ++j)
					{
						chart1.Value[i, j] = 1e+108;
					}
					continue;
				}

				// Units come only from the first row in mSeriesList. Rows are added in ascending
				// order, so this is the lowest-indexed plotted row.
				if ((mUnitsOrdinal != -1) && (i == (int) mSeriesList[0]))
				{
					units = (string) (mCalibTable.Rows[i][mUnitsOrdinal]);
				}

				// NumPoints is how many leading column pairs hold data, and it must not exceed the
				// ordinal list count. Example: a conductivity row with NumPoints 3 reads P1 to P3,
				// and points 3 and 4 get 1e+108.
				int numPoints = Convert.ToInt32(mCalibTable.Rows[i][mNumPointsOrdinal]);

				for (int j = 0; j < numPoints; ++j)
				{
					double xValue = Convert.ToDouble(mCalibTable.Rows[i][(int) mXordinalList[j]]);
					double value = Convert.ToDouble(mCalibTable.Rows[i][(int) mYordinalList[j]]);

					chart1.XValue[i, j] = xValue;
					chart1.Value[i, j] = value;
				}

				for (int j = numPoints; j < numValuesPerSeries; ++j)
				{
					chart1.Value[i, j] = 1e+108;
				}

				// The cast requires the column to hold a DateTime. The legend reads as the date,
				// two spaces, then "ID#" and the calibration ID.
				DateTime date = (DateTime) (mCalibTable.Rows[i][mDateTimeOrdinal]);
				chart1.SerLeg[i] = date.ToString() + "  ID#"  
					+ mCalibTable.Rows[i][mCalIdOrdinal].ToString();

				if (smallDate.CompareTo(date) >= 0)
				{
					smallDate = date;
				}

				if (bigDate.CompareTo(date) <= 0)
				{
					bigDate = date;
				}
			}

			chart1.CloseData(COD.XValues);
			chart1.CloseData(COD.Values);

			// Equality compares full timestamps, not dates. Two calibrations at different times on
			// the same day therefore produce "from D to D" with the same short date shown twice.
			if (smallDate.CompareTo(bigDate) == 0)
			{
				((SoftwareFX.ChartFX.Title)chart1.Titles[0]).Text = 
					String.Format("{0} Calibration on {1}", CalibType,
									 smallDate.ToShortDateString());
			}
			else
			{
				((SoftwareFX.ChartFX.Title)chart1.Titles[0]).Text = 
					String.Format("{0} Calibrations from {1} to {2}", 
									 CalibType,
									 smallDate.ToShortDateString(),
									 bigDate.ToShortDateString());
			}

			// Example: units "uS/cm" turn the X title into "Conductivity (uS/cm) (uS/cm)" for the
			// conductivity view, since its label already contains the units.
			if (units != "")
			{
				chart1.AxisX.Title.Text = XAxisLabel + " (" + units + ")";
			}

			chart1.Refresh();
			chart1.Visible = true;
		}

		///<summary>
		///Initializes the data in the <see cref="SherpaView">View</see>.
		///</summary>
		///<param name="dataSet">The DataSet to be used in the initialization.</param>
		///<param name="dataInit">Enum used to set if the view is closed, restored, or opened.</param>
		public override void InitializeView(DataSet dataSet, Topos.SessionTypes.ViewDataState dataInit)
		{
			base.InitializeView (dataSet, dataInit);

			// The table indexer returns null for an unknown name, which leads to the ViewException
			// below.
			mCalibTable = dataSet.Tables[CalibTableName];

			if (mCalibTable == null)
			{
				Topos.SherpaExceptions.ViewException e = new Topos.SherpaExceptions.ViewException ();

				e.HelpMessage = CalibType + 
							   " Calibration Table does not exist in the current dataset and therefore the "
								+ CalibType + 
								" Calibration Chart View will not be loaded" ;
				throw e;
			}

			try
			{
				// The ordinals must exist before the series are built. The grid is bound only if
				// both steps succeed.
				BuildOrdinals();
				BuildChartSeries();
				ultraGrid1.DataSource = mCalibTable;
				ultraGrid1.Refresh();
			}
			catch (Topos.SherpaExceptions.ViewException e)
			{
				// For Closed or Restored states, the chart's old data is cleared and the chart
				// redrawn before the exception is passed on.
				if ((dataInit == Topos.SessionTypes.ViewDataState.Closed)
					|| (dataInit == Topos.SessionTypes.ViewDataState.Restored))
				{
					chart1.DataSourceSettings.DataSource = null;
					chart1.ClearData(ClearDataFlag.All);
					chart1.Refresh();
					chart1.Visible = true;
				}
				throw e;
			}



		}

		///<summary>
		///Loads the saved view.
		///</summary>
		///<param name="stream">A stream containing the saved view.</param>
		public override void LoadView(System.IO.Stream stream)
		{
			base.LoadView (stream);
		}

		///<summary>
		///Returns a stream containing the view to be saved.
		///</summary>
		///<param name="stream">A memory stream containing the view to be saved.</param>
		public override bool SaveView(System.IO.Stream stream)
		{
			// Reports success whatever the base call did.
			base.SaveView (stream);
			
			return true;
		}

		public override void PrintView()
		{
			// Prints only the chart, through the chart's own print dialog.
			chart1.Printer.PrintDialog();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			SoftwareFX.ChartFX.TitleDockable titleDockable1 = new SoftwareFX.ChartFX.TitleDockable();
			this.pnlChart = new System.Windows.Forms.Panel();
			this.chart1 = new SoftwareFX.ChartFX.Chart();
			this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlGrid = new System.Windows.Forms.Panel();
			this.pnlChart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
			this.pnlGrid.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlChart
			// 
			this.pnlChart.Controls.Add(this.chart1);
			this.pnlChart.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlChart.Location = new System.Drawing.Point(0, 0);
			this.pnlChart.Name = "pnlChart";
			this.pnlChart.Size = new System.Drawing.Size(616, 344);
			this.pnlChart.TabIndex = 0;
			// 
			// chart1
			// 
			this.chart1.AxisX.LabelsFormat.Decimals = 2;
			this.chart1.AxisX.Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chart1.AxisX.Title.Text = "pH";
			this.chart1.AxisY.LabelsFormat.Decimals = 1;
			this.chart1.AxisY.Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chart1.AxisY.Title.Text = "mV";
			this.chart1.DesignTimeData = "C:\\Program Files\\ChartFX for .NET 6.2\\Wizard\\MulltiSeries.txt";
			this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chart1.Gallery = SoftwareFX.ChartFX.Gallery.Lines;
			this.chart1.LineWidth = 2;
			this.chart1.Location = new System.Drawing.Point(0, 0);
			this.chart1.MarkerSize = ((System.Int16)(4));
			this.chart1.Name = "chart1";
			this.chart1.NSeries = 3;
			this.chart1.NValues = 10;
			this.chart1.SerLegBox = true;
			this.chart1.Size = new System.Drawing.Size(616, 344);
			this.chart1.TabIndex = 0;
			titleDockable1.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			titleDockable1.Text = "pH Calibrations from {0} to {1}";
			this.chart1.Titles.AddRange(new SoftwareFX.ChartFX.TitleDockable[] {
																					titleDockable1});
			// 
			// ultraGrid1
			// 
			this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
			this.ultraGrid1.Name = "ultraGrid1";
			this.ultraGrid1.Size = new System.Drawing.Size(616, 155);
			this.ultraGrid1.TabIndex = 0;
			this.ultraGrid1.Text = "Calibration Data";
			this.ultraGrid1.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ultraGrid1_AfterSelectChange);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 344);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(616, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// pnlGrid
			// 
			this.pnlGrid.Controls.Add(this.ultraGrid1);
			this.pnlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlGrid.Location = new System.Drawing.Point(0, 347);
			this.pnlGrid.Name = "pnlGrid";
			this.pnlGrid.Size = new System.Drawing.Size(616, 155);
			this.pnlGrid.TabIndex = 2;
			// 
			// NavigatorCalibChartView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 502);
			this.Controls.Add(this.pnlGrid);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.pnlChart);
			this.Name = "NavigatorCalibChartView";
			this.Text = "pH Calibration Plots";
			this.ViewText = "pH Calibration Plots";
			this.Load += new System.EventHandler(this.NavigatorCalibChartView_Load);
			this.pnlChart.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
			this.pnlGrid.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void NavigatorCalibChartView_Load(object sender, System.EventArgs e)
		{
			int height = Parent.Height;

			// Gives the chart panel two thirds of the parent's height, for example 396 pixels of a
			// 600-pixel parent. The grid fills the rest below the splitter. A parent must exist
			// when the view loads.
			pnlChart.Height = (int) (0.66 * height);
		}

		/// <summary>
		/// Rebuilds the plot list from the selected grid rows in ascending order and redraws the
		/// chart. Clearing the selection empties the list, which makes the next build plot all
		/// rows.
		/// </summary>
		private void ultraGrid1_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
		{
			mSeriesList.Clear();

			for (int i = 0; i < ultraGrid1.Rows.Count; ++i)
			{
				if (ultraGrid1.Rows[i].Selected)
				{
					mSeriesList.Add(i);
				}
			}

			BuildChartSeries();
		}
	}

	/// <summary>
	/// Dissolved-oxygen view with two calibration points per record.
	/// </summary>
	public class NavigatorDOCalibChartView : NavigatorCalibChartView
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// These initializers run before the base constructor, which reads the labels through the
		/// overridden properties.
		/// </summary>
		string mTableName = "Calibration_DO";
		string mCalibType = "Dissolved Oxygen";
		string mXAxisLabel = "DO (%Sat)";
		string mYAxisLabel = "Current (nA)";

		public NavigatorDOCalibChartView()
		{
			InitializeComponent();
		}

		public NavigatorDOCalibChartView(Sherpa.View.SherpaViewProp prop, ISession iSess)
			: base(prop, iSess)
		{
			InitializeComponent();

			Name = "StarNavigatorDOCalChartView";
			Text = "DO Calibration Plots";
			ViewText = "DO Calibration Plots";
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		protected override string CalibTableName 
		{
			get { return mTableName; }
		}

		protected override string CalibType 
		{
			get { return mCalibType; }
		}

		protected override string XAxisLabel 
		{
			get { return mXAxisLabel; }
		}

		protected override string YAxisLabel 
		{
			get { return mYAxisLabel; }
		}

		/// <summary>
		/// Column indexes come from IndexOf, which returns -1 for a missing column. The lists are
		/// built only while null, so later InitializeView calls reuse the indexes from the first
		/// table. The DateTime, NumPoints and ID ordinals are set in the same block as the Y list.
		/// </summary>
		protected override void BuildOrdinals()
		{
			if (XOrdinalList == null)
			{
				// order the x values as specified in prototype file
				XOrdinalList = new System.Collections.ArrayList();
	
				XOrdinalList.Add(CalibTable.Columns.IndexOf("P1_Concentration"));
				XOrdinalList.Add(CalibTable.Columns.IndexOf("P2_Concentration"));
			}

			if (YOrdinalList == null)
			{
				// order the y values as specified in prototype file
				YOrdinalList = new System.Collections.ArrayList();
	
				YOrdinalList.Add(CalibTable.Columns.IndexOf("P1_Current"));
				YOrdinalList.Add(CalibTable.Columns.IndexOf("P2_Current"));
			
				DateTimeOrdinal  = CalibTable.Columns.IndexOf("DateTime");
				NumPointsOrdinal = CalibTable.Columns.IndexOf("NumPoints");
				CalIdOrdinal = CalibTable.Columns.IndexOf("DO_CalibrationID");
			}
		}

		public override void InitializeView(DataSet dataSet, Topos.SessionTypes.ViewDataState dataInit)
		{
			// All loading, charting and error handling happen in the base class.
			base.InitializeView(dataSet, dataInit);
			return;
		}


		#region Component Designer generated code
		private void InitializeComponent()
		{
		}
		#endregion
	}

	/// <summary>
	/// Conductivity view with five calibration points per record.
	/// </summary>
	public class NavigatorCondCalibChartView : NavigatorCalibChartView
	{
		private System.ComponentModel.Container components = null;

		string mTableName = "Calibration_COND";
		string mCalibType = "Conductivity";
		string mXAxisLabel = "Conductivity (uS/cm)";
		string mYAxisLabel = "Conductance (uS)";

		public NavigatorCondCalibChartView()
		{
			InitializeComponent();
		}

		public NavigatorCondCalibChartView(Sherpa.View.SherpaViewProp prop, ISession iSess)
			: base(prop, iSess)
		{
			InitializeComponent();

			Name = "StarNavigatorCondCalChartView";
			Text = "Cond Calibration Plots";
			ViewText = "Cond Calibration Plots";
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		protected override string CalibTableName 
		{
			get { return mTableName; }
		}

		protected override string CalibType 
		{
			get { return mCalibType; }
		}

		protected override string XAxisLabel 
		{
			get { return mXAxisLabel; }
		}

		protected override string YAxisLabel 
		{
			get { return mYAxisLabel; }
		}

		/// <summary>
		/// Same pattern as the DO view, with five X/Y column pairs and the conductivity ID column.
		/// </summary>
		protected override void BuildOrdinals()
		{
			if (XOrdinalList == null)
			{
				// order the x values as specified in prototype file
				XOrdinalList = new System.Collections.ArrayList();

				XOrdinalList.Add(CalibTable.Columns.IndexOf("P1_Conductivity"));
				XOrdinalList.Add(CalibTable.Columns.IndexOf("P2_Conductivity"));
				XOrdinalList.Add(CalibTable.Columns.IndexOf("P3_Conductivity"));
				XOrdinalList.Add(CalibTable.Columns.IndexOf("P4_Conductivity"));
				XOrdinalList.Add(CalibTable.Columns.IndexOf("P5_Conductivity"));
			}

			if (YOrdinalList == null)
			{
				// order the y values as specified in prototype file
				YOrdinalList = new System.Collections.ArrayList();
	
				YOrdinalList.Add(CalibTable.Columns.IndexOf("P1_Conductance"));
				YOrdinalList.Add(CalibTable.Columns.IndexOf("P2_Conductance"));
				YOrdinalList.Add(CalibTable.Columns.IndexOf("P3_Conductance"));
				YOrdinalList.Add(CalibTable.Columns.IndexOf("P4_Conductance"));
				YOrdinalList.Add(CalibTable.Columns.IndexOf("P5_Conductance"));

				DateTimeOrdinal  = CalibTable.Columns.IndexOf("DateTime");
				NumPointsOrdinal = CalibTable.Columns.IndexOf("NumPoints");
				CalIdOrdinal = CalibTable.Columns.IndexOf("COND_CalibrationID");
			}
		}

		public override void InitializeView(DataSet dataSet, Topos.SessionTypes.ViewDataState dataInit)
		{
			base.InitializeView(dataSet, dataInit);
			return;
		}
		#region Component Designer generated code
		private void InitializeComponent()
		{
		}
		#endregion
	}
}
