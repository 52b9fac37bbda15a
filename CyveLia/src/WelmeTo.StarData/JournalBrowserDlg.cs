/*
 * Shows journal entries in the base browser, with a side panel of two tabs: one for the date
 * range, and one for filtering by user and severity (Info, Alert, Error). The constructor copies
 * the saved JournalBrowserParam into the controls. InitDerivedBrowserParam writes the controls
 * back into that same object, and InitDerivedSelectionParam refills the user list from the "Users"
 * table. Every filter change enables Apply. On Load the panel is moved into the base dialog's
 * PanelSelect.
 */
using Sherpa.BSTierInterface;

using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Sherpa.SherpaBSTier;

namespace WelmeTo.StarData
{
	/// <summary>
	/// Summary description for JournalBrowserDlg.
	/// </summary>
	public class JournalBrowserDlg : Sherpa.SherpaBSTier.BrowserDlg
	{
		// Constants
		const string mAllString = "All";
		
		// tags for date select
		const string mTodaySelectTag = "TodaySelect";
		const string mDaySelectTag = "DaySelect";
		const string mWeekSelectTag = "WeekSelect";
		const string mRangeSelectTag = "RangeSelect";
		
		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private System.Windows.Forms.Label label3;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.ComboBox cmbUser;
		private System.Windows.Forms.Panel panelSelect;
		private System.Windows.Forms.CheckBox cbxError;
		private System.Windows.Forms.CheckBox cbxAlert;
		private System.Windows.Forms.CheckBox cbxInfo;
		private Sherpa.SherpaBSTier.DateTimeSelectUC dateTimeSelectUC1;
		/// <summary>
		/// The same object the base receives, held under its concrete type so the journal-only
		/// settings can be read and written; the cast throws if a different param type is passed.
		/// </summary>
		private JournalBrowserParam mJournalBrowserParam;

		public JournalBrowserDlg()
		{
		}

		public JournalBrowserDlg(BSTier bsTier, ISetupParams smplParam) : 
			base(bsTier, smplParam)
		{
			// save for later - different then base because of different kind
			mJournalBrowserParam = (JournalBrowserParam)smplParam;

			// Must run before the date control or the combo box is used, because it creates them.
			InitializeComponent();
			// initialize the Date Select user control
			dateTimeSelectUC1.InitializeUC(mJournalBrowserParam.DateSelectType,
				mJournalBrowserParam.DaysSelected,
				mJournalBrowserParam.WeeksSelected,
				mJournalBrowserParam.StartDate,
				mJournalBrowserParam.EndDate);
			// listen for events from the Date Select user control
			dateTimeSelectUC1.mChangeEvent += new Sherpa.SherpaBSTier.DateTimeSelectUC.ChangeEventHandler(Event_DateChanged);					

			// add things that aren't in base
			InitSelectionParam();
			// After the loop, user holds the last name in UserList. For example, {"a","b"} fills
			// the combo with All, a, b and selects b; an empty list leaves "All" selected.
			string user = null;
			foreach (string u in mJournalBrowserParam.UserList)
			{
				user = u;
				cmbUser.Items.Add(user);
			}
			// set visible selection accordingly
			if (user != null)
			{
				// select the most recently added search item
				cmbUser.SelectedItem = user;
			}
			cbxAlert.Checked = mJournalBrowserParam.AlertSeverity;
			cbxError.Checked = mJournalBrowserParam.ErrorSeverity;
			cbxInfo.Checked  = mJournalBrowserParam.InfoSeverity;
		}

		/// <summary>
		/// Resets the combo to a single selected "All" entry; both the constructor and
		/// InitDerivedSelectionParam call it before adding names.
		/// </summary>
		private void InitSelectionParam()
		{
			cmbUser.Items.Clear();
			cmbUser.Items.Add(mAllString);
			cmbUser.SelectedIndex = 0;
		}

		protected override DataTable SelectTable(DataSet dataSet)
		{
			return dataSet.Tables["Journal"];
		}

		protected override string DefineManualSelectKey()
		{
			return null;
		}

