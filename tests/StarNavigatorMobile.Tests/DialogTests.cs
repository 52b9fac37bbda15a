using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Sherpa.BSTierInterface;
using Sherpa.SherpaBSTier;
using WelmeTo.StarData;
using Xunit;

namespace StarNavigatorMobile.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Each test gets its own database file, since xUnit builds a new instance per test.
        /// </summary>
        private readonly string mFile = TestDatabase.Create();

        internal static T Find<T>(Control root, string name) where T : Control
        {
            // Single throws when the name matches no control or several, so the names looked up
            // must be unique in the dialog.
            return (T)root.Controls.Find(name, true).Single();
        }

        internal static Button ButtonOf(Control root, string text)
        {
            // Hidden buttons with the same text are skipped. The first visible match in
            // depth-first order wins.
            return All(root).OfType<Button>().First(b => b.Text == text && b.Visible);
        }

        internal static System.Collections.Generic.IEnumerable<Control> All(Control root)
        {
            // Depth-first: a control comes before its children.
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        private static void SelectRows(Form dlg, string sampleName)
        {
            DataGridView grid = Find<DataGridView>(dlg, "grid");
            // The selection is cleared first, so only rows whose SampleName matches end up
            // selected.
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
                row.Selected = (string)((DataRowView)row.DataBoundItem)["SampleName"] == sampleName;
        }

        [Fact]
        public void SampleBrowserChoicesMakeTheSessionQuery()
        {
            BSTier bst = TestDatabase.Session("Sample", mFile);
            IBSTierSetup setup = bst.SessionSetup();
            bool ok = setup.RunSetupClosedBy(dlg =>
            {
                // Unchecking this gives GetMethod false, and the acquire then builds no Method
                // table.
                Find<CheckBox>(dlg, "cbxIncludeMethod").Checked = false;
                ComboBox folder = Find<ComboBox>(dlg, "cmbFolder");
                Assert.Equal(new object[] { "All", "Lake", "River" }, folder.Items.Cast<object>().OrderBy(o => o));
                folder.SelectedItem = "River";
                Assert.True(ButtonOf(dlg, "Apply").Enabled);
                ButtonOf(dlg, "Apply").PerformClick();
                Assert.Single(Find<DataGridView>(dlg, "grid").Rows);
                SelectRows(dlg, "S1");
                ButtonOf(dlg, "Get Selected").PerformClick();
            });
            Assert.True(ok);
            SampleBrowserParam param = (SampleBrowserParam)bst.SetupParams;
            Assert.Equal("River", param.FolderList[0]);
            Assert.False(param.GetMethod);
            // SampleIDs holds the ids of the selected grid rows.
            Assert.Equal(new object[] { 1 }, param.SampleIDs.Cast<object>());
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            Assert.Equal("S1", ds.Tables["Samples"].Rows.Cast<DataRow>().Single()["SampleName"]);
            Assert.Null(ds.Tables["Method"]);
        }

        [Fact]
        public void Cfr21BrowserHasNoOptionsTab()
        {
            Form dlg = (Form)TestDatabase.Session("21CFR", mFile).SessionSetup();
            UltraTabControl tabs = Find<UltraTabControl>(dlg, "ultraTabControl1");
            Assert.Equal(new[] { "Date Range", "Advanced" }, Enumerable.Range(0, tabs.Tabs.Count).Select(i => tabs.Tabs[i].Text));
            // Cancel makes RunSetup return false.
            Assert.False(((IBSTierSetup)dlg).RunSetupClosedBy(d => ButtonOf(d, "Cancel").PerformClick()));
        }

        [Fact]
        public void JournalBrowserTakesTheLastDaysChoice()
        {
            BSTier bst = TestDatabase.Session("Journal", mFile);
            IBSTierSetup setup = bst.SessionSetup();
            Assert.True(setup.RunSetupClosedBy(dlg =>
            {
                Assert.Equal(3, Find<DataGridView>(dlg, "grid").Rows.Count);
                RadioButton days = All(dlg).OfType<RadioButton>().First(r => r.Text == "Last days");
                days.Checked = true;
                All(dlg).OfType<NumericUpDown>().First().Value = 30;
                // Get All stays disabled after the date choice changes, until Apply reruns the
                // query.
                Assert.False(ButtonOf(dlg, "Get All").Enabled);
                ButtonOf(dlg, "Apply").PerformClick();
                Assert.Equal(4, Find<DataGridView>(dlg, "grid").Rows.Count);
                ButtonOf(dlg, "Get All").PerformClick();
            }));
            JournalBrowserParam param = (JournalBrowserParam)bst.SetupParams;
            Assert.Equal("DaySelect", param.DateSelectType);
            Assert.Equal(30, param.DaysSelected);
            // The 30 days include today, so the start is today minus 29.
            Assert.Equal(TestDatabase.Today.AddDays(-29), param.StartDate);
        }

        [Fact]
        public void DeleteBrowserDeletesTheSelectedSamples()
        {
            BSTier bst = TestDatabase.Session("Sample", mFile);
            bst.AcquireData(AcquisitionType.New);
            // Counts the browser dialogs seen. Any other dialog, such as a confirmation, is
            // answered Yes.
            int step = 0;
            TestDatabase.WithDialogs(bst.DataSourceDelete, dlg =>
            {
                if (!(dlg is DBMgrBrowserDlg)) { dlg.DialogResult = DialogResult.Yes; return; }
                // The browser is acted on the first time it comes up and closed the next time, so
                // step ends at 2.
                if (step++ > 0) { dlg.Close(); return; }
                Assert.Equal(2, Find<DataGridView>(dlg, "grid").Rows.Count);
                // A range that ends before it starts leaves the query as it was.
                All(dlg).OfType<RadioButton>().First(r => r.Text == "From - To").Checked = true;
                All(dlg).OfType<DateTimePicker>().First().Value = TestDatabase.Today.AddDays(5);
                ButtonOf(dlg, "Apply").PerformClick();
                Assert.Equal(2, Find<DataGridView>(dlg, "grid").Rows.Count);
                SelectRows(dlg, "S2");
                ButtonOf(dlg, "Delete").PerformClick();
                Assert.Single(Find<DataGridView>(dlg, "grid").Rows);
            });
            Assert.Equal(2, step);
            Assert.Equal(0L, TestDatabase.Scalar(mFile, "SELECT COUNT(*) FROM MeasurementLog WHERE SampleID = 2"));
            // Only sample 2's rows are deleted; the other two rows stay.
            Assert.Equal(2L, TestDatabase.Scalar(mFile, "SELECT COUNT(*) FROM MeasurementLog"));
            // A second delete on the same session throws BSTierException.
            Assert.Throws<Topos.ToposExceptions.BSTierException>(() => bst.DataSourceDelete());
        }

        [Fact]
        public void MonitorSetupStartsOnOkOnly()
        {
            BSTier bst = TestDatabase.Session("Monitor", null);
            // OK makes RunSetup return true, while Cancel makes it return false.
            Assert.True(bst.SessionSetup().RunSetupClosedBy(dlg => ButtonOf(dlg, "OK").PerformClick()));
            Assert.False(bst.SessionSetup().RunSetupClosedBy(dlg => ButtonOf(dlg, "Cancel").PerformClick()));
        }
    }

    internal static class SetupExtensions
    {
        /// <summary>Runs the setup, acting on it once as a user would.</summary>
        public static bool RunSetupClosedBy(this IBSTierSetup setup, Action<Form> act)
        {
            // done makes act run only on the first dialog shown. Dialogs opened later get no
            // action from it.
            bool done = false, ok = false;
            // ok is set inside the call WithDialogs makes, so it is read only after WithDialogs
            // returns.
            TestDatabase.WithDialogs(() => ok = setup.RunSetup(), dlg => { if (!done) { done = true; act(dlg); } });
            return ok;
        }
    }
}
