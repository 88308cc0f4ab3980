using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.ProjectTree
{
    /// <summary>
    /// A logging group's "Export to CSV file" and "Import from CSV file" entries: the group's channels
    /// are written by LoggingChannelCSVSerializer and read back by LoggingGroup.SelectFileAndPasteFromExcel.
    /// </summary>
    [Collection("User settings")]
    public class LoggingGroupCsvTests : IDisposable
    {
        private readonly Form mView = MainWindowTests.StartMainWindow();
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "RaceConTree" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A field, so the imported channel can be checked to link this same instance.
        /// </summary>
        private readonly ChannelECUUser mSpeed = new ChannelECUUser { Name = "Speed" };
        private readonly LoggingContainer mRecording;

        public LoggingGroupCsvTests()
        {
            CmdStack.clear();
            Directory.CreateDirectory(mFolder);
            var vehicle = new Vehicle("Car");
            ((IBoxModel)MainWindowTests.Get(mView, "mModel")).Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            var ecu = new CustomEcu { Name = "Engine" };
            var groupLogger = new GroupLogger();
            // All four additions are one command, recorded on the undo stack.
            CmdStack.add(new CmdActionList(new List<ICmd> { new CmdAddNode(vehicle, logger), new CmdAddNode(vehicle, ecu), new CmdAddNode(ecu, mSpeed), new CmdAddNode(logger, groupLogger) }, "test"), true);
            groupLogger.onAddRecording(null, EventArgs.Empty);
            mRecording = groupLogger.getDirectBoxElementList<LoggingContainer>()[0];
        }

        public void Dispose()
        {
            CmdStack.clear();
            MainWindowTests.Close(mView);
            Directory.Delete(mFolder, true);
        }

        private LoggingGroupC60 NewGroup()
        {
            mRecording.onAddGroup(null, EventArgs.Empty);
            // A new group is appended last.
            return mRecording.getDirectBoxElementList<LoggingGroupC60>().Last();
        }

        /// <summary>A group logging Speed at 100 ms, exported to a CSV file through its menu.</summary>
        private (LoggingGroupC60 group, string file) ExportedGroup()
        {
            LoggingGroupC60 group = NewGroup();
            // One tab-separated row: an empty first column, channel, ECU, rate and three empty
            // columns.
            group.pasteFromExcel(string.Join("\t", "", "Speed", "Engine", Rate, "", "", ""), false, '\t');
            Assert.Single(group.getDirectBoxElementList<LoggingChannelC60>());
            string file = Path.Combine(mFolder, "Group.csv");
            var answers = CanImportExportTests.Click(group, App.Properties.Resources.strExport_to_csv_file, file);
            Assert.True(File.Exists(file), string.Join("\n", answers.Seen));
            return (group, file);
        }

        /// <summary>
        /// The 100 ms rate's display name, used both to paste and to compare.
        /// </summary>
        private static string Rate => SamplingRate.getRate(SamplingRateTypesLog.Rate_100_ms).Name;

        [Fact]
        public void A_groups_channels_exported_to_csv_are_imported_again()
        {
            var (group, file) = ExportedGroup();
            // Undoes the paste, leaving the group empty while the file remains.
            CmdStack.undo();
            Assert.Empty(group.getDirectBoxElementList<LoggingChannelC60>());

            var answers = CanImportExportTests.Click(group, App.Properties.Resources.strImport_from_csv_file, file);

            var lc = group.getDirectBoxElementList<LoggingChannelC60>().SingleOrDefault();
            // On failure the file's text and the windows seen are shown.
            Assert.True(lc != null, File.ReadAllText(file) + string.Join("\n", answers.Seen));
            Assert.Same(mSpeed, lc.LinkedChannel);
            Assert.Equal(Rate, lc.RateString);
            Assert.True(lc.Logged);
        }

        [Fact]
        public void A_channel_the_recording_logs_already_is_not_imported_twice()
        {
            var (group, file) = ExportedGroup();

            // A new group of the same recording, which already logs Speed; the message box is
            // answered with OK.
            var answers = CanImportExportTests.Click(NewGroup(), App.Properties.Resources.strImport_from_csv_file, file, form => ModalAnswers.Press(form, "btnOK"));

            Assert.Contains(answers.Seen, s => s.Contains(App.Properties.Resources.strLCExistsDesc));
            // Counted over the whole recording: still the one channel from the first group.
            Assert.Single(mRecording.getBoxElementList<LoggingChannelC60>());
        }
    }
}