		/// <summary>
		/// The reverse of the constructor: it copies the date selection, the check boxes and the
		/// user choice from the controls into the shared param object. Debug is always set false,
		/// since the dialog has no check box for it.
		/// </summary>
		protected override void InitDerivedBrowserParam()
		{
			// date selection info
			string selectionType;
			int numDays;
			int numWeeks;
			DateTime startDate;
			DateTime endDate;
			dateTimeSelectUC1.GetSelections(out selectionType,
				out numDays,
				out numWeeks,
				out startDate,
				out endDate);

			mJournalBrowserParam.DateSelectType = selectionType;
			mJournalBrowserParam.DaysSelected = numDays;
			mJournalBrowserParam.WeeksSelected = numWeeks;
			mJournalBrowserParam.StartDate = startDate;
			mJournalBrowserParam.EndDate = endDate;

			// severity
			mJournalBrowserParam.InfoSeverity = cbxInfo.Checked;
			mJournalBrowserParam.AlertSeverity = cbxAlert.Checked;
			mJournalBrowserParam.ErrorSeverity = cbxError.Checked;
			mJournalBrowserParam.DebugSeverity = false;

			// user
			mJournalBrowserParam.UserList.Clear();
			// "All" leaves UserList empty, meaning no user filter; any other choice leaves exactly
			// that one name in the list.
			if ((string)cmbUser.SelectedItem != mAllString)
			{
				mJournalBrowserParam.UserList.Add(cmbUser.SelectedItem);
			}

		}
		
		
		protected override void InitDerivedSelectionParam()
		{
			int i;
			// Read before InitSelectionParam clears the items, so the choice can be restored after
			// the refill.
			string lastUserName = (string)cmbUser.SelectedItem;
			
			InitSelectionParam();
			DataTable tbl = GetTable("Users");
			if(tbl!=null)
			{
				for(i = 0;i < tbl.Rows.Count;++i)
				{
					// Only the first column of each Users row is added as a name.
					cmbUser.Items.Add(tbl.Rows[i].ItemArray[0]);
				}
			}

			try
			{
				// Any exception from restoring the earlier choice is discarded, so the refill
				// itself always completes.
				cmbUser.SelectedItem = lastUserName;
			}
			catch {} // swallow any Exception

			// set column widths
			SetColumnWidth(0, "DateTime", 140);
			SetColumnWidth(0, "Description", 300);
			SetColumnWidth(0, "Details", 200);
			SetColumnWidth(0, "Severity", 50);
		}

