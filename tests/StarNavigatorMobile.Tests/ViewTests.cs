using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Sherpa.SherpaBSTier;
using Sherpa.View;
using SoftwareFX.ChartFX;
using Topos.SessionTypes;
using Topos.SherpaExceptions;
using WelmeTo.StarData;
using WelmeTo.StarView;
using Xunit;

namespace StarNavigatorMobile.Tests
{
    public class ViewTests : IDisposable
    {
        private readonly string mFile = TestDatabase.Create();
        private readonly Form mHost = new Form { IsMdiContainer = true, Size = new Size(1000, 800) };

        private class Session : ISession { public BSTier SessionBSTier { get; set; } }

        public ViewTests() { mHost.Show(); }

        public void Dispose() { mHost.Dispose(); }

        /// <summary>Shows the view in the host's window and loads the session's data into it, as the host does.</summary>
        private T Open<T>(Func<SherpaViewProp, ISession, T> create, SherpaViewProp prop, BSTier bst, DataSet ds) where T : SherpaView
        {
            T view = create(prop, new Session { SessionBSTier = bst });
            view.MdiParent = mHost;
            view.Show();
            view.InitializeView(ds, ViewDataState.NewData);
            Application.DoEvents();
            return view;
        }

        private static void Click(ToolBar toolBar)
        {
            typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[0]) });
        }

        [Fact]
        public void SamplesViewColoursCalibrationBandsAndBlanksTheLabelHeader()
        {
            BSTier bst = TestDatabase.Session("Sample", mFile);
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            StarNavigatorSamplesView view = Open((p, s) => new StarNavigatorSamplesView(p, s), new SherpaViewProp(), bst, ds);
            Assert.Equal(2, view.Grid.Rows.Count);
            Func<string, UltraGridBand> band = table => view.Grid.DisplayLayout.Bands.Skip(1).Single(b => b.Columns.Any(c => c.Key == table));
            Assert.Equal(Color.FromArgb(194, 205, 225), band("PH_CalibrationID").Columns[0].CellAppearance.BackColor);
            Assert.Equal(Color.FromArgb(239, 200, 105), band("COND_CalibrationID").Columns[0].CellAppearance.BackColor);
            Assert.Equal(Color.FromArgb(220, 202, 102), band("DO_CalibrationID").Columns[0].CellAppearance.BackColor);
            Assert.Equal("", band("PH_CalibrationID").Columns[0].Header.Caption);
            Assert.Equal("MethodName", band("MethodNumber").Columns[0].Header.Caption);
            DataGridView phBand = DialogTests.Find<DataGridView>(view, "CalibrationPHData");
            Assert.Equal(Color.FromArgb(194, 205, 225), phBand.Columns[0].DefaultCellStyle.BackColor);
            Assert.Equal("", phBand.Columns[0].HeaderText);
        }

        [Fact]
        public void CalibrationChartsPlotEachCalibrationOrTheSelectedOnes()
        {
            BSTier bst = TestDatabase.Session("Sample", mFile);
            ((SampleBrowserParam)bst.SetupParams).StartDate = TestDatabase.Today.AddDays(-30);
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            NavigatorPHCalibChartView ph = Open((p, s) => new NavigatorPHCalibChartView(p, s), new SherpaViewProp(), bst, ds);
            Chart chart = DialogTests.Find<Chart>(ph, "chart1");
            DataTable cal = ds.Tables["Calibration_PH"];
            int today = cal.Rows.IndexOf(cal.Select("PH_CalibrationID = 10")[0]);
            Assert.Equal(2, chart.NSeries);
            Assert.Equal(new[] { 177.5, 0.5, -176.2, 1e108, 1e108 }, Enumerable.Range(0, 5).Select(j => chart.Value[today, j]));
            Assert.Equal(10.01, chart.XValue[today, 2]);
            Assert.Equal(TestDatabase.Today.AddHours(8) + "  ID#10", chart.SerLeg[today]);
            Assert.Equal("pH Calibrations from " + TestDatabase.Today.AddDays(-10).ToShortDateString() + " to "
                + TestDatabase.Today.ToShortDateString(), chart.Titles[0].Text);

            UltraGrid grid = DialogTests.Find<UltraGrid>(ph, "ultraGrid1");
            grid.Rows[1 - today].Selected = true;
            Assert.Equal(1e108, chart.Value[today, 0]);
            Assert.Equal(176.0, chart.Value[1 - today, 0]);
            Assert.Equal("pH Calibration on " + TestDatabase.Today.AddDays(-10).ToShortDateString(), chart.Titles[0].Text);

            Chart ise = DialogTests.Find<Chart>(Open((p, s) => new NavigatorISECalibChartView(p, s), new SherpaViewProp(), bst, ds), "chart1");
            Assert.Equal("ISE (ppm)", ise.AxisX.Title.Text);
            Assert.Equal(62.0, ise.Value[0, 1]);
            Assert.Equal(42.5, DialogTests.Find<Chart>(Open((p, s) => new NavigatorDOCalibChartView(p, s), new SherpaViewProp(), bst, ds), "chart1").Value[0, 0]);
            Assert.Equal(1400.0, DialogTests.Find<Chart>(Open((p, s) => new NavigatorCondCalibChartView(p, s), new SherpaViewProp(), bst, ds), "chart1").Value[0, 0]);

            BSTier journal = TestDatabase.Session("Journal", mFile);
            Assert.Throws<ViewException>(() => Open((p, s) => new NavigatorDOCalibChartView(p, s), new SherpaViewProp(), journal, journal.AcquireData(AcquisitionType.New)));
        }

        [Fact]
        public void Cfr21ViewValidatesTheSelectedSampleAndSignsOnlyWithRights()
        {
            TestDatabase.Execute(mFile, "INSERT INTO [21CFR_Signature] (SampleID, UserID, DateTime, Reason, Comments) VALUES (1, 1, @Today1, 1, 'first')");
            BSTier bst = TestDatabase.Session("21CFR", mFile);
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            StarNavigatorCFR21View view = Open((p, s) => new StarNavigatorCFR21View(p, s), new SherpaViewProp(), bst, ds);
            Assert.Equal("S1", DialogTests.Find<Label>(view, "lblSelectedSample").Text);
            Assert.Equal("Data Validated", DialogTests.Find<Label>(view, "lblValidated").Text);

            bool refused = false;
            TestDatabase.WithDialogs(() => Click(DialogTests.Find<ToolBar>(view, "toolBar1")), dlg => { refused = true; dlg.Close(); });
            Assert.True(refused);
            Assert.Equal(1L, TestDatabase.Scalar(mFile, "SELECT COUNT(*) FROM [21CFR_Signature]"));

            ((BST21CFR)bst).Get21CFRUser().CFRCompliantUser = true;
            TestDatabase.WithDialogs(() => Click(DialogTests.Find<ToolBar>(view, "toolBar1")), dlg =>
            {
                DialogTests.Find<TextBox>(dlg, "txtComments").Text = "approved";
                dlg.AcceptButton.PerformClick();
            });
            Assert.Equal("approved", TestDatabase.Scalar(mFile, "SELECT Comments FROM [21CFR_Signature] WHERE CfrID = 2"));
            Assert.Equal(new object[] { "first", "approved" }, DialogTests.Find<DataGridView>(view, "21CFRSignatureData").Rows
                .Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem)["Comments"]));

            TestDatabase.Execute(mFile, "UPDATE MeasurementLog SET pH_Value = 7.5 WHERE SampleID = 1");
            view.InitializeView(ds, ViewDataState.RefreshData);
            Assert.Equal("Does Not Validate!", DialogTests.Find<Label>(view, "lblValidated").Text);

            // a second signed sample, a copy of S1 whose record then fails to load: one validation a change, and the status is not kept
            TestDatabase.Execute(mFile, "UPDATE MeasurementLog SET pH_Value = 7.02 WHERE SampleID = 1; CREATE TEMP TABLE Copy AS SELECT * FROM MeasurementLog WHERE SampleID = 1;"
                + " UPDATE Copy SET SampleID = 4; INSERT INTO MeasurementLog SELECT * FROM Copy; INSERT INTO [21CFR_Signature] (SampleID, UserID, DateTime, Reason) VALUES (4, 1, @Today1, 1)");
            view.InitializeView(bst.AcquireData(AcquisitionType.Requery), ViewDataState.RefreshData);
            view.InitializeView(view.SessData, ViewDataState.RefreshData);
            Assert.Equal("Data Validated", DialogTests.Find<Label>(view, "lblValidated").Text);
            CurrencyManager samples = (CurrencyManager)view.BindingContext[view.SessData, "Samples"];
            int other = 1 - samples.Position, failures = 0;
            TestDatabase.Execute(mFile, "DELETE FROM MeasurementLog WHERE SampleID = " + ((DataRowView)samples.List[other])["SampleID"]);
            TestDatabase.WithDialogs(() => samples.Position = other, dlg => { failures++; dlg.Close(); });
            Assert.Equal(1, failures);
            Assert.NotEqual("Data Validated", DialogTests.Find<Label>(view, "lblValidated").Text);

            TestDatabase.Execute(mFile, "DELETE FROM [21CFR_Signature]");
            BSTier none = TestDatabase.Session("21CFR", mFile);
            Assert.Equal(0, Open((p, s) => new StarNavigatorCFR21View(p, s), new SherpaViewProp(), none, none.AcquireData(AcquisitionType.New)).SessData.Tables["Samples"].Rows.Count);
        }

        [Fact]
        public void JournalViewShowsTheJournal()
        {
            BSTier bst = TestDatabase.Session("Journal", mFile);
            StarNavigatorJournalView view = Open((p, s) => new StarNavigatorJournalView(p, s), new SherpaViewProp(), bst, bst.AcquireData(AcquisitionType.New));
            Assert.Equal(new[] { "Low battery", "Meter lost", "Started" },
                view.Grid.Rows.Select(r => (string)r.Cells[4].Value).OrderBy(s => s));
        }

        [Fact]
        public void MonitorViewShowsTheChosenColumnsWhileMonitoring()
        {
            BSTier bst = TestDatabase.Session("Monitor", null);
            DataSet ds = bst.AcquireData(AcquisitionType.New);
            MonitorViewProp prop = new MonitorViewProp { TableName = "Samples" };
            MonitorView view = Open((p, s) => new MonitorView(p, s), prop, bst, ds);
            TestDatabase.WithDialogs(() => DialogTests.Find<Button>(view, "btnSetup").PerformClick(), dlg =>
            {
                DialogTests.Find<ComboBox>(dlg, "cmbColumn1").SelectedItem = "ph";
                DialogTests.Find<TextBox>(dlg, "txtAlias1").Text = "pH";
                DialogTests.Find<ComboBox>(dlg, "cmbColumn2").SelectedItem = "Cond";
                dlg.AcceptButton.PerformClick();
            });
            Assert.Equal(new object[] { "ph", "Cond" }, prop.MonitorColumns.Cast<object>());
            Assert.Equal("pH", DialogTests.Find<Label>(view, "lblMonitorLabel1").Text);
            Assert.Equal("Cond", DialogTests.Find<Label>(view, "lblMonitorLabel2").Text);
            Assert.False(DialogTests.Find<Label>(view, "lblMonitorVal3").Visible);

            Button startStop = DialogTests.Find<Button>(view, "btnStartStop");
            startStop.PerformClick();
            Assert.Equal("Stop", startStop.Text);
            DateTime until = DateTime.Now.AddSeconds(15);
            Label value = DialogTests.Find<Label>(view, "lblMonitorVal1");
            while (value.Text == "" && DateTime.Now < until) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            startStop.PerformClick();
            Assert.Equal("Start", startStop.Text);
            Assert.False(((WelmeTo.Intf.IMonitor)bst.GetDepSessionObject()).MonitorStatus());
            Assert.Equal(ds.Tables["Samples"].Rows[0]["ph"], value.Text);

            MemoryStream saved = new MemoryStream();
            view.SaveView(saved);
            saved.Position = 0;
            MonitorViewProp read = (MonitorViewProp)new BinaryFormatter().Deserialize(saved);
            Assert.Equal(new object[] { "pH", "Cond" }, read.MonitorAlias.Cast<object>());
            Assert.Equal("Samples", read.TableName);

            SerializationInfo info = new SerializationInfo(typeof(MonitorViewProp), new FormatterConverter());
            prop.GetObjectData(info, new StreamingContext());
            SerializationInfo newer = new SerializationInfo(typeof(MonitorViewProp), new FormatterConverter());
            foreach (SerializationEntry e in info) newer.AddValue(e.Name, e.Name == "MonitorViewVersion" ? 3 : e.Value);
            ConstructorInfo ctor = typeof(MonitorViewProp).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
            Exception thrown = Assert.Throws<TargetInvocationException>(() => ctor.Invoke(new object[] { newer, new StreamingContext() }));
            Assert.IsType<ViewException>(thrown.InnerException);

            new MonitorView().Dispose();
        }
    }
}
