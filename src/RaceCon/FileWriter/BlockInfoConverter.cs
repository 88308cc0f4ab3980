/*
 * Builds one block record for a recording or telemetry layout. It picks a raster and true/false
 * divisors from the logging rates, groups channels into copy sequences, and writes a 24-byte
 * big-endian header plus a 64-byte block name. Each constructor runs one Create overload, which
 * sets Device, the name, the flags and the first copy sequence, and returns the header struct. The
 * FitsIn overloads then decide whether a further channel may join this block before it is added
 * with AddToCopySequences. Offsets, the condition mask and the sequence count are set through the
 * setters before ToBinary writes the header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using RaceCon.A2L;
using static RaceCon.Common.DLPToXML.ConfigBase;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.Model.Devices;
using static RaceCon.Model.Extensions;
using RaceCon.Model.Signals;

namespace RaceCon.FileWriter {
    /// <summary>
    /// Describes one recording block: its rate, its divisors, its condition and the copy sequences
    /// that hold its channels. Channels are only merged into a block when device, condition, raster
    /// and divisors all match.
    /// </summary>
    public class BlockInfoConverter : PLConverter {
        /// <summary>
        /// These format strings build BlockName and MeasRateDesc. For example, block 3 of a device
        /// named "X" is named "Block #3 [X]".
        /// </summary>
        private const string BLOCK_STATUS_FORMAT = "Block #Status [{0}]";
        private const string strMeasRateDesc = "Rate: {0}";
        private const string strMeasRateCondDesc = "Rate: {0}, {1} if {2} is active";
        private const string strBlockInfoFmt = "Block #{0} [{1}]";

        /// <summary>
        /// Holds the header that every constructor fills through Create&lt;BlockInfoType&gt;. It is
        /// a struct field, so the setters and properties below change it in place.
        /// </summary>
        private BlockInfoType mBlockInfoType;

        /// <summary>
        /// Holds a channel together with its group, device, byte width, optional condition and
        /// optional limits, which the size checks and copy sequences read.
        /// </summary>
        internal sealed class LoggingChannelCache {
            public readonly Channel Channel;
            public readonly Channel Condition;
            public readonly int ByteSize;
            public readonly int MBNSize;
            public readonly Device Device;
            public readonly BoxElement Group;
            public readonly DATALOGGINGLIMITS.RECBLOCK_LIMITS Limits;

            /// <summary>
            /// Only channels from a measure-by-name ECU source get limits, so a null Limits means
            /// address-based sequences.
            /// </summary>
            public AdrType Type => (Limits == null) ? AdrType.PLSeqAdr : AdrType.PLSeq2;

            /// <summary>
            /// Condition, Limits and MBNSize keep their defaults here, so a cache built this way
            /// always has Type PLSeqAdr.
            /// </summary>
            internal LoggingChannelCache(BoxElement group, Channel channel, Device device) {
                Group = group;
                Channel = channel;
                Device = device;
                ByteSize = channel.DataType.GetDataWidthInBytes();
            }

            /// <summary>
            /// The device comes from the channel itself. Limits and MBNSize are set only when
            /// srcLimits is given and the device is a measure-by-name ECU source, so any other case
            /// stays PLSeqAdr with MBNSize 0.
            /// </summary>
            internal LoggingChannelCache(BoxElement group, Channel channel, DATALOGGINGLIMITS.RECBLOCK_LIMITS srcLimits = null, Channel condition = null)
                : this(group, channel, channel.getDevice()) {
                Condition = condition;
                Ecu ecu = Device as Ecu;
                if (srcLimits != null && ecu?.IsMeasByNameSource() == true) {
                    // The caller's limits are combined via Min with the ECU's own measure-by-name
                    // limits.
                    Limits = srcLimits.Min(ecu.ECU?.DataloggingLimits.MeasByNameLimits);
                    // A 10-character name gives an MBNSize of 11.
                    MBNSize = (channel.GetMbnName().Length + 1);
                }
            }
        }

        /// <summary>
        /// BlockNameToFile marshals this struct to bytes, and GetSize() returns the same 64 as
        /// SizeConst.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal struct PLStringType {
            /// <summary>
            /// The string is marshalled into a fixed 64-byte field, so longer names are cut to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string Str;

            internal static int GetSize() => 64;

            /// <summary>
            /// A null string is mapped to an empty one, so a string is always present to marshal.
            /// </summary>
            internal PLStringType(string str) {
                Str = str ?? string.Empty;
            }
        }
        
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct BlockInfoType {
            /// <summary>
            /// This layout, with a 16-bit CondMask, must stay at GetSize() = 24 bytes. It is
            /// written big-endian in field order.
            /// </summary>
            public uint OffsetSequence;
            public uint OffsetBlockName;
            /// <summary>
            /// The other fields add up to 22 bytes, so GetSize() = 24 holds only while PLRasters is
            /// 2 bytes wide.
            /// </summary>
            public PLRasters Raster;
            public ushort CondMask;
            public ushort CondCombine;
            public ushort TrueDivisor;
            public ushort FalseDivisor;
            public ushort BlockId;
            public ushort LongtermRed;
            public ushort NumSequences;

            internal static int GetSize() => 24;

            /// <summary>
            /// The Create overloads call this through Activator.CreateInstance with an object array
            /// of a raster and three ushorts. The values there are cast to ushort so they bind to
            /// these parameters.
            /// </summary>
            public BlockInfoType(PLRasters raster, ushort trueDivisor, ushort falseDivisor, ushort blockId) {
                OffsetSequence = 0;
                OffsetBlockName = 0;
                CondMask = 0;
                LongtermRed = 0;
                NumSequences = 0;

                // Always use this value.
                CondCombine = 1;

                Raster = raster;
                TrueDivisor = trueDivisor;
                FalseDivisor = falseDivisor;
                BlockId = blockId;
            }
        }

        /// <summary>
        /// This is the same header with a 64-bit CondMask, which gives 30 bytes instead of 24.
        /// Create builds it whenever T is not BlockInfoType.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct BlockInfo64Type {
            public uint OffsetSequence;
            public uint OffsetBlockName;
            public PLRasters Raster;
            public ulong CondMask;
            public ushort CondCombine;
            public ushort TrueDivisor;
            public ushort FalseDivisor;
            public ushort BlockId;
            public ushort LongtermRed;
            public ushort NumSequences;

            internal static int GetSize() => 30;

            /// <summary>
            /// The parameter list matches BlockInfoType, so the same parameters array in Create can
            /// build either layout.
            /// </summary>
            public BlockInfo64Type(PLRasters raster, ushort trueDivisor, ushort falseDivisor, ushort blockId) {
                OffsetSequence = 0;
                OffsetBlockName = 0;
                CondMask = 0;
                LongtermRed = 0;
                NumSequences = 0;

                // Always use this value.
                CondCombine = 1;

                Raster = raster;
                TrueDivisor = trueDivisor;
                FalseDivisor = falseDivisor;
                BlockId = blockId;
            }
        }

        /// <summary>
        /// The raster comes from whichever rate GetRateFreq reports higher. With equal values the
        /// else branch runs: both rates at 2 ms give the 2 ms raster with falseDivisor 1 and
        /// trueDivisor (1/1)*1 = 1. With only the true rate off, trueFreq is 0, so the else branch
        /// sets trueDivisor to 0.
        /// </summary>
        private static PLRasters GetRasterFromRates(SamplingRateTypesLog rate, SamplingRateTypesLog trueRate, out ushort trueDivisor, out ushort falseDivisor) {
            uint trueFreq = SamplingRate.GetRateFreq(trueRate);
            uint falseFreq = SamplingRate.GetRateFreq(rate);

            PLRasters oneRaster;
            // Both rates off gives the default raster with both divisors 0.
            if (trueFreq == 0 && falseFreq == 0) {
                oneRaster = default(PLRasters);
                trueDivisor = 0;
                falseDivisor = 0;
            } else if (trueFreq > falseFreq) {
                oneRaster = GetRasterFromRate(trueRate, out trueDivisor);
                // The divisors are relative to the faster raster. For example, true = 1 ms and
                // false = 10 ms gives the 1 ms raster, trueDivisor 1 and falseDivisor 10*1 = 10.
                // Integer division truncates rates that are not whole multiples.
                falseDivisor = falseFreq == 0 ? (ushort)0 : (ushort)((trueFreq / falseFreq) * trueDivisor);
            } else {
                oneRaster = GetRasterFromRate(rate, out falseDivisor);
                trueDivisor = trueFreq == 0 ? (ushort)0 : (ushort)((falseFreq / trueFreq) * falseDivisor);
            }

            return oneRaster;
        }

        /// <summary>
        /// The divisor is 1 for every supported rate and 0 only for Rate_off. Rates without a
        /// raster throw NotSupportedException.
        /// </summary>
        private static PLRasters GetRasterFromRate(SamplingRateTypesLog samplingRate, out ushort divisor) {
            divisor = 1;
            switch (samplingRate) {
                case SamplingRateTypesLog.Rate_off:
                    divisor = 0;
                    return default(PLRasters);
                case SamplingRateTypesLog.Rate_1_us:
                    return PLRasters.CPU_BG_1US;
                case SamplingRateTypesLog.Rate_2_us:
                    return PLRasters.CPU_BG_2US;
                case SamplingRateTypesLog.Rate_5_us:
                    return PLRasters.CPU_BG_5US;
                case SamplingRateTypesLog.Rate_10_us:
                    return PLRasters.CPU_BG_10US;
                case SamplingRateTypesLog.Rate_20_us:
                    return PLRasters.CPU_BG_20US;
                case SamplingRateTypesLog.Rate_50_us:
                    return PLRasters.CPU_BG_50US;
                case SamplingRateTypesLog.Rate_100_us:
                    return PLRasters.CPU_BG_100US;
                case SamplingRateTypesLog.Rate_200_us:
                    return PLRasters.CPU_BG_200US;
                case SamplingRateTypesLog.Rate_500_us:
                    return PLRasters.CPU_BG_500US;

                case SamplingRateTypesLog.Rate_1_ms:
                    return PLRasters.CPU_BG_1MS;
                case SamplingRateTypesLog.Rate_2_ms:
                    return PLRasters.CPU_BG_2MS;
                case SamplingRateTypesLog.Rate_5_ms:
                    return PLRasters.CPU_BG_5MS;
                case SamplingRateTypesLog.Rate_10_ms:
                    return PLRasters.CPU_BG_10MS;
                case SamplingRateTypesLog.Rate_20_ms:
                    return PLRasters.CPU_BG_20MS;
                case SamplingRateTypesLog.Rate_50_ms:
                    return PLRasters.CPU_BG_50MS;
                case SamplingRateTypesLog.Rate_100_ms:
                    return PLRasters.CPU_BG_100MS;
                case SamplingRateTypesLog.Rate_200_ms:
                    return PLRasters.CPU_BG_200MS;
                case SamplingRateTypesLog.Rate_500_ms:
                    return PLRasters.CPU_BG_500MS;
                case SamplingRateTypesLog.Rate_1000_ms:
                    return PLRasters.CPU_BG_1000MS;

                case SamplingRateTypesLog.Rate_1_sync:
                    return PLRasters._ROTATION_SYNC_RATE_1_SYNC;

                default:
                    throw new NotSupportedException(samplingRate.ToString());
            }
        }

        /// <summary>
        /// Starts as PLSeqAdr. Only the telemetry Create for non-time channels and the
        /// LoggingChannelC60 Create copy it from the channel cache.
        /// </summary>
        public AdrType Type { get; private set; } = AdrType.PLSeqAdr;

        /// <summary>
        /// Set only by the LoggingChannelC60 Create, from the first channel. FitsIn then rejects
        /// pin channels whose filtered flag differs.
        /// </summary>
        public bool IsFilteredChannelBlock { get; private set; }

        /// <summary>
        /// The telemetry Create copies this from its channel, and the telemetry FitsIn requires
        /// each new channel to match it.
        /// </summary>
        public TeleModes TelemetryMode { get; private set; } = TeleModes.Slow;

        /// <summary>
        /// A new sequence is appended only when no existing sequence accepts the channel. The list
        /// is re-sorted with CopySequenceConverter.Compare after each append.
        /// </summary>
        internal readonly List<CopySequenceConverter> CopySequenceList = new List<CopySequenceConverter>();

        /// <summary>
        /// Only the LoggingChannelC60 Create fills this. Every other block keeps the empty string.
        /// </summary>
        internal string MeasRateDesc { get; private set; } = string.Empty;

        /// <summary>
        /// The int is cast to uint, so a negative value wraps to a large offset.
        /// </summary>
        internal virtual void SetOffsetSequence(int value) => mBlockInfoType.OffsetSequence = (uint)value;

        internal virtual void SetOffsetBlockName(int value) => mBlockInfoType.OffsetBlockName = (uint)value;

        internal virtual ushort FalseDivisor => mBlockInfoType.FalseDivisor;

        internal virtual ushort TrueDivisor => mBlockInfoType.TrueDivisor;

        /// <summary>
        /// The struct field is a ushort here, so mask bits above 16 are dropped by the cast.
        /// </summary>
        internal virtual void SetCondMask(ulong value) => mBlockInfoType.CondMask = (ushort)value;

        public virtual ushort BlockId {
            get { return mBlockInfoType.BlockId; }
            set { mBlockInfoType.BlockId = value; }
        }

        /// <summary>
        /// Counts above 65535 wrap when cast to ushort.
        /// </summary>
        internal virtual void SetNumSequences(int count) => mBlockInfoType.NumSequences = (ushort)count;

        public Device Device { get; private set; }

        public Channel Condition { get; private set; }

        public bool IsStatusBlock { get; private set; }

        public bool IsC60ECUBlock { get; private set; }

        /// <summary>
        /// Lets derived types in this assembly be built without running any Create overload. The
        /// header stays zeroed and the copy sequence list stays empty.
        /// </summary>
        private protected BlockInfoConverter() {
        }

        /// <summary>
        /// Each constructor below runs exactly one Create overload. That call sets the properties
        /// and copy sequences as side effects and returns the header stored in mBlockInfoType.
        /// </summary>
        internal BlockInfoConverter(LoggingGroupC60ECU group, ushort blockId) {
            this.mBlockInfoType = Create<BlockInfoType>(group, blockId);
        }

        internal BlockInfoConverter(TelemetryChannel channel, DATALOGGINGLIMITS.RECBLOCK_LIMITS srcLimits) {
            this.mBlockInfoType = Create<BlockInfoType>(channel, srcLimits);
        }

        internal BlockInfoConverter(ChannelStatus channel, ushort blockId) {
            this.mBlockInfoType = Create<BlockInfoType>(channel, blockId);
        }

        internal BlockInfoConverter(CopySequenceConverter copySequence, ushort blockId) {
            this.mBlockInfoType = Create<BlockInfoType>(copySequence, blockId);
        }

        internal BlockInfoConverter(LoggingChannelC60 loggingChannel, LoggingChannelCache lcCache, ushort blockId) {
            this.mBlockInfoType = Create<BlockInfoType>(loggingChannel, lcCache, blockId);
        }

        /// <summary>
        /// Only the header is written here. The block name is written separately through
        /// BlockNameToFile.
        /// </summary>
        internal override void ToBinary(BinaryWriter bw) {
            bw.Write(ConvertToByteArray(ConvertToBigEndian(mBlockInfoType)));
        }

        /// <summary>
        /// This is the sum over all copy sequences for the given address type, so an empty block
        /// gives 0.
        /// </summary>
        internal int GetMemorySize(AdrType type) {
            return CopySequenceList.Sum(x => x.GetMemorySize(type));
        }

        public int NumBytesChannels => CopySequenceList.Sum(x => x.NumBytesChannels);

        public uint TelemetryRate { get; internal set; }

        internal virtual PLRasters Raster {
            get {
                return mBlockInfoType.Raster;
            }
            set {
                mBlockInfoType.Raster = value;
            }
        }

        /// <summary>
        /// Set only on the conditional path for non-master channels in the LoggingChannelC60
        /// Create. Every other block keeps the default raster.
        /// </summary>
        internal PLRasters RasterCond { get; private set; }

        /// <summary>
        /// The telemetry Create never sets this, so telemetry blocks keep a default PLStringType.
        /// </summary>
        internal PLStringType BlockName { get; set; }

        /// <summary>
        /// Only direct LoggingChannelC40 children that have a linked channel are added, each
        /// without limits, so this block stays PLSeqAdr. Device comes from the first linked
        /// channel, and the name below reads Device.Name, so the group needs at least one linked
        /// channel.
        /// </summary>
        protected internal T Create<T>(LoggingGroupC60ECU group, ushort blockId) {
            IsC60ECUBlock = true;
            foreach (var channel in group.getDirectBoxElementList<LoggingChannelC40>()) {
                var dataChannel = channel.getLinkedChannel();
                if (dataChannel != null) {
                    var lcCache = new LoggingChannelCache(group, dataChannel);
                    AddToCopySequences(lcCache);
                    if (Device == null) {
                        Device = lcCache.Device;
                    }
                }
            }

            // Without a condition channel, both divisors equal the single-rate divisor.
            PLRasters oneRaster = GetRasterFromRate(group.RateTypeLog, out ushort singleRateDivisor);
            ushort trueDivisor = singleRateDivisor;
            ushort falseDivisor = singleRateDivisor;

            // With a condition the divisors are recomputed from both rates. For example, both
            // rates at 2 ms give the 2 ms raster with both divisors 1.
            var condChannel = group.getConditionChannel();
            if (condChannel != null) {
                oneRaster = GetRasterFromRates(group.RateTypeLog, group.TrueRateTypeLog, out trueDivisor, out falseDivisor);
            }

            // Name
            BlockName = new PLStringType(string.Format(strBlockInfoFmt, blockId, Device.Name));

            // T alone decides which header layout is built from these four values.
            object[] parameters = { oneRaster, trueDivisor, falseDivisor, blockId };
            return (T)(typeof(T) == typeof(BlockInfoType)
                           ? Activator.CreateInstance(typeof(BlockInfoType), parameters)
                           : Activator.CreateInstance(typeof(BlockInfo64Type), parameters));
        }

        /// <summary>
        /// The time channel is represented by ChannelTele.Instance with no limits, so Type keeps
        /// its default. Other channels pass srcLimits through the cache, and its Type is adopted.
        /// </summary>
        protected internal T Create<T>(TelemetryChannel channel, DATALOGGINGLIMITS.RECBLOCK_LIMITS srcLimits) {
            LoggingChannelCache lcCache;
            if (channel.ChannelType == TelemetryChannel.ChannelTypes.Time) {
                // Special handling
                lcCache = new LoggingChannelCache(channel.Parent, ChannelTele.Instance, channel.getDevice());
            } else {
                lcCache = new LoggingChannelCache(channel.Parent, channel.getLinkedChannel(), srcLimits);
                Type = lcCache.Type;
            }

            // For the time channel this is channel.getDevice(). For any other channel it is the
            // device of the linked channel.
            Device = lcCache.Device;
            TelemetryMode = channel.TelemetryMode;
            AddToCopySequences(lcCache);
            // Telemetry blocks always use the 10 ms raster with divisors 1/1 and block id 0.
            object[] parameters = { PLRasters.CPU_BG_10MS, (ushort)1, (ushort)1, (ushort)0 };
            return (T)(typeof(T) == typeof(BlockInfoType)
                           ? Activator.CreateInstance(typeof(BlockInfoType), parameters)
                           : Activator.CreateInstance(typeof(BlockInfo64Type), parameters));
        }

        /// <summary>
        /// Device must be set before the name is formatted. The ChannelStatus overload of
        /// AddToCopySequences also takes the channel's ArraySize into account when choosing a
        /// sequence.
        /// </summary>
        internal T Create<T>(ChannelStatus channel, ushort blockId) {
            Device = channel.Device;
            BlockName = new PLStringType(string.Format(BLOCK_STATUS_FORMAT, Device.Name));
            IsStatusBlock = true;
            AddToCopySequences(channel);
            // Status blocks always sample on the 1 ms status raster with divisors 1/1.
            object[] parameters = { PLRasters.STATUS_1MS, (ushort)1, (ushort)1, blockId };
            return (T)(typeof(T) == typeof(BlockInfoType)
                           ? Activator.CreateInstance(typeof(BlockInfoType), parameters)
                           : Activator.CreateInstance(typeof(BlockInfo64Type), parameters));
        }

        protected internal T Create<T>(CopySequenceConverter copySequence, ushort blockId) {
            // The device is taken from the first channel, so the sequence must not be empty.
            Device = copySequence.Channels.First().Device;
            BlockName = new PLStringType(string.Format(BLOCK_STATUS_FORMAT, Device.Name));
            IsStatusBlock = true;
            // This runs from the constructor, so the list is empty and this sequence becomes its
            // only entry without sorting.
            CopySequenceList.Add(copySequence);
            object[] parameters = { PLRasters.STATUS_1MS, (ushort)1, (ushort)1, blockId };
            return (T)(typeof(T) == typeof(BlockInfoType)
                           ? Activator.CreateInstance(typeof(BlockInfoType), parameters)
                           : Activator.CreateInstance(typeof(BlockInfo64Type), parameters));
        }

        /// <summary>
        /// Condition, Device and Type are copied from the cache first, because the FitsIn overloads
        /// later compare new channels against them.
        /// </summary>
        internal T Create<T>(LoggingChannelC60 lc, LoggingChannelCache lcCache, ushort blockId) {
            Condition = lcCache.Condition;
            Device = lcCache.Device;
            Type = lcCache.Type;

            PLRasters raster;
            ushort trueDivisor = 1;
            ushort falseDivisor = trueDivisor;

            var channel = lcCache.Channel;
            // For master-device channels the raster comes from the channel's nearest log raster,
            // not from the logging rates on lc.
            if (channel is ChannelMasterDevice masterChannel) {
                raster = masterChannel.GetNearestLogRaster();

                var condChannel = Condition;
                if (condChannel != null) {
                    // For master-device channels, the rate reduction factor becomes the true
                    // divisor, while the false divisor stays 1.
                    trueDivisor = lc.RateRedFactor;
                    // Condition is formatted through its ToString() in the rate text.
                    MeasRateDesc = string.Format(strMeasRateCondDesc, masterChannel.RateStr, lc.RateRedFactor, Condition);
                } else {
                    MeasRateDesc = string.Format(strMeasRateDesc, masterChannel.RateStr);
                }
            } else {
                // Only PinChannelMsi channels can mark the block as filtered. Any other channel
                // leaves the flag false.
                IsFilteredChannelBlock = (channel as PinChannelMsi)?.IsFilteredChannel() ?? false;
                var condChannel = Condition;
                if (condChannel != null) {
                    raster = GetRasterFromRates(lc.RateTypeLog, lc.TrueRateTypeLog, out trueDivisor, out falseDivisor);
                    // RasterCond is derived from the smaller of the two enum values, not from the
                    // compared frequencies.
                    RasterCond = GetRasterFromRate((SamplingRateTypesLog)Math.Min((uint)lc.RateTypeLog, (uint)lc.TrueRateTypeLog), out ushort _);
                    MeasRateDesc = string.Format(strMeasRateCondDesc, SamplingRate.toRateToString(lc.RateTypeLog, RateUnitTypes.ms), SamplingRate.toRateToString(lc.TrueRateTypeLog, RateUnitTypes.ms), Condition);
                } else {
                    // With no condition, both divisors are 1 for a supported rate, or 0 for
                    // Rate_off.
                    raster = GetRasterFromRate(lc.RateTypeLog, out trueDivisor);
                    falseDivisor = trueDivisor;
                    var rateStr = SamplingRate.toRateToString(lc.RateTypeLog, RateUnitTypes.ms);
                    MeasRateDesc = string.Format(strMeasRateDesc, rateStr);
                }
            }

            // The channel is added only after the rate has been chosen. Since the list is empty
            // here, it starts the first copy sequence.
            AddToCopySequences(lcCache);

            // Name
            BlockName = new PLStringType(string.Format(strBlockInfoFmt, blockId, Device.Name));

            object[] parameters = { raster, trueDivisor, falseDivisor, blockId };
            return (T)(typeof(T) == typeof(BlockInfoType)
                           ? Activator.CreateInstance(typeof(BlockInfoType), parameters)
                           : Activator.CreateInstance(typeof(BlockInfo64Type), parameters));
        }

        /// <summary>
        /// The size is measured with the candidate's Type, not the block's. Any Type other than the
        /// two handled here returns false.
        /// </summary>
        internal bool FitsIn(LoggingChannelCache lcCache) {
            int blockSize = GetMemorySize(lcCache.Type);
            switch (lcCache.Type) {
                case AdrType.PLSeq2:
                    // The comparison is >=, so a block may not reach MaxBytes exactly. The MBN
                    // size counts each channel's name plus one terminating byte.
                    if (blockSize + lcCache.MBNSize >= lcCache.Limits.MaxBytes)
                        return false;

                    int numChannels = CopySequenceList.Sum(x => x.Channels.Count);
                    return numChannels + 1 <= lcCache.Limits.MaxChannels;
                case AdrType.PLSeqAdr:
                    blockSize += 4; // prolog is at the end
                    // This adds 4 bytes when an existing copy sequence can take the channel, and
                    // 12 when a new sequence is needed.
                    blockSize += CopySequenceList.Any(x => x.FitsInMBA(lcCache.ByteSize, 1)) ? 4 : 12;
                    // PLSeqAdr blocks are limited to 468 bytes, counting the 4-byte prolog.
                    return blockSize <= 468;
            }

            return false;
        }

        /// <summary>
        /// The name is marshalled as it is, with no big-endian conversion, unlike the header in
        /// ToBinary.
        /// </summary>
        internal void BlockNameToFile(BinaryWriter bw) {
            var bytes = ConvertToByteArray(BlockName);
            bw.Write(bytes);
        }

        /// <summary>
        /// The cache has no group. The first sequence that FitsInMBA accepts for the byte width and
        /// array size takes the channel.
        /// </summary>
        internal void AddToCopySequences(ChannelStatus channel) {
            var loggingChannelCache = new LoggingChannelCache(null, channel, channel.Device);
            var copySequence = CopySequenceList.FirstOrDefault(x => x.FitsInMBA(loggingChannelCache.ByteSize, channel.ArraySize));
            if (copySequence != null) {
                copySequence.Add(loggingChannelCache);
            } else {
                CopySequenceList.Add(new CopySequenceConverter(loggingChannelCache));
                // Sorting after every insert keeps the sequence order that later offset and size
                // sums depend on.
                CopySequenceList.Sort(CopySequenceConverter.Compare);
            }
        }

        /// <summary>
        /// The first sequence whose FitsIn accepts the channel with a count of 1 takes it.
        /// Otherwise a new sequence is started.
        /// </summary>
        internal void AddToCopySequences(LoggingChannelCache lcCache) {
            var copySequence = CopySequenceList.FirstOrDefault(x => x.FitsIn(lcCache, 1));
            if (copySequence != null) {
                copySequence.Add(lcCache);
            } else {
                CopySequenceList.Add(new CopySequenceConverter(lcCache));
                CopySequenceList.Sort(CopySequenceConverter.Compare);
            }
        }

        /// <summary>
        /// Returns the first match in list order. On no match it returns false and leaves offset at
        /// 0. For example, if an earlier sequence holds 12 channel bytes and the match is at i = 2
        /// in a sequence with EntrySize 4, the offset is 4 + 12 + 8 = 24. The result is cast to
        /// ushort.
        /// </summary>
        internal bool GetAddressOffset(out ushort offset, uint address) {
            int addr = 0;
            offset = 0;
            foreach (var copySequence in CopySequenceList) {
                for (int i = 0; i < copySequence.Channels.Count; ++i) {
                    var channel = copySequence.Channels[i].Channel;

                    if (channel.getRecordingAddress() == address) {
                        // The offset skips a 4-byte header, then the bytes of earlier sequences,
                        // then i entries in this sequence.
                        offset = (ushort)(4 + addr + i * copySequence.EntrySize);
                        return true;
                    }
                }

                addr += copySequence.NumBytesChannels;
            }

            return false;
        }

        internal bool FitsIn(LoggingChannelC60 lc, LoggingChannelCache lcCache) {
            // Condition and device must match before any size or rate check is made.
            if (!Equals(lcCache.Condition, Condition)
                || !Equals(lcCache.Device, Device)
                || !FitsIn(lcCache))
                return false;

            var channel = lcCache.Channel;

            // Master-device channels are checked only on their nearest log raster and reduction
            // factor, not on lc's logging rates.
            if (channel is ChannelMasterDevice masterChannel) {
                var raster = masterChannel.GetNearestLogRaster();

                var condChannel = Condition;
                if (condChannel != null) {
                    // The raster must match and the reduction factor must equal the block's true
                    // divisor, mirroring Create.
                    return (raster == Raster && lc.RateRedFactor == TrueDivisor);
                } else {
                    // Without a condition, Create left TrueDivisor at 1, so only channels with a
                    // matching raster join.
                    return (raster == Raster && 1 == TrueDivisor);
                }

            } else {
                // Channels that are not PinChannelMsi skip the filtered check.
                var pinChannelMsi = channel as PinChannelMsi;
                if (pinChannelMsi != null) {
                    // Filtered and unfiltered pin channels are never mixed in one block.
                    if (pinChannelMsi.IsFilteredChannel() != IsFilteredChannelBlock)
                        return false;
                }

                PLRasters raster;
                var condChannel = Condition;
                if (condChannel != null) {
                    // Both divisors are recomputed exactly as in Create, so a channel joins only
                    // when its raster and both divisors match the block.
                    raster = GetRasterFromRates(lc.RateTypeLog, lc.TrueRateTypeLog, out ushort trueDivisor, out ushort falseDivisor);
                    return (raster == Raster && trueDivisor == TrueDivisor && falseDivisor == FalseDivisor);
                } else {
                    // Create set both divisors to the same value on this path, so comparing the
                    // true divisor is enough.
                    raster = GetRasterFromRate(lc.RateTypeLog, out var trueDivisor);
                    return (raster == Raster && trueDivisor == TrueDivisor);
                }
            }
        }

        /// <summary>
        /// A telemetry channel joins only when its mode and device match and the size check for its
        /// address type passes.
        /// </summary>
        internal bool FitsIn(TelemetryChannel tc, LoggingChannelCache lcCache) {
            return TelemetryMode == tc.TelemetryMode && Equals(lcCache.Device, Device) && FitsIn(lcCache);
        }

        internal bool FitsInStatusBlock(CopySequenceConverter copySequence) {
            // The 4 bytes added here are the prolog counted in FitsIn. The device is compared by
            // reference.
            var blockSize = GetMemorySize(AdrType.PLSeqAdr) + 4 + copySequence.GetMemorySize(AdrType.PLSeqAdr);
            // For example, 300 + 4 + 164 = 468 fits. First() needs a non-empty sequence, or it
            // throws.
            return blockSize <= 468 && (object)copySequence.Channels.First().Device == Device;
        }
    }
}
