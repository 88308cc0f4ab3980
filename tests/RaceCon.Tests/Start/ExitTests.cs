using System.Reflection;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using Xunit;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// Closing the program: the CAN interfaces' USB watchers, which cannot start without WMI (as
    /// under Mono), leave no half-made watcher whose finalizer fails when the process ends.
    /// </summary>
    [Collection("User settings")]
    public class ExitTests
    {
        [Fact]
        public void WatchersThatCannotStartLeaveNothingToFinalize()
        {
            Form view = MainWindowTests.StartMainWindow();
            MainWindowTests.Close(view);
            foreach (string name in new[] { "AttachWatcher", "RemoveWatcher" })
            {
                Assert.Null(typeof(CANDevice).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            }
        }
    }
}
