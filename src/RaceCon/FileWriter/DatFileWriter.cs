using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using static RaceCon.Common.DLPToXML.ConfigBase;

namespace RaceCon.FileWriter
{
    /// <summary>
    /// The binary acquisition plan (DAT file) of one recording. InitData sorts the logged channels
    /// into blocks and gathers their conditions; Write lays the file out as: header (with names),
    /// one record per block, the copy sequences of every block, the block names, the conditions.
    /// Every pointer in the file is an absolute offset, all numbers are big endian.
    /// </summary>
    public class DatFileWriter
    {
        internal AcquisitionInfoConverter Info { get; private protected set; }

        internal AcquisitionInfoConverter AcquisitionInfoConverter => Info;

        internal readonly List<BlockInfoConverter> BlockInfoList = new List<BlockInfoConverter>();

        internal readonly List<ConditionInfoConverter> ConditionInfoList = new List<ConditionInfoConverter>();

        /// <summary>
        /// False, with the reason in msg, when the recording needs more conditions than the logger
        /// offers.
        /// </summary>
        internal bool InitData(LoggingContainer recording, int maxConditionCount, out StringBuilder msg)
        {
            msg = new StringBuilder();
            var blockConditions = new Dictionary<BlockInfoConverter, Channel>();
            ushort blockId = 0;

            foreach (var lc in recording.getBoxElementList<LoggingChannelC60>().Where(x => x.Logged))
            {
                var channel = lc.getLinkedChannel();
                if (channel == null)
                {
                    continue;
                }

                var condition = lc.getDirectBoxElement<LoggingChannelC60.LCConditionRef>()?.Channel;
                var lcCache = new BlockInfoConverter.LoggingChannelCache(lc.Parent, channel, null, condition);
                // A channel joins the first ordinary block it fits in; ECU and status blocks never
                // take single channels.
                var block = BlockInfoList.FirstOrDefault(x => !x.IsC60ECUBlock && !x.IsStatusBlock && x.FitsIn(lc, lcCache));
                if (block != null)
                {
                    block.AddToCopySequences(lcCache);
                }
                else
                {
                    // Block ids start at 1 and rise by one per new block.
                    block = new BlockInfo64Converter(lc, lcCache, ++blockId);
                    BlockInfoList.Add(block);
                }

                // A block keeps one condition, set again by every channel added to it.
                blockConditions[block] = condition;
            }

            foreach (var group in recording.getBoxElementList<LoggingGroupC60ECU>().Where(x => x.Logged))
            {
                // The id is committed only if the group yields copy sequences, so skipped empty
                // groups leave no gap in the ids.
                var block = new BlockInfo64Converter(group, (ushort)(blockId + 1));
                if (block.CopySequenceList.Count == 0)
                {
                    continue;
                }

                blockId++;
                BlockInfoList.Add(block);
                blockConditions[block] = group.getConditionChannel();
            }

            // The start condition is listed even if no block uses it. Null conditions are skipped,
            // and conditions sharing an address count once.
            foreach (var condition in blockConditions.Values.Append(recording.GetStartCondition()))
            {
                if (condition != null && !ConditionInfoList.Any(x => x.ConditionChannel.Address == condition.Address))
                {
                    ConditionInfoList.Add(new ConditionInfoConverter(condition));
                }
            }

            // Each condition owns one bit of a 64-bit mask, so 64 is a hard cap besides the
            // logger's own limit.
            if (ConditionInfoList.Count > maxConditionCount || ConditionInfoList.Count > 64)
            {
                msg.AppendFormat("{0}: {1} conditions are used, the logger takes {2} at most.", recording.Name, ConditionInfoList.Count, maxConditionCount);
                return false;
            }

            // Offsets: header, block records, sequences, names, conditions.
            int pos = AcquisitionInfoConverter.AcquisitionInfo64Type.GetSize() + BlockInfoList.Count * BlockInfoConverter.BlockInfo64Type.GetSize();
            ulong condMaskAll = 0;
            foreach (var block in BlockInfoList)
            {
                block.SetOffsetSequence(pos);
                block.SetNumSequences(block.CopySequenceList.Count);
                // Sequences are packed back to back in block order, the order Write emits them in.
                pos += block.GetMemorySize(AdrType.DirectMemory);

                var condition = blockConditions[block];
                if (condition != null)
                {
                    // The bit is the condition's index in ConditionInfoList, so the third
                    // condition gives mask 0x4.
                    ulong mask = 1UL << ConditionInfoList.FindIndex(x => x.ConditionChannel.Address == condition.Address);
                    block.SetCondMask(mask);
                    condMaskAll |= mask;
                }
            }

            foreach (var block in BlockInfoList)
            {
                // Names follow all sequences, each in a fixed-size slot.
                block.SetOffsetBlockName(pos);
                pos += BlockInfoConverter.PLStringType.GetSize();
            }

            var logger = recording.getParent<PlatformLogger>();
            // The condition table starts after the names; its offset is 0 when there are no
            // conditions.
            Info = new AcquisitionInfo64Converter(ConditionInfoList.Count > 0 ? (uint)pos : 0,
                                                  (ushort)BlockInfoList.Count,
                                                  (ushort)ConditionInfoList.Count,
                                                  condMaskAll,
                                                  0,
                                                  PlatformLogger.GetLogCfgFilename(LogCfgFormat.DAT, recording.DatFile, 0),
                                                  Path.GetFileName(logger?.GetUserA2LFilename(null) ?? string.Empty),
                                                  logger?.Name ?? string.Empty,
                                                  recording.Name ?? string.Empty);
            return true;
        }

        /// <summary>
        /// Needs a prior InitData that returned true, since Info is only set there.
        /// </summary>
        internal MemoryStream Write()
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            // The header is written first, so its checksum must be set before any bytes go out.
            Info.CalculateAndSetChecksum();
            Info.ToBinary(bw);
            // The write order must match the offsets laid out in InitData.
            BlockInfoList.ForEach(x => x.ToBinary(bw));
            BlockInfoList.ForEach(x => x.CopySequenceList.ForEach(s => s.ToBinary(bw)));
            BlockInfoList.ForEach(x => x.BlockNameToFile(bw));
            ConditionInfoList.ForEach(x => x.ToBinary(bw));
            bw.Flush();
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// The checksum of a DAT file is the CRC16 of its header, stored big endian at bytes 18
        /// and 19. The stream's position is kept.
        /// </summary>
        internal static uint GetChecksum(Stream stream)
        {
            long position = stream.Position;
            var bytes = new byte[2];
            stream.Position = 18;
            int read = stream.Read(bytes, 0, 2);
            stream.Position = position;
            // Bytes 0x12 0x34 give 0x1234; a stream too short to yield both bytes gives 0.
            return read == 2 ? (uint)((bytes[0] << 8) | bytes[1]) : 0;
        }
    }
}
