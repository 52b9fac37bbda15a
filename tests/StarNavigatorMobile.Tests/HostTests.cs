using System.IO;
using System.Linq;
using System.Windows.Forms;
using NavigatorHost;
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

        [Fact]
        public void HostOpensTheSessionsViewsAndShowsTheAddInsErrors()
        {
            string file = TestDatabase.Create();
            using (NavigatorForm host = new NavigatorForm(file))
            {
                host.Show();
                bool done = false;
                TestDatabase.WithDialogs(() => Click(host, "Sample"), dlg =>
                {
                    if (!done) { done = true; DialogTests.ButtonOf(dlg, "Get All").PerformClick(); }
                });
                Assert.Equal(5, host.MdiChildren.Length);
                Assert.IsType<NavigatorCondCalibChartView>(host.ActiveMdiChild);

                File.Delete(file);
                bool shown = false;
                TestDatabase.WithDialogs(() => Click(host, "Test connection"), dlg => { shown = true; dlg.Close(); });
                Assert.True(shown);
            }
        }
    }
}
