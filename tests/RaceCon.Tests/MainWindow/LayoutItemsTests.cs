using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using RaceCon.Common;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.MainWindow
{
    /// <summary>
    /// The window group's Default layout item: each page's dock layout from the resources comes
    /// back, the displays' stored layouts are dropped and a hidden layout is not brought back
    /// afterwards.
    /// </summary>
    [Collection("User settings")]
    public class LayoutItemsTests
    {
        [Fact]
        public void DefaultLayoutDropsTheHiddenAndTheDisplayLayouts()
        {
            // These are shared user settings, so they are saved here and restored in finally; the
            // collection keeps other settings tests from running alongside.
            string ddu = RcSettings.Default.DDULayout, alarm = RcSettings.Default.DDUAlarmLayout;
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var dockManager = (DockManager)MainWindowTests.Get(view, "dockManager");
                var hideAll = (BarCheckItem)EditItemsTests.Item(view, "btnHideAll");
                // Non-null values, so that clearing them to null can be seen.
                RcSettings.Default.DDULayout = RcSettings.Default.DDUAlarmLayout = "stored";
                // Everything is hidden first, so the default layout is seen to bring the panels
                // back and uncheck Hide All.
                hideAll.PerformClick();
                Assert.DoesNotContain(dockManager.Panels.Cast<DockPanel>(), p => p.Visibility == DockVisibility.Visible);

                EditItemsTests.Click(view, "btnDefaultLayout");
                Assert.False(hideAll.Checked);
                AssertDefaultPanels(view);
                Assert.Null(RcSettings.Default.DDULayout);
                Assert.Null(RcSettings.Default.DDUAlarmLayout);
                Assert.Equal(string.Empty, MainWindowTests.Get(view, "mTemporaryDockingLayout"));
            }
            finally
            {
                RcSettings.Default.DDULayout = ddu;
                RcSettings.Default.DDUAlarmLayout = alarm;
                MainWindowTests.Close(view);
            }
        }

        /// <summary>The designer's places: project left, toolbox right, data and logs below, properties hidden.</summary>
        private static void AssertDefaultPanels(Form view)
        {
            // Reads a private field of the view by name.
            DockPanel Panel(string name) => (DockPanel)MainWindowTests.Get(view, name);
            Assert.Equal(DockingStyle.Left, Panel("dpProject").Dock);
            Assert.Equal(DockingStyle.Right, Panel("dpToolbox").Dock);
            Assert.Equal(DockingStyle.Bottom, Panel("panelContainer1").Dock);
            Assert.All(new[] { "dpProject", "dpToolbox", "panelContainer1" }, n => Assert.Equal(DockVisibility.Visible, Panel(n).Visibility));
            Assert.Equal(DockVisibility.Hidden, Panel("dpProperties").Visibility);
        }

        [Fact]
        public void TheLogPanelsDockedTogetherShowAsTabs()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                DockPanel Panel(string name) => (DockPanel)MainWindowTests.Get(view, name);
                DockPanel group = Panel("pnlDummy");
                DockPanel[] logs = { Panel("dpInfoLog"), Panel("dpCANLog"), Panel("dpXCPLog"), Panel("dpSYSLog") };
                // The log panels share one group whose single ToolStrip shows a tab per panel, in
                // the panels' order.
                ToolStrip tabs = group.Controls.OfType<ToolStrip>().Single();
                Assert.True(tabs.Visible);
                Assert.Equal(logs.Select(p => p.TabText), tabs.Items.Cast<ToolStripItem>().Select(t => t.Text));

                tabs.Items[1].PerformClick();
                Assert.Same(logs[1], group.ActiveChild);
                // Activating a tab brings its panel to the front, index 0 of the group's controls.
                Assert.Equal(logs[1], group.Controls.OfType<DockPanel>().First());
                Assert.True(((ToolStripButton)tabs.Items[1]).Checked);
            }
            finally
            {
                MainWindowTests.Close(view);
            }
        }
    }
}
