using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Sherpa.View.Research;
using Sherpa.BSTierInterface;
using Topos.Security;
using Topos.SessionTypes;
using Topos.Utility;
using System.Resources;
using Sherpa.View;
using Sherpa.View.Chart;
using Infragistics.Win;

namespace WelmeTo.StarView
{
	/// <summary>
	/// Summary description for ResearchView.
	/// </summary>
	public class CFR21ResearchView : ResearchView
	{
		/// <summary>
		/// Variables
		/// </summary>
		const string mParentTable = "Samples";
		private int mSelectedSampleID;
		/// <summary>
		/// Null when the session could not supply the 21-CFR interface; AutoBind and the Add
		/// Signature button then do nothing.
		/// </summary>
		private ICfr21BSTier mICfr21BSTier;
		#region Disposable Member Variables
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panellToolbar;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton AddSignature;
		private System.Windows.Forms.Label lblSelectedSample;
		private System.Windows.Forms.Label lblValidated;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pbValidated;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pbNotValidated;
		#endregion
		#region constructors

		/// <summary>
		/// Constructor
		/// required for Windows Form Designer support
		/// </summary>
		public CFR21ResearchView()
		{
			InitializeComponent();
		}

        /// <summary>
		/// Initializes an instance of the class.
		/// </summary>
        /// <param name="prop">The property class that was used to create this View and contains its Initialization.</param>
        /// <param name="iSess">The Session and the interface to Common Code Methods.</param>
		public CFR21ResearchView(SherpaViewProp prop, ISession iSess) : base ( prop, iSess )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();	
			
