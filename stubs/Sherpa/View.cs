// Stand-in for the host's view framework (Sherpa.View, Sherpa.View.Chart, Sherpa.View.Research):
// a view is a Form that the host shows as an MDI child, built from its prop and the session.
// Its PanelMain fills the view only while it holds controls, so it covers no view's own layout.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Sherpa.SherpaBSTier;
using SoftwareFX.ChartFX;
using Topos.SessionTypes;

namespace Sherpa.View
{
    /// <summary>The session a view belongs to, as the host hands it in.</summary>
    public interface ISession
    {
        BSTier SessionBSTier { get; }
    }

    [Serializable]
    public class SherpaViewProp
    {
        public virtual void SaveProp(Stream stream)
        {
            new BinaryFormatter().Serialize(stream, this);
        }
    }

    public class SherpaView : Form
    {
        private readonly Panel mPanelMain = new Panel();

        public SherpaView()
        {
            mPanelMain.Dock = DockStyle.Fill;
            mPanelMain.Visible = false;
            ControlEventHandler holdsControls = (s, e) => mPanelMain.Visible = mPanelMain.Controls.Count > 0;
            mPanelMain.ControlAdded += holdsControls;
            mPanelMain.ControlRemoved += holdsControls;
            Controls.Add(mPanelMain);
        }

        public SherpaView(SherpaViewProp prop, ISession iSess) : this()
        {
            ViewProp = prop;
            Session = iSess;
        }

        public SherpaViewProp ViewProp { get; private set; }
        public ISession Session { get; private set; }
        public string ViewText { get; set; }
        public DataSet SessData { get; private set; }
        protected Panel PanelMain { get { return mPanelMain; } }

        public virtual void InitializeView(DataSet dataSet, ViewDataState dataInit)
        {
            SessData = dataSet;
        }

        /// <summary>Writes the view's prop; the host builds the view again from it.</summary>
        public virtual bool SaveView(Stream stream)
        {
            ViewProp.SaveProp(stream);
            return true;
        }

        public virtual void LoadView(Stream stream)
        {
            ViewProp = (SherpaViewProp)new BinaryFormatter().Deserialize(stream);
        }

        public virtual void PrintView()
        {
            Bitmap image = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += (s, e) => e.Graphics.DrawImage(image, e.MarginBounds.Location);
            using (PrintDialog dlg = new PrintDialog { Document = doc })
                if (dlg.ShowDialog() == DialogResult.OK) doc.Print();
        }
    }
}

namespace Sherpa.View.Chart
{
    using Sherpa.View;

    [Serializable]
    public class ChartViewProp : SherpaViewProp, ISerializable
    {
        public enum ChartIntervalType { NONE, DATE_DAY }

        public ChartViewProp() { }

        protected ChartViewProp(SerializationInfo info, StreamingContext ctxt)
        {
            IntervalType = (ChartIntervalType)info.GetValue("IntervalType", typeof(ChartIntervalType));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("IntervalType", IntervalType);
        }

        public ChartIntervalType IntervalType { get; set; }
    }

    /// <summary>A chart of the session's first table: its first column gives X, its numeric columns the series.</summary>
    public class ChartView : SherpaView
    {
        private readonly SoftwareFX.ChartFX.Chart mChart = new SoftwareFX.ChartFX.Chart();

        public ChartView() { }

        public ChartView(SherpaViewProp prop, ISession iSess) : base(prop, iSess)
        {
            mChart.Dock = DockStyle.Fill;
            mChart.Titles.Add(new TitleDockable());
            PanelMain.Controls.Add(mChart);
        }

        protected SoftwareFX.ChartFX.Chart Chart { get { return mChart; } }
        protected DataTable ChartData { get; private set; }

        /// <summary>The host's chart designer (true) or standard view (false).</summary>
        public bool DesignerMode { set { if (value) InitializeDesignerView(); else InitializeStandardView(); } }

        protected virtual void InitializeDesignerView() { mChart.ToolBar = true; }
        protected virtual void InitializeStandardView() { mChart.ToolBar = false; }

        public override void InitializeView(DataSet dataSet, ViewDataState dataInit)
        {
            base.InitializeView(dataSet, dataInit);
            if (dataSet == null || dataSet.Tables.Count == 0) return;
            DataTable source = dataSet.Tables[0];
            DataTable data = new DataTable(source.TableName);
            List<double[]> columns = new List<double[]>();
            for (int c = 0; c < source.Columns.Count; c++)
            {
                double[] values = new double[source.Rows.Count];
                bool numeric = true;
                for (int r = 0; r < values.Length; r++)
                {
                    object v = source.Rows[r][c];
                    if (v is DateTime) { values[r] = ((DateTime)v).ToOADate(); numeric &= c == 0; }
                    else numeric &= v != DBNull.Value && double.TryParse(Convert.ToString(v), NumberStyles.Float, CultureInfo.CurrentCulture, out values[r]);
                }
                if (!numeric) continue;
                data.Columns.Add(source.Columns[c].ColumnName, typeof(double));
                columns.Add(values);
            }
            for (int r = 0; r < source.Rows.Count; r++)
                data.Rows.Add(columns.ConvertAll(values => (object)values[r]).ToArray());
            ChartData = data;
            mChart.DataType[0] = DataType.XValue;
            mChart.DataSource = data;
            mChart.Refresh();
        }
    }
}

namespace Sherpa.View.Research
{
    using Sherpa.View;

    /// <summary>A grid of the session's first table, bound through the view's BindingContext.</summary>
    public class ResearchView : SherpaView
    {
        private readonly UltraGrid mGrid = new UltraGrid();

        public ResearchView() { }

        public ResearchView(SherpaViewProp prop, ISession iSess) : base(prop, iSess)
        {
            mGrid.Dock = DockStyle.Fill;
            PanelMain.Controls.Add(mGrid);
        }

        public UltraGrid Grid { get { return mGrid; } }

        public override void InitializeView(DataSet dataSet, ViewDataState dataInit)
        {
            base.InitializeView(dataSet, dataInit);
            if (dataSet == null || dataSet.Tables.Count == 0) return;
            mGrid.DataMember = dataSet.Tables[0].TableName;
            mGrid.DataSource = dataSet;
            mGrid.Refresh();
        }

        public void SetColumnWidth(int band, string columnName, int width)
        {
            if (band == 0 && mGrid.View.Columns.Contains(columnName)) mGrid.View.Columns[columnName].Width = width;
        }

        public void SetRowSelected(int row)
        {
            if (row >= mGrid.View.Rows.Count) return;
            mGrid.View.ClearSelection();
            mGrid.View.Rows[row].Selected = true;
            mGrid.View.CurrentCell = mGrid.View.Rows[row].Cells[0];
        }
    }

    public class JournalResearchView : ResearchView
    {
        public JournalResearchView() { }
        public JournalResearchView(SherpaViewProp prop, ISession iSess) : base(prop, iSess) { }
    }
}
