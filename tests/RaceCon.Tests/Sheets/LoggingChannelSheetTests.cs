using System;
using System.Collections.Generic;
using System.Reflection;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// The logging sheet's channel dialog (LoggingChannelC60.editChannel): on OK its rate and group
    /// become the channel's commands (getCommands), run through the CmdStack.
    /// </summary>
    [Collection("Project model")]
    public class LoggingChannelSheetTests : IDisposable
    {
        /// <summary>
        /// A new model per test instance. xUnit makes a fresh instance for each test, and the
        /// "Project model" collection keeps these tests from running in parallel with others that
        /// share this state.
        /// </summary>
        private readonly BoxModel mModel;

        public LoggingChannelSheetTests()
        {
            // CmdStack is static, so it is cleared before and after each test. Otherwise undo
            // could reach commands left by another test.
            CmdStack.clear();
            mModel = new BoxModel();
        }

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
        }

        /// <summary>
        /// Wraps all the commands in one CmdActionList, so a single undo reverts the whole batch.
        /// </summary>
        private static void Run(params ICmd[] cmds) => CmdStack.add(new CmdActionList(new List<ICmd>(cmds), "test"), true);

        [Fact]
        public void A_logging_channels_rate_and_group_are_set_and_undone()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            Run(new CmdAddNode(vehicle, logger));
            var container = new LoggingContainer();
            Run(new CmdAddNode(logger, container));
            // The sheet's "new group" command, twice.
            container.onAddGroup(null, EventArgs.Empty);
            // Two groups, so the channel can be moved from the first to the second.
            container.onAddGroup(null, EventArgs.Empty);
            var groups = container.getDirectBoxElementList<LoggingGroupC60>();
            Assert.Equal(2, groups.Count);

            // A channel dropped on the first group, as LoggingGroupC60.dropFromGui adds it.
            var source = new ChannelCan();
            Run(new CmdAddNode(vehicle, source));
            var lc = new LoggingChannelC60(source);
            Run(new CmdAddNode(groups[0], lc), new CmdAddLink(lc, source));
            Assert.Equal(SamplingRateTypesLog.Rate_10_ms, lc.RateTypeLog);

            string rate100 = SamplingRate.getRate(SamplingRateTypesLog.Rate_100_ms).Name;
            // getCommands is looked up by name with public and non-public flags. A renamed method
            // makes this null and the Invoke below throws.
            var getCommands = typeof(LoggingChannelC60).GetMethod("getCommands", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // The arguments must match getCommands' parameters in count and order, or Invoke
            // throws at run time. Only the rate name (2nd), the target group (7th) and the current
            // Logged value (8th) carry values; the rest are null or zero.
            var cmds = (List<ICmd>)getCommands.Invoke(lc, new object[] { null, rate100, null, null, 0u, null, groups[1], lc.Logged, (ushort)0 });
            // The rate change and the move go in as one list, which is why one undo below restores
            // both.
            CmdStack.add(new CmdActionList(cmds, "edit"), true);

            Assert.Equal(SamplingRateTypesLog.Rate_100_ms, lc.RateTypeLog);
            Assert.Same(groups[1], lc.Parent);
            Assert.Equal(rate100, lc.RateString);

            // Undo brings both back.
            CmdStack.undo();
            Assert.Equal(SamplingRateTypesLog.Rate_10_ms, lc.RateTypeLog);
            Assert.Same(groups[0], lc.Parent);
        }
    }
}
