using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.MainWindow
{
    /// <summary>
    /// The ribbon's security group under the standard licence (no licence is accepted): the
    /// protection and visibility of a selected element.
    /// </summary>
    [Collection("User settings")]
    public class SecurityItemsTests
    {
        [Fact]
        public void ProtectionAndVisibilityOfAnElementAreRefusedWithoutTheLicenceRights()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                Vehicle vehicle = ((IBoxModel)MainWindowTests.Get(view, "mModel")).Box.getVehicle();
                var logger = Devices.DeviceFamilyTests.C60();
                var macros = logger.getDirectBoxElement<MacroContainer>();
                var macro = new Macro("Start");
                // Both nodes go through the command stack and the stack is then cleared. If Undo
                // is disabled at the end, the refused clicks added no command.
                CmdStack.add(new CmdAddNode(vehicle, logger), true);
                CmdStack.add(new CmdAddNode(macros, macro), true);
                CmdStack.clear();
                EditItemsTests.Select(macro);

                Assert.False(EditItemsTests.Item(view, "btnProtected").Enabled);
                Assert.False(EditItemsTests.Item(view, "bsiVisibility").Enabled);
                // Clicking the disabled items must change nothing on the element.
                EditItemsTests.Click(view, "btnProtected");
                EditItemsTests.Click(view, "btnObjectInvisible");
                // Zero means no protection bits are set.
                Assert.Equal(0UL, macro.ElementProtected);
                Assert.Equal(global::RaceCon.Licensing.VisibilityState.Visible, macro.getVisibilityState());
                Assert.False(EditItemsTests.Item(view, "btnUndo").Enabled);
            }
            finally
            {
                CmdStack.clear();
                MainWindowTests.Close(view);
            }
        }
    }
}
