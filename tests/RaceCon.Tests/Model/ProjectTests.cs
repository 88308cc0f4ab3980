using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Model
{
    /// <summary>
    /// The project as the main window's controller builds it: a new BoxModel with a vehicle
    /// (MainViewController.newProject), devices added by CmdAddNode commands on the CmdStack
    /// (ControllerBase.addDevice), saved and reopened through the project file.
    /// </summary>
    [Collection("Project model")]
    public class ProjectTests : IDisposable
    {
        private readonly BoxModel mModel = new BoxModel();
        private readonly Vehicle mVehicle;
        /// <summary>
        /// The Guid keeps parallel or repeated runs from sharing one file. Dispose deletes it even
        /// when the save failed.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "RaceConTest_" + Guid.NewGuid().ToString("N") + ".rlp");

        public ProjectTests()
        {
            // CmdStack is static, so it is cleared before and after each test. The "Project model"
            // collection keeps tests sharing it from running at the same time.
            CmdStack.clear();
            mVehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { mVehicle }, false, -1);
            mModel.Box.ChildElements.Add(new Box.DeserializerPreventer());
        }

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
            File.Delete(mFile);
        }

        /// <summary>
        /// Each device gets its own CmdActionList, so one undo takes back exactly one add.
        /// </summary>
        private static void Add(BoxElement parent, BoxElement element) =>
            CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(parent, element) }, "Add " + element.GetType().Name), true);

        [Fact]
        public void A_project_with_a_platform_a_device_and_an_ecu_is_saved_and_reopened()
        {
            Add(mVehicle, new PlatformLoggerC60());
            Add(mVehicle, new M60());
            Add(mVehicle, new CustomEcu());

            SaveState saved = mModel.SaveProject(mFile, true);
            Assert.True(saved.IsSuccess, saved.Description);
            Assert.False(mModel.IsDirty);
            // Compared as full paths, so a relative or differently written path still matches the
            // stored name.
            Assert.Equal(Path.GetFullPath(mFile), Path.GetFullPath(mModel.OpenProjectFileName));

            using (var reopened = new BoxModel())
            {
                reopened.openProject(mFile);

                var vehicle = reopened.Box.getDirectBoxElement<Vehicle>();
                Assert.NotNull(vehicle);
                Assert.Equal("Test car", vehicle.Name);
                Assert.Single(vehicle.getDirectBoxElementList<PlatformLoggerC60>());
                Assert.Single(vehicle.getDirectBoxElementList<M60>());
                Assert.Single(vehicle.getDirectBoxElementList<CustomEcu>());
                // The vehicle's own children of a new project come back too.
                Assert.NotNull(vehicle.getDirectBoxElement<DatasetManager>());
                // The platforms, saved without the containers their sheets work on (as before they
                // were made), get them on the load, which marks the project changed.
                Assert.NotNull(vehicle.getDirectBoxElement<PlatformLoggerC60>().getDirectBoxElement<MacroContainer>());
                Assert.NotNull(vehicle.getDirectBoxElement<M60>().getDirectBoxElement<CalibrationItemsContainer>());
                Assert.True(reopened.IsDirty);
            }
        }

        [Fact]
        public void Opening_a_missing_project_fails_and_keeps_the_open_project()
        {
            BoxElement before = mModel.Box;
            Assert.Throws<FileNotFoundException>(() => mModel.openProject(mFile));
            // A failed open leaves the previously open Box in place rather than an empty one.
            Assert.Same(before, mModel.Box);
        }

        [Fact]
        public void A_device_added_and_a_value_changed_are_undone_and_redone()
        {
            var ecu = new CustomEcu();
            Add(mVehicle, ecu);
            Assert.Same(mVehicle, ecu.Parent);

            bool visible = mVehicle.RacemodeVisible;
            CmdStack.add(new CmdValueChanged(mVehicle, nameof(Vehicle.RacemodeVisible), visible, !visible), true);
            Assert.Equal(!visible, mVehicle.RacemodeVisible);
            // Two entries: the device add and the value change, newest on top.
            Assert.Equal(2, CmdStack.getUndoStringList().Length);

            CmdStack.undo();
            Assert.Equal(visible, mVehicle.RacemodeVisible);
            CmdStack.undo();
            Assert.DoesNotContain(ecu, mVehicle.ChildElements);
            // Both undone commands now sit on the redo list and are replayed oldest first.
            Assert.Equal(2, CmdStack.getRedoStringList().Length);

            CmdStack.redo();
            Assert.Contains(ecu, mVehicle.ChildElements);
            CmdStack.redo();
            Assert.Equal(!visible, mVehicle.RacemodeVisible);
            Assert.Empty(CmdStack.getRedoStringList());
        }

        [Fact]
        public void A_new_command_after_an_undo_drops_the_redo_history()
        {
            bool visible = mVehicle.RacemodeVisible;
            CmdStack.add(new CmdValueChanged(mVehicle, nameof(Vehicle.RacemodeVisible), visible, !visible), true);
            CmdStack.undo();
            // A new command after an undo clears the redo list. The redo below therefore changes
            // nothing, and the value stays undone.
            Add(mVehicle, new CustomEcu());

            Assert.Empty(CmdStack.getRedoStringList());
            Assert.Single(CmdStack.getUndoStringList());
            CmdStack.redo();
            Assert.Equal(visible, mVehicle.RacemodeVisible);
        }

        /// <summary>The paste rules the project tree asks before a paste (BoxElement.IsClipboardPastePossible).</summary>
        private static IImportVisitor<ImportReturnType> PasteRulesOf(IImportElement target)
        {
            // CanPasteRules is not public, so it is found by name. GetType with true throws if it
            // is renamed rather than returning null.
            var make = typeof(Box).Assembly.GetType("RaceCon.Model.CanPasteRules", true).GetMethod("Make");
            var rules = (IImportVisitorWithData<IImportVisitor<ImportReturnType>>)make.Invoke(null, new object[] { new ImportVisitorData() });
            // The target picks the visitor that judges elements pasted into it.
            return target.Accept(rules);
        }

        [Fact]
        public void A_vehicle_takes_pasted_devices_and_refuses_channels_and_unsupported_sensors()
        {
            var rules = PasteRulesOf(mVehicle);

            Assert.True(new CustomEcu().Accept(rules).IsSuccess);
            Assert.False(new ChannelCan().Accept(rules).IsSuccess);

            // No logger of the vehicle evaluates a lap trigger, so it is refused with the reason.
            var lapTrigger = new LapTrigger().Accept(rules);
            Assert.False(lapTrigger.IsSuccess);
            Assert.Equal(App.Properties.Resources.strMeasSrcNotSupported, lapTrigger.Message);
        }
    }
}
