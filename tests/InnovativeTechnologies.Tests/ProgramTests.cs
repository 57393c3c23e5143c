/*
 * Starts the application through its real entry point and inspects the main window while it runs.
 * Program.Main is non-public and blocks in the message loop, so a timer started beforehand polls
 * every 200 ms for a visible frmMain. On the first hit the timer copies the menu texts, the names
 * of enabled toolbar items and the chart's docking into locals. It then ends the thread's message
 * loop so Main returns and the assertions run on the copies.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace InnovativeTechnologies.Tests
{
    public class ProgramTests
    {
        // Program.Main runs the main window; once it is shown, its menus and toolbar are read and its message loop ended
        [Fact]
        public void ProgramShowsTheMainWindowWithItsMenusToolbarAndChart()
        {
            string[][] menus = null;
            string[] tools = null;
            bool chartFills = false;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                frmMain shown = Application.OpenForms.OfType<frmMain>().FirstOrDefault(form => form.Visible);
                if (shown == null)
                    return;
                timer.Stop();
                menus = shown.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                    .Select(menu => new[] { menu.Text }.Concat(menu.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text)).ToArray()).ToArray();
                tools = shown.Controls.OfType<ToolStrip>().Where(strip => !(strip is MenuStrip) && !(strip is StatusStrip))
                    .SelectMany(strip => strip.Items.Cast<ToolStripItem>()).Where(item => item.Enabled).Select(item => item.Name).ToArray();
                chartFills = shown.Controls.OfType<Chart>().Single().Dock == DockStyle.Fill;
                Application.ExitThread();
            };
            timer.Start();

            typeof(frmMain).Assembly.GetType("InnovativeTechnologies.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

            // Each count is the menu header plus its dropdown items; the second menu, for example,
            // is its header plus the two decision methods.
            Assert.Equal(new[] { 8, 3, 11, 11, 8, 8, 2 }, menus.Select(menu => menu.Length));
            Assert.Contains(AppCtrl.ResString("chrtTitleComparativePriceStructuresAnalysis"), menus[3]);
            Assert.Contains(AppCtrl.ResString("chrtTitleLastRoundStatistics"), menus[5]);
            Assert.Equal(new[] { AppCtrl.ResString("decisionMethodRandom"), AppCtrl.ResString("decisionMethodManual") }, menus[1].Skip(1));
            // The toolbar items enabled at start must include all four names.
            Assert.Subset(tools.ToHashSet(), new[] { "btnStartGame", "txtPrice", "cmbxTechnology", "btnAnalyzeWhatIf" }.ToHashSet());
            Assert.DoesNotContain("btnContinueGame", tools);
            Assert.True(chartFills);
        }
    }
}
