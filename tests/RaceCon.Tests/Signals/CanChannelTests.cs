using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Signals
{
    /// <summary>
    /// CAN input channels as the DBC import makes them (ChannelContainer.ImportToDBCFile and
    /// DbcChannelImportDlg.CreateImportCmdList): each selected signal becomes a ChannelCan pasted
    /// into the CAN bus's input container, in one undoable step.
    /// </summary>
    [Collection("Project model")]
    public class CanChannelTests : IDisposable
    {
        /// <summary>
        /// Temp starts at bit 16 with 8 bits, so it is whole byte 2 with length 1; Gear starts at
        /// bit 4 and stays in bits. RPM scales raw by 0.25, Temp adds -40.
        /// </summary>
        private const string Dbc =
            "VERSION \"\"\n\nBU_: ECU DASH\n\n" +
            "BO_ 256 Engine: 8 ECU\n" +
            " SG_ RPM : 0|16@1+ (0.25,0) [0|16000] \"rpm\" DASH\n" +
            " SG_ Temp : 16|8@1- (1,-40) [-40|215] \"degC\" DASH\n\n" +
            "BO_ 512 Gearbox: 8 ECU\n" +
            " SG_ Gear : 4|4@1+ (1,0) [0|8] \"\" DASH\n";

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private readonly BoxModel mModel = new BoxModel();
        private readonly string mFile = Path.GetTempFileName();

        public CanChannelTests()
        {
            // CmdStack is static; it is cleared here and in Dispose so one test's undo never
            // reaches another test's commands.
            CmdStack.clear();
            File.WriteAllText(mFile, Dbc);
        }

        public void Dispose()
        {
            CmdStack.clear();
            mModel.Dispose();
            File.Delete(mFile);
        }

        private List<DBCFile.DBCSignal> Signals()
        {
            DBCFile file = DBCFile.parse(mFile, out _, out _, out _);
            Assert.NotNull(file);
            return file.Signals;
        }

        /// <summary>The channel the import builds from a signal (internal constructor).</summary>
        private static ChannelCan FromSignal(DBCFile.DBCSignal signal) =>
            (ChannelCan)Activator.CreateInstance(typeof(ChannelCan), Any, null, new object[] { signal }, null);

        /// <summary>A logger with one CAN bus (the bus adds its input and output containers).</summary>
        private ChannelContainer CanInputOfNewLogger()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var logger = new PlatformLoggerC60();
            vehicle.AddBoxElement(new BoxElement[] { logger }, false, -1);
            // CanBus has no public constructor, hence the reflection with Any.
            var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), Any, null, new object[] { 0, true }, null);
            logger.AddBoxElement(new BoxElement[] { bus }, false, -1);
            return bus.getDirectBoxElement<ChannelContainer>();
        }

        [Fact]
        public void A_dbc_file_is_imported_into_can_channels_of_a_logger_and_undone()
        {
            ChannelContainer container = CanInputOfNewLogger();
            Assert.NotNull(container);

            // With -1 each channel is appended, so the channels keep the file's signal order.
            var commands = Signals().Select(s => (ICmd)new CmdPasteNode(container, FromSignal(s), -1)).ToList();
            // One action list, so the single undo below removes all three channels.
            CmdStack.add(new CmdActionList(commands, "Import"), true);

            var channels = container.getDirectBoxElementList<ChannelCan>();
            Assert.Equal(new[] { "RPM", "Temp", "Gear" }, channels.Select(c => c.Name));
            // Each signal takes the id of its BO_ message: RPM and Temp 256, Gear 512.
            Assert.Equal(new uint[] { 256, 256, 512 }, channels.Select(c => c.CanId));

            // Whole bytes are configured in bytes, anything else in bits.
            ChannelCan temp = channels[1];
            Assert.Equal(BitOrByteType.BYTE, temp.BitOrByte);
            Assert.Equal((ushort)2, temp.DataStart);
            Assert.Equal((byte)1, temp.DataLength);
            ChannelCan gear = channels[2];
            Assert.Equal(BitOrByteType.BIT, gear.BitOrByte);
            Assert.Equal((ushort)4, gear.DataStart);
            Assert.Equal((byte)4, gear.DataLength);
            // Min and Max come from the signal's [-40|215] range.
            Assert.Equal(-40, temp.Min);
            Assert.Equal(215, temp.Max);

            CmdStack.undo();
            Assert.Empty(container.getDirectBoxElementList<ChannelCan>());
        }

        [Fact]
        public void A_channels_scaling_turns_a_raw_value_into_its_physical_value_and_back()
        {
            var signals = Signals();
            ChannelCan rpm = FromSignal(signals[0]);
            ChannelCan temp = FromSignal(signals[1]);

            // Raw 4000 times the factor 0.25 is 1000 rpm.
            Assert.Equal(1000, rpm.toPhysical(4000), 9);
            Assert.Equal(4000, rpm.toRaw(1000), 9);
            // The offset is applied after the factor: raw 100 is 100 * 1 - 40.
            Assert.Equal(60, temp.toPhysical(100), 9);
            // Back again: (60 - -40) / 1 = 100.
            Assert.Equal(100, temp.toRaw(60), 9);
            Assert.Equal(0.25, rpm.getRate(), 9);
            Assert.Equal(-40, temp.getBias(), 9);
        }
    }
}
