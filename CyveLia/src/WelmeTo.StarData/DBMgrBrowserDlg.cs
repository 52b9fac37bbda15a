/*
 * Provides a sample-browser dialog on top of BrowserDlg: a side panel with a date range,
 * measurement-type checkboxes and meter, user and folder filters. The constructor copies a
 * SampleBrowserParam into the controls, and InitDerivedBrowserParam writes the controls back into
 * that same object. InitDerivedSelectionParam refills the three combos from lookup tables while
 * keeping the user's picks. GetBrowserData fetches a DataSet through BSTierRef, and
 * DeleteSelectedRecords removes the checked grid rows from its "Samples" table. Most control
 * changes re-enable the Apply button, and a date change also disables Get All.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Sherpa.BSTierInterface;
using Sherpa.SherpaBSTier;

using Infragistics.Win.UltraWinTabControl;

namespace WelmeTo.StarData
{
	public class DBMgrBrowserDlg : Sherpa.SherpaBSTier.BrowserDlg
	{
        /// <summary>
        /// Sentinel first entry of each filter combo; when it is selected, InitDerivedBrowserParam
        /// leaves the matching list empty instead of adding a filter value.
        /// </summary>
        private const string mAllString = "All";
        /// <summary>
        /// Table shown in the grid and deleted from; SelectTable and DeleteSelectedRecords both
        /// index the DataSet by this name.
        /// </summary>
        private const string mParentTable = "Samples";

        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private System.Windows.Forms.Label label3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbxMV;
        private System.Windows.Forms.CheckBox cbxRES;
        private System.Windows.Forms.CheckBox cbxSAL;
        private System.Windows.Forms.CheckBox cbxTDS;
        private System.Windows.Forms.CheckBox cbxDO;
        private System.Windows.Forms.CheckBox cbxCOND;
        private System.Windows.Forms.CheckBox cbxORP;
        private System.Windows.Forms.CheckBox cbxISE;
        private System.Windows.Forms.CheckBox cbxPH;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.ComboBox cmbUser;
        private System.Windows.Forms.Label lblFolder;
        private System.Windows.Forms.ComboBox cmbFolder;
        private System.Windows.Forms.Panel panelSelect;
        private System.Windows.Forms.Label lblMeter;
        private System.Windows.Forms.ComboBox cmbMeter;
        private DateTimeSelectUC dateTimeSelectUC1;

        /// <summary>
        /// The same object passed to the base constructor, cast once; it is read to fill the
        /// controls and written back when the filters are applied.
        /// </summary>
        private SampleBrowserParam mSampleBrowserParam;

        /// <summary>
        /// Runs no InitializeComponent, so no controls are created and mSampleBrowserParam stays
        /// null.
        /// </summary>
        public DBMgrBrowserDlg()
		{
		}
        public DBMgrBrowserDlg(BSTier bsTier, ISetupParams smplParam) :
            base(bsTier, smplParam)
        {
            // The cast throws InvalidCastException if smplParam is another ISetupParams type; it
            // must run before the reads below.
            mSampleBrowserParam = (SampleBrowserParam)smplParam;

            // Controls exist only after this call, so every control assignment must follow it.
            InitializeComponent();

            // Init UI with Sample Browser Param

            cbxPH.Checked = mSampleBrowserParam.Ph;
            cbxISE.Checked = mSampleBrowserParam.Ise;
            cbxORP.Checked = mSampleBrowserParam.Orp;
            cbxMV.Checked = mSampleBrowserParam.Mv;
            cbxCOND.Checked = mSampleBrowserParam.Cond;
            cbxTDS.Checked = mSampleBrowserParam.Tds;
            cbxSAL.Checked = mSampleBrowserParam.Salinity;
            cbxRES.Checked = mSampleBrowserParam.Res;
            cbxDO.Checked = mSampleBrowserParam.Do;

            // Seeds the date control from the stored selection before the change handler is
            // attached.
            dateTimeSelectUC1.InitializeUC(
                mSampleBrowserParam.DateSelectType,
                mSampleBrowserParam.DaysSelected,
                mSampleBrowserParam.WeeksSelected,
                mSampleBrowserParam.StartDate,
                mSampleBrowserParam.EndDate);
            dateTimeSelectUC1.mChangeEvent +=
                new Sherpa.SherpaBSTier.DateTimeSelectUC.ChangeEventHandler(
                Event_DateChanged);

            // Resets each combo to just "All" so the loops below append to a single known entry.
            InitSelectionParam();

            // s ends as the last list item, which becomes the selection. For example, MeterList
            // {"M1"} gives items "All", "M1" with "M1" selected. An empty list leaves "All"
            // selected. InitDerivedBrowserParam stores at most one value per list, so the last
            // item is also the only one.
            string s = null;
            // Meter
            foreach (string sTmp in mSampleBrowserParam.MeterList)
            {
                s = sTmp;
                cmbMeter.Items.Add(s);
            }
            if (s != null)
                cmbMeter.SelectedItem = s;
            // User
            s = null;
            foreach (string sTmp in mSampleBrowserParam.UserList)
            {
                s = sTmp;
                cmbUser.Items.Add(s);
            }
            if (s != null)
                cmbUser.SelectedItem = s;
            // Folder
            s = null;
            foreach (string sTmp in mSampleBrowserParam.FolderList)
            {
                s = sTmp;
                cmbFolder.Items.Add(s);
            }
            if (s != null)
                cmbFolder.SelectedItem = s;
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
        /// <summary>
        /// Clearing and then setting SelectedIndex to 0 raises SelectedIndexChanged, so the
        /// handlers below enable Apply as a side effect.
        /// </summary>
        private void InitSelectionParam()
        {
            // Meter
            cmbMeter.Items.Clear();
            cmbMeter.Items.Add(mAllString);
            cmbMeter.SelectedIndex = 0;

            // Folder
            cmbFolder.Items.Clear();
            cmbFolder.Items.Add(mAllString);
            cmbFolder.SelectedIndex = 0;

            // User
            cmbUser.Items.Clear();
            cmbUser.Items.Add(mAllString);
            cmbUser.SelectedIndex = 0;

        }
        /// <summary>
        /// Set index field for browse display data from data set.
        /// </summary>
        /// <returns></returns>
        protected override string DefineManualSelectKey()
        {
            // Column that identifies a row in the browse grid.
            return "SampleID";
        }
        /// <summary>
        /// Allow delete record from database.
        /// </summary>
        /// <returns></returns>
        protected override bool IsDeleteBrowser()
        {
            // Returning true turns this browser into a delete browser.
            return true;
        }
        /// <summary>
        /// Select data table for browse display from data set.
        /// </summary>
        /// <param name="dataSet">Data set selected from database based on browser parameter</param>
        /// <returns></returns>
        protected override DataTable SelectTable(DataSet dataSet)
        {
            // The string indexer returns null when the DataSet has no table with this name.
            return dataSet.Tables[mParentTable];
        }
        /// <summary>
        /// Get all Data Records from database based on Browser Parameter.
        /// </summary>
        /// <returns></returns>
        protected override DataSet GetBrowserData()
        {
            // Both catch branches show a message, disable Apply and return null. The general
            // branch adds a hint that quoting characters in a match string may be the cause.
            DataSet browserData = null;
            try
            {
                browserData = BSTierRef.DeleteBrowserData();
            }
            catch (Topos.ToposExceptions.BSTierException exc)
            {
                Topos.Utility.ExceptionMessageBox.Show(
                    "Failure querying the database to retrieve the Browser Data", exc);
                btnApply.Enabled = false;
            }
            catch (Exception exc)
            {
                string strTitle = "Failure querying the database to retrieve the Browser Data";
                string strDetails = "Possible inappropriate characters in the match string, such as apostrophe";
                Topos.Utility.ExceptionMessageBox.Show(strTitle, strDetails, exc);
                btnApply.Enabled = false;
            }

            return browserData;
        }
        /// <summary>
        /// Delete the selected records from database.
        /// </summary>
        /// <returns></returns>
        protected override bool DeleteSelectedRecords()
        {
            // Button2 makes No the default, so pressing Enter does not delete.
            string message = "The selected samples will be permanently deleted from the database.  Continue?";
            DialogResult res = MessageBox.Show(
                message, "Warning", MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

            // Returns true whenever the user confirms and both references exist, even if the
            // database delete fails. Returns false when the user declines.
            if (res == DialogResult.Yes &&
                DataSetRef != null &&
                BSTierRef != null)
            {
                // Walks from the last row down. Delete() on a newly added row removes it outright,
                // which would shift the indices of later rows; going backwards keeps the lower
                // indices valid. Grid row i is taken to be table row i.
                for (int iIdx = GridRowCount - 1; iIdx >= 0; iIdx--)
                {
                    if (GridRowSelected(iIdx))
                        DataSetRef.Tables[mParentTable].Rows[iIdx].Delete();
                }

                try
                {
                    // On success, AcceptChanges drops the rows marked deleted. On either
                    // exception, RejectChanges restores them, so the table matches the database
                    // again.
                    BSTierRef.DeleteData(DataSetRef);
                    DataSetRef.AcceptChanges();
                }
                catch (Topos.ToposExceptions.BSTierException exc)
                {
                    Topos.Utility.ExceptionMessageBox.Show(
                        "Failure deleting the samples from the database.  The samples will not be deleted.", exc);
                    DataSetRef.RejectChanges();
                }
                catch (Exception exc)
                {
                    Topos.Utility.ExceptionMessageBox.Show(
                        "Failure deleting the samples from the database.  The samples will not be deleted.", exc);
                    DataSetRef.RejectChanges();
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Init Sample Browser Param to be used for build SQL command to query database.
        /// </summary>
        protected override void InitDerivedBrowserParam()
        {
            // If GetSelections reports bad dates, the method returns before touching anything. The
            // measurement flags and filter lists then also keep their old values.
            string strSelectType;
            int iDaysSelected, iWeeksSelected;
            DateTime dtStart, dtEnd;
            if (dateTimeSelectUC1.GetSelections(out strSelectType,
                        out iDaysSelected, out iWeeksSelected,
                        out dtStart, out dtEnd) == false)
            {		// bad dates, quit without updating selections
                return;
            }
            mSampleBrowserParam.DateSelectType = strSelectType;
            mSampleBrowserParam.DaysSelected = iDaysSelected;
            mSampleBrowserParam.WeeksSelected = iWeeksSelected;
            mSampleBrowserParam.StartDate = dtStart;
            mSampleBrowserParam.EndDate = dtEnd;

            // Meas
            mSampleBrowserParam.Ph = cbxPH.Checked;
            mSampleBrowserParam.Ise = cbxISE.Checked;
            mSampleBrowserParam.Orp = cbxORP.Checked;
            mSampleBrowserParam.Mv = cbxMV.Checked;
            mSampleBrowserParam.Cond = cbxCOND.Checked;
            mSampleBrowserParam.Tds = cbxTDS.Checked;
            mSampleBrowserParam.Salinity = cbxSAL.Checked;
            mSampleBrowserParam.Res = cbxRES.Checked;
            mSampleBrowserParam.Do = cbxDO.Checked;


            // User
            mSampleBrowserParam.UserList.Clear();
            // Each list is cleared and gets at most one entry. Selecting "All" leaves the list
            // empty; selecting "M1" makes MeterList {"M1"}.
            if ((string)cmbUser.SelectedItem != mAllString)
                mSampleBrowserParam.UserList.Add(cmbUser.SelectedItem);

            // Folder
            mSampleBrowserParam.FolderList.Clear();
            if ((string)cmbFolder.SelectedItem != mAllString)
                mSampleBrowserParam.FolderList.Add(cmbFolder.SelectedItem);

            // Meter
            mSampleBrowserParam.MeterList.Clear();
            if ((string)cmbMeter.SelectedItem != mAllString)
                mSampleBrowserParam.MeterList.Add(cmbMeter.SelectedItem);

            // Cleared on every apply, regardless of the controls.
            mSampleBrowserParam.GetMethod = false;
            mSampleBrowserParam.GetCalib = false;
        }
        /// <summary>
        /// Init Selection Param from database.
        /// </summary>
        protected override void InitDerivedSelectionParam()
        {
            // Saves the current picks first, because InitSelectionParam wipes the items and resets
            // each selection to "All".
            int iRow;
            string strMeter = (string)cmbMeter.SelectedItem;
            string strFolder = (string)cmbFolder.SelectedItem;
            string strUser = (string)cmbUser.SelectedItem;

            InitSelectionParam();

            // Meter
            DataTable dataTableList = GetTable("Meters");
            if (dataTableList != null)
            {
                for (iRow = 0; iRow < dataTableList.Rows.Count; iRow++)
                    cmbMeter.Items.Add(dataTableList.Rows[iRow].ItemArray[0]);
            }
            // User
            dataTableList = GetTable("Users");
            if (dataTableList != null)
            {
                for (iRow = 0; iRow < dataTableList.Rows.Count; iRow++)
                    cmbUser.Items.Add(dataTableList.Rows[iRow].ItemArray[0]);
            }
            // Folder
            dataTableList = GetTable("Folder");
            if (dataTableList != null)
            {
                for (iRow = 0; iRow < dataTableList.Rows.Count; iRow++)
                    cmbFolder.Items.Add(dataTableList.Rows[iRow].ItemArray[0]);
            }
            // Restores the saved picks. Any exception while doing so is swallowed, so the combos
            // keep whatever selection they have.
            try
            {
                cmbMeter.SelectedItem = strMeter;
                cmbUser.SelectedItem = strUser;
                cmbFolder.SelectedItem = strFolder;
            }
            catch
            {
            }
            SetColumnWidth(0, "DateTime", 140);
        }
        /// <summary>
        /// A new date range needs an explicit Apply, so Get All is turned off until then.
        /// </summary>
        private void Event_DateChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
            btnGetAll.Enabled = false;
        }
        #region · Designed Code ·
        /// <summary>
        /// Designer layout: a two-tab control inside panelSelect, with "Date Range" and "Advanced"
        /// tabs. All checkboxes start checked, and each combo starts with only "All". The
        /// constructor then overwrites these defaults from the parameter object.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.dateTimeSelectUC1 = new Sherpa.SherpaBSTier.DateTimeSelectUC();
            this.label3 = new System.Windows.Forms.Label();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblMeter = new System.Windows.Forms.Label();
            this.cmbMeter = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxMV = new System.Windows.Forms.CheckBox();
            this.cbxRES = new System.Windows.Forms.CheckBox();
            this.cbxSAL = new System.Windows.Forms.CheckBox();
            this.cbxTDS = new System.Windows.Forms.CheckBox();
            this.cbxDO = new System.Windows.Forms.CheckBox();
            this.cbxCOND = new System.Windows.Forms.CheckBox();
            this.cbxORP = new System.Windows.Forms.CheckBox();
            this.cbxISE = new System.Windows.Forms.CheckBox();
            this.cbxPH = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.cmbUser = new System.Windows.Forms.ComboBox();
            this.lblFolder = new System.Windows.Forms.Label();
            this.cmbFolder = new System.Windows.Forms.ComboBox();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panelSelect = new System.Windows.Forms.Panel();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.panelSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.dateTimeSelectUC1);
            this.ultraTabPageControl1.Controls.Add(this.label3);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(212, 510);
            // 
            // dateTimeSelectUC1
            // 
            this.dateTimeSelectUC1.Location = new System.Drawing.Point(16, 104);
            this.dateTimeSelectUC1.Name = "dateTimeSelectUC1";
            this.dateTimeSelectUC1.Size = new System.Drawing.Size(192, 280);
            this.dateTimeSelectUC1.TabIndex = 31;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(184, 23);
            this.label3.TabIndex = 27;
            this.label3.Text = "Date-Time Search";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.lblMeter);
            this.ultraTabPageControl2.Controls.Add(this.cmbMeter);
            this.ultraTabPageControl2.Controls.Add(this.groupBox1);
            this.ultraTabPageControl2.Controls.Add(this.label1);
            this.ultraTabPageControl2.Controls.Add(this.lblUser);
            this.ultraTabPageControl2.Controls.Add(this.cmbUser);
            this.ultraTabPageControl2.Controls.Add(this.lblFolder);
            this.ultraTabPageControl2.Controls.Add(this.cmbFolder);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 1);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(212, 510);
            // 
            // lblMeter
            // 
            this.lblMeter.BackColor = System.Drawing.Color.Transparent;
            this.lblMeter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblMeter.Location = new System.Drawing.Point(22, 48);
            this.lblMeter.Name = "lblMeter";
            this.lblMeter.Size = new System.Drawing.Size(168, 16);
            this.lblMeter.TabIndex = 29;
            this.lblMeter.Text = "Meter";
            // 
            // cmbMeter
            // 
            this.cmbMeter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.cmbMeter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMeter.Items.AddRange(new object[] {
            mAllString});
            this.cmbMeter.Location = new System.Drawing.Point(22, 72);
            this.cmbMeter.MaxDropDownItems = 20;
            this.cmbMeter.Name = "cmbMeter";
            this.cmbMeter.Size = new System.Drawing.Size(168, 21);
            this.cmbMeter.TabIndex = 28;
            this.cmbMeter.SelectedIndexChanged += new System.EventHandler(this.cmbMeter_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.cbxMV);
            this.groupBox1.Controls.Add(this.cbxRES);
            this.groupBox1.Controls.Add(this.cbxSAL);
            this.groupBox1.Controls.Add(this.cbxTDS);
            this.groupBox1.Controls.Add(this.cbxDO);
            this.groupBox1.Controls.Add(this.cbxCOND);
            this.groupBox1.Controls.Add(this.cbxORP);
            this.groupBox1.Controls.Add(this.cbxISE);
            this.groupBox1.Controls.Add(this.cbxPH);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(24, 224);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(168, 256);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Measurement Type";
            // 
            // cbxMV
            // 
            this.cbxMV.Checked = true;
            this.cbxMV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxMV.Location = new System.Drawing.Point(24, 104);
            this.cbxMV.Name = "cbxMV";
            this.cbxMV.Size = new System.Drawing.Size(144, 20);
            this.cbxMV.TabIndex = 8;
            this.cbxMV.Text = "MV";
            this.cbxMV.CheckedChanged += new System.EventHandler(this.cbxMV_CheckedChanged);
            // 
            // cbxRES
            // 
            this.cbxRES.Checked = true;
            this.cbxRES.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxRES.Location = new System.Drawing.Point(24, 200);
            this.cbxRES.Name = "cbxRES";
            this.cbxRES.Size = new System.Drawing.Size(144, 20);
            this.cbxRES.TabIndex = 7;
            this.cbxRES.Text = "Resistivity";
            this.cbxRES.CheckedChanged += new System.EventHandler(this.cbxRES_CheckedChanged);
            // 
            // cbxSAL
            // 
            this.cbxSAL.Checked = true;
            this.cbxSAL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSAL.Location = new System.Drawing.Point(24, 176);
            this.cbxSAL.Name = "cbxSAL";
            this.cbxSAL.Size = new System.Drawing.Size(144, 20);
            this.cbxSAL.TabIndex = 6;
            this.cbxSAL.Text = "Salinity";
            this.cbxSAL.CheckedChanged += new System.EventHandler(this.cbxSAL_CheckedChanged);
            // 
            // cbxTDS
            // 
            this.cbxTDS.Checked = true;
            this.cbxTDS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxTDS.Location = new System.Drawing.Point(24, 152);
            this.cbxTDS.Name = "cbxTDS";
            this.cbxTDS.Size = new System.Drawing.Size(144, 20);
            this.cbxTDS.TabIndex = 5;
            this.cbxTDS.Text = "TDS";
            this.cbxTDS.CheckedChanged += new System.EventHandler(this.cbxTDS_CheckedChanged);
            // 
            // cbxDO
            // 
            this.cbxDO.Checked = true;
            this.cbxDO.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDO.Location = new System.Drawing.Point(24, 224);
            this.cbxDO.Name = "cbxDO";
            this.cbxDO.Size = new System.Drawing.Size(144, 20);
            this.cbxDO.TabIndex = 4;
            this.cbxDO.Text = "DO";
            this.cbxDO.CheckedChanged += new System.EventHandler(this.cbxDO_CheckedChanged);
            // 
            // cbxCOND
            // 
            this.cbxCOND.Checked = true;
            this.cbxCOND.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCOND.Location = new System.Drawing.Point(24, 128);
            this.cbxCOND.Name = "cbxCOND";
            this.cbxCOND.Size = new System.Drawing.Size(144, 20);
            this.cbxCOND.TabIndex = 3;
            this.cbxCOND.Text = "Conductivity";
            this.cbxCOND.CheckedChanged += new System.EventHandler(this.cbxCOND_CheckedChanged);
            // 
            // cbxORP
            // 
            this.cbxORP.Checked = true;
            this.cbxORP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxORP.Location = new System.Drawing.Point(24, 80);
            this.cbxORP.Name = "cbxORP";
            this.cbxORP.Size = new System.Drawing.Size(144, 20);
            this.cbxORP.TabIndex = 2;
            this.cbxORP.Text = "ORP";
            this.cbxORP.CheckedChanged += new System.EventHandler(this.cbxORP_CheckedChanged);
            // 
            // cbxISE
            // 
            this.cbxISE.Checked = true;
            this.cbxISE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxISE.Location = new System.Drawing.Point(24, 56);
            this.cbxISE.Name = "cbxISE";
            this.cbxISE.Size = new System.Drawing.Size(144, 20);
            this.cbxISE.TabIndex = 1;
            this.cbxISE.Text = "ISE";
            this.cbxISE.CheckedChanged += new System.EventHandler(this.cbxISE_CheckedChanged);
            // 
            // cbxPH
            // 
            this.cbxPH.Checked = true;
            this.cbxPH.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxPH.Location = new System.Drawing.Point(24, 32);
            this.cbxPH.Name = "cbxPH";
            this.cbxPH.Size = new System.Drawing.Size(144, 20);
            this.cbxPH.TabIndex = 0;
            this.cbxPH.Text = "pH";
            this.cbxPH.CheckedChanged += new System.EventHandler(this.cbxPH_CheckedChanged);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 23);
            this.label1.TabIndex = 26;
            this.label1.Text = "Advanced Search";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUser
            // 
            this.lblUser.BackColor = System.Drawing.Color.Transparent;
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUser.Location = new System.Drawing.Point(24, 160);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(168, 16);
            this.lblUser.TabIndex = 25;
            this.lblUser.Text = "User";
            // 
            // cmbUser
            // 
            this.cmbUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.cmbUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUser.Items.AddRange(new object[] {
            mAllString});
            this.cmbUser.Location = new System.Drawing.Point(24, 184);
            this.cmbUser.MaxDropDownItems = 20;
            this.cmbUser.Name = "cmbUser";
            this.cmbUser.Size = new System.Drawing.Size(168, 21);
            this.cmbUser.TabIndex = 24;
            this.cmbUser.SelectedIndexChanged += new System.EventHandler(this.cmbUser_SelectedIndexChanged);
            // 
            // lblFolder
            // 
            this.lblFolder.BackColor = System.Drawing.Color.Transparent;
            this.lblFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblFolder.Location = new System.Drawing.Point(24, 104);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(168, 16);
            this.lblFolder.TabIndex = 23;
            this.lblFolder.Text = "Folder";
            // 
            // cmbFolder
            // 
            this.cmbFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.cmbFolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFolder.Items.AddRange(new object[] {
            mAllString});
            this.cmbFolder.Location = new System.Drawing.Point(24, 128);
            this.cmbFolder.MaxDropDownItems = 20;
            this.cmbFolder.Name = "cmbFolder";
            this.cmbFolder.Size = new System.Drawing.Size(168, 21);
            this.cmbFolder.TabIndex = 22;
            this.cmbFolder.SelectedIndexChanged += new System.EventHandler(this.cmbFolder_SelectedIndexChanged);
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(216, 536);
            this.ultraTabControl1.TabButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.ultraTabControl1.TabIndex = 1;
            this.ultraTabControl1.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Date Range";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Advanced";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(212, 510);
            // 
            // panelSelect
            // 
            this.panelSelect.Controls.Add(this.ultraTabControl1);
            this.panelSelect.Location = new System.Drawing.Point(56, 32);
            this.panelSelect.Name = "panelSelect";
            this.panelSelect.Size = new System.Drawing.Size(216, 536);
            this.panelSelect.TabIndex = 2;
            // 
            // DBMgrBrowserDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1056, 678);
            this.Controls.Add(this.panelSelect);
            this.Name = "DBMgrBrowserDlg";
            this.Load += new System.EventHandler(this.DBMgrBrowserDlg_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.panelSelect.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region · Event Handling Code ·
        #region · User Interface Event Handling Code ·

        /// <summary>
        /// Setting Checked in the constructor fires this handler only when the stored value differs
        /// from the designer default of true. For example, Ph = false enables Apply immediately.
        /// </summary>
        private void cbxPH_CheckedChanged(object sender, System.EventArgs e)
        {
            btnApply.Enabled = true;
        }
        /// <summary>
        /// Re-parents the designer panel into the base dialog's PanelSelect host and fills it. Note
        /// that panelSelect and PanelSelect differ only by case.
        /// </summary>
        private void DBMgrBrowserDlg_Load(object sender, EventArgs e)
        {
            // Move Panel to HostPanel in BrowserDlg
            this.Controls.Remove(this.panelSelect);
            this.PanelSelect.Controls.Add(this.panelSelect);
            this.panelSelect.Dock = DockStyle.Fill;
        }
        private void ultraTabControl1_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            btnApply.Enabled = true;
        }
        /// <summary>
        /// Also raised by InitSelectionParam and by restoring a pick in InitDerivedSelectionParam.
        /// </summary>
        private void cmbFolder_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cmbUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cbxISE_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cbxORP_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cbxMV_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cbxCOND_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        private void cbxTDS_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cbxSAL_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cbxRES_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }
        private void cbxDO_CheckedChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        private void nudWeeks_ValueChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        private void nudDays_ValueChanged(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// Like the other combo handlers, it only enables Apply. Reading the selection is left to
        /// InitDerivedBrowserParam.
        /// </summary>
        private void cmbMeter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnApply.Enabled = true;
        }
        #endregion

        #endregion
    }
}
