/*
 * Tests that adding a device through the toolbox path builds the right device tree on the vehicle,
 * or refuses the device. Each test writes a temporary zip program archive with its files under
 * "racecon/" and starts the drop. A WinForms timer answers the drop's wizard or message box the
 * way a user would, and the test then checks the vehicle, the undo stack and the error messages.
 * Some tests also read back the bytes of the DAT and DCP recording files the logger would
 * download. CmdStack and MessageModel are static, so every test begins and ends by clearing them,
 * and the xUnit collection keeps these tests from running in parallel with others in "Project
 * model".
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Licensing;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;
using Xunit;

namespace RaceCon.Tests.Devices
{
    /// <summary>
    /// Devices added as a toolbox drop adds them (ControllerBase.addDevice): the device's wizard is
    /// answered from a timer as the user would, the device is built from the program archive and
    /// put on the vehicle as one undoable command. Under the standard licence the toolbox offers
    /// no device family; archives whose description needs the licensed ASAP2 parser are refused.
    /// </summary>
    [Collection("Project model")]
    public class DeviceFamilyTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh model, and the constructor puts a vehicle in it so that
        /// drops have a target.
        /// </summary>
        private readonly BoxModel mModel = new BoxModel();
        private readonly Vehicle mVehicle = new Vehicle("Test car");
        /// <summary>
        /// The temporary archive path is unique per instance because of the GUID, and Dispose
        /// deletes it even if the test never created it.
        /// </summary>
        private readonly string mArchive = Path.Combine(Path.GetTempPath(), "RaceConTest_" + Guid.NewGuid().ToString("N") + ".pst");

        public DeviceFamilyTests()
        {
            // CmdStack and MessageModel are static and shared by all tests, so they are emptied
            // first. Assertions such as an empty undo list or a search for an error message then
            // only see what this test did.
            CmdStack.clear();
            mModel.Box.AddBoxElement(new BoxElement[] { mVehicle }, false, -1);
            MessageModel.clear();
        }

        public void Dispose()
        {
            // Both static stores are cleared again so the commands and messages of this test do
            // not leak into the next one.
            CmdStack.clear();
            MessageModel.clear();
            mModel.Dispose();
            // File.Delete does not throw when the file is missing, so tests that never build an
            // archive still dispose cleanly.
            File.Delete(mArchive);
        }

        /// <summary>A program archive: its files below "racecon/", as PaExtractor reads them.</summary>
        private void MakeArchive(params (string name, byte[] content)[] files) => MakeArchive(mArchive, files);

        /// <summary>
        /// In ZipArchiveMode.Create the target file must not exist yet, so a test builds its
        /// archive once with this method and adds root entries such as DeviceDescription.xml
        /// afterwards in Update mode.
        /// </summary>
        private static void MakeArchive(string archive, params (string name, byte[] content)[] files)
        {
            using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                foreach (var (name, content) in files)
                {
                    // Every file is placed under the "racecon/" folder inside the zip, the layout
                    // the program archive readers expect. Entries added later in Update mode sit
                    // at the zip root instead.
                    using (var s = zip.CreateEntry("racecon/" + name).Open())
                        s.Write(content, 0, content.Length);
                }
            }
        }

        /// <summary>
        /// The base configuration is the DLS.ecc file in the DLSBaseConfiguration folder next to
        /// the assembly that holds Box. Tests therefore depend on that file being deployed with the
        /// build output.
        /// </summary>
        private static string ShippedBaseConfigurationFile => Path.Combine(Path.GetDirectoryName(typeof(Box).Assembly.Location), "DLSBaseConfiguration", "DLS.ecc");

        private static byte[] ShippedBaseConfiguration() => File.ReadAllBytes(ShippedBaseConfigurationFile);

        /// <summary>
        /// A C60 as the toolbox drop makes it (ControllerBase.addDevice) from an archive whose base
        /// configuration is <paramref name="eccFile"/> (by default the shipped one).
        /// </summary>
        internal static PlatformLoggerC60 C60(string eccFile = null) =>
            new PlatformLoggerC60(DevicePids.C50, null, null, eccFile ?? ShippedBaseConfigurationFile, null, null, OutingCounterModes.RaceTrack, null);

        /// <summary>
        /// The files of an archive holding the shipped base configuration, as the toolbox drop of a
        /// sensor box hands them to its constructor.
        /// </summary>
        internal static PaExtractor BaseConfigurationArchive()
        {
            // The zip holds only racecon/DLS.ecc, which is copied from the shipped file, and its
            // name is unique so parallel callers do not collide.
            string archive = Path.Combine(Path.GetTempPath(), "RaceConTest_" + Guid.NewGuid().ToString("N") + ".pst");
            using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
                zip.CreateEntryFromFile(ShippedBaseConfigurationFile, "racecon/DLS.ecc");
            var extractor = new PaExtractor();
            // Extract is non-public, so it is found by name and by its exact (string,
            // FileExtensions) signature. The allowed file types are those the licence verifier
            // computes for the DataFiles category.
            typeof(PaExtractor).GetMethod("Extract", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(FileExtensions) }, null)
                .Invoke(extractor, new object[] { archive, LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.DataFiles) });
            // The temporary zip is deleted once Extract has returned, and the extractor is handed
            // back to the caller.
            File.Delete(archive);
            return extractor;
        }

        /// <summary>
        /// This is a minimal ASAP2 description: a version header and an empty project named P.
        /// Archives holding it as Logger.a2l or Logger.tpl count as having a description.
        /// </summary>
        private static readonly byte[] Description = System.Text.Encoding.ASCII.GetBytes("ASAP2_VERSION 1 60\n/begin PROJECT P \"\"\n/end PROJECT\n");

        /// <summary>
        /// Drops a device from the toolbox (ControllerBase.addDevice); the first dialog it opens
        /// of type TDialog is answered by <paramref name="answer"/>, as the user would.
        /// </summary>
        private bool Drop<TDialog>(BoxElements type, IImportElement stub, Action<TDialog> answer) where TDialog : Form =>
            Answering(answer, () => new ControllerBase().addDevice(mVehicle, new ToolBoxDevice(type, stub, type.ToString(), string.Empty), System.Drawing.Point.Empty));

        /// <summary>Runs a job; the first dialog of type TDialog it opens gets the answer.</summary>
        private static T Answering<TDialog, T>(Action<TDialog> answer, Func<T> job) where TDialog : Form
        {
            // A 50 ms WinForms timer ticks on the UI thread only while a message loop runs. In
            // practice that is the modal loop of a dialog opened by the job, so the answer is
            // given from inside that dialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form of the requested type counts. With TDialog = Form, the first
                // visible open form of any type is taken.
                var dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                // The timer is stopped before answering, so only the first matching dialog gets
                // the answer. Any later dialog stays for the job to handle or hangs the test.
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
            try
            {
                // The job runs synchronously on the calling thread, and its result is handed back
                // unchanged. If no dialog ever opens, the timer simply never fires its answer.
                return job();
            }
            finally
            {
                // The timer is disposed whether the job returns or throws, so no tick runs after
                // the test.
                timer.Dispose();
            }
        }

        /// <summary>
        /// The stub C60 only tells the drop which device type to build, and the real logger is made
        /// from the archive.
        /// </summary>
        private bool AddC60() => AddLogger(BoxElements.C60, new PlatformLoggerC60());

        /// <summary>Drops a logger; the logger wizard gets the archive and Finish.</summary>
        private bool AddLogger(BoxElements type, IImportElement stub) => Drop<PlatformLoggerWizard>(type, stub, wizard => Answer(wizard, mArchive));

        private static void Answer(PlatformLoggerWizard wizard, string archive)
        {
            // The archive text box is private, so it is reached by reflection. Setting
            // DialogResult on a modal form closes it with OK, as the user's Finish would.
            var archiveBox = (Control)typeof(PlatformLoggerWizard).GetField("txtLoggerProgramArchive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
            archiveBox.Text = archive;
            wizard.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A logger dropped from the toolbox on the vehicle (or handed to <paramref name="drop"/>) and
        /// made, as the tests here make it, from a program archive with the shipped base configuration.
        /// </summary>
        internal static T AddLogger<T>(Vehicle vehicle, BoxElements type, Func<ToolBoxDevice, bool> drop = null) where T : PlatformLogger, new()
        {
            // Without a drop delegate, the logger is dropped on the given vehicle through
            // ControllerBase.addDevice at Point.Empty.
            drop = drop ?? (device => new ControllerBase().addDevice(vehicle, device, System.Drawing.Point.Empty));
            // This archive is separate from mArchive, so the static helper can run without a test
            // instance. It is deleted in the finally block even when the assertion fails.
            string archive = Path.Combine(Path.GetTempPath(), "RaceConTest_" + Guid.NewGuid().ToString("N") + ".pst");
            try
            {
                MakeArchive(archive, ("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));
                Assert.True(Answering<PlatformLoggerWizard, bool>(wizard => Answer(wizard, archive),
                    () => drop(new ToolBoxDevice(type, new T(), type.ToString(), string.Empty))));
                // Last() takes the most recently added logger of type T, so a vehicle that already
                // has one still returns the new one.
                return vehicle.getDirectBoxElementList<T>().Last();
            }
            finally
            {
                File.Delete(archive);
            }
        }

        [Fact]
        public void A_logger_from_an_archive_with_the_base_configuration_gets_its_recording_and_computed_channels()
        {
            // This archive has a description and the shipped base configuration, with no
            // description template.
            MakeArchive(("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));

            Assert.True(AddC60());

            var logger = mVehicle.getDirectBoxElementList<PlatformLoggerC60>().Single();
            // ProgramArchive holds the archive's file name without folder or extension, for
            // example "RaceConTest_<guid>" for "RaceConTest_<guid>.pst".
            Assert.Equal(Path.GetFileNameWithoutExtension(mArchive), logger.ProgramArchive);
            Assert.NotNull(logger.BaseConfig);
            // The logger group holds one recording, the m01 file.
            var recording = logger.getDirectBoxElement<GroupLogger>().getDirectBoxElementList<LoggingContainer>().Single();
            Assert.Equal(RecType.DatFile_m01, recording.DatFile);
            Assert.Equal(App.Properties.Resources.strRecName, recording.Name);
            Assert.NotNull(logger.getDirectBoxElement<ComputedChannelsContainer>());

            // One undo takes the logger and its children off the vehicle.
            CmdStack.undo();
            // Undo works here only because the drop pushed a single command and the constructor
            // started from an empty stack.
            Assert.Empty(mVehicle.getDirectBoxElementList<PlatformLoggerC60>());
        }

        [Fact]
        public void A_logger_archive_that_requires_the_running_major_and_minor_version_is_taken()
        {
            MakeArchive(("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));
            // DeviceDescription.xml goes at the zip root, outside racecon/, and names 2.10 as the
            // required version. The drop is expected to accept it.
            using (var zip = ZipFile.Open(mArchive, ZipArchiveMode.Update))
            using (var s = new StreamWriter(zip.CreateEntry("DeviceDescription.xml").Open()))
                s.Write("<DeviceDescription RequiredRaceConVersion='2.10'/>");

            Assert.True(AddC60());
        }

        [Fact]
        public void A_logger_from_the_shipped_base_configuration_gets_the_containers_its_sheets_work_on_once()
        {
            MakeArchive(("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));
            Assert.True(AddC60());
            var logger = mVehicle.getDirectBoxElementList<PlatformLoggerC60>().Single();
            // These five container types are each expected exactly once among the logger's direct
            // children.
            var parts = new[] { typeof(CalibrationItemsContainer), typeof(MathSourceContainer), typeof(ConditionSourceContainer), typeof(VariableContainer), typeof(MacroContainer) };
            foreach (var type in parts)
                Assert.Single(logger.ChildElements.OfType<BoxElement>(), c => c.GetType() == type);

            // A project's load (the parts are saved with it) adds none a second time.
            typeof(BoxElement).GetMethod("checkProjectLoadState", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(logger, new object[] { new RaceCon.Licensing.ApplicationVersion("9.9.9.9"), mVehicle, false });
            foreach (var type in parts)
                Assert.Single(logger.ChildElements.OfType<BoxElement>(), c => c.GetType() == type);
        }

        [Fact]
        public void A_ddu8_gets_the_page_all_pages_page_alarms_and_leds_its_display_sheets_open()
        {
            MakeArchive(("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));
            Assert.True(AddLogger(BoxElements.DDU8, new PlatformLoggerDDU8()));

            // The DDU8 is reached through its GroupDisplay child, and each display part is
            // expected directly below that group.
            var display = mVehicle.getDirectBoxElement<PlatformLoggerDDU8>().getDirectBoxElement<GroupDisplay>();
            Assert.Single(display.getDirectBoxElementList<DisplayPage>());
            Assert.NotNull(display.getDirectBoxElement<DisplayPageAll>());
            Assert.NotNull(display.getDirectBoxElement<DisplayAlarmContainer>());
            Assert.NotNull(display.getDirectBoxElement<LEDSource>());
        }

        /// <summary>
        /// The files of one recording as the logger's configuration builder gets them for a download
        /// (LoggingContainer.GetRecordingCfg: DAT format, DCP version 3): target name and content.
        /// </summary>
        private static (string target, byte[] content)[] RecordingFiles(LoggingContainer recording, PlatformLogger logger)
        {
            // GetRecordingCfg is non-public and is called with the logger, false, the DAT format,
            // false and 0. It yields one item per file, and an empty sequence when the recording
            // cannot be written.
            var files = (System.Collections.IEnumerable)typeof(LoggingContainer).GetMethod("GetRecordingCfg", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(recording, new object[] { logger, false, LogCfgFormat.DAT, false, 0 });
            // Each returned item keeps its target and source names in private fields, read here as
            // strings by reflection.
            string Field(object info, string name) => (string)info.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);
            // Each source file is read and then deleted, so the test leaves no generated files
            // behind.
            byte[] Take(string path) { var content = File.ReadAllBytes(path); File.Delete(path); return content; }
            return files.Cast<object>().Select(f => (Field(f, "TargetFile"), Take(Field(f, "SourceFile")))).ToArray();
        }

        /// <summary>
        /// A C60 from the base configuration archive, a logging group in its m01 recording and CAN
        /// input channels of its first bus with the given names.
        /// </summary>
        private (PlatformLoggerC60 logger, LoggingContainer recording, LoggingGroupC60 group, ChannelCan[] channels) LoggerWithCanChannels(params string[] names)
        {
            MakeArchive(("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));
            Assert.True(AddC60());
            var logger = mVehicle.getDirectBoxElementList<PlatformLoggerC60>().Single();
            var recording = logger.getDirectBoxElement<GroupLogger>().getDirectBoxElement<LoggingContainer>();
            // The recording sheet's "new group".
            recording.onAddGroup(null, EventArgs.Empty);
            // CanBus has a non-public constructor, so Activator is asked for non-public
            // constructors too. It is built with 0 and true, and the tests use it as the logger's
            // first bus.
            var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { 0, true }, null);
            // Both the bus and the channels are added through CmdStack commands, as the GUI would
            // add them.
            CmdStack.add(new CmdAddNode(logger, bus), true);
            var channels = names.Select(n => new ChannelCan { Name = n }).ToArray();
            foreach (var channel in channels)
                CmdStack.add(new CmdPasteNode(bus.getDirectBoxElement<ChannelContainer>(), channel, -1), true);
            return (logger, recording, recording.getDirectBoxElement<LoggingGroupC60>(), channels);
        }

        /// <summary>The math channel "Half" (the logger's RPM / 2) added from the logger's math sheet.</summary>
        internal static MathSourceContainer AddHalfOfRpm(Platform logger)
        {
            // The math container is taken from the logger's own children, so the logger must
            // already have one, as the shipped base configuration gives it.
            var maths = logger.getDirectBoxElement<MathSourceContainer>();
            using (var form = new Form())
            {
                // The sheet is hosted in a shown form, so its toolbar button and the dialog it
                // opens behave as on screen.
                var sheet = new MathSourceContainerSheet(null, maths);
                form.Controls.Add(sheet);
                form.Show();
                // PinlessSourceTests.Add clicks the named toolbar button and fills the dialog
                // through the given action.
                Signals.PinlessSourceTests.Add(sheet, "tsbAddMathChannel", "MathSourceDlg", dialog =>
                {
                    Signals.PinlessSourceTests.Field(dialog, "tbxName").Text = "Half";
                    // The formula names the source channel as #LoggerName#RPM, so the logger needs
                    // a channel called RPM, as the test below creates.
                    Signals.PinlessSourceTests.Field(Signals.PinlessSourceTests.Field(dialog, "ctrlMathExpression"), "txtFormula").Text = $"#{logger.Name}#RPM / 2";
                });
            }
            // The form and sheet are disposed on leaving the using block, and the container with
            // its new channel is returned.
            return maths;
        }

        [Fact]
        public void A_logger_from_the_shipped_base_configuration_takes_a_math_channel_from_its_math_sheet()
        {
            // The CAN channel is named "RPM" so the math formula resolves to it.
            var (logger, _, _, _) = LoggerWithCanChannels("RPM");
            var maths = AddHalfOfRpm(logger);

            Assert.Equal("Half", maths.getDirectBoxElementList<MathSource>().Single().Name);
        }

        [Fact]
        public void A_recordings_logged_channel_is_written_to_the_loggers_dat_and_dcp_files()
        {
            var (logger, recording, group, channels) = LoggerWithCanChannels("nmot");
            // The channel dropped on the group.
            group.dropFromGui(new BoxElementSet(channels[0]));

            var files = RecordingFiles(recording, logger);

            // The DAT file (DatFileWriter): a header of big-endian numbers, the block records, the
            // copy sequences, the block names.
            var dat = files.Single(f => f.target == "m01.dat").content;
            // The DAT file stores its numbers big-endian. Str reads an ASCII string starting at a
            // byte offset and ending at the next zero byte.
            ushort U16(int at) => Be16(dat, at);
            uint U32(int at) => Be32(dat, at);
            string Str(uint at) => System.Text.Encoding.ASCII.GetString(dat, (int)at, Array.IndexOf(dat, (byte)0, (int)at) - (int)at);
            Assert.Equal("AcqInfo v1.0", Str(0));
            Assert.Equal(3, U16(16));                                   // PLFileVersion.VERSION_3
            // The header's checksum: CRC16 of its first 18 bytes, then of its fixed part after it.
            ushort crc = global::RaceCon.Common.Crc16.CRC16(dat, 18, 0xffff);
            Assert.Equal(global::RaceCon.Common.Crc16.CRC16(dat.Skip(20).Take(52).ToArray(), 52, crc), U16(18));
            // Offsets 20, 28 and 32 hold 32-bit pointers to zero-terminated strings, not the
            // strings themselves.
            Assert.Equal("m01.dat", Str(U32(20)));
            Assert.Equal(logger.Name, Str(U32(28)));                   // the program archive's name field
            Assert.Equal(recording.Name, Str(U32(32)));
            uint blocks = U32(44);
            // The recording name's string takes 32 bytes, so the block records start 32 bytes
            // after its pointer.
            Assert.Equal(U32(32) + 32, blocks);                         // the blocks follow the header
            Assert.Equal(0u, U32(48));                                  // no conditions
            Assert.Equal(1, U16(52));                                   // one block
            Assert.Equal(620, U16(70));                                 // eMSType.MS_620
            int block = (int)blocks;
            // The first word of a block record points to its copy sequence. The record is 30
            // bytes, so a record at offset B has its sequence at B + 30.
            Assert.Equal(blocks + 30, U32(block));                     // its copy sequence follows the 30-byte record
            Assert.Equal(1, U16(block + 24));                           // block id
            Assert.Equal(1, U16(block + 28));                           // one copy sequence
            uint blockName = U32(block + 4);
            // The word at offset 4 of the block record points to the block name. The name field is
            // 64 bytes long and ends the file when there are no conditions.
            Assert.Equal($"Block #1 [{logger.Name}]", Str(blockName));
            Assert.Equal(blockName + 64, (uint)dat.Length);

            // The DCP file (DcpFileWriterV3): the tool info, the block, the channel and its group.
            var dcp = ReadDcp(files.Single(f => f.target == "m01.dcp").content);
            // A single logged channel gives four structs in this order: tool info (type 1), block
            // (2), channel (6) and group (9).
            Assert.Equal(new byte[] { 0x01, 0x02, 0x06, 0x09 }, dcp.Select(x => x.type).ToArray());
            Assert.Equal(3L, dcp[0].fields[0].Single());
            Assert.Equal(recording.Name, dcp[0].fields[2].Single());
            Assert.Equal(1L, dcp[1].fields[0].Single());                // block id, as in the DAT file
            Assert.Equal(4L, dcp[1].fields[2].Single());                // DcpMeasRaster.R10ms, the channel's rate
            Assert.Equal("nmot", dcp[2].fields[1].Single());
            Assert.Equal(1L, dcp[2].fields[12].Single());               // in block 1
            Assert.Equal(logger.Name, dcp[2].fields[15].Single());
            Assert.Equal(group.Name, dcp[3].fields[0].Single());
            // Field 1 of the group struct must repeat field 0 of the channel struct, which links
            // the group to its channel.
            Assert.Equal(dcp[2].fields[0].Single(), dcp[3].fields[1].Single());
        }

        /// <summary>
        /// The two bytes are combined high byte first. For example, bytes 0x01 0x02 give 0x0102 =
        /// 258.
        /// </summary>
        private static ushort Be16(byte[] data, int at) => (ushort)(data[at] << 8 | data[at + 1]);

        /// <summary>
        /// Two big-endian halves give one 32-bit value. For example, 00 00 01 2C gives 300.
        /// </summary>
        private static uint Be32(byte[] data, int at) => (uint)(Be16(data, at) << 16 | Be16(data, at + 2));

        /// <summary>Logs a channel when another is active, as the channel dialog's OK does (getCommands).</summary>
        private static void SetCondition(LoggingChannelC60 lc, Channel condition)
        {
            // The sampling rate for 10 ms is used for both rate arguments.
            string rate = SamplingRate.getRate(SamplingRateTypesLog.Rate_10_ms).Name;
            var getCommands = typeof(LoggingChannelC60).GetMethod("getCommands", BindingFlags.Instance | BindingFlags.NonPublic);
            // getCommands is non-public and mirrors the channel dialog's OK. Its result is a list
            // of commands that is not yet applied.
            var cmds = (System.Collections.Generic.List<ICmd>)getCommands.Invoke(lc, new object[] { null, rate, condition, rate, 0u, null, null, true, (ushort)0 });
            // The commands are pushed as one CmdActionList named "edit", so the change applies and
            // undoes as a single step.
            CmdStack.add(new CmdActionList(cmds, "edit"), true);
        }

        [Fact]
        public void A_condition_gets_its_record_and_mask_bit_and_more_conditions_than_the_logger_takes_are_refused()
        {
            // The test creates 34 CAN channels named c0 to c33. c0 will be logged with condition
            // c1, and the others are logged or used as conditions later.
            var (logger, recording, group, channels) = LoggerWithCanChannels(Enumerable.Range(0, 34).Select(i => "c" + i).ToArray());
            group.dropFromGui(new BoxElementSet(channels[0]));
            var lc = group.getDirectBoxElement<LoggingChannelC60>();
            SetCondition(lc, channels[1]);

            var dat = RecordingFiles(recording, logger).Single(f => f.target == "m01.dat").content;
            // In this layout the condition count is at offset 54, next to the block count at 52.
            Assert.Equal(1, Be16(dat, 54));                             // one condition
            int block = (int)Be32(dat, 44);
            // The block's 64-bit condition mask is stored as two big-endian halves, high word
            // first. The value 1 means only condition 0 is set.
            Assert.Equal(1UL, (ulong)Be32(dat, block + 10) << 32 | Be32(dat, block + 14));   // the block's mask: condition 0
            uint condition = Be32(dat, 48);
            Assert.Equal(Be32(dat, block + 4) + 64, condition);         // the conditions follow the block name
            // The first word of the condition record is the recording address of the channel used
            // as the condition.
            Assert.Equal(channels[1].getRecordingAddress(), Be32(dat, (int)condition));

            // 33 channels, each logged on its own condition: the logger takes 32.
            group.dropFromGui(new BoxElementSet(channels.Skip(2).Take(32).Cast<BoxElement>().ToList()));
            var logged = group.getDirectBoxElementList<LoggingChannelC60>();
            Assert.Equal(33, logged.Count);
            for (int i = 1; i < logged.Count; i++)
                SetCondition(logged[i], channels[(i + 2) % 34]);     // c3 ... c33, c0: with c1, 33 conditions
            // Earlier messages are cleared so the check below sees only what the failed write
            // reports.
            MessageModel.clear();

            // With 33 conditions the recording yields no files, and the refusal is reported as an
            // error naming the count.
            Assert.Empty(RecordingFiles(recording, logger));
            Assert.Contains(MessageModel.Messages, m => m.LogLevel == LogLevel.Error && m.Message.Contains("33 conditions"));
        }

        [Fact]
        public void Channel_names_too_long_for_dcp_version_3_are_cut_when_the_user_lets_them_through()
        {
            // The name is 40 characters long, which is longer than the 32 characters DCP version 3
            // keeps.
            string name = new string('n', 40);
            var (logger, recording, group, channels) = LoggerWithCanChannels(name);
            group.dropFromGui(new BoxElementSet(channels[0]));
            (string, byte[])[] Write(string button) => Answering<Form, (string, byte[])[]>(
                box => ((Button)box.Controls.Find(button, true).Single()).PerformClick(), () => RecordingFiles(recording, logger));

            // Cancel writes nothing for the recording.
            Assert.Empty(Write("btnCancel"));

            var dcp = ReadDcp(Write("btnOK").Single(f => f.Item1 == "m01.dcp").Item2);
            // With OK the channel struct's name holds the first 32 characters.
            Assert.Equal(name.Substring(0, 32), dcp.Single(x => x.type == 0x06).fields[1].Single());
        }

        /// <summary>Reads the DCP file's structs back: each its type and its fields by tag.</summary>
        private static System.Collections.Generic.List<(byte type, ILookup<ushort, object> fields)> ReadDcp(byte[] file)
        {
            // BinaryReader reads little-endian, so the DCP numbers are read in the opposite byte
            // order to the DAT header.
            var r = new BinaryReader(new MemoryStream(file));
            var structs = new System.Collections.Generic.List<(byte, ILookup<ushort, object>)>();
            while (r.BaseStream.Position < file.Length)
            {
                // Each struct starts with the Struct data type (15), a type byte and a 32-bit
                // length of its body. The body's end is that length plus the current position.
                Assert.Equal(15, r.ReadUInt16());                       // DcpDataType.Struct
                byte type = r.ReadByte();
                long end = r.ReadUInt32() + r.BaseStream.Position;
                var fields = new System.Collections.Generic.List<(ushort, object)>();
                while (r.BaseStream.Position < end)
                {
                    ushort tag = r.ReadUInt16();
                    // Each field is a 16-bit tag, a 16-bit type code and then its value. Integer
                    // types are widened to long, code 9 is a double, and codes 10 and 12 are a
                    // length byte followed by UTF-8 text or raw bytes.
                    switch (r.ReadUInt16())
                    {
                        case 0: fields.Add((tag, (long)r.ReadByte())); break;
                        case 1: fields.Add((tag, (long)r.ReadUInt16())); break;
                        case 2: fields.Add((tag, (long)r.ReadUInt32())); break;
                        case 9: fields.Add((tag, r.ReadDouble())); break;
                        case 10: fields.Add((tag, System.Text.Encoding.UTF8.GetString(r.ReadBytes(r.ReadByte())))); break;
                        case 12: fields.Add((tag, r.ReadBytes(r.ReadByte()))); break;
                        default: throw new InvalidDataException("field type at " + r.BaseStream.Position);
                    }
                }
                // The fields must end exactly at the struct's stated length, so a wrong length
                // byte or an unknown layout fails here rather than running into the next struct.
                Assert.Equal(end, r.BaseStream.Position);
                // A lookup keeps repeated tags. Callers use Single() to assert that each tag
                // appears once.
                structs.Add((type, fields.ToLookup(f => f.Item1, f => f.Item2)));
            }
            return structs;
        }

        [Fact]
        public void A_logger_sensor_box_or_ecu_whose_archive_has_a_description_is_refused_without_the_parser_licence()
        {
            // A C60 reads its description template, an M60 and an MS5.2 their description file.
            MakeArchive(("Logger.a2l", Description), ("Logger.tpl", Description), ("DLS.ecc", ShippedBaseConfiguration()));
            Assert.False(AddC60());
            // The M60 wizard is matched as a plain Form and checked by type name, and its private
            // archive box is filled by reflection.
            Assert.False(Drop<Form>(BoxElements.M60, new M60(), wizard =>
            {
                Assert.Equal("PlatformSensorBoxWizard", wizard.GetType().Name);
                ((Control)wizard.GetType().GetField("txtPST", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard)).Text = mArchive;
                wizard.DialogResult = DialogResult.OK;
            }));
            Assert.False(Drop<PstSelectionDlg>(BoxElements.MS52, new DeviceMS52(), dialog =>
            {
                ((Control)typeof(PstSelectionDlg).GetField("txtProgramArchive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = mArchive;
                dialog.DialogResult = DialogResult.OK;
            }));

            // None of the three drops may leave a device, an error must name each type, and the
            // undo list must stay empty, so no partial command remains.
            Assert.Empty(mVehicle.getDirectBoxElementList<Device>());
            var errors = MessageModel.Messages.Where(m => m.LogLevel == LogLevel.Error).Select(m => m.Message).ToList();
            Assert.Contains(string.Format(App.Properties.Resources.strErrCreateDevice, nameof(BoxElements.C60)), errors);
            Assert.Contains(string.Format(App.Properties.Resources.strErrCreateDevice, nameof(BoxElements.M60)), errors);
            Assert.Contains(string.Format(App.Properties.Resources.strErrCreateDevice, nameof(BoxElements.MS52)), errors);
            Assert.Empty(CmdStack.getUndoStringList());
        }

        [Fact]
        public void A_ppm2_logger_from_its_described_archive_is_refused_without_the_parser_licence()
        {
            // The description's DLP points at data path C65, so its ASAP2 file sits under
            // racecon/C65/.
            const string description = "<DeviceDescription HostIP=\"127.0.0.1\"><DLP PID=\"65\" DeviceType=\"DLP\" Description=\"Logger\" DataPath=\"C65\" /></DeviceDescription>";
            MakeArchive(("C65/Logger.a2l", Description));
            using (var zip = ZipFile.Open(mArchive, ZipArchiveMode.Update))
            using (var w = new StreamWriter(zip.CreateEntry("DeviceDescription.xml").Open()))
                w.Write(description);

            // The device wizard takes the archive with its description (as its archive check fills Hosts).
            Assert.False(Drop<Form>(BoxElements.C65, new PlatformLoggerC65(), wizard =>
            {
                Assert.Equal("PPM2DeviceWizard", wizard.GetType().Name);
                // The wizard's public Hosts list gets a nested PstDefinition built from the same
                // description and the archive path, in place of its first entry. This skips the
                // wizard's own archive check.
                var desc = global::RaceCon.Common.MS6DeviceDescription.deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(description)));
                var hosts = (System.Collections.IList)wizard.GetType().GetField("Hosts").GetValue(wizard);
                hosts[0] = Activator.CreateInstance(wizard.GetType().GetNestedType("PstDefinition"), desc, mArchive);
                wizard.DialogResult = DialogResult.OK;
            }));

            Assert.Empty(mVehicle.getDirectBoxElementList<Device>());
            Assert.Contains(MessageModel.Messages, m => m.LogLevel == LogLevel.Error && m.Message == string.Format(App.Properties.Resources.strErrCreateDevice, nameof(BoxElements.C65)));
        }

        /// <summary>
        /// A ppm2 logger's archive whose description suggests a newer version than the running one:
        /// the device wizard's archive check takes the archive with its description and shows the
        /// description's warning.
        /// </summary>
        [Fact]
        public void A_ppm2_archive_that_suggests_a_newer_version_is_taken_by_the_device_wizard_with_its_warning()
        {
            // The hex file holds only an Intel HEX end-of-file record.
            MakeArchive(("C65/Logger.a2l", Description), ("C65/Logger.hex", System.Text.Encoding.ASCII.GetBytes(":00000001FF\n")));
            using (var zip = ZipFile.Open(mArchive, ZipArchiveMode.Update))
            using (var w = new StreamWriter(zip.CreateEntry("DeviceDescription.xml").Open()))
                w.Write("<DeviceDescription HostIP=\"127.0.0.1\" SuggestedRaceConVersion=\"99.0\"><SuggestedRaceConVersionWarningMessage>Use a newer version</SuggestedRaceConVersionWarningMessage>"
                    + "<DLP PID=\"65\" DeviceType=\"DLP\" Description=\"Logger\" DataPath=\"C65\"><Features><Logger DCP_Compat=\"2_4\" /></Features></DLP></DeviceDescription>");

            string info = null, warning = null;
            object host = null;
            Drop<Form>(BoxElements.C65, new PlatformLoggerC65(), wizard =>
            {
                Control Box(string name) => (Control)wizard.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                // Setting the archive box's text runs the wizard's archive check, and the info
                // text, warning text and first host are captured afterwards.
                Box("txtPst").Text = mArchive;
                info = Box("pnlInfo").Text;
                warning = Box("pnlWarning").Text;
                host = ((System.Collections.IList)wizard.GetType().GetField("Hosts").GetValue(wizard))[0];
                // The wizard is cancelled, so the drop's result is not checked, and only what the
                // wizard showed is asserted.
                wizard.DialogResult = DialogResult.Cancel;
            });

            // When no host was taken, the wizard's info text becomes the assertion message.
            Assert.True(host != null, info);
            Assert.Equal("Use a newer version", warning);
        }

        [Fact]
        public void A_bt60_joins_the_vehicles_system_logger()
        {
            MakeArchive(("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));
            Assert.True(AddC60());

            // No dialog opens: the BT60 is made as it is.
            Assert.True(Drop<Form>(BoxElements.BT60, new DeviceBT60(), dialog => dialog.DialogResult = DialogResult.Cancel));

            Assert.Single(mVehicle.getDirectBoxElementList<DeviceBT60>());
            // The C60 added first is expected to be the vehicle's system logger after the BT60
            // joins.
            Assert.Same(mVehicle.getDirectBoxElement<PlatformLoggerC60>(), mVehicle.SystemLogger);
        }

        [Fact]
        public void A_bt60_or_a_telemetry_without_a_logger_is_refused_with_its_message()
        {
            // Both types are tried against a vehicle with no logger, each through its own drop and
            // message box.
            foreach (var (type, stub) in new (BoxElements, IImportElement)[] { (BoxElements.Telemetry, new TelemetryFM40()), (BoxElements.BT60, new DeviceBT60()) })
            {
                string shown = null;
                Assert.False(Drop<Form>(type, stub, box =>
                {
                    // The box's text is gathered from its whole control tree, so the message is
                    // found in whichever child control shows it.
                    shown = string.Join(" ", box.Controls.Cast<Control>().SelectMany(Texts));
                    box.DialogResult = DialogResult.OK;
                }));
                // The expected message is the resource text formatted with the refused type.
                Assert.Contains(string.Format(App.Properties.Resources.strNoDataLoggerContent, type), shown);
            }
            Assert.Empty(mVehicle.getDirectBoxElementList<Device>());
        }

        [Fact]
        public void A_telemetry_takes_the_data_rate_and_separator_its_wizard_shows()
        {
            // a logger whose firmware has telemetry and names no data-rate limit
            var dlp = new MS6DeviceDescription.DLP();
            dlp.Features.Telemetry = new MS6DeviceDescription.TELEMETRY { Version = 1 };
            mVehicle.AddBoxElement(new BoxElement[] { new PlatformLoggerMS6 { Name = "Logger", DLP = dlp } }, false, -1);

            // The wizard is confirmed with OK without changing anything, so the device takes the
            // values the wizard shows by default.
            Assert.True(Drop<TelemetryWizard>(BoxElements.Telemetry, new TelemetryFM40(), wizard => wizard.DialogResult = DialogResult.OK));

            var telemetry = mVehicle.getDirectBoxElement<TelemetryFM40>();
            Assert.Equal(115u, telemetry.DataRate);
            // The expected separator is a single backslash character.
            Assert.Equal("\\", telemetry.Separator);
        }

        /// <summary>
        /// The texts are collected depth first: a control's own text, then those of its children
        /// and their descendants.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> Texts(Control c) => new[] { c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(Texts));

        [Fact]
        public void The_standard_licence_offers_no_device_family_in_the_toolbox()
        {
            // The provider's root is built here without a device in the model, and its categories
            // come back in a fixed order.
            var root = new DeviceTBProvider().ToolDataRoot;

            Assert.Equal(new[] { "Displays", "ECUs", "Power control unit", "Data logging systems", "CAN modules" },
                root.ToolDataCategories.Select(c => c.Name).ToArray());
            // Under the standard licence each of the five categories is expected to be present but
            // to offer no items.
            Assert.All(root.ToolDataCategories, c => Assert.Empty(c.ToolDataItems));
        }
    }
}
