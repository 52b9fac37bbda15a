/*
 * Specializes the calibration chart view for pH. Its overridden properties give the base class the
 * pH table name, the calibration type and the axis labels, pH against mV. BuildOrdinals maps five
 * calibration points, plus the date, point-count and ID columns, to column indexes in that table.
 */
using System;
using System.Collections;
using SoftwareFX.ChartFX;
using System.Data;
using System.Drawing.Printing;
using Sherpa.View;
using Sherpa.View.Chart;
using Topos.SessionTypes;
using System.ComponentModel;
using System.Windows.Forms;

namespace WelmeTo.StarView
{
	/// <summary>
	/// Chart view for pH calibration plots.
	/// </summary>
	public class NavigatorPHCalibChartView : NavigatorCalibChartView
	{
		private System.ComponentModel.Container components = null;

		public NavigatorPHCalibChartView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Name, Text and ViewText are set after the base constructor has run, so these values
		/// replace whatever it assigned.
		/// </summary>
		public NavigatorPHCalibChartView(SherpaViewProp prop, ISession iSess) : base(prop, iSess)
		{
			InitializeComponent();

			//
			// Override the base view settings
			//
			base.Name = "StarNavigatorPHCalChartView";
			this.Text = "pH Calibration Plots";
			base.ViewText = "pH Calibration Plots";
		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override string CalibTableName 
		{
			get 
			{
				return mTableName;
			}
		}

		protected override string CalibType 
		{
			get 
			{
				return mCalibType;
			}
		}

		protected override string XAxisLabel 
		{
			get 
			{
				return mXAxisLabel;
			}
		}

		protected override string YAxisLabel 
		{
			get 
			{
				return mYAxisLabel;
			}
		}

		/// <summary>
		/// Returned by the property overrides above; changing them points the view at another table
		/// or other labels.
		/// </summary>
		string 	mTableName = "Calibration_pH";
		string 	mCalibType = "pH";
		string 	mXAxisLabel = "pH";
		string 	mYAxisLabel = "mV";

		/// <summary>
		/// Each list is built once, on the first call while it is null. IndexOf yields -1 for a
		/// missing column rather than failing. Entry k of the X list pairs with entry k of the Y
		/// list: point k+1's standard value against its mV reading. The date, point-count and ID
		/// ordinals are set only together with the Y list.
		/// </summary>
		protected override void BuildOrdinals() 
		{
			if (this.XOrdinalList == null) 
			{
				this.XOrdinalList = new ArrayList();
				this.XOrdinalList.Add(this.CalibTable.Columns.IndexOf("P1_StandardValue"));
				this.XOrdinalList.Add(this.CalibTable.Columns.IndexOf("P2_StandardValue"));
				this.XOrdinalList.Add(this.CalibTable.Columns.IndexOf("P3_StandardValue"));
				this.XOrdinalList.Add(this.CalibTable.Columns.IndexOf("P4_StandardValue"));
				this.XOrdinalList.Add(this.CalibTable.Columns.IndexOf("P5_StandardValue"));
 			}
			if(this.YOrdinalList == null) 
			{
				this.YOrdinalList = new ArrayList();
				this.YOrdinalList.Add(this.CalibTable.Columns.IndexOf("P1_mV"));
				this.YOrdinalList.Add(this.CalibTable.Columns.IndexOf("P2_mV"));
				this.YOrdinalList.Add(this.CalibTable.Columns.IndexOf("P3_mV"));
				this.YOrdinalList.Add(this.CalibTable.Columns.IndexOf("P4_mV"));
				this.YOrdinalList.Add(this.CalibTable.Columns.IndexOf("P5_mV"));
				this.DateTimeOrdinal = this.CalibTable.Columns.IndexOf("DateTime");
				this.NumPointsOrdinal = this.CalibTable.Columns.IndexOf("NumPoints");
				this.CalIdOrdinal = this.CalibTable.Columns.IndexOf("PH_CalibrationID");
			}
		}

		public override void InitializeView( DataSet dataSet, ViewDataState dataInit )
		{
			base.InitializeView(dataSet,dataInit);
        }

        #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
        #endregion
    }
}
