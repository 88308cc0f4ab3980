/*
 * Turns logging setup into a big-endian binary image. PLConverter is the shared base: each
 * subclass writes itself through ToBinary, using the base's reflection byte swap, its marshalling
 * to raw bytes and its mapping of A2L data types to PL type codes. CopySequenceConverter collects
 * channels of one entry size behind a count-and-type header, then writes their recording addresses
 * and a zero terminator. Its FitsIn checks let a caller decide whether another channel may join
 * before calling Add, which itself checks nothing. ConditionInfoConverter writes one condition
 * channel's address and type, followed by up and down limits sized to that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using RaceCon.Common.DLPToXML;
using RaceCon.A2L;
using RaceCon.Common;

namespace RaceCon.FileWriter
{
    /// <summary>
    /// Holds one copy sequence: a group of channels that share EntrySize, which is taken from the
    /// first channel passed to the constructor; the header's Type likewise comes only from that
    /// first channel.
    /// </summary>
    public sealed class CopySequenceConverter : PLConverter
    {
        #region private structs

        /// <summary>
        /// Pack = 2 with two ushort-sized fields gives a 4-byte marshalled header with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private sealed class CopySequenceType
        {
            /// <summary>
            /// Incremented by Add next to each Channels.Add, so it matches Channels.Count.
            /// </summary>
            public ushort NumAddresses;
            public PLDataTypes Type;
        };

        #endregion

        private readonly CopySequenceType mCopySequenceType;
        internal readonly UInt16 EntrySize;

        /// <summary>
        /// Sorts in descending order of the type code with its top two bits cleared, so UINT32,
        /// SINT32 and FLOAT32 (each 0x0401 after the mask) compare equal, and 0x0801 codes sort
        /// before them.
        /// </summary>
        internal static int Compare(CopySequenceConverter copySequence1, CopySequenceConverter copySequence2)
        {
            var type2 = ((ushort)copySequence2.Type & 0x3fff);
            var type1 = ((ushort)copySequence1.Type & 0x3fff);
            return type2.CompareTo(type1);
        }

        internal readonly List<BlockInfoConverter.LoggingChannelCache> Channels = new List<BlockInfoConverter.LoggingChannelCache>();
        /// <summary>
        /// The first channel fixes both the header type and EntrySize; getPLVarType throws
        /// NotSupportedException for a data type it does not map, so no sequence is built for it.
        /// </summary>
        internal CopySequenceConverter(BlockInfoConverter.LoggingChannelCache lcCache)
        {
            mCopySequenceType = new CopySequenceType { Type = getPLVarType(lcCache.Channel.DataType) };
            EntrySize = (UInt16)lcCache.ByteSize;
            Add(lcCache);
        }
        /// <summary>
        /// Appends without checking size or limits; the caller must test FitsIn or FitsInMBA
        /// beforehand.
        /// </summary>
        internal void Add(BlockInfoConverter.LoggingChannelCache lcCache)
        {
            mCopySequenceType.NumAddresses++;
            Channels.Add(lcCache);
        }
        /// <summary>
        /// Output is the 4-byte header, one endian-swapped recording address per channel in
        /// Channels order, then a 4-byte zero that ends the sequence.
        /// </summary>
        internal override void ToBinary(BinaryWriter bw)
        {

            bw.Write(ConvertToByteArray(ConvertToBigEndian(mCopySequenceType)));

            foreach (var channel in Channels)
            {
                bw.Write(Conversion.changeEndianess(channel.Channel.getRecordingAddress()));
            }

            bw.Write((UInt32)0x00);
        }
        internal PLDataTypes Type
        {
            get
            {
                return mCopySequenceType.Type;
            }
        }

        /// <summary>
        /// returns the size of the memory which have to reserve for the copysequence
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal int GetMemorySize(ConfigBase.AdrType type)
        {
            if (type == ConfigBase.AdrType.DirectMemory)
            {
                // The two extra 4-byte slots cover the header and the zero terminator written by
                // ToBinary; 3 channels need (3 + 2) * 4 = 20 bytes.
                return (Channels.Count + 2) * 4;
            }
            else
            {
                //memory space is the sum of the channels' sizes
                return Channels.Sum(x => x.MBNSize);
            }
        }
        internal int NumBytesChannels
        {
            get
            {
                return Channels.Count * EntrySize;
            }
        }
        /// <summary>
        /// Rounds EntrySize up to a power-of-two alignment: 1 gives 1, 2 gives 2, 3 or 4 give 4,
        /// anything larger gives 8; an EntrySize of 0 also gives 1.
        /// </summary>
        internal int Align
        {
            get
            {
                if (EntrySize < 2)
                    return 1;
                if (EntrySize < 3)
                    return 2;
                if (EntrySize < 5)
                    return 4;
                return 8;
            }
        }
        /// <summary>
        /// Rejects a different entry size outright, then checks the direct-memory size plus 4 bytes
        /// plus 4 per new address against 468. With count 1, 113 channels give 460 + 4 + 4 = 468
        /// and still fit, while 114 give 472 and do not.
        /// </summary>
        internal bool FitsInMBA(int byteSize, uint count = 1)
        {
            if (byteSize != EntrySize)
                return false;

            var size = GetMemorySize(ConfigBase.AdrType.DirectMemory);

            return (size + 4 + ((uint)count * 4)) <= 468;
        }

        internal bool FitsIn(BlockInfoConverter.LoggingChannelCache lcCache, uint count = 1)
        {

            // A byte size that differs from EntrySize returns false for every address type.
            if (lcCache.ByteSize == EntrySize)
            {
                var memorysize = GetMemorySize(lcCache.Type);
                switch (lcCache.Type)
                {
                    case ConfigBase.AdrType.PtpMemory:
                        // For PtpMemory the current size is the sum of MBNSize, so this tests that
                        // sum plus the new channel's MBNSize against that channel's
                        // Limits.MaxBytes.
                        return memorysize + lcCache.MBNSize <= lcCache.Limits.MaxBytes;
                    case ConfigBase.AdrType.DirectMemory:
                        return (memorysize + 4 + ((uint)count * 4)) <= 468;
                    // Mba, and any address type not listed, falls through to false.
                    case ConfigBase.AdrType.Mba:
                        break;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks a single channel array against the same 468-byte limit: an ArraySize up to 115
        /// fits, since (115 + 2) * 4 = 468.
        /// </summary>
        internal static bool FitsInMBA(RaceCon.Model.Signals.ChannelStatus channel)
        {
            return (channel.ArraySize + 2) * 4 <= 468;
        }
    }

    public abstract class PLConverter
    {
        internal abstract void ToBinary(BinaryWriter bw);
        #region private enums
        internal enum PLDataTypes : ushort
        {
            NONE = 0x0000,
            BVEC8 = 0x0101,
            BVEC16 = 0x0201,
            BVEC32 = 0x0401,
            BVEC64 = 0x0801,
            UINT8 = 0x4101,
            UINT16 = 0x4201,
            UINT32 = 0x4401,
            UINT64 = 0x4801,
            FLOAT32 = 0x8401,
            FLOAT64 = 0x8801,
            SINT8 = 0xC101,
            SINT16 = 0xC201,
            SINT32 = 0xC401,
            SINT64 = 0xC801
        }
        #endregion

        #region private methods
        /// <summary>
        /// Reads each public field by reflection and, for the 16-, 32- and 64-bit types tested
        /// below, writes back the changeEndianess result; other types and non-public fields such as
        /// FollowUp stay as they are. A class instance such as CopySequenceType has its own fields
        /// rewritten, while a struct arrives boxed, so only the returned box changes and the
        /// caller's field keeps host order.
        /// </summary>
        private protected static object ConvertToBigEndian(object obj)
        {
            var fieldInfos = obj.GetType().GetFields();

            foreach (var info in fieldInfos)
            {
                var o = info.GetValue(obj);
                if (o is ushort || o is short || o is ConfigBase.PLRasters || o is PLDataTypes)
                {
                    info.SetValue(obj, Conversion.changeEndianess((ushort)o));
                    continue;
                }
                else if ((o is int) || (o is uint))
                {
                    info.SetValue(obj, Conversion.changeEndianess((uint)o));
                    continue;
                }
                else if ((o is long) || (o is ulong))
                {
                    info.SetValue(obj, Conversion.changeEndianess((ulong)o));
                }
            }

            return obj;

        }
        /// <summary>
        /// Copies the object through a temporary unmanaged buffer, so the byte count and field
        /// order follow its StructLayout rather than the managed layout; the buffer is freed before
        /// returning.
        /// </summary>
        private protected static byte[] ConvertToByteArray(object obj)
        {
            var arraySize = System.Runtime.InteropServices.Marshal.SizeOf(obj.GetType());
            var array = new byte[arraySize];

            var ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(arraySize);
            System.Runtime.InteropServices.Marshal.StructureToPtr(obj, ptr, true);
            System.Runtime.InteropServices.Marshal.Copy(ptr, array, 0, arraySize);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            return array;
        }
        /// <summary>
        /// Unsigned A2L types map to UINT codes, signed ones to SINT codes and floats to FLOAT
        /// codes; any other data type throws NotSupportedException.
        /// </summary>
        private protected static PLDataTypes getPLVarType(DataTypes dataType)
        {
            switch (dataType)
            {
                case DataTypes.BYTE:
                    return PLDataTypes.UINT8;
                case DataTypes.SBYTE:
                    return PLDataTypes.SINT8;
                case DataTypes.WORD:
                    return PLDataTypes.UINT16;
                case DataTypes.SWORD:
                    return PLDataTypes.SINT16;
                case DataTypes.LONG:
                    return PLDataTypes.UINT32;
                case DataTypes.SLONG:
                    return PLDataTypes.SINT32;
                case DataTypes.FLOAT32:
                    return PLDataTypes.FLOAT32;
                case DataTypes.FLOAT64:
                    return PLDataTypes.FLOAT64;
            }
            throw new NotSupportedException(dataType.ToString());
        }

        #endregion
    }

    #region ConditionInfo

    internal sealed class ConditionInfoConverter : PLConverter
    {

        #region private structs

        /// <summary>
        /// Pack = 1 gives an 8-byte header: a 4-byte address, a 2-byte type and a 2-byte FollowUp
        /// kept at zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct ConditionInfoType
        {
            public UInt32 Address;//filled for AddrTrigger
            public PLDataTypes Type;

            /// <summary>
            /// Being private, it is skipped by ConvertToBigEndian; its zero value reads the same in
            /// either byte order.
            /// </summary>
            private readonly UInt16 FollowUp;

            internal ConditionInfoType(uint address, PLDataTypes type)
            {
                FollowUp = 0;
                Address = address;
                Type = type;
            }
        };

        #endregion

        #region private fields

        private ConditionInfoType mConditionInfoType;
        private readonly UInt64 mUpLimit;
        private readonly UInt64 mDownLimit;
        internal readonly Model.Signals.Channel ConditionChannel;
        #endregion
        /// <summary>
        /// Both limits start at 1 and, being readonly, cannot change after construction.
        /// </summary>
        public ConditionInfoConverter(Model.Signals.Channel conditionChannel)
        {
            mConditionInfoType = new ConditionInfoType(conditionChannel.getRecordingAddress(), getPLVarType(conditionChannel.DataType));
            mUpLimit = 1;
            mDownLimit = 1;
            ConditionChannel = conditionChannel;
        }
        /// <summary>
        /// Writes the 8-byte header, then the up and down limits at the width of the type: a UINT16
        /// condition gives 8 + 2 + 2 = 12 bytes.
        /// </summary>
        internal override void ToBinary(System.IO.BinaryWriter bw)
        {
            bw.Write(ConvertToByteArray(ConvertToBigEndian(mConditionInfoType)));

            switch (mConditionInfoType.Type)
            {
                case PLDataTypes.BVEC8:
                case PLDataTypes.UINT8:
                case PLDataTypes.SINT8:
                    bw.Write((byte)mUpLimit);
                    bw.Write((byte)mDownLimit);
                    break;
                case PLDataTypes.BVEC16:
                case PLDataTypes.UINT16:
                case PLDataTypes.SINT16:
                    bw.Write(Conversion.changeEndianess((ushort)mUpLimit));
                    bw.Write(Conversion.changeEndianess((ushort)mDownLimit));
                    break;
                case PLDataTypes.BVEC32:
                case PLDataTypes.FLOAT32:
                case PLDataTypes.UINT32:
                case PLDataTypes.SINT32:
                    bw.Write(Conversion.changeEndianess((uint)mUpLimit));
                    bw.Write(Conversion.changeEndianess((uint)mDownLimit));
                    break;
                case PLDataTypes.BVEC64:
                case PLDataTypes.FLOAT64:
                case PLDataTypes.UINT64:
                case PLDataTypes.SINT64:
                    bw.Write(Conversion.changeEndianess(mUpLimit));
                    bw.Write(Conversion.changeEndianess(mDownLimit));
                    break;
                // A type outside the listed codes, such as NONE, throws before any limit bytes are
                // written, though the header has already gone to the writer.
                default:
                    throw new NotSupportedException(mConditionInfoType.Type.ToString());
            }
        }
    }
    #endregion
}
