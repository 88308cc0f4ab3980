using System;
using System.Linq;

using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FileWriter;
using RaceCon.Model;
using CalcChecksumType = RaceCon.Model.CalcChecksumType;

namespace RaceCon.FunctionLayer.BoxModel
{
    [Serializable]
    public sealed class DeviceMemorySegment : ICloneable
    {
        #region DeviceMemorySegment fields

        private uint mAddress;
        private byte[] mData;
        private bool mIsDataValid;
        private DevicePage mPageKind = DevicePage.NotSet;
        private int mVersion;
        internal static int mCurrentSegmentVersion = 1;

        #endregion DeviceMemorySegment fields

        #region DeviceMemorySegment constructor

        /// <summary>
        ///     Initialize the memory segment from a A2L Segment description.
        /// </summary>
        public DeviceMemorySegment(A2LMemorySegment a2lMemorySegment, DevicePage kind)
        {
            mAddress = a2lMemorySegment.Address;
            mPageKind = kind;
            // A new segment is filled with 0xFF, the erased-flash value, and is not yet valid.
            mData = Enumerable.Repeat((byte)0xFF, (int)a2lMemorySegment.Size).ToArray();
            mVersion = mCurrentSegmentVersion;
        }

        /// <summary>
        ///     Initialize the memory segment as a copy.
        /// </summary>
        public DeviceMemorySegment(DeviceMemorySegment sourceSegment)
        {
            mAddress = sourceSegment.Address;
            mPageKind = sourceSegment.PageKind;
            mData = new byte[sourceSegment.Data.Length];
            Buffer.BlockCopy(sourceSegment.Data, 0, mData, 0, mData.Length);
            mIsDataValid = sourceSegment.mIsDataValid;
            // Copies are stamped with the current segment version, not the source's version.
            mVersion = mCurrentSegmentVersion;
        }

        public DeviceMemorySegment(DeviceMemorySegment srcSeg, DevicePage dstPage)
        {
            // Only an unset page and the work page are accepted as destinations.
            if ((dstPage != DevicePage.NotSet) && (dstPage != DevicePage.WorkPage))
            {
                throw new ArgumentException("page is not a allowed page");
            }
            mAddress = srcSeg.Address;
            mPageKind = dstPage;
            mData = new byte[srcSeg.Data.Length];
            Buffer.BlockCopy(srcSeg.Data, 0, mData, 0, mData.Length);
            mIsDataValid = srcSeg.mIsDataValid;
            mVersion = mCurrentSegmentVersion;
        }

        /// <summary>
        /// Initialize the segment from a Default value.
        /// </summary>
        /// <param name="pageKind">The kind of page where the segment lives.</param>
        /// <param name="address">The memory address of the segment.</param>
        /// <param name="size">Size of the segment.</param>
        public DeviceMemorySegment(DevicePage pageKind, UInt32 address, Int32 size)
        {
            mPageKind = pageKind;
            mAddress = address;
            mData = new byte[size];
            for (int i = mData.Length - 1; i >= 0; i--)
            {
                mData[i] = 0xFF;
            }
            mVersion = mCurrentSegmentVersion;
        }

        /// <summary>
        /// Initialize the segment from a existing segment.
        /// </summary>
        /// <param name="page">The Page where the segment will live.</param>
        /// <param name="segment">The segment that contains the new data.</param>
        public DeviceMemorySegment(DevicePage page, MemorySegment segment)
        {
            mPageKind = page;
            mAddress = segment.Address;
            mData = new byte[segment.Size];
            Buffer.BlockCopy(segment.getDataBytes(0, segment.Size), 0, mData, 0, (Int32)segment.Size);
            // assume the data is valid
            mIsDataValid = true;
            mVersion = mCurrentSegmentVersion;
        }

        #endregion DeviceMemorySegment constructor

        #region IClonable

        /// <summary>
        /// Returns a new DeviceMemory element as clone of this one.
        /// </summary>
        /// <returns>Returns a copied DeviceMemory element.</returns>
        public object Clone()
        {
            DeviceMemorySegment clone = new DeviceMemorySegment(this);
            return clone;
        }

        #endregion IClonable

        #region DeviceMemorySegment members

        /// <summary>
        /// Print the segment information.
        /// </summary>
        public override string ToString()
        {
            // Format index order differs from argument order: address, size, CRC16, additive sum,
            // page, then validity.
            return string.Format(
               "{1:X8}({2:X4})-CRC({4:X4})-ADD({5:X4})-{0}({3})",
               mPageKind,
               mAddress,
               mData.Length,
               mIsDataValid ? "valid" : "invalid",
               getChecksum(CalcChecksumType.Crc16),
               getChecksum(CalcChecksumType.Add16Bit));
        }

        #endregion DeviceMemorySegment members

        #region DeviceMemorySegment properties

        public UInt32 Address
        {
            get { return mAddress; }
            set { mAddress = value; }
        }

        public Byte[] Data
        {
            get
            {
                return mData;
            }
            internal set
            {
                mData = value;
            }
        }

