using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using RaceCon.A2L;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// The DBC file's import for a container and its export of a CAN bus.
    /// </summary>
    public sealed partial class DBCFile
    {
        /// <summary>
        /// Reads a DBC file for the import into the given container (see the other parse).
        /// </summary>
        public static DBCFile parse(BoxElement parent, string fileName, out int numNormalIds, out int numExtendedIds, out int maximalStartBit)
        {
            return parse(fileName, out numNormalIds, out numExtendedIds, out maximalStartBit);
        }

        /// <summary>
        /// Writes the CAN input channels and CAN output messages of a CAN bus as a DBC file. The
        /// input channels are grouped into messages by raw CAN id.
        /// </summary>
        public static void export(IEnumerable<ChannelCan> canInChannels, IEnumerable<CanMessage> canOutMessages, string fileName, CanBus canBus)
        {
            var sb = new StringBuilder();
            var comments = new StringBuilder();
            var attributes = new StringBuilder();
            sb.Append("VERSION \"\"\n\nNS_ :\n\nBS_:\n\nBU_: ").Append(NoNode).Append("\n\n");

            // Channels sharing a raw id form one BO_ message, and messages are written in
            // ascending id order.
            foreach (var group in canInChannels.GroupBy(c => c.getRawCANId()).OrderBy(g => g.Key))
            {
                uint rawId = group.Key;
                // This is the highest end bit of any signal. For example, start 56 with length 16
                // gives 72 bits and (72 + 7) / 8 = 9 bytes, while anything up to 64 bits still
                // gives 8.
                int bits = group.Max(c => c.getStartBit() + c.getBitLength());
                // The name masks the id to its low 29 bits, so raw 0x80000123 gives CanIn_123,
                // while BO_ keeps the raw id.
                sb.Append($"BO_ {rawId} CanIn_{rawId & 0x1FFFFFFFu:X}: {Math.Max(8, (bits + 7) / 8)} {NoNode}\n");
                // The first channel with a multiplexer config defines the single M signal for the
                // whole message.
                var mux = group.Select(c => c.MultiplexerConfig).FirstOrDefault(c => c != null);
                if (mux != null)
                    sb.Append($" SG_ Multiplexer M : {mux.getStartBit()}|{mux.getBitLength()}@{(mux.ByteOrder == ByteOrders.BigEndian ? 0 : 1)}+ (1,0) [0|0] \"\" {NoNode}\n");
                foreach (var channel in group)
                {
                    double[] coeffs = channel.Coeffs;
                    // Coeffs hold the inverse scaling: coeffs[1] = 1/factor, coeffs[2] = -offset/factor.
                    double factor = coeffs[1] == 0 ? 1 : 1 / coeffs[1];
                    double offset = -coeffs[2] * factor;
                    string muxText = channel.MultiplexerConfig != null ? $" m{channel.MultiplexerValue}" : string.Empty;
                    sb.Append($" SG_ {channel.Name}{muxText} : {channel.getStartBit()}|{channel.getBitLength()}@{(channel.ByteOrder == ByteOrders.BigEndian ? 0 : 1)}{(channel.isSigned() ? "-" : "+")} ({Num(factor)},{Num(offset)}) [{Num(channel.Min)}|{Num(channel.Max)}] \"{channel.Unit}\" {NoNode}\n");
                    if (!string.IsNullOrEmpty(channel.Description))
                        comments.Append($"CM_ SG_ {rawId} {channel.Name} \"{BuildDescription(new StringBuilder(channel.Description), out _)}\";\n");
                    if (channel.DataType == ChannelCan.GetDataType(SignalType.Float, BitOrByteType.BIT, 32))
                        attributes.Append($"SIG_VALTYPE_ {rawId} {channel.Name} : 1;\n");
                }
                sb.Append('\n');
            }

            foreach (var message in canOutMessages)
            {
                uint rawId = message.getRawCANId();
                sb.Append($"BO_ {rawId} {message.Name}: {message.DLC} {NoNode}\n");
                var mux = message.MultiplexerConfig;
                // Row counter values become m indices only when the row counter is used and a
                // multiplexer config exists. Otherwise every row's signals are written plain.
                bool multiplexed = message.UseRowCounter && mux != null;
                if (multiplexed)
                    sb.Append($" SG_ {message.Name}_Mux M : {BitStart(mux.Representation, mux.StartPosition)}|{BitLength(mux.Representation, mux.DataLength)}@{(mux.ByteOrder == ByteOrders.BigEndian ? 0 : 1)}+ ({Num(mux.Factor)},{Num(mux.Offset)}) [0|0] \"\" {NoNode}\n");
                foreach (var row in message.getDirectBoxElementList<CanRow>())
                {
                    foreach (var channel in row.getDirectBoxElementList<CanOutChannel>())
                    {
                        string name = channel.LinkedChannel?.Name ?? channel.Name;
                        string muxText = multiplexed ? $" m{row.RowCounterValue}" : string.Empty;
                        sb.Append($" SG_ {name}{muxText} : {BitStart(channel.Representation, channel.StartPosition)}|{BitLength(channel.Representation, channel.DataLength)}@{(channel.ByteOrder == RaceCon.A2L.ByteOrders.BigEndian ? 0 : 1)}{(channel.Signed ? "-" : "+")} ({Num(channel.Factor)},{Num(channel.Offset)}) [0|0] \"\" {NoNode}\n");
                    }
                }
                if (!string.IsNullOrEmpty(message.Description))
                    comments.Append($"CM_ BO_ {rawId} \"{BuildDescription(new StringBuilder(message.Description), out _)}\";\n");
                if (message.FrameType != FrameType.CAN20)
                    attributes.Append($"BA_ \"VFrameFormat\" BO_ {rawId} {((rawId & ExtendedFlag) != 0 ? 15 : 14)};\n");
                sb.Append('\n');
            }

            // CM_ and attribute lines are collected separately so they come after all BO_ blocks.
            sb.Append(comments).Append(attributes);
            File.WriteAllText(fileName, sb.ToString(), Encoding.Default);
        }

        /// <summary>
        /// "R" keeps enough digits to round-trip the double, and the invariant culture keeps '.' as
        /// the separator on any locale.
        /// </summary>
        private static string Num(double d) => d.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>
        /// BYTE positions count bytes while DBC counts bits, so byte 3 becomes bit 24. BitLength
        /// scales lengths the same way.
        /// </summary>
        private static int BitStart(BitOrByteType representation, int start) => representation == BitOrByteType.BYTE ? start * 8 : start;

        private static int BitLength(BitOrByteType representation, int length) => representation == BitOrByteType.BYTE ? length * 8 : length;
    }
}
