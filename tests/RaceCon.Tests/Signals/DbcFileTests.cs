using System.IO;
using System.Linq;
using System.Text;
using RaceCon.Model.Signals;
using Xunit;

namespace RaceCon.Tests.Signals
{
    // The CAN input import (ChannelContainer.ImportToDBCFile) and the CAN output import read a
    // DBC file through DBCFile.parse; each DBCSignal then becomes a ChannelCan (id, start, length,
    // byte order, scaling, range, unit, multiplexer) or a CanOutChannel of a CanMessage.
    public class DbcFileTests
    {
        private const string Dbc =
            "VERSION \"\"\n\nBU_: ECU DASH\n\n" +
            "BO_ 256 Engine: 8 ECU\n" +
            " SG_ RPM : 0|16@1+ (0.25,0) [0|16000] \"rpm\" DASH\n" +
            " SG_ Temp : 16|8@1- (1,-40) [-40|215] \"degC\" DASH\n\n" +
            "BO_ 2147484160 Pressures: 12 Vector__XXX\n" +
            " SG_ Selector M : 0|8@1+ (1,0) [0|255] \"\" DASH\n" +
            " SG_ Oil m1 : 8|16@0+ (0.1,0) [0|100] \"bar\" DASH\n" +
            " SG_ Fuel m2 : 8|16@1+ (0.1,0) [0|10] \"bar\" DASH\n" +
            " SG_ Lambda : 32|32@1- (1,0) [0|2] \"\" DASH\n\n" +
            "BO_ 512 Empty: 8 ECU\n\n" +
            "CM_ BO_ 256 \"Engine frame\";\n" +
            "CM_ SG_ 256 RPM \"Engine\nspeed\";\n" +
            "BA_ \"GenMsgCycleTime\" BO_ 256 20;\n" +
            "BA_ \"VFrameFormat\" BO_ 2147484160 15;\n" +
            "SIG_VALTYPE_ 2147484160 Lambda : 1;\n";

        private static DBCFile Parse(out int normal, out int extended, out int maxStart)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, Dbc);
                return DBCFile.parse(file, out normal, out extended, out maxStart);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Parse_gives_the_signals_a_can_channel_import_reads()
        {
            var file = Parse(out int normal, out int extended, out int maxStart);

            Assert.Equal(new[] { "RPM", "Temp", "Selector", "Oil", "Fuel", "Lambda" }, file.Signals.Select(s => s.Name));
            Assert.Equal(1, normal);
            Assert.Equal(1, extended);
            Assert.Equal(32, maxStart);
            // The message without signals is neither counted nor offered for the CAN out import.
            Assert.Equal(new[] { "Engine", "Pressures" }, file.Messages.Select(m => m.Name));
            Assert.Equal(new[] { "ECU", DBCFile.NoNode }, file.Devices.Keys);

            var rpm = file.Signals[0];
            Assert.Equal(0x100u, rpm.Id);
            Assert.False(rpm.ExtendedId);
            Assert.Equal((ushort)0, rpm.DataStart);
            Assert.Equal((byte)16, rpm.DataLength);
            Assert.Equal(0.25, rpm.Factor);
            Assert.Equal(16000, rpm.Max);
            Assert.Equal("rpm", rpm.Unit);
            Assert.Equal("Engine\nspeed", rpm.Description);
            Assert.Equal(20, rpm.Msg.CycleTime);
            Assert.Equal("Engine frame", rpm.Msg.Description);
            Assert.Null(rpm.RowCtrSignal);

            var temp = file.Signals[1];
            Assert.Equal(DBCFile.SignalType.Signed, temp.SignalType);
            Assert.Equal(-40, temp.Offset);

            // Extended id: bit 31 of the file's id, kept in the raw id the channels compare.
            var oil = file.Signals[3];
            Assert.Equal(0x200u, oil.Id);
            Assert.True(oil.ExtendedId);
            Assert.Equal(0x80000200u, oil.RawId);
            Assert.Equal(FrameType.FD, oil.Msg.FrameType);
            // @0 is Motorola byte order; m1 sends the signal at multiplexer value 1.
            Assert.True(oil.BigEndian);
            Assert.Same(file.Signals[2], oil.RowCtrSignal);
            Assert.Equal(1, oil.RowCtrVal);
            Assert.Equal(2, file.Signals[4].RowCtrVal);
            Assert.True(file.Signals[2].IsMultiplexer);
            Assert.Null(file.Signals[2].RowCtrSignal);
            // A plain signal of a multiplexed message is sent in every row.
            Assert.Null(file.Signals[5].RowCtrSignal);
            Assert.Equal(DBCFile.SignalType.Float, file.Signals[5].SignalType);
        }

        [Fact]
        public void Parse_of_an_unreadable_file_gives_null_for_the_invalid_file_message()
        {
            Assert.Null(DBCFile.parse(Path.Combine(Path.GetTempPath(), "no such file.dbc"), out _, out _, out _));
        }

        [Fact]
        public void Raw_ids_and_multiplexer_values_as_the_configuration_writes_them()
        {
            Assert.Equal(0x7FFu, DBCFile.buildRawCANId(0x7FF, false));
            Assert.Equal(0x9FFFFFFFu, DBCFile.buildRawCANId(0x1FFFFFFF, true));
            // A physical row counter value 25 with factor 0.5 and offset 5 is sent as 40.
            Assert.Equal(40, DBCFile.MuxValueToRaw(25, 0.5, 5));
        }

        [Fact]
        public void Descriptions_lose_quotes_and_control_characters_that_a_dbc_file_cannot_hold()
        {
            var text = DBCFile.BuildDescription(new StringBuilder("Oil \"sump\"\r\ntemp"), out bool hasError);
            Assert.Equal("Oil 'sump'\r\ntemp", text.ToString());
            Assert.False(hasError);

            text = DBCFile.BuildDescription(new StringBuilder("a\u0007b"), out hasError);
            Assert.Equal("ab", text.ToString());
            Assert.True(hasError);
        }
    }
}
