using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using NavigatorHost;
using SoftwareFX.ChartFX;
using WelmeTo.StarView;
using Xunit;

namespace StarNavigatorMobile.Tests
{
    public class HostTests
    {
        private static void Click(Form host, string text)
        {
            ToolStripMenuItem[] items = host.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>()))).ToArray();
            items.First(i => i.Text == text).PerformClick();
        }

        /// <summary>Clicks the menu item and answers the first dialog that it opens.</summary>
        private static void Click(Form host, string text, System.Action<Form> answer)
        {
            bool done = false;
            TestDatabase.WithDialogs(() => Click(host, text), dlg => { if (!done) { done = true; answer(dlg); } });
        }

        /// <summary>The host on the database, with a Sample session of all the browser's samples open.</summary>
        private static NavigatorForm OpenSampleSession(string file)
        {
            NavigatorForm host = new NavigatorForm(file);
            host.Show();
            Click(host, "Sample", dlg => DialogTests.ButtonOf(dlg, "Get All").PerformClick());
            return host;
        }

        [Fact]
        public void HostOpensTheSessionsViewsAndShowsTheAddInsErrors()
        {
            string file = TestDatabase.Create();
            using (NavigatorForm host = OpenSampleSession(file))
            {
                Assert.Equal(5, host.MdiChildren.Length);
                Assert.IsType<NavigatorCondCalibChartView>(host.ActiveMdiChild);

                File.Delete(file);
                bool shown = false;
                TestDatabase.WithDialogs(() => Click(host, "Test connection"), dlg => { shown = true; dlg.Close(); });
                Assert.True(shown);
            }
        }

        [Fact]
        public void ACalibrationChartViewShowsItsGrid()
        {
            using (NavigatorForm host = OpenSampleSession(TestDatabase.Create()))
            {
                NavigatorPHCalibChartView ph = host.MdiChildren.OfType<NavigatorPHCalibChartView>().Single();
                Panel grid = DialogTests.Find<Panel>(ph, "pnlGrid");
                Point inside = new Point(grid.Left + grid.Width / 2, grid.Top + grid.Height / 2);
                Assert.Same(grid, ph.GetChildAtPoint(inside));
            }
        }

        [Fact]
        public void RequeryWithASelectedCalibrationRefreshesTheCharts()
        {
            using (NavigatorForm host = OpenSampleSession(TestDatabase.Create()))
            {
                NavigatorPHCalibChartView ph = host.MdiChildren.OfType<NavigatorPHCalibChartView>().Single();
                UltraGrid grid = DialogTests.Find<UltraGrid>(ph, "ultraGrid1");
                grid.Rows[0].Selected = true;
                StarNavigatorSamplesView samples = host.MdiChildren.OfType<StarNavigatorSamplesView>().Single();
                samples.SetRowSelected(1);

                Click(host, "Requery", dlg =>
                {
                    DialogTests.All(dlg).OfType<RadioButton>().First(r => r.Text == "Last days").Checked = true;
                    DialogTests.All(dlg).OfType<NumericUpDown>().First().Value = 30;
                    DialogTests.ButtonOf(dlg, "Apply").PerformClick();
                    DialogTests.ButtonOf(dlg, "Get All").PerformClick();
                });
                Application.DoEvents();
                Assert.Equal(3, samples.Grid.Rows.Count);
                Assert.Equal(2, grid.Rows.Count);
                Chart chart = DialogTests.Find<Chart>(ph, "chart1");
                Assert.Equal(2, chart.NSeries);
                Assert.Equal(new[] { 177.5, 176.0 }, Enumerable.Range(0, 2).Select(i => chart.Value[i, 0]).OrderByDescending(v => v));
                grid.Rows[1].Selected = true;
                Assert.Equal(1, Enumerable.Range(0, 2).Count(i => chart.Value[i, 0] != 1e108));

                Click(host, "Requery", dlg =>
                {
                    DialogTests.All(dlg).OfType<RadioButton>().First(r => r.Text == "Today").Checked = true;
                    DialogTests.ButtonOf(dlg, "Apply").PerformClick();
                    DialogTests.ButtonOf(dlg, "Get All").PerformClick();
                });
                Application.DoEvents();
                Assert.Equal(2, ((DataGridView)samples.Grid.Controls[0]).Rows.Count);
            }
        }
    }
}