		/// <summary>
		/// A date change enables Apply and disables Get All.
		/// </summary>
		private void Event_DateChanged(object sender, EventArgs e)
		{
			btnApply.Enabled = true;
			btnGetAll.Enabled = false; // Apply all the changed selection criteria and lose current selections
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.dateTimeSelectUC1 = new Sherpa.SherpaBSTier.DateTimeSelectUC();
			this.label3 = new System.Windows.Forms.Label();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbxError = new System.Windows.Forms.CheckBox();
			this.cbxAlert = new System.Windows.Forms.CheckBox();
			this.cbxInfo = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.cmbUser = new System.Windows.Forms.ComboBox();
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
			this.ultraTabPageControl1.Size = new System.Drawing.Size(212, 486);
			// 
			// dateTimeSelectUC1
			// 
			this.dateTimeSelectUC1.Location = new System.Drawing.Point(16, 128);
			this.dateTimeSelectUC1.Name = "dateTimeSelectUC1";
			this.dateTimeSelectUC1.Size = new System.Drawing.Size(192, 280);
			this.dateTimeSelectUC1.TabIndex = 31;
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(16, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 23);
			this.label3.TabIndex = 27;
			this.label3.Text = "Date-Time Search Options";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.groupBox1);
			this.ultraTabPageControl2.Controls.Add(this.label1);
			this.ultraTabPageControl2.Controls.Add(this.lblUser);
			this.ultraTabPageControl2.Controls.Add(this.cmbUser);
			this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 1);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(212, 486);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.cbxError);
			this.groupBox1.Controls.Add(this.cbxAlert);
			this.groupBox1.Controls.Add(this.cbxInfo);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(24, 192);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(168, 120);
			this.groupBox1.TabIndex = 27;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Journal Type";
			// 
			// cbxError
			// 
			this.cbxError.Checked = true;
			this.cbxError.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxError.Location = new System.Drawing.Point(24, 80);
			this.cbxError.Name = "cbxError";
			this.cbxError.Size = new System.Drawing.Size(144, 20);
			this.cbxError.TabIndex = 2;
			this.cbxError.Text = "Error";
			this.cbxError.CheckedChanged += new System.EventHandler(this.cbxError_CheckedChanged);
			// 
			// cbxAlert
			// 
			this.cbxAlert.Checked = true;
			this.cbxAlert.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxAlert.Location = new System.Drawing.Point(24, 56);
			this.cbxAlert.Name = "cbxAlert";
			this.cbxAlert.Size = new System.Drawing.Size(144, 20);
			this.cbxAlert.TabIndex = 1;
			this.cbxAlert.Text = "Alert";
			this.cbxAlert.CheckedChanged += new System.EventHandler(this.cbxAlert_CheckedChanged);
			// 
			// cbxInfo
			// 
			this.cbxInfo.Checked = true;
			this.cbxInfo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxInfo.Location = new System.Drawing.Point(24, 32);
			this.cbxInfo.Name = "cbxInfo";
			this.cbxInfo.Size = new System.Drawing.Size(144, 20);
			this.cbxInfo.TabIndex = 0;
			this.cbxInfo.Text = "Info";
			this.cbxInfo.CheckedChanged += new System.EventHandler(this.cbxInfo_CheckedChanged);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 23);
			this.label1.TabIndex = 26;
			this.label1.Text = "Advanced Search Options";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblUser
			// 
			this.lblUser.BackColor = System.Drawing.Color.Transparent;
			this.lblUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblUser.Location = new System.Drawing.Point(24, 112);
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
														 "All"});
			this.cmbUser.Location = new System.Drawing.Point(24, 136);
			this.cmbUser.MaxDropDownItems = 20;
			this.cmbUser.Name = "cmbUser";
			this.cmbUser.Size = new System.Drawing.Size(168, 21);
			this.cmbUser.TabIndex = 24;
			this.cmbUser.SelectedIndexChanged += new System.EventHandler(this.cmbUser_SelectedIndexChanged);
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
			this.ultraTabControl1.Size = new System.Drawing.Size(216, 512);
			this.ultraTabControl1.TabButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
			this.ultraTabControl1.TabIndex = 1;
			this.ultraTabControl1.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.LeftTop;
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Date Range";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Advanced Search";
			this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
																									   ultraTab1,
																									   ultraTab2});
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(212, 486);
			// 
			// panelSelect
			// 
			this.panelSelect.Controls.Add(this.ultraTabControl1);
			this.panelSelect.Location = new System.Drawing.Point(56, 32);
			this.panelSelect.Name = "panelSelect";
			this.panelSelect.Size = new System.Drawing.Size(216, 512);
			this.panelSelect.TabIndex = 2;
			// 
			// JournalBrowserDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1056, 646);
			this.Controls.Add(this.panelSelect);
			this.Name = "JournalBrowserDlg";
			this.Load += new System.EventHandler(this.JournalBrowserDlg_Load);
			this.ultraTabPageControl1.ResumeLayout(false);
			this.ultraTabPageControl2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
			this.ultraTabControl1.ResumeLayout(false);
			this.panelSelect.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ultraTabControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
		{
			btnApply.Enabled = true;
		}

		private void cmbFolder_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnApply.Enabled = true;
		}

		/// <summary>
		/// Changing the user or a severity box only enables Apply; nothing is queried until the
		/// user applies.
		/// </summary>
		private void cmbUser_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnApply.Enabled = true;
		}

		private void cbxInfo_CheckedChanged(object sender, System.EventArgs e)
		{
			btnApply.Enabled = true;
		}

		private void cbxAlert_CheckedChanged(object sender, System.EventArgs e)
		{
			btnApply.Enabled = true;
		}

		private void cbxError_CheckedChanged(object sender, System.EventArgs e)
		{
			btnApply.Enabled = true;
		}

		private void JournalBrowserDlg_Load(object sender, System.EventArgs e)
		{
			// relocate the panelSelect to the fill location of the panel to the left of the BrowserDlg
			this.Controls.Remove(this.panelSelect);
			// The designer places panelSelect on the form itself, so at Load it is moved into the
			// base dialog's PanelSelect (note the different case) and docked to fill it.
			this.PanelSelect.Controls.Add(this.panelSelect);
			this.panelSelect.Dock = DockStyle.Fill;
		}
	}	
}
