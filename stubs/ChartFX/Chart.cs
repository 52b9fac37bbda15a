// Stand-in for the ChartFX chart control (SoftwareFX.ChartFX), which can't be had: it keeps the
// series' values, legends, titles and axis settings, and paints each series as a line with a
// marker of MarkerSize at each point (on a log scale where an axis has a LogBase) with its legend
// and the title, and nothing more.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using SoftwareFX.ChartFX.Borders;

namespace SoftwareFX.ChartFX.Borders
{
    public enum ImageBorderType { Work }
    /// <summary>
    /// The border type is ignored and BorderObject is never drawn in this stub, whereas ChartFX
    /// draws the chosen image border around the chart.
    /// </summary>
    public class ImageBorder { public ImageBorder(ImageBorderType type) { } }
}

namespace SoftwareFX.ChartFX
{
    public enum COD { Values, XValues }
    public enum ClearDataFlag { All }
    public enum Gallery { Lines }
    public enum DataType { Value, XValue, NotUsed }

    /// <summary>
    /// Font is stored, but this stub paints every title in the control's Font, unlike ChartFX,
    /// which uses the title's own Font.
    /// </summary>
    public class Title { public string Text { get; set; } public Font Font { get; set; } }
    public class TitleDockable : Title { }
    /// <summary>
    /// Decimals is kept, but this stub draws no axis labels at all, while ChartFX formats its axis
    /// labels to that many decimals.
    /// </summary>
    public class LabelsFormat { public int Decimals { get; set; } }

    public class Axis
    {
        public Axis() { Title = new Title(); LabelsFormat = new LabelsFormat(); AutoScale = true; ForceZero = true; }
        public Title Title { get; private set; }
        public LabelsFormat LabelsFormat { get; private set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public bool AutoScale { get; set; }
        public bool ForceZero { get; set; }
        public double LogBase { get; set; }
        internal double ZoomMin = double.NaN, ZoomMax = double.NaN;
        public void Zoom(double min, double max) { ZoomMin = min; ZoomMax = max; }
        public void ZoomOff() { ZoomMin = ZoomMax = double.NaN; }

        /// <summary>Where a value stands on the axis: its logarithm when LogBase is set.</summary>
        internal double Scale(double value) { return LogBase > 0 ? Math.Log(value, LogBase) : value; }
    }

    /// <summary>Series × point values; 1e108 is a point not drawn.</summary>
    public class ValueArray
    {
        internal double[,] Data = new double[0, 0];
        public double this[int series, int point] { get { return Data[series, point]; } set { Data[series, point] = value; } }
    }

    public class StringArray
    {
        internal readonly Dictionary<int, string> Items = new Dictionary<int, string>();
        public string this[int index] { get { string s; return Items.TryGetValue(index, out s) ? s : null; } set { Items[index] = value; } }
    }

    public class DataTypeArray
    {
        internal readonly Dictionary<int, DataType> Items = new Dictionary<int, DataType>();
        public DataType this[int column] { get { DataType t; return Items.TryGetValue(column, out t) ? t : DataType.Value; } set { Items[column] = value; } }
    }

    public class DataSourceSettings
    {
        private readonly Chart mChart;
        internal DataSourceSettings(Chart chart) { mChart = chart; }
        public object DataSource { get { return mChart.DataSource; } set { mChart.DataSource = value; } }
    }

    public class Printer
    {
        private readonly Chart mChart;
        internal Printer(Chart chart) { mChart = chart; }

        public void PrintDialog()
        {
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += (s, e) => mChart.Draw(e.Graphics, e.MarginBounds);
            using (PrintDialog dlg = new PrintDialog { Document = doc })
                if (dlg.ShowDialog() == DialogResult.OK) doc.Print();
        }
    }

    public class Chart : Control
    {
        private static readonly Color[] Colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };
        private object mDataSource;

