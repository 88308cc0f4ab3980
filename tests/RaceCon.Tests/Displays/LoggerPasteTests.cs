using System;
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Displays
{
    /// <summary>
    /// Logger rows pasted from the clipboard (the logging sheet's Ctrl+V: LoggingGroup.pasteFromExcel
    /// with tab-separated text), parsed by ClipboardParserLogger into logging channels of the group.
    /// </summary>
    [Collection("Project model")]
    public class LoggerPasteTests : IDisposable
    {
        private readonly BoxModel mModel = new BoxModel();
        /// <summary>
        /// The pasted channel column is matched against this name.
        /// </summary>
        private readonly ChannelECUUser mSpeed = new ChannelECUUser { Name = "Speed" };
        private readonly LoggingGroupC60 mGroup;

        public LoggerPasteTests()
        {
            CmdStack.clear();
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            // The pasted device column is matched against this ECU's name.
            var ecu = new CustomEcu { Name = "Engine" };
            var groupLogger = new GroupLogger();
            Run(new CmdAddNode(vehicle, logger), new CmdAddNode(vehicle, ecu), new CmdAddNode(ecu, mSpeed), new CmdAddNode(logger, groupLogger));
            // The menu handlers are called directly with a null sender. Each adds one child, taken
            // below at index 0.
            groupLogger.onAddRecording(null, EventArgs.Empty);
            var recording = groupLogger.getDirectBoxElementList<LoggingContainer>()[0];
            recording.onAddGroup(null, EventArgs.Empty);
            mGroup = recording.getDirectBoxElementList<LoggingGroupC60>()[0];
        }

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
        }

        private static void Run(params ICmd[] cmds) => CmdStack.add(new CmdActionList(new List<ICmd>(cmds), "test"), true);

        // The seven-column logger table: group, channel, device, rate, condition device, condition, pretrigger.
        private static string Row(string channel, string rate) =>
            string.Join("\t", "", channel, "Engine", rate, "", "", "") + Environment.NewLine;

        [Fact]
        public void Pasted_rows_become_logging_channels_of_the_group()
        {
            // The rate text is taken from SamplingRate, so the test follows the program's own rate
            // names.
            string rate100 = SamplingRate.getRate(SamplingRateTypesLog.Rate_100_ms).Name;
            mGroup.pasteFromExcel(Row("Speed", rate100) + Row("Missing", rate100), false, '\t');

            // The unknown channel is left out; the known one is logged at the pasted rate.
            var lc = Assert.Single(mGroup.getDirectBoxElementList<LoggingChannelC60>());
            Assert.Same(mSpeed, lc.LinkedChannel);
            Assert.Equal(rate100, lc.RateString);
            Assert.True(lc.Logged);

            // The paste is one command.
            CmdStack.undo();
            Assert.Empty(mGroup.getDirectBoxElementList<LoggingChannelC60>());
        }

        [Fact]
        public void A_not_logged_row_is_pasted_unlogged()
        {
            mGroup.pasteFromExcel(Row("Speed", "not logged"), false, '\t');

            Assert.False(Assert.Single(mGroup.getDirectBoxElementList<LoggingChannelC60>()).Logged);
        }

        [Fact]
        public void A_row_with_a_conditional_rate_and_a_pretrigger_that_is_no_number_is_still_pasted()
        {
            // A conditional rate is two rate names joined by "/".
            string rates = SamplingRate.getRate(SamplingRateTypesLog.Rate_100_ms).Name + "/" + SamplingRate.getRate(SamplingRateTypesLog.Rate_10_ms).Name;

            // The 13-column logger table, then the 12-column one without telemetry: the pretrigger is column 9.
            mGroup.pasteFromExcel(string.Join("\t", "", "", "Speed", "Engine", rates, "", "", "", "", "-", "", "", "") + Environment.NewLine, false, '\t');
            Assert.Same(mSpeed, Assert.Single(mGroup.getDirectBoxElementList<LoggingChannelC60>()).LinkedChannel);
            // Undoing between the pastes lets the second paste again leave exactly one channel.
            CmdStack.undo();
            mGroup.pasteFromExcel(string.Join("\t", "", "", "Speed", "Engine", rates, "", "", "", "", "-", "", "") + Environment.NewLine, false, '\t');
            Assert.Same(mSpeed, Assert.Single(mGroup.getDirectBoxElementList<LoggingChannelC60>()).LinkedChannel);
        }
    }
}
