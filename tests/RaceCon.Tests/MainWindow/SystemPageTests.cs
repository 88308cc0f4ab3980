using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Devices;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.MainWindow
{
    /// <summary>
    /// The System page of a new project: the vehicle's overview with the picture installed in the
    /// app data folder, and the status button that shows each synchronizing device's state in turn.
    /// </summary>
    [Collection("User settings")]
    public class SystemPageTests
    {
        [Fact]
        public void TheOverviewShowsTheVehicleWithThePictureCopiedIntoTheProject()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var model = (IBoxModel)MainWindowTests.Get(view, "mModel");
                Vehicle vehicle = model.Box.getDirectBoxElement<Vehicle>();
                // The picture's file name is appended straight to the project's expanded files
                // path. The file must exist there.
                Assert.True(File.Exists(((Box)model.Box).ExpandedFilesPath + vehicle.SystemOverviewImageFile));

                // In a new project the active document is the vehicle's overview.
                var overview = (BaseView)((TabbedView)MainWindowTests.Get(view, "DocumentView")).ActiveDocument;
                Assert.Same(vehicle, overview.BoxElement);
                SystemOverviewSheet sheet = MainWindowTests.Descendants(overview.Control).OfType<SystemOverviewSheet>().Single();
                Assert.True(sheet.Visible);
            }
            finally
            {
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void ALoggerDroppedOnTheOverviewIsAddedThroughItsWizard()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var overview = (BaseView)((TabbedView)MainWindowTests.Get(view, "DocumentView")).ActiveDocument;
                SystemOverviewSheet sheet = MainWindowTests.Descendants(overview.Control).OfType<SystemOverviewSheet>().Single();
                // OnDragDrop is protected on Control. It is looked up there and invoked on the
                // sheet, so the sheet's own handling runs.
                MethodInfo dragDrop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic);

                DeviceFamilyTests.AddLogger<PlatformLoggerC60>((Vehicle)overview.BoxElement, BoxElements.C60, device =>
                {
                    // The drag data wraps the device as a toolbox item, the form the sheet accepts
                    // on a drop.
                    var data = new DataObject(new ToolDataItem(device, device.Name, 0));
                    dragDrop.Invoke(sheet, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                    // Pumping messages lets the sheet run whatever the drop posted, such as the
                    // device's wizard.
                    Application.DoEvents();
                    return true;
                });
            }
            finally
            {
                MainWindowTests.Close(view);
                // The command stack is cleared after closing, so the added logger cannot be undone
                // in a later test.
                CmdStack.clear();
            }
        }

        [Fact]
        public void TheStatusButtonShowsAConnectedDeviceWithTheOnlineImage()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                var model = (IBoxModel)MainWindowTests.Get(view, "mModel");
                var logger = new PlatformLoggerC60();
                CmdStack.add(new CmdAddNode(model.Box.getDirectBoxElement<Vehicle>(), logger), true);
                // The status button's timer handler is private. Invoking it directly stands in for
                // one tick without waiting for the timer.
                MethodInfo tick = view.GetType().GetMethod("Rotatory_Tick", BindingFlags.Instance | BindingFlags.NonPublic);

                // offline, then online: the state images are offline, error, transferring, online, failsafe
                Assert.Equal(1, logger.getStateImageIndex());
                logger.setConnState(ConnectionState.Connected);
                Assert.Equal(4, logger.getStateImageIndex());
                tick.Invoke(view, new object[] { view, System.EventArgs.Empty });
                // One tick puts the connected device's name on the status button.
                Assert.Equal(logger.Name, ((BarItem)MainWindowTests.Get(view, "btnStatus")).Caption);
            }
            finally
            {
                MainWindowTests.Close(view);
                CmdStack.clear();
            }
        }
    }
}