        public Boolean IsDataValid
        {
            get
            {
                return mIsDataValid;
            }
            internal set
            {
                mIsDataValid = value;
            }
        }

        public DevicePage PageKind
        {
            get
            {
                return mPageKind;
            }
            internal set
            {
                mPageKind = value;
            }
        }

        public int Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        #endregion DeviceMemorySegment properties

        #region DeviceMemorySegment methods

        public void setDataValid(Boolean dataValid)
        {
            mIsDataValid = dataValid;
        }

        /// <summary>
        /// Generates a checksum from the data of this segment.
        /// </summary>
        /// <param name="checksumType">The type of checksum to generate. Must be an integer type.</param>
        /// <returns>The requested checksum.</returns>
        public uint getChecksum(CalcChecksumType checksumType)
        {
            return getChecksum(checksumType, 0, mData.Length);
        }

        /// <summary>
        /// Generates a checksum from the data of this segment.
        /// </summary>
        /// <param name="checksumType">The type of checksum to generate. Must be an integer type.</param>
        /// <param name="offset">The offset at which to start generating.</param>
        /// <param name="size">The size of data to generate the checksum from.</param>
        /// <returns>The requested checksum.</returns>
        public uint getChecksum(CalcChecksumType checksumType, int offset, int size)
        {
            switch (checksumType)
            {
                case CalcChecksumType.Add16Bit:
                    return getChecksum16(offset, size);
                case CalcChecksumType.Add32Bit:
                    return getChecksum32(offset, size);
                case CalcChecksumType.Crc16:
                case CalcChecksumType.Crc16CittXModem:
                    return getCRC16Checksum(offset, size);
                case CalcChecksumType.Crc32:
                    return getCRC32Checksum(offset, size);
                default:
                    throw new NotSupportedException(checksumType.ToString());
            }
        }

        /// <summary>
        /// Generates the checksum an A2L description (CCP/XCP checksum codes) asks for.
        /// </summary>
        public uint getChecksum(RaceCon.A2L.CalcChecksumType checksumType, int offset, int size)
        {
            return getChecksum(ToCalcChecksumType(checksumType), offset, size);
        }

        /// <summary>
        /// The model's checksum for an A2L checksum code: byte sums into 16 or 32 bits and the CRCs;
        /// word sums and user-defined checksums have no counterpart here.
        /// </summary>
        internal static CalcChecksumType ToCalcChecksumType(RaceCon.A2L.CalcChecksumType checksumType)
        {
            switch (checksumType)
            {
                case RaceCon.A2L.CalcChecksumType.ADD_12:
                    return CalcChecksumType.Add16Bit;
                case RaceCon.A2L.CalcChecksumType.ADD_14:
                    return CalcChecksumType.Add32Bit;
                case RaceCon.A2L.CalcChecksumType.CRC_16:
                    return CalcChecksumType.Crc16;
                case RaceCon.A2L.CalcChecksumType.CRC_16_CITT:
                    return CalcChecksumType.Crc16CittXModem;
                case RaceCon.A2L.CalcChecksumType.CRC_32:
                    return CalcChecksumType.Crc32;
                default:
                    throw new NotSupportedException(checksumType.ToString());
            }
        }

        private UInt16 getChecksum16(int offset, int size)
        {
            ushort chksum = 0x0000;

            // The sums wrap silently on overflow, so the result is the byte sum modulo 2^16 or
            // 2^32.
            for (int i = offset + size, j = offset; j < i; j++)
            {
                chksum += mData[j];
            }

            return chksum;
        }

        private UInt32 getChecksum32(int offset, int size)
        {
            uint chksum = 0x00000000;

            for (int i = offset + size, j = offset; j < i; j++)
            {
                chksum += mData[j];
            }

            return chksum;
        }

        private UInt16 getCRC16Checksum(int offset, int size)
        {
            return Crc16CCITT.CRC16(mData, offset, size);
        }

        private UInt32 getCRC32Checksum(int offset, int size)
        {
            return Crc32.CRC32(mData, (uint)offset, (uint)size, 0);
        }

        public byte[] getData(UInt32 address, Int32 size)
        {
            byte[] buffer = new byte[size];
            // The address is absolute; an address below the base or past the end makes the block
            // copy throw.
            Buffer.BlockCopy(mData, (int)(address - mAddress), buffer, 0, size);
            return buffer;
        }

        public void setData(UInt32 address, Byte[] data)
        {
            Buffer.BlockCopy(data, 0, mData, (int)(address - this.mAddress), data.Length);
        }

        internal void setInitData(uint address, byte[] data)
        {
            setData(address, data);
            mIsDataValid = true;
        }

        public Boolean contains(UInt32 address)
        {
            // The end bound is exclusive; the sum of address and length is computed as long, so it
            // does not wrap.
            return (address >= mAddress) && (address < mAddress + mData.Length);
        }

        #endregion DeviceMemorySegment methods
    }
}
