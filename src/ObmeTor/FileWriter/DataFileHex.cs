using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace ObmeTor.FileWriter
{
    /// <summary>
    /// encapsulation of a ARM Hex data file in memory.
    /// </summary>
    public sealed class DataFileHex : DataFileBase
    {
        #region Record subclass

        /// <summary>
        /// private subclass for a single Hex record.
        /// </summary>
        private struct Record
        {
            // type of a record
            public enum RecordType { Data = 0, Eof = 1, ExtendedSegmentAddr = 2, StartSegmentAddr, ExtendedLinearAddr, StartLinearAddr }

            /// <summary>
            /// create an empty record of the type 'eof.
            /// </summary>
            public Record(RecordType type)
            {
                switch (type)
                {
                    case RecordType.Data:
                        throw new ArgumentException("Use interface Record(byte GetLength) to create a data record", "type");
                    case RecordType.Eof:
                        mData = (byte[])eof.Clone();
                        break;
                    case RecordType.ExtendedSegmentAddr:
                        mData = (byte[])esa.Clone();
                        break;
                    case RecordType.ExtendedLinearAddr:
                        mData = (byte[])ela.Clone();
                        break;
                    default:
                        throw new ArgumentException("Record() only supports extended record types.", "type");
                }
            }
            /// <summary>
            /// create an empty data record and set up its GetLength.
            /// </summary>
            /// <param name="GetLength">the data section's GetLength.</param>
            public Record(byte length)
            {
                // Data record layout: a length byte, 2 address bytes, a type byte, the data, then
                // a checksum. The type byte 0 marks it as Data.
                mData = new byte[length + 4 + 1];
                mData[0] = length;
                mData[3] = 0;
            }

            /// <summary>
            /// create a record from a string.
            /// </summary>
            /// <param name="ascii">the ascii string to decode.</param>
            /// <exception cref="ApplicationException"/>
            public Record(string ascii)
            {
                // Skips the leading ':' and decodes hex pairs. A stray odd character at the end is
                // ignored by the integer division.
                this.mData = new byte[(ascii.Length - 1) / 2];
                uint chksum = 0;
                for (int i = 0; i < this.mData.Length; ++i)
                {
                    byte v = Convert.ToByte(ascii.Substring(i * 2 + 1, 2), 16);
                    chksum += v;
                    this.mData[i] = v;
                }
                // The sum of every byte including the checksum must be 0 modulo 256.
                if ((chksum & 0xff) != 0)
                    throw new ApplicationException("bad checksum");
                // The length byte must match the decoded size: data plus 4 header bytes plus 1
                // checksum byte.
                if (this.mData.Length != this.mData[0] + 4 + 1)
                    throw new ApplicationException("bad GetLength");

                switch (this.Type)
                {
                    case RecordType.ExtendedSegmentAddr:
                    case RecordType.ExtendedLinearAddr:
                        if (this.mData[0] != 2)
                            throw new ApplicationException("bad record format");
                        break;
                    case RecordType.Eof:
                        if (this.mData[0] != 0)
                            throw new ApplicationException("bad record format");
                        break;
                    default:
                        break;
                }
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                // The checksum is recomputed on every output, so edits to the address or data
                // never need a manual update.
                this.mData[this.mData.Length - 1] = this.getChkSum();
                sb.Append(":");
                for (int i = 0; i < this.mData.Length; ++i)
                    sb.AppendFormat("{0:X2}", this.mData[i]);

                return sb.ToString();
            }

            /// <summary>
            /// data indexer to get or set a specified byte of this record.
            /// </summary>
            public byte this[int index]
            {
                get
                {
                    if (this.Type != RecordType.Data)
                        throw new ArgumentException("Data indexing is only support" +
                            " for data type records.");
                    // Data bytes start after the 4 header bytes.
                    return mData[index + 4];
                }
                set
                {
                    if (this.Type != RecordType.Data)
                        throw new ArgumentException("Data indexing is only support" +
                            " for data type records.");
                    mData[index + 4] = value;
                }
            }

            /// <summary>
            /// the address in this record. Only meaningfull for Extended records.
            /// </summary>
            public uint Address
            {
                get
                {
                    switch (this.Type)
                    {
                        case RecordType.Data:
                            // For data records, Address is the 16-bit offset. The caller adds the
                            // base from the extended record.
                            return (uint)((mData[1] << 8) + mData[2]);
                        case RecordType.ExtendedLinearAddr:
                            // An extended linear record gives the upper 16 bits of a 32-bit
                            // address. Example: payload 0x0801 gives 0x08010000.
                            return (uint)((mData[4] << 24) + (mData[5] << 16));
                        case RecordType.ExtendedSegmentAddr:
                            // An extended segment record gives a paragraph number times 16.
                            // Example: payload 0x1234 gives 0x12340.
                            return (uint)((mData[4] << 12) + (mData[5] << 4));
                        default:
                            return 0;
                    }
                }
                set
                {
                    switch (this.Type)
                    {
                        case RecordType.Data:
                            mData[1] = (byte)((value & 0xff00) >> 8);
                            // Masks the low byte with ~(length - 1), which aligns the offset down
                            // to the record length. With the 16-byte records this clears the low 4
                            // bits.
                            mData[2] = (byte)(value & 0x00ff & ~(mData[0] - 1));
                            break;
                        case RecordType.ExtendedLinearAddr:
                            mData[4] = (byte)((value & 0xff000000) >> 24);
                            mData[5] = (byte)((value & 0x00ff0000) >> 16);
                            break;
                        case RecordType.ExtendedSegmentAddr:
                            mData[4] = (byte)((value & 0x000ff000) >> 12);
                            mData[5] = (byte)((value & 0x00000ff0) >> 4);
                            break;
                        default:
                            break;
                    }
                }
            }
            
            /// <summary>
            /// the last used address.
            /// </summary>
            internal uint getLastAddress()
            {
                if (this.Type == RecordType.Data)
                    return this.Address + this.mData[0] - 1;
                return 0;
            }

            /// <summary>
            /// the type of the record.
            /// </summary>
            internal RecordType Type
            {
                get { return (RecordType)this.mData[3]; }
            }

            /// <summary>
            /// the data count in bytes.
            /// This value will be used in the record header.
            /// </summary>
            internal int Length
            {
                get { return this.mData[0]; }
                set
                {
                    if (this.Type != RecordType.Data)
                        throw new ArgumentException("Cannot adjust size of data for" +
                            " non-data records.");

                    // this really sucks, but .NET (or better the win32 API) doesn't
                    // have a realloc command.
                    int l = value < this.mData[0] ? value : this.mData[0];
                    // we need 4 header bytes + GetLength + checksum
                    byte[] nd = new byte[value + 4 + 1];
                    // Keeps the 4 header bytes and as much data as fits the new size. The checksum
                    // slot is refilled by ToString.
                    Array.Copy(this.mData, nd, l + 4);
                    this.mData = nd;
                    this.mData[0] = (byte)value;
                }
            }

            // calculate the checksum
            private byte getChkSum()
            {
                ushort chk = 0;
                for (int i = 0; i < this.mData.Length - 1; ++i)
                    chk += this.mData[i];

                // This is the two's complement of the byte sum, so the whole record sums to 0
                // modulo 256.
                return (byte)(0x100 - (chk & 0xff));
            }

            // the byte data array.
            private byte[] mData;

            // some default data arrays.
            private static readonly byte[] eof = { 0, 0, 0, 1, 0xff };
            /// <summary>
            /// The address payload is zero here and is filled in through the Address setter.
            /// </summary>
            private static readonly byte[] esa = { 2, 0, 0, 2, 0, 0, 0 };
            private static readonly byte[] ela = { 2, 0, 0, 4, 0, 0, 0 };
        }
        #endregion

        #region private data

        /// <summary>
        /// standard GetLength for a hex record.
        /// </summary>
        private const byte mRecordLength = 16;
        #endregion

        #region public instance constructors

        /// <summary>
        /// default constructor.
        /// </summary>
        public DataFileHex()
        {
        }

        /// <summary>
        /// normal constructor.
        /// </summary>
        /// <param name="memSegList"></param>
        public DataFileHex(List<MemorySegment> memSegList)
        {
            mMemSegList = memSegList;
        }
        #endregion

        #region DataFileBase interface
        /// <summary>
        /// abstract hhook. Load a Hex data file.
        /// </summary>
        /// <param name="fileName">a full path Filename.</param>
        /// <returns>true if the Hex file could be loaded, false otherwise.</returns>
        /// <exception cref="ApplicationException"/>
        protected override bool loadDataFile(string fileName)
        {
            // test if file exists
            if (!File.Exists(fileName))
                return false;

            // open the stream reader
            using (StreamReader reader = new StreamReader(fileName))
            {
                // the stream has to be Hex.
                MemorySegment seg = null;
                // the current base address, may be changed by an extened record
                uint baseAddress = 0;
                // A new segment starts only at an extended address record. Data records in between
                // go into one segment at their relative offset, even across gaps.
                int index = 0;
                bool foundEof = false;

                string line;
                while ((line = readLine(reader)) != null)
                {
                    if (!string.IsNullOrEmpty(line) && line[0] == ':')
                    {
                        Record rcd = new Record(line);

                        switch (rcd.Type)
                        {
                            case Record.RecordType.ExtendedSegmentAddr:
                            case Record.RecordType.ExtendedLinearAddr:
                                // Closes the open segment, so each extended record begins a new
                                // segment, even one that continues the same run.
                                baseAddress = rcd.Address;
                                if (seg != null)
                                {
                                    this.mMemSegList.Add(seg);
                                    seg = null;
                                }
                                break;
                            case Record.RecordType.Data:
                                if (seg == null)
                                    seg = new MemorySegment(baseAddress + rcd.Address);

                                // The index is relative to the segment start. A record below that
                                // start would give a negative index.
                                index = (int)(rcd.Address + baseAddress - seg.Address);
                                for (int i = 0; i < rcd.Length; ++i)
                                    seg[index++] = rcd[i];
                                break;
                            case Record.RecordType.Eof:
                                foundEof = true;
                                break;
                            default:
                                break;
                        }
                    }
                }
                // A file without an EOF record is rejected. openDataFile turns that rejection into
                // null.
                if (!foundEof)
                    throw new ApplicationException("EOF was not found");

                if (seg != null)
                    this.mMemSegList.Add(seg);

                this.sortSegments();
                // Sorting must come before merging, because the merge joins only neighbours in
                // list order.
                this.mergeSmallSegments();
                return true;
            }
        }

        /// <summary>
        /// an abstract hook: save the DataFIle to aspecified filename
        /// </summary>
        /// <param name="fileName">a full path filename.</param>
        /// <returns>true if the file could be saved, false otherwise.</returns>
        public override bool saveDataFile(string fileName)
        {
            bool result = false;

            using (StreamWriter sw = new StreamWriter(fileName))
            {
                // find the suitable Ext. Record type
                uint maxAddress = 0;
                foreach (MemorySegment seg in this.mMemSegList)
                {
                    if (seg.Address + seg.Size > maxAddress)
                        maxAddress = seg.Address + seg.Size;
                }
                Record.RecordType ert;
                // Picks the smallest addressing that covers every segment end. Up to 0xFFFF needs
                // no extended records, and up to 0xFFFFF uses segment records.
                if (maxAddress <= 0xffff)
                    ert = Record.RecordType.Data;
                else if (maxAddress <= 0xfffff)
                    ert = Record.RecordType.ExtendedSegmentAddr;
                else
                    ert = Record.RecordType.ExtendedLinearAddr;

                // Starts at 1 so the first extended record is always written; a real base is a
                // multiple of 0x10000 and never equals 1.
                uint eab = 1;
                foreach (MemorySegment seg in this.mMemSegList)
                {
                    // current writing address of this segment
                    uint address = seg.Address;
                    uint addresse = 0;
                    // align the start address to the record size
                    address &= 0xfffffff0;

                    bool rcdChanged = true;
                    Record rcd = new Record(mRecordLength);
                    rcd.Address = address;

                    // write the first data record for a possibly misaligned segment
                    int i = 0;
                    int j = 0;
                    // Pads the front of the first record with 0xFF up to the segment start. This
                    // keeps records 16-byte aligned.
                    while (address < seg.Address)
                    {
                        // align until the segment address is reached
                        rcd[j++] = 0xff;
                        address++;
                    }
                    for (; i < seg.Size; ++address)
                    {
                        // if the upper 16 bits changed, write new header
                        if ((address & 0xffff) == 0)
                        {
                            rcdChanged = true;
                        }
                        // new address record needed ?
                        if (rcdChanged && ert != Record.RecordType.Data)
                        {
                            Record er = new Record(ert);
                            er.Address = address & 0xffff0000;

                            addresse = er.Address;
                            // Skips writing an extended record whose base matches the last one
                            // written.
                            if (addresse != eab)
                                sw.WriteLine(er.ToString());
                            eab = addresse;

                            rcdChanged = false;
                        }

                        rcd[j++] = seg[i++];

                        // Flushes once address passes the record's last covered address plus the
                        // current base. rcd.Address holds only 16 bits, so the base is added back.
                        if (address + 1 > addresse + rcd.getLastAddress())
                        {
                            // write a new record
                            sw.WriteLine(rcd.ToString());
                            rcd = new Record(mRecordLength);
                            rcd.Address = address + 1;

                            j = 0;
                        }
                    }
                    // write the rest
                    if (j != 0)
                    {
                        // Shrinks the final partial record to the bytes actually filled.
                        rcd.Length = j;
                        sw.WriteLine(rcd.ToString());
                    }
                }
                // terminate the file
                sw.WriteLine(new Record(Record.RecordType.Eof).ToString());

                result = true;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// deep copy of a this object.
        /// </summary>
        /// <returns>the deeep copy as an object.</returns>
        public override object Clone()
        {
            DataFileHex dfh = new DataFileHex();
            dfh.copy(this);
            return dfh;
        }
    }
}
