/*
 * Shows a modal OK/Cancel confirmation through RunSetup, which returns true only when the dialog
 * closes with OK. Enter and Escape map to the two buttons through AcceptButton and CancelButton.
 */
using System.Windows.Forms;
using Sherpa.BSTierInterface;

namespace WelmeTo.StarData
{
	/// <summary>
	/// Setup of a Monitor session: there are no parameters to edit, OK starts the session.
	/// </summary>
	public class MonitorDlg : Form, IBSTierSetup
	{
		public MonitorDlg(ISetupParams setupParams)
		{
			Text = "Monitor";
			ClientSize = new System.Drawing.Size(300, 90);
			Label lblInfo = new Label();
			lblInfo.Text = "Start monitoring the meter readings?";
			lblInfo.SetBounds(12, 12, 276, 30);
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(132, 52, 75, 26);
			Button btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(213, 52, 75, 26);
			Controls.AddRange(new Control[] { lblInfo, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public bool RunSetup()
		{
			// Closing the window any other way gives Cancel, so this returns false.
			return ShowDialog() == DialogResult.OK;
		}
	}
}
