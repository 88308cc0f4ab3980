using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.MainWindow
{
    /// <summary>
    /// The ribbon's edit items on the project, clicked in the main window as Program.Main starts it:
    /// copy and paste, cut, and undo and redo of what they did.
    /// </summary>
    [Collection("User settings")]
    public class EditItemsTests
    {
        internal static BarItem Item(Form view, string name) => (BarItem)MainWindowTests.Get(view, name);

        internal static void Click(Form view, string name) => Item(view, name).PerformClick();

        /// <summary>As a click in the project tree selects.</summary>
        internal static void Select(BoxElement element) => BoxElement.mBox.selectedBoxElementSet(null, new BoxElementSet(element));

        [Fact]
        public void CopiedMacroIsPastedCutAndTheStepsAreUndoneAndRedone()
        {
            var dialogs = new ModalAnswers(form => false);
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                // a logger's macro list with one macro
                Vehicle vehicle = ((IBoxModel)MainWindowTests.Get(view, "mModel")).Box.getVehicle();
                var logger = Devices.DeviceFamilyTests.C60();
                var macros = logger.getDirectBoxElement<MacroContainer>();
                CmdStack.add(new CmdAddNode(vehicle, logger), true);
                CmdStack.add(new CmdAddNode(macros, new Macro("Start")), true);
                CmdStack.clear();
                int Macros() => macros.getDirectBoxElementList<Macro>().Count;
                Assert.False(Item(view, "btnUndo").Enabled);

                Select(macros.getDirectBoxElement<Macro>());
                Click(view, "btnCopy");
                Select(macros);
                Click(view, "btnPaste");
                Assert.Equal(2, Macros());

                Assert.True(Item(view, "btnUndo").Enabled);
                Click(view, "btnUndo");
                Assert.Equal(1, Macros());
                Assert.True(Item(view, "btnRedo").Enabled);
                Click(view, "btnRedo");
                Assert.Equal(2, Macros());

                // the cut macro leaves the list, which is then selected
                Select(macros.getDirectBoxElementList<Macro>().Last());
                Click(view, "btnCut");
                Assert.Equal(1, Macros());
                Assert.Same(macros, SelectionController.SelectedElements.getFirstKey());
                Click(view, "btnUndo");
                Assert.Equal(2, Macros());
                Assert.True(dialogs.Seen.Count == 0, string.Join("\n", dialogs.Seen));
            }
            finally
            {
                dialogs.Dispose();
                CmdStack.clear();
                MainWindowTests.Close(view);
            }
        }
    }
}
