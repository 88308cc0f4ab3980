namespace RaceCon.FileWriter
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using RaceCon.A2L;
    using RaceCon.Core.RemoteFileConfiguration;
    using RaceCon.FileWriter.DcpHelper;
    using RaceCon.Model;
    using RaceCon.Model.Signals;

    /// <summary>
    /// Writes the DCP file of a recording, the description a reader needs to decode the logged
    /// data: a tool info struct (file version, tool, recording), one block definition per block,
    /// one channel definition per logged channel and one group per logging group. Version 3 takes
    /// channel names of 32 characters at most; longer ones (which the user let through) are cut.
    /// </summary>
    internal sealed partial class DcpFileWriterV3 : IDcpFileWriter
    {
        private const int MaxNameLength = 32;

        public void Write(DcpFileWriterParameters parameters)
        {
            Write(parameters, 3, MaxNameLength);
        }

        internal static void Write(DcpFileWriterParameters parameters, ushort version, int maxNameLength)
        {
            var blocks = new List<DcpDataBlock>();
            var channels = new List<DcpChannel>();
            var groups = new Dictionary<BoxElement, List<DcpChannel>>();
            // Ids run across all blocks, starting at 0, so each channel's id is unique in the
            // file.
            long id = 0;
            foreach (var block in parameters.BlockInfoList)
            {
                blocks.Add(new DcpBlockDefinitionBlock(block));
                // Channels follow copy sequence order inside each block.
                foreach (var lcCache in block.CopySequenceList.SelectMany(x => x.Channels))
                {
                    var channel = CreateChannel(lcCache, block, id++, maxNameLength);
                    channels.Add(channel);
                    if (lcCache.Group != null)
                    {
                        if (!groups.TryGetValue(lcCache.Group, out var members))
                        {
                            groups[lcCache.Group] = members = new List<DcpChannel>();
                        }

                        // Member lists keep the channel order.
                        members.Add(channel);
                    }
                }
            }

            // File order: block definitions, then channels, then groups.
            blocks.AddRange(channels);
            blocks.AddRange(groups.Select(x => new DcpChannelGroupBlock(x.Key, x.Value)));

            var ms = new MemoryStream();
            using (var writer = new DcpBinaryWriter(ms))
            {
                // Tool info fields are indexed 0 (version), 1 (tool) and 2 (recording).
                writer.WriteStartElement(DcpStructType.Toolinfo, DcpDataType.Struct);
                writer.WriteNumber(new DcpNumber(version, false), 0);
                writer.WriteString(System.Windows.Forms.Application.ProductName, 1);
                writer.WriteString(parameters.Recording?.Name, 2);
                writer.WriteEndElement();
                blocks.ForEach(x => x.Write(writer));
            }

            ms.Position = 0;
            // The rewound stream is handed over together with the checksum type.
            parameters.LocationToolInfo = new IConfigurationFileBuilder.LocationInfo(IConfigurationFileBuilder.Checksum.DCP03,
                                                                                     null, parameters.OnlyForChecksums, ms);
        }

        private static DcpChannel CreateChannel(BlockInfoConverter.LoggingChannelCache lcCache, BlockInfoConverter block, long id, int maxNameLength)
        {
            var channel = lcCache.Channel;
            var name = channel.Name ?? string.Empty;
            // A 40-character name keeps its first 32 characters; version 4 passes int.MaxValue, so
            // names are never cut there.
            if (name.Length > maxNameLength)
            {
                name = name.Substring(0, maxNameLength);
            }

            double gain = channel.GetFactorOffset(out double offset);
            // The position is the channel's offset inside its block, taken from the recording
            // address.
            block.GetAddressOffset(out ushort position, channel.getRecordingAddress());
            // Array sizes are listed only for status channels with more than one element.
            var arraySize = (channel as ChannelStatus)?.ArraySize ?? 0;
            // Bit size is byte size × 8, so a 4-byte channel gives 32.
            return new DcpChannel(new DcpNumber(id, false), name, channel.Unit, channel.Description, ParseFormat(channel.Format),
                                  new DcpNumber(offset), new DcpNumber(gain), new DcpQuantisationFormatType(false),
                                  new DcpNumber(channel.Min), new DcpNumber(channel.Max), new DcpNumber((long)channel.getBitmask(), false),
                                  new DcpNumber(block.BlockId, false), new DcpNumber(position, false), lcCache.Device?.Name,
                                  new DcpNumber(0, false), new DcpNumber(0, false), ToDarabDataType(channel.DataType),
                                  new DcpNumber(lcCache.ByteSize * 8, false), new DcpNumber(lcCache.ByteSize, false),
                                  arraySize > 1 ? new[] { new DcpNumber(arraySize, false) } : new DcpNumber[0]);
        }

        /// <summary>
        /// "%8.3" gives width 8 and 3 decimals; a format without numbers gives 0 and 0.
        /// </summary>
        private static DcpNumberFormatType ParseFormat(string format)
        {
            // The first number run gives the width and the one after a dot gives the decimals, so
            // "%5" gives 5 and 0. At most 3 digits are read, so int.Parse cannot overflow; values
            // over 255, such as 999, are clamped to 255.
            var match = Regex.Match(format ?? string.Empty, @"(\d{1,3})(?:\.(\d{1,3}))?");
            byte Part(System.Text.RegularExpressions.Group g) => g.Success ? (byte)System.Math.Min(int.Parse(g.Value), byte.MaxValue) : (byte)0;
            return new DcpNumberFormatType(Part(match.Groups[1]), Part(match.Groups[2]));
        }

        private static DcpHelper.DarabDataType ToDarabDataType(DataTypes dataType)
        {
            // Types not listed here, BYTE among them, become UInt8.
            switch (dataType)
            {
                case DataTypes.SBYTE: return DcpHelper.DarabDataType.SInt8;
                case DataTypes.WORD: return DcpHelper.DarabDataType.UInt16;
                case DataTypes.SWORD: return DcpHelper.DarabDataType.SInt16;
                case DataTypes.LONG: return DcpHelper.DarabDataType.UInt32;
                case DataTypes.SLONG: return DcpHelper.DarabDataType.SInt32;
                case DataTypes.FLOAT32: return DcpHelper.DarabDataType.Float32;
                case DataTypes.FLOAT64: return DcpHelper.DarabDataType.Float64;
                case DataTypes.A_UINT64: return DcpHelper.DarabDataType.UInt64;
                case DataTypes.A_INT64: return DcpHelper.DarabDataType.SInt64;
                default: return DcpHelper.DarabDataType.UInt8;
            }
        }
    }

    /// <summary>
    /// Version 4 of the DCP file: the layout of version 3 without the limit on name lengths.
    /// </summary>
    internal sealed class DcpFileWriterV4 : IDcpFileWriter
    {
        public void Write(DcpFileWriterParameters parameters)
        {
            DcpFileWriterV3.Write(parameters, 4, int.MaxValue);
        }
    }
}
