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
    /// The window group's Default layout item: the displays' stored layouts are dropped and a
    /// hidden layout is not brought back afterwards. (The pages' default dock layouts are
    /// placeholder resources here, so the panels keep their places.)
    /// </summary>
    [Collection("User settings")]
    public class LayoutItemsTests
    {
        [Fact]
        public void DefaultLayoutDropsTheHiddenAndTheDisplayLayouts()
        {
            string ddu = RcSettings.Default.DDULayout, alarm = RcSettings.Default.DDUAlarmLayout;
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var dockManager = (DockManager)MainWindowTests.Get(view, "dockManager");
                var hideAll = (BarCheckItem)EditItemsTests.Item(view, "btnHideAll");
                RcSettings.Default.DDULayout = RcSettings.Default.DDUAlarmLayout = "stored";
                hideAll.PerformClick();
                Assert.DoesNotContain(dockManager.Panels.Cast<DockPanel>(), p => p.Visibility == DockVisibility.Visible);

                EditItemsTests.Click(view, "btnDefaultLayout");
                Assert.False(hideAll.Checked);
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
    }
}
