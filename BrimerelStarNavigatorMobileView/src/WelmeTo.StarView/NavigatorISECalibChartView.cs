/*
 * Supplies the ISE-specific settings for a calibration chart view: fixed table name, calibration
 * type and axis labels through overridden properties, and the column ordinals used to locate data
 * in the calibration table. BuildOrdinals resolves five standard-value columns for X and five
 * millivolt columns for Y, plus date, point-count, ID and units columns, and keeps them cached
 * once set. The session constructor also names the view and puts the X axis on a logarithmic
 * scale.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using Sherpa.View;
using SoftwareFX.ChartFX;
using Topos.SessionTypes;
using Topos.Security;
namespace WelmeTo.StarView
{
	/// <summary>
	/// Summary description for NavigatorISECalibChartView.
	/// </summary>
	public class NavigatorISECalibChartView : NavigatorCalibChartView
	{
		private System.ComponentModel.Container components = null;

        private string mTableName = "Calibration_ISE";
        private string mCalibType = "ISE";
        private string mXAxisLabel = "ISE";
        private string mYAxisLabel = "mV";


		/// <summary>
		/// Sets no names or axis settings; only the empty designer method runs.
		/// </summary>
		public NavigatorISECalibChartView()
		{
			InitializeComponent();
		}

        public NavigatorISECalibChartView(SherpaViewProp prop, ISession iSess)
            : base(prop, iSess)
        {
            InitializeComponent();

            Name = "StarNavigatorISECalChartView";
            this.Text = "ISE Calibration Plots";
            ViewText = "ISE Calibration Plots";

            // Set the X axis properties
            this.Chart.AxisX.ForceZero = false;
            // Base-ten log scale for standard values; with ForceZero off the axis is not pulled
            // down to zero, which a log scale cannot plot.
            this.Chart.AxisX.LogBase = 10.0;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region overrides

        protected override string CalibTableName
        {
            get { return this.mTableName; }
        }

        protected override string CalibType
        {
            get { return this.mCalibType; }
        }

        protected override string XAxisLabel
        {
            get { return this.mXAxisLabel; }
        }

        protected override string YAxisLabel
        {
            get { return this.mYAxisLabel; }
        }

        protected override void BuildOrdinals()
        {
            // The null check means each list is built once and reused on later calls. IndexOf
            // returns -1 for a missing column, so a table without, for example, P4_StandardValue
            // stores -1 at that slot instead of throwing.
            if (XOrdinalList == null)
            {
                XOrdinalList = new System.Collections.ArrayList();
                XOrdinalList.Add(CalibTable.Columns.IndexOf("P1_StandardValue"));
                XOrdinalList.Add(CalibTable.Columns.IndexOf("P2_StandardValue"));
                XOrdinalList.Add(CalibTable.Columns.IndexOf("P3_StandardValue"));
                XOrdinalList.Add(CalibTable.Columns.IndexOf("P4_StandardValue"));
                XOrdinalList.Add(CalibTable.Columns.IndexOf("P5_StandardValue"));
            }

            if (YOrdinalList == null)
            {
                YOrdinalList = new System.Collections.ArrayList();
                // Added in the same P1 to P5 order as the X list, so index i in both lists refers
                // to the same calibration point.
                YOrdinalList.Add(CalibTable.Columns.IndexOf("P1_mV"));
                YOrdinalList.Add(CalibTable.Columns.IndexOf("P2_mV"));
                YOrdinalList.Add(CalibTable.Columns.IndexOf("P3_mV"));
                YOrdinalList.Add(CalibTable.Columns.IndexOf("P4_mV"));
                YOrdinalList.Add(CalibTable.Columns.IndexOf("P5_mV"));

                // These four ordinals are set only inside this branch, so they stay unchanged
                // whenever YOrdinalList was already built.
                DateTimeOrdinal = CalibTable.Columns.IndexOf("DateTime");
                NumPointsOrdinal = CalibTable.Columns.IndexOf("NumPoints");
                CalIdOrdinal = CalibTable.Columns.IndexOf("ISE_CalibrationID");
                UnitsOrdinal = CalibTable.Columns.IndexOf("Units");
            }
        }

        public override void InitializeView(DataSet dataSet, ViewDataState dataInit)
        {
            base.InitializeView(dataSet, dataInit);
        }

        #endregion
		#region Designer generated code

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
