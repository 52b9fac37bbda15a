/*
 * Lets the user edit a MonitorViewProp: the constructor lays out three rows of a column drop-down
 * and an alias box, then loads them, the auto-scroll box and the range box from the prop. The OK
 * click handler rebuilds the prop from the controls. Until OK is clicked the prop is left
 * untouched, so Cancel discards every edit. EnableAutoScrollSupport may clear the auto-scroll box
 * that was loaded from the prop, and OK then saves that cleared state.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace WelmeTo.StarView
{
	/// <summary>
	/// Setup of a MonitorView: up to three of the session table's columns to monitor, each with
	/// an alias, X-axis auto-scroll and the X-axis range.
	/// </summary>
	public class MonitorSetupDlg : Form
	{
		private const int mMaxMonitors = 3;
		private MonitorViewProp mProp;
		private ComboBox[] cmbColumns = new ComboBox[mMaxMonitors];
		private TextBox[] txtAliases = new TextBox[mMaxMonitors];
		private CheckBox cbxAutoScroll;
		private NumericUpDown nudXAxisRange;

		public MonitorSetupDlg(MonitorViewProp prop, ArrayList columns)
		{
			mProp = prop;
			Text = "Monitor Setup";
			ClientSize = new System.Drawing.Size(360, 210);
			Label lblColumn = new Label();
			lblColumn.Text = "Column to monitor";
			lblColumn.SetBounds(12, 8, 160, 18);
			Label lblAlias = new Label();
			lblAlias.Text = "Alias";
			lblAlias.SetBounds(184, 8, 164, 18);
			Controls.Add(lblColumn);
			Controls.Add(lblAlias);
			for (int i = 0; i < mMaxMonitors; i++)
			{
				cmbColumns[i] = new ComboBox();
				cmbColumns[i].Name = "cmbColumn" + (i + 1);
				cmbColumns[i].DropDownStyle = ComboBoxStyle.DropDownList;
				// The empty first entry stands for no column; a row left on it is skipped when OK
				// saves.
				cmbColumns[i].Items.Add("");
				cmbColumns[i].Items.AddRange(columns.ToArray());
				cmbColumns[i].SetBounds(12, 30 + 30 * i, 160, 24);
				txtAliases[i] = new TextBox();
				txtAliases[i].Name = "txtAlias" + (i + 1);
				txtAliases[i].SetBounds(184, 30 + 30 * i, 164, 24);
				if (i < prop.MonitorColumns.Count)
				{
					// MonitorAlias must hold at least as many entries as MonitorColumns. A saved
					// column that is not in the list leaves this new box with no selection, and OK
					// then drops it.
					cmbColumns[i].SelectedItem = prop.MonitorColumns[i];
					txtAliases[i].Text = (string)prop.MonitorAlias[i];
				}
				else
					cmbColumns[i].SelectedIndex = 0;
				Controls.Add(cmbColumns[i]);
				Controls.Add(txtAliases[i]);
			}
			cbxAutoScroll = new CheckBox();
			cbxAutoScroll.Name = "cbxAutoScroll";
			cbxAutoScroll.Text = "X-Axis Auto-scroll, range";
			cbxAutoScroll.Checked = prop.AutoScroll;
			cbxAutoScroll.SetBounds(12, 122, 170, 24);
			nudXAxisRange = new NumericUpDown();
			nudXAxisRange.Name = "nudXAxisRange";
			nudXAxisRange.Minimum = 1;
			nudXAxisRange.Maximum = 100000;
			// Math.Max lifts a range below 1 to the minimum, so 0 shows as 1; a range above 100000
			// makes the NumericUpDown setter throw.
			nudXAxisRange.Value = (decimal)Math.Max(1, prop.MaxXAxisRange);
			nudXAxisRange.SetBounds(184, 122, 80, 24);
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(192, 172, 75, 26);
			btnOK.Click += new EventHandler(btnOK_Click);
			Button btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(273, 172, 75, 26);
			Controls.AddRange(new Control[] { cbxAutoScroll, nudXAxisRange, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		/// <summary>
		/// Auto-scroll can only be chosen where the X-axis supports it.
		/// </summary>
		public void EnableAutoScrollSupport(bool supported)
		{
			cbxAutoScroll.Enabled = supported;
			if (!supported)
				cbxAutoScroll.Checked = false;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Empty rows are skipped rather than stored, so columns picked in rows 1 and 3 become
			// entries 0 and 1 and reopen in rows 1 and 2.
			mProp.ResetAll();
			for (int i = 0; i < mMaxMonitors; i++)
			{
				string column = (string)cmbColumns[i].SelectedItem;
				if (column == null || column == "")
					continue;
				mProp.MonitorColumns.Add(column);
				// A blank or all-space alias falls back to the column name itself.
				mProp.MonitorAlias.Add(txtAliases[i].Text.Trim() == "" ? column : txtAliases[i].Text.Trim());
			}
			// A disabled box never saves as checked.
			mProp.AutoScroll = cbxAutoScroll.Enabled && cbxAutoScroll.Checked;
			mProp.MaxXAxisRange = (double)nudXAxisRange.Value;
		}
	}
}
