// Stand-in for the Infragistics grid (Infragistics.Win.UltraWinGrid), which can't be had: a plain
// DataGridView showing band 0, and below it one DataGridView per child band, following the current
// row of band 0; with the bands, rows, child bands and cells the views read.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>Raises Changed when set, so that the grid shows the new colour.</summary>
    public class Appearance
    {
        private Color mBackColor;
        internal event EventHandler Changed;
        public Color BackColor { get { return mBackColor; } set { mBackColor = value; if (Changed != null) Changed(this, EventArgs.Empty); } }
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public class AfterSelectChangeEventArgs : EventArgs { }
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    public class ColumnHeader
    {
        private string mCaption;
        internal event EventHandler Changed;
        public string Caption { get { return mCaption; } set { mCaption = value; if (Changed != null) Changed(this, EventArgs.Empty); } }
    }

    public class UltraGridColumn
    {
        internal UltraGridColumn(string key, EventHandler changed)
        {
            Key = key;
            Header = new ColumnHeader { Caption = key };
            CellAppearance = new Appearance();
            Header.Changed += changed;
            CellAppearance.Changed += changed;
        }
        public string Key { get; private set; }
        public ColumnHeader Header { get; private set; }
        public Appearance CellAppearance { get; private set; }
    }

    /// <summary>A table's layout: band 0 is the bound table, the others its child relations.</summary>
    public class UltraGridBand
    {
        internal UltraGridBand(DataTable table, EventHandler changed)
        {
            Table = table;
            Columns = new List<UltraGridColumn>();
            foreach (DataColumn c in table.Columns) Columns.Add(new UltraGridColumn(c.ColumnName, changed));
        }
        internal DataTable Table { get; private set; }
        public List<UltraGridColumn> Columns { get; private set; }
    }

    public class UltraGridLayout { public List<UltraGridBand> Bands { get; internal set; } }

    /// <summary>
    /// Cell values cannot be set outside this stub, unlike Infragistics, where a cell's Value can
    /// be set.
    /// </summary>
    public class UltraGridCell { public object Value { get; internal set; } }

    public class UltraGridRow
    {
        private readonly UltraGrid mGrid;
        private readonly int mIndex;
        private readonly DataRow mRow;

        internal UltraGridRow(UltraGrid grid, int index, DataRow row) { mGrid = grid; mIndex = index; mRow = row; }

        public bool Selected
        {
            // A row of a child band has index -1 and always reads as not selected here, while
            // Infragistics keeps selection for child rows too.
            get { return mIndex >= 0 && mGrid.View.Rows[mIndex].Selected; }
            set { mGrid.View.Rows[mIndex].Selected = value; }
        }

        public List<UltraGridCell> Cells
        {
            get { return new List<UltraGridCell>(Array.ConvertAll(mRow.ItemArray, v => new UltraGridCell { Value = v })); }
        }

        public List<UltraGridChildBand> ChildBands
        {
            get
            {
                List<UltraGridChildBand> bands = new List<UltraGridChildBand>();
                foreach (UltraGridBand band in mGrid.DisplayLayout.Bands)
                    foreach (DataRelation rel in mRow.Table.ChildRelations)
                        if (rel.ChildTable == band.Table)
                            bands.Add(new UltraGridChildBand(mGrid, band, mRow.GetChildRows(rel)));
                return bands;
            }
        }
    }

    public class UltraGridChildBand
    {
        internal UltraGridChildBand(UltraGrid grid, UltraGridBand band, DataRow[] rows)
        {
            Band = band;
            Rows = new List<UltraGridRow>(Array.ConvertAll(rows, r => new UltraGridRow(grid, -1, r)));
        }
        public UltraGridBand Band { get; private set; }
        public List<UltraGridRow> Rows { get; private set; }
    }

    public class UltraGrid : UserControl, ISupportInitialize
    {
        internal readonly DataGridView View = NewView();
        private readonly Panel mChildPanel = new Panel { Dock = DockStyle.Bottom, Height = 200, AutoScroll = true, Visible = false };
        private readonly List<DataGridView> mChildViews = new List<DataGridView>();
        private object mDataSource;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout { Bands = new List<UltraGridBand>() };
            View.Dock = DockStyle.Fill;
            View.SelectionChanged += delegate
            {
                if (AfterSelectChange != null && !Disposing && !IsDisposed) AfterSelectChange(this, new AfterSelectChangeEventArgs());
            };
            View.DataBindingComplete += delegate { ApplyLayout(); };
            Controls.Add(View);
            Controls.Add(mChildPanel);
        }

        private static DataGridView NewView()
        {
            return new DataGridView { ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        }

        public event AfterSelectChangeEventHandler AfterSelectChange;
        public UltraGridLayout DisplayLayout { get; private set; }
        public string DataMember { get; set; }

        /// <summary>A DataTable, or a DataSet with DataMember naming its table; each child relation gets a grid bound through it.</summary>
        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                mDataSource = value;
                DataTable table = value as DataTable ?? (value is DataSet ? ((DataSet)value).Tables[DataMember] : null);
                DisplayLayout.Bands.Clear();
                foreach (DataGridView child in mChildViews) child.Dispose();
                mChildViews.Clear();
                EventHandler changed = delegate { ApplyLayout(); };
                if (table != null)
                {
                    DisplayLayout.Bands.Add(new UltraGridBand(table, changed));
                    foreach (DataRelation rel in table.ChildRelations)
                    {
                        DisplayLayout.Bands.Add(new UltraGridBand(rel.ChildTable, changed));
                        DataGridView child = NewView();
                        child.Name = rel.RelationName;
                        child.Dock = DockStyle.Top;
                        child.Height = 70;
                        child.DataBindingComplete += delegate { ApplyLayout(); };
                        mChildPanel.Controls.Add(child);
                        child.BringToFront();
                        mChildViews.Add(child);
                        // Mono can't bind through a relation of an empty table: such a child grid stays empty.
                        if (table.Rows.Count == 0) continue;
                        child.DataSource = value;
                        child.DataMember = (value is DataSet ? DataMember + "." : "") + rel.RelationName;
                    }
                }
                mChildPanel.Visible = mChildViews.Count > 0;
                View.DataSource = null;
                View.DataSource = value;
                View.DataMember = value is DataSet ? DataMember : "";
                View.ClearSelection();
            }
        }

        public List<UltraGridRow> Rows
        {
            get
            {
                List<UltraGridRow> rows = new List<UltraGridRow>();
                // While the grid rebinds, a row may have no bound item yet; it is not a row of the table.
                for (int i = 0; i < View.Rows.Count; i++)
                {
                    DataRowView item = View.Rows[i].DataBoundItem as DataRowView;
                    if (item != null) rows.Add(new UltraGridRow(this, i, item.Row));
                }
                return rows;
            }
        }

        /// <summary>Shows each band's captions and cell colours.</summary>
        public override void Refresh()
        {
            ApplyLayout();
            base.Refresh();
        }

        private void ApplyLayout()
        {
            for (int i = 0; i < DisplayLayout.Bands.Count && i <= mChildViews.Count; i++)
            {
                DataGridView view = i == 0 ? View : mChildViews[i - 1];
                foreach (UltraGridColumn col in DisplayLayout.Bands[i].Columns)
                    if (view.Columns.Contains(col.Key))
                    {
                        view.Columns[col.Key].HeaderText = col.Header.Caption;
                        if (!col.CellAppearance.BackColor.IsEmpty) view.Columns[col.Key].DefaultCellStyle.BackColor = col.CellAppearance.BackColor;
                    }
            }
        }

        /// <summary>
        /// Both calls do nothing in this stub, whereas the Infragistics grid holds back its setup
        /// until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
