using System;
using System.Collections.Generic;
using System.Text;

namespace RaceCon.FileWriter
{
    /// <summary>
    /// One contiguous block of a HEX/S19 data file: a start address and the bytes that follow it.
    /// The indexer grows the segment when a byte is written at its end, so file loaders can fill it
    /// record by record.
    /// </summary>
    public sealed class MemorySegment : ICloneable
    {
        private readonly List<byte> mData;

        public MemorySegment(uint address)
        {
            Address = address;
            mData = new List<byte>();
        }

        public MemorySegment(uint address, byte[] data)
        {
            Address = address;
            mData = new List<byte>(data);
        }

        public uint Address { get; }

        public uint Size => (uint)mData.Count;

        /// <summary>
        /// Writing past the end fills the gap with 0xFF (erased flash) and appends the byte.
        /// </summary>
        public byte this[int index]
        {
            get => mData[index];
            set
            {
                while (mData.Count < index)
                    mData.Add(0xFF);
                if (index == mData.Count)
                    mData.Add(value);
                else
                    mData[index] = value;
            }
        }

        /// <summary>
        /// Reads length bytes from offset (relative to Address); the read is cut at the segment end.
        /// </summary>
        public byte[] getDataBytes(uint offset, uint length)
        {
            if (offset >= Size)
                return new byte[0];
            int count = (int)Math.Min(length, Size - offset);
            return mData.GetRange((int)offset, count).ToArray();
        }

        public void getDataBytes(uint offset, uint length, ref byte[] data)
        {
            data = getDataBytes(offset, length);
        }

        /// <summary>
        /// Overwrites bytes from offset (relative to Address); bytes beyond the end extend the segment.
        /// </summary>
        public void setDataBytes(uint offset, byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
                this[(int)offset + i] = data[i];
        }

        /// <summary>
        /// True when the ASCII text of expectedEPK stands at the absolute address epkAddress.
        /// </summary>
        public bool epkCheck(uint epkAddress, string expectedEPK)
        {
            if (epkAddress < Address || string.IsNullOrEmpty(expectedEPK))
                return false;
            byte[] expected = Encoding.ASCII.GetBytes(expectedEPK);
            byte[] found = getDataBytes(epkAddress - Address, (uint)expected.Length);
            if (found.Length != expected.Length)
                return false;
            for (int i = 0; i < expected.Length; i++)
            {
                if (found[i] != expected[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Appends the bytes of the segment that follows this one directly.
        /// </summary>
        public void mergeSegment(MemorySegment next)
        {
            mData.AddRange(next.mData);
        }

        public object Clone()
        {
            return new MemorySegment(Address, mData.ToArray());
        }
    }
}