        public Chart()
        {
            AxisX = new Axis();
            AxisY = new Axis();
            Titles = new List<TitleDockable>();
            Value = new ValueArray();
            XValue = new ValueArray();
            SerLeg = new StringArray();
            DataType = new DataTypeArray();
            DataSourceSettings = new DataSourceSettings(this);
            Printer = new Printer(this);
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public List<TitleDockable> Titles { get; private set; }
        public ValueArray Value { get; private set; }
        public ValueArray XValue { get; private set; }
        public StringArray SerLeg { get; private set; }
        public DataTypeArray DataType { get; private set; }
        public DataSourceSettings DataSourceSettings { get; private set; }
        public Printer Printer { get; private set; }
        /// <summary>
        /// ToolBar, DataEditor and SerLegBox are only stored: this stub shows no toolbar, data
        /// editor or legend box, and writes each series name beside the plot whatever SerLegBox
        /// holds, while ChartFX shows these parts when the flags are true.
        /// </summary>
        public bool ToolBar { get; set; }
        public bool DataEditor { get; set; }
        public bool SerLegBox { get; set; }
        public string DesignTimeData { get; set; }
        /// <summary>
        /// Gallery is ignored here and every series is drawn as a line; in ChartFX the gallery
        /// chooses the chart type.
        /// </summary>
        public Gallery Gallery { get; set; }
        public int LineWidth { get; set; }
        public short MarkerSize { get; set; }
        public ImageBorder BorderObject { get; set; }

        /// <summary>A DataTable whose XValue column gives the X values and whose other double columns are series.</summary>
        public object DataSource { get { return mDataSource; } set { mDataSource = value; Invalidate(); } }

        public int NSeries
        {
            get { return Value.Data.GetLength(0); }
            set { Resize(value, NValues); }
        }

        public int NValues
        {
            get { return Value.Data.GetLength(1); }
            set { Resize(NSeries, value); }
        }

        private void Resize(int series, int values)
        {
            if (series == NSeries && values == NValues) return;
            Value.Data = new double[series, values];
            XValue.Data = new double[series, values];
        }

        public void OpenData(COD what, int series, int values) { Resize(series, values); }
        public void CloseData(COD what) { Invalidate(); }

        public void ClearData(ClearDataFlag flag)
        {
            Resize(0, 0);
            SerLeg.Items.Clear();
            mDataSource = null;
            Invalidate();
        }

        /// <summary>The series to draw: from the DataSource where one is set, else from the values.</summary>
        private List<KeyValuePair<string, List<PointF>>> Series()
        {
            List<KeyValuePair<string, List<PointF>>> all = new List<KeyValuePair<string, List<PointF>>>();
            DataTable table = mDataSource as DataTable;
            if (table != null)
            {
                int x = 0;
                for (int c = 0; c < table.Columns.Count; c++) if (DataType[c] == ChartFX.DataType.XValue) x = c;
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    if (c == x || table.Columns[c].DataType != typeof(double)) continue;
                    List<PointF> points = new List<PointF>();
                    foreach (DataRow r in table.Rows)
                        if (r[c] != DBNull.Value) points.Add(new PointF(Convert.ToSingle(r[x]), Convert.ToSingle(r[c])));
                    all.Add(new KeyValuePair<string, List<PointF>>(table.Columns[c].ColumnName, points));
                }
                return all;
            }
            for (int s = 0; s < NSeries; s++)
            {
                List<PointF> points = new List<PointF>();
                for (int p = 0; p < NValues; p++)
                    if (Value[s, p] != 1e108) points.Add(new PointF((float)XValue[s, p], (float)Value[s, p]));
                if (points.Count > 0) all.Add(new KeyValuePair<string, List<PointF>>(SerLeg[s] ?? "Series " + (s + 1), points));
            }
            return all;
        }

        private static void Range(Axis axis, IEnumerable<float> values, out double min, out double max)
        {
            min = double.MaxValue; max = double.MinValue;
            foreach (float v in values) { min = Math.Min(min, v); max = Math.Max(max, v); }
            if (axis.ForceZero) { min = Math.Min(min, 0); max = Math.Max(max, 0); }
            if (!axis.AutoScale) { min = axis.Min; max = axis.Max; }
            if (!double.IsNaN(axis.ZoomMin)) { min = axis.ZoomMin; max = axis.ZoomMax; }
            min = axis.Scale(min);
            max = axis.Scale(max);
            if (min >= max) { min -= 1; max += 1; }
        }

        internal void Draw(Graphics g, Rectangle bounds)
        {
            List<KeyValuePair<string, List<PointF>>> series = Series();
            // Titles after the first are not drawn in this stub, unlike ChartFX, which shows each
            // title in the list.
            string title = Titles.Count > 0 ? Titles[0].Text : null;
            if (title != null) g.DrawString(title, Font, Brushes.Black, bounds.Left + 4, bounds.Top + 2);
            Rectangle plot = new Rectangle(bounds.Left + 50, bounds.Top + 24, Math.Max(10, bounds.Width - 220), Math.Max(10, bounds.Height - 60));
            g.DrawRectangle(Pens.Gray, plot);
            g.DrawString(AxisX.Title.Text ?? "", Font, Brushes.Black, plot.Left, plot.Bottom + 16);
            g.DrawString(AxisY.Title.Text ?? "", Font, Brushes.Black, bounds.Left + 2, plot.Top - 14);
            List<PointF> allPoints = new List<PointF>();
            foreach (KeyValuePair<string, List<PointF>> s in series) allPoints.AddRange(s.Value);
            if (allPoints.Count == 0) return;
            double x0, x1, y0, y1;
            Range(AxisX, allPoints.ConvertAll(p => p.X), out x0, out x1);
            Range(AxisY, allPoints.ConvertAll(p => p.Y), out y0, out y1);
            for (int s = 0; s < series.Count; s++)
            {
                List<PointF> pts = series[s].Value.ConvertAll(p => new PointF(
                    plot.Left + (float)((AxisX.Scale(p.X) - x0) / (x1 - x0) * plot.Width),
                    plot.Bottom - (float)((AxisY.Scale(p.Y) - y0) / (y1 - y0) * plot.Height)));
                using (Pen pen = new Pen(Colors[s % Colors.Length], Math.Max(1, LineWidth)))
                using (Brush brush = new SolidBrush(pen.Color))
                {
                    if (pts.Count > 1) g.DrawLines(pen, pts.ToArray());
                    foreach (PointF p in pts) g.FillRectangle(brush, p.X - MarkerSize / 2f, p.Y - MarkerSize / 2f, MarkerSize, MarkerSize);
                    g.DrawString(series[s].Key, Font, brush, plot.Right + 8, plot.Top + 16 * s);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }
    }
}