			// Cleared before the try so a BSTierException leaves it null, which AutoBind and
			// toolBar1_ButtonClick test.
			mICfr21BSTier = null;
			//
			// Try to get the 21-CFR interface.
			//
			try
			{
				mICfr21BSTier = iSess.SessionBSTier.GetCfr21BSTier();
				mSelectedSampleID = -1;
			}
			catch(Topos.ToposExceptions.BSTierException te)
			{
				// Without the interface signing is disabled and the not-validated picture is shown
				// in place of a result.
				this.AddSignature.Enabled = false;
				this.lblValidated.ForeColor = Color.Gray;
				this.lblValidated.Text = "No Database connected";
				this.pbValidated.Visible = false;
				this.pbNotValidated.Visible = true;
				ExceptionMessageBox.Show(te.Message, te);
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

        #region Common Methods overriden
		/// <summary>
		/// Interface for deriving classes to get the SampleId
		/// </summary>
		protected virtual string SampleIDField
		{
			// Deriving classes must return the Samples column names; CurrentChanged reads the
			// current row by these names.
			get { return "" ; }
		}
		/// <summary>
		/// Interface for deriving classes to get the SampleName
		/// </summary>
		protected virtual string SampleNameField
		{
			get { return "" ; }
		}
		/// <summary>
		/// Interface for deriving classes to get the DataTime
		/// </summary>
		protected virtual string DateTimeField
		{
			// An empty name skips the column width set in InitializeView.
			get { return "" ; }
		}
		#endregion

		/// <summary>
		/// Set the Currency Manager instance and make a connection to the 
		/// EventHandler when the current record position changes.  That way,
		/// we can get the SampleID from the current DataRowView object and
		/// store it in this members.
		/// </summary>
		private void AutoBind()
		{
			if (mICfr21BSTier != null)
			{
				// The binding context is keyed by data source and the "Samples" member, so this is
				// the same manager that tracks the grid's current row.
				CurrencyManager cm = (CurrencyManager)this.BindingContext[base.SessData, mParentTable];
				// Removing before adding keeps one handler even though InitializeView rebinds on
				// every NewData and RefreshData; removing a handler that is not attached does
				// nothing.
				cm.CurrentChanged -= new EventHandler(CurrentChanged);
				cm.CurrentChanged += new EventHandler(CurrentChanged);
				// Run once now so the sample label and validation state match the current row
				// before any position change.
				CurrentChanged(cm, null);
			}
		}
		/// <summary>
		/// When the current record of the Currency Manager of the SampleGrid
		/// Position has changed, get the SampleID from the new current position
		/// and populate the out state class members.
		/// </summary>
		private void CurrentChanged(object sender, EventArgs e)
		{
			//
			// Get the SampleID.
			//
			CurrencyManager cm = (CurrencyManager)sender;
			// With no rows there is no current item, so only the ID is reset; the label and
			// validation display keep their last values.
			if (cm.Count == 0) { mSelectedSampleID = -1; return; }
			DataRowView drv = (System.Data.DataRowView)cm.Current;
			// The ID column must hold a whole number; the value goes through its string form
			// before conversion.
			mSelectedSampleID = Convert.ToInt32(drv.Row[SampleIDField].ToString());
			lblSelectedSample.Text = drv.Row[SampleNameField].ToString();
			//
			//Call the BSTier to make sure that we can Validate the 21-CFR
			//
			try
			{
				//
				// Validate the 21-CFR data
				//
				bool Validate = mICfr21BSTier.Validate21CFRData(mSelectedSampleID);
				// The two picture boxes overlap at the same place, so exactly one is made visible.
				if(Validate == true)
				{
					this.lblValidated.ForeColor = Color.Black;
					this.lblValidated.Text = "Data Validated";
					this.pbValidated.Visible = true;
					this.pbNotValidated.Visible = false;
				}
				else
				{
					this.lblValidated.ForeColor = Color.Red;
					this.lblValidated.Text = "Does Not Validate!";
					this.pbValidated.Visible = false;
					this.pbNotValidated.Visible = true;
				}
			}
			catch(Topos.ToposExceptions.BSTierException te)
			{
				// A tier failure is shown as not validated, together with the error.
				this.lblValidated.ForeColor = Color.Red;
				this.lblValidated.Text = "Does Not Validate!";
				this.pbValidated.Visible = false;
				this.pbNotValidated.Visible = true;
				string msg = "There has been a problem linking the selected sample to the re-display window below.  " + 
					"The re-display information is probably incorrect";
				ExceptionMessageBox.Show("Currency Manager Failure",msg,te);
			}
		}

        #region InitializeComponent
		// <summary>
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFR21ResearchView));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panellToolbar = new System.Windows.Forms.Panel();
			this.pbNotValidated = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.pbValidated = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.lblValidated = new System.Windows.Forms.Label();
			this.lblSelectedSample = new System.Windows.Forms.Label();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.AddSignature = new System.Windows.Forms.ToolBarButton();
			this.panellToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panellToolbar
			// 
			this.panellToolbar.Controls.Add(this.pbNotValidated);
			this.panellToolbar.Controls.Add(this.pbValidated);
			this.panellToolbar.Controls.Add(this.lblValidated);
			this.panellToolbar.Controls.Add(this.lblSelectedSample);
			this.panellToolbar.Controls.Add(this.toolBar1);
			this.panellToolbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.panellToolbar.Location = new System.Drawing.Point(0, 0);
			this.panellToolbar.Name = "panellToolbar";
			this.panellToolbar.Size = new System.Drawing.Size(1284, 56);
			this.panellToolbar.TabIndex = 0;
			// 
			// pbNotValidated
			// 
			this.pbNotValidated.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pbNotValidated.BorderShadowColor = System.Drawing.Color.Empty;
			this.pbNotValidated.Image = ((object)(resources.GetObject("pbNotValidated.Image")));
			this.pbNotValidated.ImageTransparentColor = System.Drawing.Color.White;
			this.pbNotValidated.Location = new System.Drawing.Point(920, 8);
			this.pbNotValidated.Name = "pbNotValidated";
			this.pbNotValidated.Size = new System.Drawing.Size(55, 40);
			this.pbNotValidated.TabIndex = 6;
			// 
			// pbValidated
			// 
			this.pbValidated.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pbValidated.BorderShadowColor = System.Drawing.Color.Empty;
			this.pbValidated.Image = ((object)(resources.GetObject("pbValidated.Image")));
			this.pbValidated.ImageTransparentColor = System.Drawing.Color.White;
			this.pbValidated.Location = new System.Drawing.Point(928, 8);
			this.pbValidated.Name = "pbValidated";
			this.pbValidated.Size = new System.Drawing.Size(55, 40);
			this.pbValidated.TabIndex = 5;
			// 
			// lblValidated
			// 
			this.lblValidated.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblValidated.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblValidated.Location = new System.Drawing.Point(984, 16);
			this.lblValidated.Name = "lblValidated";
			this.lblValidated.Size = new System.Drawing.Size(280, 35);
			this.lblValidated.TabIndex = 3;
			this.lblValidated.Text = "No Database Connected";
			this.lblValidated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSelectedSample
			// 
			this.lblSelectedSample.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSelectedSample.Location = new System.Drawing.Point(136, 16);
			this.lblSelectedSample.Name = "lblSelectedSample";
			this.lblSelectedSample.Size = new System.Drawing.Size(484, 32);
			this.lblSelectedSample.TabIndex = 1;
			this.lblSelectedSample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.AddSignature});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(1284, 58);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// AddSignature
			// 
			this.AddSignature.ImageIndex = 3;
			this.AddSignature.Text = "Add Signature";
			this.AddSignature.ToolTipText = "Add a 21-CFR Signature to the Selected Sample";
			// 
			// CFR21ResearchView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1284, 868);
			this.Controls.Add(this.panellToolbar);
			this.Name = "CFR21ResearchView";
			this.Load += new System.EventHandler(this.CFR21ResearchView_Load);
			this.Controls.SetChildIndex(this.panellToolbar, 0);
			this.panellToolbar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public override void InitializeView(System.Data.DataSet dataSet, ViewDataState dataInit)
		{
			base.InitializeView (dataSet, dataInit);
			
			// Only NewData and RefreshData rebind and reselect; other states keep the existing
			// binding.
			if((dataInit == Topos.SessionTypes.ViewDataState.NewData) || 
				(dataInit == Topos.SessionTypes.ViewDataState.RefreshData))
			{
				if(dataSet != null)
				{
					if(dataSet.Tables.Count > 0)
					{
						AutoBind();
						if(this.DateTimeField != "") this.SetColumnWidth(0,this.DateTimeField,145);
						// Select the first row so a sample is current as soon as data arrives.
						SetRowSelected(0);
					}
				}
			}
		}
		/// <summary>
		/// Save 21CFR information associated with this sample.
		/// </summary>
		private void Save21CFR()
		{
			try
			{
				//
				// Query for attempts
				//
				int attempts = mICfr21BSTier.Get21CFRPasswordAttempts();
				//
				// Query for the user
				//
				User user = mICfr21BSTier.Get21CFRUser();
				//
				// Create the 21CFR data object
				//
				CFR21 docCFR21 = new CFR21(true,user);
				//
				// The user reason could be asked for as well.
				//
				docCFR21.Reason = CFR21Reason.ChangeRecord;
				//
				// Check if the user is allowed to do 21CFR due to FDA regulation.
				//
				if(user.CFRCompliantUser == false)
				{
					MessageBox.Show("You do not have 21-CFR signing rights.  " + 
						"Please contact your administrator for more information.");
					return;
				}
				//
				// Create the 21CFR dialog box.
				//
				CFR21SignDlg frmCFR21 = new CFR21SignDlg(docCFR21,attempts,false);
				DialogResult result = frmCFR21.ShowDialog();
				// The modal dialog is disposed straight after ShowDialog because closing it does
				// not dispose it; the result was read first. Only Cancel skips the save, so any
				// other result saves the signature.
				frmCFR21.Dispose();
				//
				// If user cancels out, then don't save.
				//
				if(result == DialogResult.Cancel) return;
				//
				// Save any 21-CFR data
				//
				mICfr21BSTier.Save21CFRData(docCFR21, mSelectedSampleID);
			}
			catch(Topos.ToposExceptions.BSTierException te)
			{
				// Tier failures and framework failures get the same message.
				ExceptionMessageBox.Show("Failure saving the 21-CFR signature information",te);
			}
			catch(SystemException se)
			{
				ExceptionMessageBox.Show("Failure saving the 21-CFR signature information",se);
			}
		}

		/// <summary>
		/// Moves the toolbar panel into PanelMain once, when the view loads.
		/// </summary>
		private void CFR21ResearchView_Load(object sender, System.EventArgs e)
		{
			//remove and add this control because the anchor style is broken
			//when a control is the child of a control that has a controlcontainer
			//parent... and this is such a child.
			Controls.Remove(this.panellToolbar);
			PanelMain.Controls.Add(this.panellToolbar);
		}

		/// <summary>
		/// The toolbar has a single button, so every click means Add Signature.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			//
			// Only sign when the 21-CFR interface is available.
			//
			if(mICfr21BSTier != null)
			{
				Save21CFR();
			}
		}
	}

	public class StarNavigatorJournalView : JournalResearchView
	{
		#region Disposable Member Variables
		private System.ComponentModel.IContainer components;
		#endregion

		
		#region constructors

		/// <summary>
		/// Constructor
		/// required for Windows Form Designer support
		/// </summary>
		public StarNavigatorJournalView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initializes an instance of the class.
		/// </summary>
		/// <param name="prop">The property class that was used to create this View and contains its Initialization.</param>
		/// <param name="iSess">The Session and the interface to Common Code Methods.</param>
		public StarNavigatorJournalView(SherpaViewProp prop, ISession iSess) : base ( prop, iSess )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();	
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFR21ResearchView));
			this.SuspendLayout();
			// 
			// StarResearchView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1284, 868);
			this.Name = "StarResearchView";
			this.ResumeLayout(false);

		}
		#endregion

		#region Common Methods overriden

		public override void InitializeView(System.Data.DataSet dataSet, ViewDataState dataInit)
		{
			base.InitializeView (dataSet, dataInit);
		}

		#endregion

	}

	/// <summary>
	/// Supplies the Samples column names that CFR21ResearchView reads.
	/// </summary>
	public class StarNavigatorCFR21View : CFR21ResearchView
	{
		#region constructors

		/// <summary>
		/// Constructor
		/// required for Windows Form Designer support
		/// </summary>
		public StarNavigatorCFR21View()
		{
		}

		/// <summary>
		/// Initializes an instance of the class.
		/// </summary>
		/// <param name="prop">The property class that was used to create this View and contains its Initialization.</param>
		/// <param name="iSess">The Session and the interface to Common Code Methods.</param>
		public StarNavigatorCFR21View(SherpaViewProp prop, ISession iSess) : base ( prop, iSess )
		{
		}

		#endregion

		#region Common Methods overriden
		/// <summary>
		/// The SampleId of the Samples table
		/// </summary>
		protected override string SampleIDField
		{
			get { return "SampleID" ; }
		}
		/// <summary>
		/// The SampleName of the Samples table
		/// </summary>
		protected override string SampleNameField
		{
			get { return "SampleName" ; }
		}
		/// <summary>
		/// The DataTime of the Samples table
		/// </summary>
		protected override string DateTimeField
		{
			get { return "DateTime" ; }
		}
		#endregion
	}
}
