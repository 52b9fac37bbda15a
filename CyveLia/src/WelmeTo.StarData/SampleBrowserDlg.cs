/*
 * Filters samples for a browser dialog derived from BrowserDlg, using a date range, nine
 * measurement-type check boxes, meter, user and folder combos, and method and calibration options.
 * The constructor copies a SampleBrowserParam into these controls. InitDerivedBrowserParam writes
 * the control values back into that same object, and InitDerivedSelectionParam refills the combos
 * from the "Meters", "Users" and "Folder" tables while keeping the current choices. Most change
 * handlers only enable the Apply button. Each combo keeps "All" as its first item, and choosing it
 * is stored as an empty list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win.UltraWinTabControl;

using Sherpa.SherpaBSTier;
using Sherpa.BSTierInterface;


namespace WelmeTo.StarData {
    public class SampleBrowserDlg : BrowserDlg {
        /// <summary>
        /// Sentinel kept at index 0 of every combo; when it is selected, InitDerivedBrowserParam
        /// leaves the matching filter list empty instead of storing the word.
        /// </summary>
        private const string mAllString = "All";    // SPR 114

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
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private System.Windows.Forms.CheckBox cbxIncludeMethod;
        private System.Windows.Forms.CheckBox cbxIncludeCalibrations;
        private System.Windows.Forms.Label lblIncludeMethod;
        private System.Windows.Forms.Label lblIncludeCalibrations;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private DateTimeSelectUC dateTimeSelectUC1;
        /// <summary>
        /// Shared parameter object: the constructor reads it into the controls, and
        /// InitDerivedBrowserParam overwrites it from them.
        /// </summary>
        private SampleBrowserParam mSampleBrowserParam;



        /// <summary>
        /// Creates no controls and leaves mSampleBrowserParam null; the members below need the
        /// two-argument constructor.
        /// </summary>
        public SampleBrowserDlg() {
        }

        public SampleBrowserDlg(BSTier bsTier, ISetupParams smplParam)
            : base(bsTier, smplParam) {

            // The cast throws if smplParam is any other ISetupParams type.
            mSampleBrowserParam = (SampleBrowserParam)smplParam;

            // Must run before the assignments below, because it creates every control and wires
            // the change handlers.
            InitializeComponent();

            // Setting Checked raises CheckedChanged only when the value differs from the designer
            // default of true, so a saved false value enables btnApply through the handlers.
            cbxPH.Checked = mSampleBrowserParam.Ph;
            cbxISE.Checked = mSampleBrowserParam.Ise;
            cbxORP.Checked = mSampleBrowserParam.Orp;
            cbxMV.Checked = mSampleBrowserParam.Mv;
            cbxCOND.Checked = mSampleBrowserParam.Cond;
            cbxTDS.Checked = mSampleBrowserParam.Tds;
            cbxSAL.Checked = mSampleBrowserParam.Salinity;
            cbxRES.Checked = mSampleBrowserParam.Res;
            cbxDO.Checked = mSampleBrowserParam.Do;

            dateTimeSelectUC1.InitializeUC(mSampleBrowserParam.DateSelectType,
                                        mSampleBrowserParam.DaysSelected,
                                        mSampleBrowserParam.WeeksSelected,
                                        mSampleBrowserParam.StartDate,
                                        mSampleBrowserParam.EndDate);
            // A date change enables Apply and disables Get All.
            dateTimeSelectUC1.mChangeEvent += new Sherpa.SherpaBSTier.DateTimeSelectUC.ChangeEventHandler(Event_DateChanged);

            // Leaves each combo holding only "All", selected, before the saved values are
            // appended.
            InitSelectionParam();

            string traceSavedMeter = null;
            // Saved meters go after "All" and the last one is selected; for MeterList {"M1"} the
            // items are "All","M1" with "M1" selected, and an empty list leaves "All" selected.
            foreach (string meter in mSampleBrowserParam.MeterList) {    // SPR961
                traceSavedMeter = meter;
                cmbMeter.Items.Add(traceSavedMeter);
            }
            if (traceSavedMeter != null) {
                cmbMeter.SelectedItem = traceSavedMeter;
            }
            
            string traceSavedUser = null;
            foreach (string user in mSampleBrowserParam.UserList) {    // SPR961
                traceSavedUser = user;
                cmbUser.Items.Add(traceSavedUser);
            }
            if (traceSavedUser != null) {
                cmbUser.SelectedItem = traceSavedUser;
            }

            string traceSavedFolder = null;
            foreach (string folder in mSampleBrowserParam.FolderList) {    // SPR961
                traceSavedFolder = folder;
                cmbFolder.Items.Add(traceSavedFolder);
            }
            if (traceSavedFolder != null) {
                cmbFolder.SelectedItem = traceSavedFolder;
            }

            // When restricted to these samples, method and calibration data are forced off and the
            // Options tab is removed, so the user cannot turn them back on.
            if (mSampleBrowserParam.CFR21SamplesOnly) {
                cbxIncludeMethod.Checked = false;
                cbxIncludeCalibrations.Checked = false;
                ultraTabControl1.Tabs.Remove(ultraTabPageControl3.Tab);
            }
            else {
                cbxIncludeMethod.Checked = mSampleBrowserParam.GetMethod;
                cbxIncludeCalibrations.Checked = mSampleBrowserParam.GetCalib;
            }
        }

        // ---------------------------------------------------------

        private void InitSelectionParam() {
            // Clear also drops the "All" item added in InitializeComponent, so re-adding it keeps
            // "All" the only item and at index 0.
            cmbMeter.Items.Clear();
            cmbMeter.Items.Add(mAllString);
            cmbMeter.SelectedIndex = 0;

            cmbFolder.Items.Clear();
            cmbFolder.Items.Add(mAllString);
            cmbFolder.SelectedIndex = 0;

            cmbUser.Items.Clear();
            cmbUser.Items.Add(mAllString);
            cmbUser.SelectedIndex = 0;
        }


        // -------------------------------------------------------

        protected override string DefineManualSelectKey() {
            // Column name the base uses to identify rows in the manual-select grid.
            return "SampleID";
        }    // Returns the key used for selection in the ManualSelect Grid


        // ------------------------------------------------------
        protected override DataTable SelectTable(DataSet dataSet) {
            return dataSet.Tables["Samples"];    // Selection of DataTable with which to fill Browser and Manual Select datagrids.

        }   // ------------------------------------------------------

        /// <summary>
        /// Copies every control back into mSampleBrowserParam. Each combo turns into a list of zero
        /// or one entry, so only the last value is ever saved for the constructor to restore.
        /// </summary>
        protected override void InitDerivedBrowserParam() {
            string dateSelectType = null;
            int daysSelected = 0, weeksSelected = 0;
            DateTime startDate = DateTime.MinValue, endDate = DateTime.MinValue;

            dateTimeSelectUC1.GetSelections(out dateSelectType, out daysSelected, out weeksSelected,
                                            out startDate, out endDate);
            mSampleBrowserParam.DateSelectType = dateSelectType;
            mSampleBrowserParam.DaysSelected = daysSelected;
            mSampleBrowserParam.WeeksSelected = weeksSelected;
            mSampleBrowserParam.StartDate = startDate;
            mSampleBrowserParam.EndDate = endDate;

            mSampleBrowserParam.Ph = cbxPH.Checked;
            mSampleBrowserParam.Ise = cbxISE.Checked;
            mSampleBrowserParam.Orp = cbxORP.Checked;
            mSampleBrowserParam.Mv = cbxMV.Checked;
            mSampleBrowserParam.Cond = cbxCOND.Checked;
            mSampleBrowserParam.Tds = cbxTDS.Checked;
            mSampleBrowserParam.Salinity = cbxSAL.Checked;
            mSampleBrowserParam.Res = cbxRES.Checked;
            mSampleBrowserParam.Do = cbxDO.Checked;

            mSampleBrowserParam.UserList.Clear();
            // The cast makes != compare string values rather than references; choosing "U1" gives
            // UserList {"U1"}, and choosing "All" gives an empty list, meaning no user filter.
            if ((string)cmbUser.SelectedItem != mAllString) {
                mSampleBrowserParam.UserList.Add(cmbUser.SelectedItem);
            }

            mSampleBrowserParam.FolderList.Clear();
            if ((string)cmbFolder.SelectedItem != mAllString) {
                mSampleBrowserParam.FolderList.Add(cmbFolder.SelectedItem);
            }

            mSampleBrowserParam.MeterList.Clear();
            if ((string)cmbMeter.SelectedItem != mAllString) {
                mSampleBrowserParam.MeterList.Add(cmbMeter.SelectedItem);
            }

            mSampleBrowserParam.GetMethod = cbxIncludeMethod.Checked;
            mSampleBrowserParam.GetCalib = cbxIncludeCalibrations.Checked;
        }   // ---------------------------------------------------------

        /// <summary>
        /// Rebuilds the combo choices from the base's current tables and then reselects what the
        /// user had chosen before.
        /// </summary>
        protected override void InitDerivedSelectionParam() {
            int lrow;

            // Captured before InitSelectionParam clears the items, because the selections are lost
            // after that.
            string prevMeter = (string)cmbMeter.SelectedItem;
            string prevFolder = (string)cmbFolder.SelectedItem;
            string prevUser = (string)cmbUser.SelectedItem;

            InitSelectionParam();

            // SPR961
            DataTable tblMeter = GetTable("Meters");
            if (tblMeter != null) {
                // Only the first column of each row is shown; a null table adds nothing, leaving
                // just "All".
                for (lrow = 0; lrow < tblMeter.Rows.Count; lrow++) {
                    cmbMeter.Items.Add(tblMeter.Rows[lrow].ItemArray[0]);
                }
            }
            // Re-adds the old choice when the new table lacks it, so the selection survives a
            // refresh that no longer lists it; "All" is always present already.
            if (!cmbMeter.Items.Contains(prevMeter)) {
                cmbMeter.Items.Add(prevMeter);
            }

            DataTable tblUser = GetTable("Users");
            if (tblUser != null) {
                for (lrow = 0; lrow < tblUser.Rows.Count; lrow++) {
                    cmbUser.Items.Add(tblUser.Rows[lrow].ItemArray[0]);
                }
            }
            if (!cmbUser.Items.Contains(prevUser)) {
                cmbUser.Items.Add(prevUser);
            }

            // This table name is singular, unlike "Meters" and "Users".
            DataTable tblFolder = GetTable("Folder");
            if (tblFolder != null) {
                for (lrow = 0; lrow < tblFolder.Rows.Count; lrow++) {
                    cmbFolder.Items.Add(tblFolder.Rows[lrow].ItemArray[0]);
                }
            }
            if (!cmbFolder.Items.Contains(prevFolder)) {
                cmbFolder.Items.Add(prevFolder);
            }
            // An exception from any assignment is discarded and the remaining assignments are
            // skipped, leaving those combos on "All".
            try { 
                cmbMeter.SelectedItem = prevMeter;
                cmbUser.SelectedItem = prevUser;
                cmbFolder.SelectedItem = prevFolder;
            }
            catch { }
            // Reapplied after each refresh using the "DateTime" column name and 140.
            SetColumnWidth(0, "DateTime", 140);
        }

        private void Event_DateChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
            btnGetAll.Enabled = false;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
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
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblIncludeCalibrations = new System.Windows.Forms.Label();
            this.lblIncludeMethod = new System.Windows.Forms.Label();
            this.cbxIncludeCalibrations = new System.Windows.Forms.CheckBox();
            this.cbxIncludeMethod = new System.Windows.Forms.CheckBox();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panelSelect = new System.Windows.Forms.Panel();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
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
            this.dateTimeSelectUC1.TabIndex = 30;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.lblMeter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMeter.Location = new System.Drawing.Point(22, 48);
            this.lblMeter.Name = "lblMeter";
            this.lblMeter.Size = new System.Drawing.Size(168, 16);
            this.lblMeter.TabIndex = 29;
            this.lblMeter.Text = "Meter";
            // 
            // cmbMeter
            // 
            this.cmbMeter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUser.Location = new System.Drawing.Point(24, 160);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(168, 16);
            this.lblUser.TabIndex = 25;
            this.lblUser.Text = "User";
            // 
            // cmbUser
            // 
            this.cmbUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFolder.Location = new System.Drawing.Point(24, 104);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(168, 16);
            this.lblFolder.TabIndex = 23;
            this.lblFolder.Text = "Folder";
            // 
            // cmbFolder
            // 
            this.cmbFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.label2);
            this.ultraTabPageControl3.Controls.Add(this.label5);
            this.ultraTabPageControl3.Controls.Add(this.lblIncludeCalibrations);
            this.ultraTabPageControl3.Controls.Add(this.lblIncludeMethod);
            this.ultraTabPageControl3.Controls.Add(this.cbxIncludeCalibrations);
            this.ultraTabPageControl3.Controls.Add(this.cbxIncludeMethod);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(212, 510);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(24, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(168, 80);
            this.label2.TabIndex = 28;
            this.label2.Text = "The following data options will be added to the final data set after the subset o" +
                "f samples has been accepted.";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(16, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(184, 23);
            this.label5.TabIndex = 27;
            this.label5.Text = "Options";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblIncludeCalibrations
            // 
            this.lblIncludeCalibrations.BackColor = System.Drawing.Color.Snow;
            this.lblIncludeCalibrations.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIncludeCalibrations.Location = new System.Drawing.Point(40, 328);
            this.lblIncludeCalibrations.Name = "lblIncludeCalibrations";
            this.lblIncludeCalibrations.Size = new System.Drawing.Size(152, 64);
            this.lblIncludeCalibrations.TabIndex = 3;
            this.lblIncludeCalibrations.Text = "Includes the calibration parameters that apply for each measurement in the sample" +
                ".";
            // 
            // lblIncludeMethod
            // 
            this.lblIncludeMethod.BackColor = System.Drawing.Color.Snow;
            this.lblIncludeMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIncludeMethod.Location = new System.Drawing.Point(40, 224);
            this.lblIncludeMethod.Name = "lblIncludeMethod";
            this.lblIncludeMethod.Size = new System.Drawing.Size(152, 56);
            this.lblIncludeMethod.TabIndex = 2;
            this.lblIncludeMethod.Text = "Includes the method conditions in effect when the sample was run.";
            // 
            // cbxIncludeCalibrations
            // 
            this.cbxIncludeCalibrations.BackColor = System.Drawing.Color.Snow;
            this.cbxIncludeCalibrations.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxIncludeCalibrations.Location = new System.Drawing.Point(24, 304);
            this.cbxIncludeCalibrations.Name = "cbxIncludeCalibrations";
            this.cbxIncludeCalibrations.Size = new System.Drawing.Size(168, 24);
            this.cbxIncludeCalibrations.TabIndex = 1;
            this.cbxIncludeCalibrations.Text = "Calibrations";
            // 
            // cbxIncludeMethod
            // 
            this.cbxIncludeMethod.BackColor = System.Drawing.Color.Snow;
            this.cbxIncludeMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxIncludeMethod.Location = new System.Drawing.Point(24, 200);
            this.cbxIncludeMethod.Name = "cbxIncludeMethod";
            this.cbxIncludeMethod.Size = new System.Drawing.Size(168, 24);
            this.cbxIncludeMethod.TabIndex = 0;
            this.cbxIncludeMethod.Text = "Method";
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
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
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Options";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
                                                                                                      ultraTab1,
                                                                                                      ultraTab2,
                                                                                                      ultraTab3});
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
            // SampleBrowserDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1056, 678);
            this.Controls.Add(this.panelSelect);
            this.Name = "SampleBrowserDlg";
            this.Load += new System.EventHandler(this.SampleBrowserDlg_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.panelSelect.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void cbxPH_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }


        /// <summary>
        /// Moves panelSelect out of the form into the base's PanelSelect container and docks it to
        /// fill, so the filter tabs appear inside the base layout.
        /// </summary>
        private void SampleBrowserDlg_Load(object sender, System.EventArgs e) {
            this.Controls.Remove(panelSelect);
            this.PanelSelect.Controls.Add(panelSelect);

            panelSelect.Dock = DockStyle.Fill;
        }


        private void ultraTabControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e) {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// This and the other check-box and combo handlers only enable Apply, marking the filters
        /// as changed since the last query.
        /// </summary>
        private void cmbFolder_SelectedIndexChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cmbUser_SelectedIndexChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxISE_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxORP_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxMV_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxCOND_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxTDS_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxSAL_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxRES_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cbxDO_CheckedChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }

        private void cmbMeter_SelectedIndexChanged(object sender, System.EventArgs e) {
            btnApply.Enabled = true;
        }
    }
}
