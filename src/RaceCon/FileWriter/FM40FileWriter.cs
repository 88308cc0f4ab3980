using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.FileWriter
{
    /// <summary>
    /// The acquisition plan of an FM40 telemetry: the DAT layout of DatFileWriter with the serial
    /// (telemetry) header, one block per group of channels sent together, and the WinDCP server
    /// files that tell the receiving side how to decode the blocks. Fast channels fill the first
    /// blocks, which go out every cycle; slow blocks take turns, one per cycle. A block's id is
    /// its telemetry index times 100, at most 8 blocks.
    /// </summary>
    public sealed class FM40FileWriter : DatFileWriter
    {
        private const int MaxBlocks = 8;

        private readonly TelemetryFM40 mTelemetry;
        private readonly PlatformLogger mLogger;

        /// <summary>
        /// The time, distance, lap... channels of the telemetry, which the server needs by type.
        /// </summary>
        internal readonly List<TelemetryChannel> SpecialChannels = new List<TelemetryChannel>();

        public FM40FileWriter(TelemetryFM40 telemetry, PlatformLogger logger)
        {
            mTelemetry = telemetry;
            mLogger = logger;
        }

        /// <summary>
        /// False, with the reason in errStr (where given), when the channels need more blocks than
        /// the telemetry sends.
        /// </summary>
        internal bool initDataFM40(byte versionId, StringBuilder errStr)
        {
            BlockInfoList.Clear();
            SpecialChannels.Clear();

            var channels = mTelemetry.getBoxElementList<TelemetryChannel>();
            SpecialChannels.AddRange(channels.Where(x => x.IsSpecialChannel));

            // Fast channels first, so their blocks take the low telemetry indices.
            foreach (var tc in channels.OrderBy(x => x.TelemetryMode == TeleModes.Fast ? 0 : 1))
            {
                bool isTime = tc.ChannelType == TelemetryChannel.ChannelTypes.Time;
                var channel = isTime ? ChannelTele.Instance : tc.getLinkedChannel();
                if (channel == null || tc.TelemetryMode == TeleModes.None)
                {
                    continue;
                }

                var lcCache = isTime
                    ? new BlockInfoConverter.LoggingChannelCache(tc.Parent, channel, tc.getDevice())
                    : new BlockInfoConverter.LoggingChannelCache(tc.Parent, channel, null, null);
                var block = BlockInfoList.FirstOrDefault(x => x.FitsIn(tc, lcCache));
                if (block != null)
                {
                    block.AddToCopySequences(lcCache);
                }
                else
                {
                    BlockInfoList.Add(new BlockInfo64Converter(tc, null));
                }
            }

            if (BlockInfoList.Count > MaxBlocks)
            {
                errStr?.AppendFormat("{0}: the channels need {1} telemetry blocks, {2} are sent at most.", mTelemetry.Name, BlockInfoList.Count, MaxBlocks);
                return false;
            }

            SetRates();

            int pos = AcquisitionInfoConverter.AcquisitionInfo64Type.GetSize() + IxdalinTeleConverter.IxdalinTeleType.GetSize()
                    + BlockInfoList.Count * BlockInfoConverter.BlockInfo64Type.GetSize();
            for (int i = 0; i < BlockInfoList.Count; i++)
            {
                var block = BlockInfoList[i];
                block.BlockId = (ushort)(i * 100);
                block.BlockName = new BlockInfoConverter.PLStringType(string.Format(CultureInfo.InvariantCulture, "Telemetry block #{0} [{1}]", i, block.TelemetryMode));
                block.SetOffsetSequence(pos);
                block.SetNumSequences(block.CopySequenceList.Count);
                pos += block.GetMemorySize(Common.DLPToXML.ConfigBase.AdrType.DirectMemory);
            }

            foreach (var block in BlockInfoList)
            {
                block.SetOffsetBlockName(pos);
                pos += BlockInfoConverter.PLStringType.GetSize();
            }

            Info = new AcquisitionInfo64Converter((ushort)BlockInfoList.Count,
                                                  PlatformLogger.GetLogCfgFilename(LogCfgFormat.DAT, RecType.DatFile_m02, 1),
                                                  Path.GetFileName(mLogger?.GetUserA2LFilename(null) ?? string.Empty),
                                                  mLogger?.Name ?? string.Empty,
                                                  mTelemetry.Name ?? string.Empty,
                                                  (uint)mTelemetry.BaudRate,
                                                  mTelemetry.ProjectKey,
                                                  (ushort)mTelemetry.DataRate,
                                                  mTelemetry.PauseBetweenBlocks,
                                                  versionId);
            return true;
        }

        /// <summary>
        /// The time in ms between two sends of each block: a cycle sends every fast block and one
        /// slow block, each taking its bytes at 10 bits per byte plus the pause between blocks.
        /// </summary>
        private void SetRates()
        {
            double bitsPerSecond = mTelemetry.CommType == TelemetryCommType.Ethernet || mTelemetry.CommType == TelemetryCommType.PPM2
                ? mTelemetry.DataRate * 1000.0
                : (double)(uint)mTelemetry.BaudRate;
            double pause = mTelemetry.CommType == TelemetryCommType.PPM2 ? 0 : mTelemetry.PauseBetweenBlocks / 100.0;
            double SendTime(BlockInfoConverter b) => bitsPerSecond > 0 ? (b.NumBytesChannels + 4) * 10 * 1000.0 / bitsPerSecond * (1 + pause) : 0;

            var fast = BlockInfoList.Where(x => x.TelemetryMode == TeleModes.Fast).ToList();
            var slow = BlockInfoList.Where(x => x.TelemetryMode != TeleModes.Fast).ToList();
            double cycle = fast.Sum(SendTime) + (slow.Count > 0 ? slow.Max(SendTime) : 0);
            fast.ForEach(x => x.TelemetryRate = (uint)Math.Ceiling(cycle));
            slow.ForEach(x => x.TelemetryRate = (uint)Math.Ceiling(cycle * slow.Count));
        }

        /// <summary>
        /// The linked channels whose names stand more than once in the telemetry, so the server
        /// could not tell them apart without their device names.
        /// </summary>
        internal HashSet<Channel> GetNonUniqueChannels()
        {
            var linked = BlockInfoList.SelectMany(x => x.CopySequenceList).SelectMany(x => x.Channels)
                                      .Select(x => x.Channel).Where(x => !(x is ChannelTele)).Distinct().ToList();
            return new HashSet<Channel>(linked.GroupBy(x => x.Name).Where(g => g.Count() > 1).SelectMany(g => g));
        }

        /// <summary>
        /// The WinDCP server's description of one configuration version: a section per channel
        /// with its block, its position in the block, its type and its conversion. Channels in
        /// nonUniqueChannels are named "name_device". Empty when there is nothing to send.
        /// </summary>
        internal string BuildWDServerIniFile(byte versionId, HashSet<Channel> nonUniqueChannels)
        {
            if (Info == null || BlockInfoList.Count == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            sb.AppendLine("[" + TelemetryFM40.DCPIniSection + "]");
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "ProjectKey={0:X4}", mTelemetry.ProjectKey));
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "VersionId={0:X2}", versionId));
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Blocks={0}", BlockInfoList.Count));

            int idx = 0;
            foreach (var block in BlockInfoList)
            {
                foreach (var lcCache in block.CopySequenceList.SelectMany(x => x.Channels))
                {
                    var channel = lcCache.Channel;
                    var name = nonUniqueChannels.Contains(channel) ? channel.Name + "_" + lcCache.Device?.Name : channel.Name;
                    block.GetAddressOffset(out ushort offset, channel.getRecordingAddress());
                    double factor = channel.GetFactorOffset(out double physOffset);

                    sb.AppendLine();
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "[Channel{0}]", idx++));
                    sb.AppendLine("Name=" + name);
                    sb.AppendLine("Unit=" + channel.Unit);
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Block={0}", block.BlockId));
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Rate={0}", block.TelemetryRate));
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Offset={0}", offset));
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Size={0}", lcCache.ByteSize));
                    sb.AppendLine("Type=" + channel.DataType);
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "Factor={0}", factor));
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "PhysOffset={0}", physOffset));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Points the server's dcp.ini in folder at the given version and names its special
        /// channels by type. False when the file cannot be written.
        /// </summary>
        internal static bool updateDcpIniFile(string folder, IList<TelemetryChannel> channels, byte versionId, ushort projectKey)
        {
            var iniFile = Path.Combine(folder, TelemetryFM40.DCPIniFilename);
            bool ok = IniFile.WriteIni(iniFile, TelemetryFM40.DCPIniSection, TelemetryFM40.DCPIniNextVersionKey, versionId.ToString(CultureInfo.InvariantCulture));
            ok &= IniFile.WriteIni(iniFile, TelemetryFM40.DCPIniSection, "ProjectKey", projectKey.ToString("X4", CultureInfo.InvariantCulture));
            foreach (var channel in channels.Where(x => x.IsSpecialChannel))
            {
                ok &= IniFile.WriteIni(iniFile, TelemetryFM40.DCPIniSection, channel.ChannelType.ToString(), channel.Name);
            }

            return ok;
        }
    }
}
