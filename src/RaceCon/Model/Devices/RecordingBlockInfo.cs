/*
 * Groups logged channels into recording blocks and derives channel counts, payload sizes and data
 * rates from that grouping. RecordingSource is the key: channels with equal recording, device,
 * addressing type, rate, condition and, when conditioned, condition rate land in the same list of
 * blocks. RecordingBlockMap builds the map in its constructor from the logged LoggingChannelC60
 * and LoggingGroupC60ECU elements below a parent. It fills RecordingBlock objects that cap their
 * channel count unless told not to. The query methods then read the finished map without changing
 * it.
 */
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model.Signals;
using static RaceCon.Common.DLPToXML.ConfigBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Key that decides which channels share a recording block; Source is deliberately left out
    /// of equality.
    /// </summary>
    public readonly struct RecordingSource
    {
        internal readonly LoggingContainer Recording;
        internal readonly Channel Source;
        internal readonly Device Device;
        internal readonly SamplingRateTypesLog Rate;
        internal readonly Channel Condition;
        internal readonly SamplingRateTypesLog CondRate;

        /// <summary>
        /// Non-null only for meas-by-name sources; it switches Type to Block and supplies
        /// MaxChannels for the block limit.
        /// </summary>
        internal readonly DATALOGGINGLIMITS.RECBLOCK_LIMITS Limits;

        internal readonly uint ByteSize;

        public RecordingSource(LoggingContainer recording, Channel source, Device device, SamplingRateTypesLog rate,
                               Channel condition, SamplingRateTypesLog condRate, DATALOGGINGLIMITS.RECBLOCK_LIMITS limits = null)
        {
            Recording = recording;
            Source = source;
            Device = device;
            Rate = rate;
            Condition = condition;
            CondRate = condRate;
            Limits = limits;

            // ByteSize is read from the source channel's data type, so source must not be null.
            ByteSize = (uint)source.DataType.GetDataWidthInBytes();
        }

        internal AdrType Type
        {
            get { return Limits == null ? AdrType.MB : AdrType.Block; }
        }

        /// <summary>
        /// Hashes only fields that Equals also compares, so equal keys always hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            var hc = (int)Recording.Id.Id * 19
                   + (int)Rate * 23;

            if (Condition != null)
                hc += (int)CondRate * 29;

            return hc;
        }

        public override bool Equals(object obj)
        {
            var other = (RecordingSource)obj;

            // CondRate only matters when a condition is set, matching GetHashCode, which adds it
            // only in that case.
            return Recording == other.Recording &&
                   Device == other.Device &&
                   Type == other.Type &&
                   Rate == other.Rate &&
                   Condition == other.Condition &&
                   (Condition == null || CondRate == other.CondRate);
        }
    }

    public sealed class RecordingBlock
    {
        internal readonly List<RecordingSource> Sources = new();
        public uint PayloadSize { get; private set; } = 4; // max DMA cycle

        public bool IsHslBlock
        {
            // True if any source's rate or condition rate has a bit in RatesHsl; ORing the two
            // tests both in one mask check.
            get { return Sources.Any(x => ((x.CondRate | x.Rate) & SamplingRateTypesLog.RatesHsl) != 0); }
        }

        /// <summary>
        /// Returns false without adding when the block is full, so the caller must open a new
        /// block; with checkLimit false the source is always added. Each added source grows
        /// PayloadSize by its byte width, e.g. a 4-byte and a 2-byte channel give 4 + 4 + 2 = 10.
        /// </summary>
        internal bool add(RecordingSource recSource, bool checkLimit = true)
        {
            if (checkLimit)
            {
                switch (recSource.Type)
                {
                    case AdrType.Block:
                        if (Sources.Count >= recSource.Limits.MaxChannels)
                        {
                            return false;
                        }
                        break;
                    case AdrType.MB:
                        // Blocks without meas-by-name limits hold at most 114 channels.
                        if (Sources.Count >= 114)
                        {
                            return false;
                        }
                        break;
                    default:
                        throw new ArgumentException(recSource.Type.ToString());
                }
            }

            Sources.Add(recSource);
            PayloadSize += recSource.ByteSize;

            return true;
        }
    }
    public sealed class RecordingBlockMap : Dictionary<RecordingSource, List<RecordingBlock>>
    {
        /// <summary>
        /// Counts sources only in blocks whose HSL state matches forHslRates.
        /// </summary>
        private static int getChannelsCount(IEnumerable<RecordingBlock> blockList, bool forHslRates)
        {
            return blockList.Sum(x =>
            {
                var hsl = x.IsHslBlock;
                if ((hsl && forHslRates) || (!hsl && !forHslRates))
                    return x.Sources.Count;
                return 0;
            });
        }

        public RecordingBlockMap(BoxElement recordingParent)
        {
            var prEl = recordingParent.getParent<PlatformLoggerPPM2>();
            // Limits apply only when the enclosing PPM2 logger is a meas-by-name sink; otherwise
            // every source gets MB addressing.
            var rcLim = prEl?.IsMeasByNameSink() == true ? prEl.DLP.DataloggingLimits.MeasByNameLimits : null;

            var dictSrcToRecSrc = new Dictionary<LoggingChannel, RecordingSource>();

            var recChannels = recordingParent.getBoxElementList<LoggingChannelC60>().Where(x => x.Logged).ToList();

            // Three passes with order 4, 2 and 1 place all 4-byte channels first, then 2-byte,
            // then 1-byte, so blocks fill with the widest channels first; only these three widths
            // are placed by the passes.
            for (var order = 4; order > 0; order /= 2)
            {
                // Walking backwards keeps the remaining indices valid after RemoveAt.
                for (var i = recChannels.Count - 1; i >= 0; i--)
                {
                    LoggingChannelC60 recChannel = recChannels[i];

                    // The key built in the first pass is cached per channel, so later passes skip
                    // the lookup and the limit merge.
                    if (!dictSrcToRecSrc.TryGetValue(recChannel, out RecordingSource recSrc))
                    {
                        Channel chSrc = recChannel.getLinkedChannel();

                        if (chSrc == null)
                        {
                            recChannels.RemoveAt(i);
                            continue;
                        }

                        if (chSrc is ChannelMasterDevice { Rate: -1 })
                        {
                            // channel CSU-Link available and source is disabled
                            // GroupLogger cannot be set in this condition
                            recChannels.RemoveAt(i);
                            continue;
                        }

                        var chCond = recChannel.getDirectBoxElement<LoggingChannelC60.LCConditionRef>().Channel;

                        DATALOGGINGLIMITS.RECBLOCK_LIMITS recLim = null;

                        var dev = chSrc.getDevice();

                        // When the source ECU also supports meas-by-name, the tighter of the sink
                        // and ECU limits is taken via Min.
                        if (rcLim != null && dev.ECU?.MeasByNameSource == RaceCon.Common.ECC.BoolType.Yes)
                        {
                            recLim = rcLim.Min(dev.ECU.DataloggingLimits.MeasByNameLimits);
                        }

                        recSrc = new RecordingSource(recChannel.getParent<LoggingContainer>(), chSrc, dev, recChannel.RateTypeLog,
                                                     chCond, recChannel.TrueRateTypeLog, recLim);

                        dictSrcToRecSrc[recChannel] = recSrc;
                    }

                    // Channels of another width stay in the list for a later pass.
                    if (recSrc.ByteSize == order) // max block allocation
                    {
                        addRecordingSource(recSrc);

                        recChannels.RemoveAt(i);
                    }
                }
            }

            List<RecordingBlock> curBlockList = null;

            foreach (var recGroup in recordingParent.getBoxElementList<LoggingGroupC60ECU>().Where(x => x.Logged))
            {
                var recording = recGroup.getParent<LoggingContainer>();

                var condition = recGroup.getConditionChannel();
                var rate = recGroup.RateTypeLog;
                var condRate = recGroup.TrueRateTypeLog;

                // set down var to be in closure scope:
                Channel srcChannel = null;
                Channel firstChannel = null;
                Device device = null;
                RecordingBlock curBlock = null;

                // The Where lambda stores each linked element in srcChannel as a side effect, so
                // the loop body sees the channel that just passed the filter; unlinked channels
                // are skipped.
                foreach (var recChannel in recGroup.getDirectBoxElementList<LoggingChannelC40>()
                                                   .Where(x =>
                                                   {
                                                       return (srcChannel = x.getLinkedElement<Channel>()) != null;
                                                   }))
                {
                    // The group's key uses its first linked channel and that channel's device, so
                    // all channels of one group share one key.
                    if (firstChannel == null)
                    {
                        firstChannel = srcChannel;
                        device = srcChannel.getDevice();
                    }

                    // No limits are passed, so group keys always use MB addressing.
                    var recSrc = new RecordingSource(recording, firstChannel, device, rate, condition, condRate);

                    // The first channel of a group either creates the key's list with a fresh
                    // block or, if an earlier group or channel already made the key, opens a new
                    // block; later channels find the key and reuse curBlock.
                    if (!TryGetValue(recSrc, out curBlockList))
                    {
                        curBlockList = new List<RecordingBlock>();
                        curBlock = new RecordingBlock();

                        Add(recSrc, curBlockList);
                    }
                    else if (curBlock == null)
                    {
                        curBlock = new RecordingBlock();
                    }

                    // Group channels go into one block without a limit check, so a group is never
                    // split across blocks.
                    curBlock.add(new RecordingSource(recording, srcChannel, srcChannel.getDevice(), rate, condition, condRate), false);
                }

                // A group with no linked channels adds no block.
                if (firstChannel != null)
                {
                    curBlockList.Add(curBlock);
                }
            }
        }

        private void addRecordingSource(RecordingSource recSource)
        {
            // A new key starts with one empty block to fill.
            if (!TryGetValue(recSource, out var recBlockList))
            {
                recBlockList = new List<RecordingBlock>(1) { new RecordingBlock() } ;
                Add(recSource, recBlockList);
            }

            var lastBlock = recBlockList[recBlockList.Count - 1];

            // When the last block is full, a new one is opened and appended; only the last block
            // of a list is ever filled.
            if (!lastBlock.add(recSource))
            {
                lastBlock = new RecordingBlock();
                lastBlock.add(recSource);
                recBlockList.Add(lastBlock);
            }
        }

        public void getRateCount(Device device, SamplingRateTypesLog rate, out int countMin, out int countMax)
        {
            var forHslRates = (rate & SamplingRateTypesLog.RatesHsl) != 0;

            countMin = countMax = 0;

            foreach (var item in this)
            {
                RecordingSource recSrc = item.Key;
                var recBlockList = item.Value;

                if (device != recSrc.Device)
                {
                    continue;
                }

                // Without a condition the rate is fixed, so matching channels count toward both
                // min and max.
                if (recSrc.Condition == null)
                {
                    if (rate == recSrc.Rate)
                    {
                        var chCnt = getChannelsCount(recBlockList, forHslRates);

                        countMin += chCnt;
                        countMax += chCnt;
                    }
                    continue;
                }

                // With a condition the channel may log at either rate, so a match on either only
                // raises the maximum.
                if (rate == recSrc.Rate || rate == recSrc.CondRate)
                {
                    // part is in both
                    countMax += getChannelsCount(recBlockList, forHslRates);
                }
            }
        }

        private static double GetOverheadSize(SamplingRateTypesLog rate, int blockCnt)
        {
            var overheadSizeByte = 0d;

            // Example: 3 blocks give 12 counter bytes; for rates up to Rate_1000_ms this is
            // multiplied by the rate's frequency, with rates below Rate_1_ms using the Rate_1_ms
            // frequency.
            if (rate > SamplingRateTypesLog.Rate_off)
            {
                overheadSizeByte = 4 * blockCnt; // counter-byte per block

                if (rate <= SamplingRateTypesLog.Rate_1000_ms)
                {
                    overheadSizeByte *= (int)(rate < SamplingRateTypesLog.Rate_1_ms ? SamplingRate.GetRateFreq(SamplingRateTypesLog.Rate_1_ms) : SamplingRate.GetRateFreq(rate));
                }
            }

            return overheadSizeByte;
        }

        public void getDataRate(out double rateMin, out double rateMax, RateRequestType rateRequest, bool ignoreOverhead = false, Device filterDevice = null, LoggingContainer filterRecording = null)
        {
            rateMin = rateMax = 0;

            foreach (var item in this)
            {
                var recSrc = item.Key;

                if (filterRecording != null && !recSrc.Recording.Equals(filterRecording))
                {
                    continue;
                }

                var device = recSrc.Device;

                if (filterDevice != null && !filterDevice.Equals(device))
                {
                    continue;
                }

                // Standard drops keys whose rate or condition rate lies in [Rate_1_ms, RatesHsl);
                // Hsl drops keys with either at or above RatesHsl; any other request counts every
                // key.
                switch (rateRequest)
                {
                    case RateRequestType.Standard:
                        if (recSrc.Rate >= SamplingRateTypesLog.Rate_1_ms && recSrc.Rate < SamplingRateTypesLog.RatesHsl)
                        {
                            continue;
                        }
                        if (recSrc.Condition != null && recSrc.CondRate >= SamplingRateTypesLog.Rate_1_ms && recSrc.CondRate < SamplingRateTypesLog.RatesHsl)
                        {
                            continue;
                        }
                        break;
                    case RateRequestType.Hsl:
                        if (recSrc.Rate >= SamplingRateTypesLog.RatesHsl || (recSrc.Condition != null && recSrc.CondRate >= SamplingRateTypesLog.RatesHsl))
                        {
                            continue;
                        }
                        break;
                }

                var byteSize = 0u;

                foreach (RecordingBlock rb in item.Value)
                {
                    // Subtracting the 4-byte start value of each block leaves only channel
                    // payload.
                    byteSize += rb.PayloadSize - 4;
                }

                var dataRateBytes = (int)device.MeanEngineSpeed;
                var dataRateRevs = device.SynchrosPerRotation;

                // Overhead uses the number of blocks under the key and is zero with
                // ignoreOverhead; the device's mean engine speed and synchros per rotation are
                // passed along to the rate conversion.
                var RateMinKbPerSecond = SamplingRate.GetKbPerSecRate(recSrc.Rate, byteSize, ignoreOverhead ? 0 : GetOverheadSize(recSrc.Rate, item.Value.Count), dataRateBytes, dataRateRevs);
                var cRateMinKbPerSecond = RateMinKbPerSecond;

                // A conditioned key is rated at both its rates, and the smaller result goes to
                // rateMin and the larger to rateMax.
                if (recSrc.Condition != null)
                {
                    cRateMinKbPerSecond = SamplingRate.GetKbPerSecRate(recSrc.CondRate, byteSize, ignoreOverhead ? 0 : GetOverheadSize(recSrc.CondRate, item.Value.Count), dataRateBytes, dataRateRevs);
                }

                rateMin += Math.Min(RateMinKbPerSecond, cRateMinKbPerSecond);
                rateMax += Math.Max(RateMinKbPerSecond, cRateMinKbPerSecond);
            }
        }

        /// <summary>
        /// Includes the 4-byte start value of each block, unlike getDataRate.
        /// </summary>
        public uint getPayload()
        {
            return (uint)Values.Sum(x => x.Sum(y => y.PayloadSize));
        }

        public int getBlockCount(LoggingContainer lc)
        {
            return this.Where(x => x.Key.Recording == lc).Sum(x => x.Value.Count);
        }

        public int getChannelsCount(Device device, bool forHslRates)
        {
            return this.Where(x => device.Equals(x.Key.Device)).Sum(x => getChannelsCount(x.Value, forHslRates));
        }

        public int getSyncRateCount(Device device)
        {
            // Counts keys from Rate_1_sync upward, and only channels in non-HSL blocks.
            return this.Where(x => x.Key.Rate >= SamplingRateTypesLog.Rate_1_sync && device.Equals(x.Key.Device)).Sum(x => getChannelsCount(x.Value, false));
        }

        public IEnumerable<Device> getDevices()
        {
            // The HashSet removes duplicates, since many keys can share one device.
            return Keys.Select(x => x.Device).ToHashSet();
        }
    }
}
