using System;
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Model
{
    /// <summary>
    /// A command group (CmdStack.StartCommandGroup, as the telemetry sheet's "reset channels" uses
    /// it) gathers commands that each ran when they were added, the way the sheet's combo
    /// handlers add a CmdAddNode for a new telemetry channel: closing the group must not run them
    /// a second time.
    /// </summary>
    [Collection("Project model")]
    public class CmdStackCallerTests : IDisposable
    {
        private readonly BoxModel mModel = new BoxModel();
        private readonly Vehicle mVehicle = new Vehicle("Test car");

        public CmdStackCallerTests()
        {
            CmdStack.clear();
            mModel.Box.AddBoxElement(new BoxElement[] { mVehicle }, false, -1);
        }

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
        }

        [Fact]
        public void Elements_added_in_a_command_group_are_added_once_and_undone_in_one_step()
        {
            using (CmdStack.StartCommandGroup("Reset telemetry channels to defaults"))
            {
                CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(mVehicle, new PlatformLoggerC60()) }, "Add logger"));
                CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(mVehicle, new M60()) }, "Add M60"));
            }

            Assert.Single(mVehicle.getDirectBoxElementList<PlatformLoggerC60>());
            Assert.Single(mVehicle.getDirectBoxElementList<M60>());
            Assert.Equal(new[] { "Reset telemetry channels to defaults" }, CmdStack.getUndoStringList());

            CmdStack.undo();
            Assert.Empty(mVehicle.getDirectBoxElementList<PlatformLoggerC60>());
            Assert.Empty(mVehicle.getDirectBoxElementList<M60>());

            CmdStack.redo();
            Assert.Single(mVehicle.getDirectBoxElementList<PlatformLoggerC60>());
            Assert.Single(mVehicle.getDirectBoxElementList<M60>());
        }
    }
}
