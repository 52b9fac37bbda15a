// Stand-in for the host's browser dialog (Sherpa.SherpaBSTier.BrowserDlg), the base of the add-in's
// setup screens: a selection panel on the left, the browser grid, and Apply / Get All / Get Selected
// (or Delete) / Cancel.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Sherpa.BSTierInterface;
using Sherpa.DataTierInterface;
using Topos.ToposExceptions;
using Topos.Utility;

namespace Sherpa.SherpaBSTier
{
    public class BrowserDlg : Form, IBSTierSetup
    {
        private readonly BSTier mBSTier;
        private readonly ISetupParams mSetupParams;
        private DataSet mDataSet;
        private readonly Panel mPanelSelect = new Panel();
        private readonly DataGridView mGrid = new DataGridView();
        protected Button btnApply = new Button();
        protected Button btnGetAll = new Button();
        private readonly Button btnGetSelected = new Button();
        private readonly Button btnCancel = new Button();

        public BrowserDlg() { }

        public BrowserDlg(BSTier bsTier, ISetupParams setupParams)
        {
            mBSTier = bsTier;
            mSetupParams = setupParams;
            Text = "Query Browser";
            mPanelSelect.Dock = DockStyle.Left;
            mPanelSelect.Width = 240;
            mGrid.Name = "grid";
            mGrid.Dock = DockStyle.Fill;
            mGrid.ReadOnly = true;
            mGrid.AllowUserToAddRows = false;
            mGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            btnApply.Text = "Apply";
            btnApply.Click += delegate { Apply(); };
            btnGetAll.Text = IsDeleteBrowser() ? "Delete" : "Get All";
            btnGetAll.Click += delegate { if (IsDeleteBrowser()) { if (DeleteSelectedRecords()) Apply(); } else Accept(false); };
            btnGetSelected.Text = "Get Selected";
            btnGetSelected.Visible = !IsDeleteBrowser() && DefineManualSelectKey() != null;
            btnGetSelected.Click += delegate { Accept(true); };
            btnCancel.Text = IsDeleteBrowser() ? "Close" : "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            buttons.Controls.AddRange(new Control[] { btnApply, btnGetAll, btnGetSelected, btnCancel });
            Controls.Add(mGrid);
            Controls.Add(mPanelSelect);
            Controls.Add(buttons);
        }

        protected Panel PanelSelect { get { return mPanelSelect; } }
        protected DataSet DataSetRef { get { return mDataSet; } }
        protected BSTier BSTierRef { get { return mBSTier; } }
        protected int GridRowCount { get { return mGrid.Rows.Count; } }
        protected bool GridRowSelected(int row) { return mGrid.Rows[row].Selected; }

        protected virtual string DefineManualSelectKey() { return null; }
        protected virtual DataTable SelectTable(DataSet dataSet) { return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null; }
        protected virtual void InitDerivedBrowserParam() { }
        protected virtual void InitDerivedSelectionParam() { }
        protected virtual bool IsDeleteBrowser() { return false; }
        protected virtual bool DeleteSelectedRecords() { return false; }
        protected virtual DataSet GetBrowserData()
        {
            try { return mBSTier.GetBrowserData(); }
            catch (BSTierException e)
            {
                ExceptionMessageBox.Show("Failure querying the database to retrieve the Browser Data", e);
                return null;
            }
        }

        protected DataTable GetTable(string tableName) { return mDataSet == null ? null : mDataSet.Tables[tableName]; }

        protected void SetColumnWidth(int band, string columnName, int width)
        {
            if (band == 0 && mGrid.Columns.Contains(columnName)) mGrid.Columns[columnName].Width = width;
        }

        public bool RunSetup() { return ShowDialog() == DialogResult.OK; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Apply();
        }

        /// <summary>Queries the browser data with the current selections and shows it.</summary>
        protected void Apply()
        {
            InitDerivedBrowserParam();
            mDataSet = GetBrowserData();
            mGrid.DataSource = mDataSet == null ? null : SelectTable(mDataSet);
            InitDerivedSelectionParam();
            btnApply.Enabled = false;
            btnGetAll.Enabled = true;
        }

        private void Accept(bool selectedOnly)
        {
            BrowserParam param = mSetupParams as BrowserParam;
            if (param != null)
            {
                param.SampleIDs.Clear();
                string key = DefineManualSelectKey();
                if (selectedOnly)
                    foreach (DataGridViewRow row in mGrid.SelectedRows)
                        param.SampleIDs.Add(((DataRowView)row.DataBoundItem).Row[key]);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
