/*
 * Reads and writes Motorola S-record text files as lists of memory segments, and pulls raw data
 * lines of named sections out of clone files. Loading decodes each line into a Record, copies data
 * bytes into MemorySegments, and starts a new segment when the address jumps forward by 0x100 or
 * more or goes backward; it then sorts and merges segments with the base helpers. Saving picks the
 * address width from the highest segment end, writes a header, then for each segment writes
 * 32-byte data records followed by a count record and an end record. A Record holds the raw bytes
 * from type byte through checksum, and the checksum is filled in only when the record is turned
 * into text. readECUCloneFile works on the file's lines directly and does not touch the segment
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace RaceCon.FileWriter
{
    /// <summary>
    /// encapsulation of a ARM S19 data file in memory.
    /// </summary>
    public sealed class DataFileS19 : DataFileBase
    {
        #region Record subclass

        /// <summary>
        /// private subclass for a single S19 record.
        /// </summary>
        private struct Record
        {
            // type of a record
            public enum RecordType { Header = 0, Data2 = 1, Data3 = 2, Data4 = 3, Count = 5, Eob4 = 7, Eob3 = 8, Eob2 = 9 }

            /// <summary>
            /// create an empty record.
            /// </summary>
            public Record(RecordType type)
            {
                // Non-data records keep offset and length at -1; the indexer and Length use this
                // to reject data access on them.
                this.mDataOffset = -1;
                this.mDataLength = -1;
                switch (type)
                {
                    case RecordType.Header:
                        // Each template is cloned so that setting Address or writing the checksum
                        // in ToString changes only this record, never the shared static array.
                        this.mData = (byte[])hdr.Clone();
                        break;
                    case RecordType.Data2:
                    case RecordType.Data3:
                    case RecordType.Data4:
                        throw new ArgumentException("Use interface Record(RecordType type, byte GetLength) to create a data record", "type");
                    case RecordType.Count:
                        this.mData = (byte[])rcc.Clone();
                        break;
                    case RecordType.Eob2:
                        this.mData = (byte[])eob2.Clone();
                        break;
                    case RecordType.Eob3:
                        this.mData = (byte[])eob3.Clone();
                        break;
                    case RecordType.Eob4:
                        this.mData = (byte[])eob4.Clone();
                        break;
                    default:
                        throw new ArgumentException("Unknown S19 record type.", "type");
                }
            }
            /// <summary>
            /// create an empty data record type and set up its GetLength.
            /// </summary>
            /// <param name="type">the record type.</param> 
            /// <param name="GetLength">the data section's GetLength.</param>
            public Record(RecordType type, byte length)
            {
                switch (type)
                {
                    case RecordType.Data2:
                        // 4 bytes header + checksum
                        this.mData = new byte[4 + length + 1];
                        // The count byte covers address, data and checksum but not the type or
                        // count bytes: a Data2 record with 32 data bytes has a count of 2 + 32 + 1
                        // = 35 and a 37-byte array.
                        this.mData[1] = (byte)(2 + length + 1);
                        // Data starts after the type byte, the count byte and two address bytes.
                        this.mDataOffset = 4;
                        this.mDataLength = length;
                        break;
                    case RecordType.Data3:
                        // Three address bytes move the data to offset 5 and add one to the count.
                        this.mData = new byte[5 + length + 1];
                        this.mData[1] = (byte)(3 + length + 1);
                        this.mDataOffset = 5;
                        this.mDataLength = length;
                        break;
                    case RecordType.Data4:
                        // Four address bytes move the data to offset 6.
                        this.mData = new byte[6 + length + 1];
                        this.mData[1] = (byte)(4 + length + 1);
                        this.mDataOffset = 6;
                        this.mDataLength = length;
                        break;
                    default:
                        throw new ArgumentException("Use Record(type) to create non-data records.", "type");
                }
                // Byte 0 holds the numeric type (1, 2 or 3 here), which ToString prints as the
                // single digit after 'S'.
                this.mData[0] = (byte)type;
            }

            /// <summary>
            /// create a record from a string. Must be in a S19-Line format.
            /// </summary>
            /// <param name="ascii">the ascii string to decode.</param>
            /// <exception cref="ApplicationException"/>
            public Record(string ascii)
            {
                this.mDataOffset = -1;
                this.mDataLength = -1;
                // Every byte takes two hex characters except the type, which is one digit after
                // 'S'; a 74-character S1 line with 32 data bytes gives 37 bytes.
                this.mData = new byte[ascii.Length / 2];
                // The type digit is parsed as decimal, so a character other than 0-9 makes
                // Convert.ToByte throw.
                this.mData[0] = Convert.ToByte(ascii.Substring(1, 1));
                int index;
                for (index = 1; index < this.mData.Length; ++index)
                    this.mData[index] = Convert.ToByte(ascii.Substring(index * 2, 2), 16);
                // The stored checksum must equal the one's complement of the low byte of the sum
                // over count, address and data bytes.
                uint chksum = chkSum();
                if (chksum != this.mData[this.mData.Length - 1])
                    throw new ApplicationException("bad checksum");
                // The count must match every byte after itself; adding the type and count bytes
                // gives the whole array length.
                int d = 2 + this.mData[1];
                if (d != this.mData.Length)
                    throw new ApplicationException("bad record GetLength");

                // initialize the datas
                switch (this.Type)
                {
                    case RecordType.Data2:
                        this.mDataOffset = 4;
                        // The data length is the count minus the address width and the checksum
                        // byte: 35 - 3 = 32 for a full Data2 record.
                        this.mDataLength = this.mData[1] - 3;
                        break;
                    case RecordType.Data3:
                        this.mDataOffset = 5;
                        this.mDataLength = this.mData[1] - 4;
                        break;
                    case RecordType.Data4:
                        this.mDataOffset = 6;
                        this.mDataLength = this.mData[1] - 5;
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// The checksum is written into the last byte before formatting, so changes made
            /// through the indexer, Address or Length show up; output is 'S', the type digit, then
            /// two upper-case hex digits per remaining byte.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                this.mData[this.mData.Length - 1] = this.chkSum();
                sb.AppendFormat("S{0:X1}", this.mData[0]);
                for (int i = 1; i < this.mData.Length; ++i)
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
                    if (this.mDataOffset < 0)
                        throw new ArgumentException("Data indexing is only support" +
                            " for data type records.");

                    // Valid indexes run from 0 to mDataLength - 1, so the indexer cannot reach the
                    // address or checksum bytes.
                    if (index < 0 || index > this.mDataLength - 1) 
                        throw new IndexOutOfRangeException("The specified index is out of range.");

                    return mData[index + this.mDataOffset];
                }
                set
                {
                    if (this.mDataOffset < 0)
                        throw new ArgumentException("Data indexing is only support" +
                            " for data type records.");

                    if (index < 0 || index > this.mDataLength - 1)
                        throw new IndexOutOfRangeException("The specified index is out of range.");
                    mData[index + this.mDataOffset] = value;
                }
            }

            /// <summary>
            /// the address in this record. Only meaningfull for Data records.
            /// </summary>
            public uint Address
            {
                get
                {
                    // The address width follows the type: S1, S9 and S5 use two bytes, S2 and S8
                    // three, S3 and S7 four; the header and other types give 0. For S5 the field
                    // holds a record count.
                    if (this.mData[0] == 1 || this.mData[0] == 9 || this.mData[0] == 5)
                        return (uint)((this.mData[2] << 8) + this.mData[3]);
                    else if (this.mData[0] == 2 || this.mData[0] == 8)
                        return (uint)((this.mData[2] << 16) + (this.mData[3] << 8) + this.mData[4]);
                    else if (this.mData[0] == 3 || this.mData[0] == 7)
                        return (uint)((this.mData[2] << 24) + (this.mData[3] << 16) +
                            (this.mData[4] << 8) + this.mData[5]);

                    return 0;
                }
                set
                {
                    // Bits above the record's address width are dropped: a two-byte record given
                    // 0x12345 stores 0x2345.
                    if (this.mData[0] == 1 || this.mData[0] == 9 || this.mData[0] == 5)
                    {
                        this.mData[2] = (byte)((value & 0xff00) >> 8);
                        this.mData[3] = (byte)(value & 0x00ff);
                    }
                    else if (this.mData[0] == 2 || this.mData[0] == 8)
                    {
                        this.mData[2] = (byte)((value & 0x00ff0000) >> 16);
                        this.mData[3] = (byte)((value & 0x0000ff00) >> 8);
                        this.mData[4] = (byte)(value & 0x000000ff);
                    }
                    else if (this.mData[0] == 3 || this.mData[0] == 7)
                    {
                        this.mData[2] = (byte)((value & 0xff000000) >> 24);
                        this.mData[3] = (byte)((value & 0x00ff0000) >> 16);
                        this.mData[4] = (byte)((value & 0x0000ff00) >> 8);
                        this.mData[5] = (byte)(value & 0x000000ff);
                    }
                }
            }

            /// <summary>
            /// the last address in this record. Only meaningfull for Data records.
            /// </summary>
            public uint LastAddress
            {
                get
                {
                    // Data records have an offset of at least 4, so other types with -1 give 0; a
                    // 32-byte record at 0x1000 ends at 0x101F.
                    if (this.mDataOffset > 0)
                        return this.Address + (uint)this.mDataLength - 1;
                    return 0;
                }
            }
            /// <summary>
            /// the type of the record.
            /// </summary>
            public RecordType Type
            {
                get { return (RecordType)mData[0]; }
            }

            /// <summary>
            /// the data count in bytes.
            /// This value will be used in the record header.
            /// </summary>
            public int Length
            {
                get
                {
                    if (this.mDataOffset > 0)
                        return this.mDataLength;
                    return 0;
                }
                set
                {
                    if (this.mDataOffset > 0)
                    {
                        // The size changes only the data part and keeps header and checksum slots:
                        // trimming a 32-byte Data2 record of 37 bytes to 5 data bytes gives 5 - 32
                        // + 37 = 10 bytes.
                        int nsz = value - this.mDataLength + this.mData.Length;

                        // this really sucks, but .NET (or better the win32 API) doesn't
                        // have a realloc command.
                        int copysize = nsz < this.mData.Length ? nsz : this.mData.Length;

                        byte[] nd = new byte[nsz];
                        // When shrinking, the header and leading data bytes are kept; whatever
                        // lands in the last slot is overwritten by the checksum in ToString.
                        Array.Copy(this.mData, nd, copysize);
                        this.mData = nd;

                        this.mDataLength = value;
                        // The count byte is rebuilt from the new array length, e.g. 10 - 2 = 8.
                        this.mData[1] = (byte)(this.mData.Length - 2);
                    }
                    else
                        throw new ArgumentException("Cannot adjust size of data for" +
                            " non-data records.");
                }
            }

            // calculate the checksum
            private byte chkSum()
            {
                ushort chk = 0;
                for (int i = 1; i < this.mData.Length - 1; ++i)
                    chk += this.mData[i];
                // One's complement of the low byte of the sum; the ushort sum may wrap, but only
                // its low eight bits are used.
                return (byte)(~chk & 0x00ff);
            }

            // the byte data array.
            private byte[] mData;
            // the current offset of a data section within the record
            private int mDataOffset;
            // the current length of a data section
            private int mDataLength;

            // some default data arrays.
            private static readonly byte[] hdr = { 0, 6, 0, 0, (byte)'H', (byte)'D', (byte)'R', 0x1b };
            /// <summary>
            /// The count record is an S5 whose two-byte address field is set to the number of data
            /// records.
            /// </summary>
            private static readonly byte[] rcc = { 5, 3, 0, 0, 0 };
            /// <summary>
            /// End records are written with a zero address taken straight from these templates.
            /// </summary>
            private static readonly byte[] eob4 = { 7, 5, 0, 0, 0, 0, 0 };
            private static readonly byte[] eob3 = { 8, 4, 0, 0, 0, 0 };
            private static readonly byte[] eob2 = { 9, 3, 0, 0, 0 };
        }
        #endregion

        #region private data
        /// <summary>
        /// standard GetLength for a data record
        /// </summary>
        private const byte RecordLength = 32;

        /// <summary>
        /// minimum space between two separated segments in bytes.
        /// This is used when new memory segments are created while 
        /// the file is loaded.
        /// </summary>
        private const uint MinSegGap = 0x100;
        #endregion

        #region public instance constructors

        /// <summary>
        /// default constructor
        /// </summary>
        public DataFileS19()
        {
        }

        /// <summary>
        /// normal constructor.
        /// </summary>
        /// <param name="memSegList"></param>
        public DataFileS19(List<MemorySegment> memSegList)
        {
            // The list is stored by reference, so the caller and this object share the same
            // segments.
            mMemSegList = memSegList;
        }
        #endregion

        #region DataFileBase interface

        /// <summary>
        /// an abstract hook: load a S19 data file.
        /// </summary>
        /// <param name="stream">stream containing the S19 file data.</param>
        /// <returns>true if the S19 file could be loaded, false otherwise.</returns>
        /// <exception cref="ApplicationException"/>
        protected override bool loadDataFile(Stream stream)
        {
            // test if there is a stream
            if (stream == null)
                return false;

            // open the stream reader
            using (StreamReader reader = new StreamReader(stream))
            {
                // the stream has to be S19.
                MemorySegment seg = null;
                // Start address of the previous data record, used to detect gaps; it begins at 0.
                uint address = 0;
                int index = 0;
                // Number of data records seen since the last header or end record, checked against
                // any S5 count.
                int count = 0;

                string line;
                // readLine trims lines, turns tabs into spaces and skips blank lines and lines
                // starting with ';'.
                while ((line = readLine(reader)) != null)
                {
                    // Lines not starting with 'S' are ignored; a malformed S line makes the Record
                    // constructor throw, which ends the load with that exception.
                    if (!string.IsNullOrEmpty(line) && line[0] == 'S')
                    {
                        Record rcd = new Record(line);

                        // A header or any end record resets the counter, so each block between
                        // them is counted on its own.
                        if (rcd.Type == Record.RecordType.Header)
                            count = 0;

                        if (rcd.Type == Record.RecordType.Eob2 ||
                            rcd.Type == Record.RecordType.Eob3 ||
                            rcd.Type == Record.RecordType.Eob4)
                            count = 0;

                        // The S5 count is read through Address; a mismatch aborts the load, and
                        // the count record itself does not reset the counter.
                        if (rcd.Type == Record.RecordType.Count && rcd.Address != count)
                            throw new ApplicationException("inconsistent record count");

                        if (rcd.Type == Record.RecordType.Data2 ||
                            rcd.Type == Record.RecordType.Data3 ||
                            rcd.Type == Record.RecordType.Data4)
                        {
                            // The gap is measured from the previous record's start in unsigned
                            // arithmetic: records at 0x1000 then 0x1100 differ by 0x100 and start
                            // a new segment, and a record below the previous one wraps to a large
                            // value and does too.
                            if (rcd.Address - address >= MinSegGap && seg != null)
                            {
                                this.mMemSegList.Add(seg);
                                seg = null;
                            }
                            if (seg == null)
                                seg = new MemorySegment(rcd.Address);

                            // Bytes go to the record's offset from the segment start: a record at
                            // 0x1080 in a segment from 0x1000 writes from index 0x80.
                            index = (int)(rcd.Address - seg.Address);
                            for (int i = 0; i < rcd.Length; ++i)
                                seg[index++] = rcd[i];

                            address = rcd.Address;
                            count++;
                        }
                    }
                }
                // Segments are otherwise added only when a gap or a backward jump ends them, so
                // the last open one is added here.
                if (seg != null)
                    this.mMemSegList.Add(seg);

                // Sorting comes first because mergeSmallSegments only joins list neighbours whose
                // end and start addresses meet.
                this.sortSegments();
                this.mergeSmallSegments();
                return true;
            }
        }

        /// <summary>
        /// an abstract hook: save the DataFIle to aspecified filename
        /// </summary>
        /// <param name="fileName">a full path filename.</param>
        /// <param name="epk">EPK of the data; an S19 file holds it in its data only.</param>
        /// <returns>true if the file could be saved, false otherwise.</returns>
        public override bool saveDataFile(string fileName, string epk)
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
                Record.RecordType dt, et;
                // maxAddress is one past the last byte, so a segment whose last byte is at 0xFFFF
                // gives 0x10000 and selects three-byte addresses.
                if (maxAddress <= 0xffff)
                {
                    dt = Record.RecordType.Data2;
                    et = Record.RecordType.Eob2;
                }
                else if (maxAddress <= 0xffffff)
                {
                    dt = Record.RecordType.Data3;
                    et = Record.RecordType.Eob3;
                }
                else
                {
                    dt = Record.RecordType.Data4;
                    et = Record.RecordType.Eob4;
                }

                // The fixed header template is written once at the top of every file.
                Record hdr = new Record(Record.RecordType.Header);
                sw.WriteLine(hdr.ToString());

                foreach (MemorySegment seg in this.mMemSegList)
                {
                    // current writing address of this segment
                    uint address = seg.Address;
                    // index through the segment to write from
                    int si = 0;
                    // count the data records for this segment
                    int cnt = 0;

                    // Each segment starts a fresh record at its own address, so no record spans
                    // two segments.
                    Record rcd = new Record(dt, RecordLength);
                    rcd.Address = address;

                    int ptr = 0;
                    while (si < seg.Size)
                    {
                        rcd[ptr++] = seg[si++];
                        address++;

                        // A record is full once address passes its last address: with 32 bytes
                        // from 0x1000, the 32nd byte raises address to 0x1020, above 0x101F.
                        if (address > rcd.LastAddress)
                        {
                            // write a new record
                            sw.WriteLine(rcd.ToString());
                            // The next record starts where the previous one ended.
                            rcd = new Record(dt, RecordLength);
                            rcd.Address = address;

                            ptr = 0;

                            cnt++;
                            // At 0xFFFF records, the largest value the two-byte count field holds,
                            // a count record and an end record are written and counting starts
                            // again.
                            if (cnt == 0xffff)
                            {
                                // write a intermediate count record and a
                                // eob record
                                Record rcc = new Record(Record.RecordType.Count);
                                rcc.Address = (uint)cnt;
                                sw.WriteLine(rcc.ToString());
                                Record eob = new Record(et);
                                sw.WriteLine(eob.ToString());
                                cnt = 0;
                            }
                        }
                    }
                    // write the rest
                    if (ptr != 0)
                    {
                        // The partly filled record is shrunk to the bytes written before it is
                        // output.
                        rcd.Length = ptr;
                        sw.WriteLine(rcd.ToString());
                        cnt++;
                    }
                    // Each segment with records ends with its own count and end record, so several
                    // segments give several end records; an empty segment writes nothing.
                    if (cnt > 0)
                    {
                        // write a count record
                        Record rcc = new Record(Record.RecordType.Count);
                        rcc.Address = (uint)cnt;
                        sw.WriteLine(rcc.ToString());
                        Record eob = new Record(et);
                        sw.WriteLine(eob.ToString());
                    }
                }
                // The method either returns true here or throws from the writer.
                result = true;
            }
            return result;
        }
        #endregion

        #region public methods - ecuClone support
        /// <summary>
        /// allowed clone result values.
        /// </summary>
        public enum CloneReadResult { Ok, FileNotFound, SectionNotFoundOrEmpty, FileNotValid }
        /// <summary>
        /// the allowed clone blocks within a file.
        /// </summary>
        [Flags]
        public enum CloneSections
        {
            /// <summary>
            /// Flag values let callers request several sections at once by OR-ing them.
            /// </summary>
            Unknown = 0x0,
            program = 0x01,
            refpage = 0x02,
            fram_model = 0x04,
            ppm_fpga = 0x08,
            bolo = 0x10,
            /// <summary>
            /// 0x1F, the five section bits together.
            /// </summary>
            all = 0x01 + 0x02 + 0x04 + 0x08 + 0x10
        }
        /// <summary>
        /// read a ecu clone specific file.
        /// </summary>
        /// <param name="filename">the full qualified filename.</param>
        /// <param name="sections">specifies the block data that should be read.</param>
        /// <param name="result">the required datablock or null.</param>
        /// <returns>a result enum value.</returns>
        public static CloneReadResult readECUCloneFile(string filename, CloneSections sections, out string[] result)
        {
            // result stays null when the file is missing.
            result = null;
            if (!File.Exists(filename))
                return CloneReadResult.FileNotFound;

            // The list is created at the first S0 line; if it stays null, the file had no header
            // and is reported as not valid.
            List<string> l = null;
            // Section whose data lines are being collected; Unknown means data lines are skipped.
            CloneSections active = CloneSections.Unknown;
            using (StreamReader sr = new StreamReader(filename))
            {
                string data;
                while ((data = sr.ReadLine()) != null)
                {
                    // Lines shorter than two characters cannot carry a type and are skipped.
                    if (data.Length < 2)
                        continue;

                    string type = data.Substring(0, 2);
                    switch (type)
                    {
                        case "S5":
                            // ignore
                            continue;
                        case "S0":
                            if (l == null)
                                l = new List<string>();
                            // header blocks
                            int pos = 2;
                            // cn ends as the count byte minus four: with a count of 0x0B, 7 bytes
                            // are read as header text.
                            int cn = Convert.ToByte(data.Substring(pos, 2), 16) - 3;
                            cn--;
                            // Skips the two count and four address characters, so pos is at the
                            // first text byte.
                            pos += 6;
                            byte[] ba = new byte[cn];
                            for (int i = 0; i < cn; i++)
                            {
                                ba[i] = Convert.ToByte(data.Substring(pos, 2), 16);
                                pos += 2;
                            }
                            string header = Encoding.ASCII.GetString(ba);
                            // check if the header is correct.
                            System.Diagnostics.Trace.TraceInformation("Found header record {0}", header);
                            try
                            {
                                // The header text must be a CloneSections member name such as
                                // 'program', with matching case; text matching no member throws
                                // ArgumentException and the line is skipped.
                                CloneSections cl = (CloneSections)Enum.Parse(typeof(CloneSections), header);
                                // A section that was not requested leaves the active section as it
                                // was.
                                if ((sections & cl) == 0)
                                    continue;
                                // requested section found
                                active = cl;
                                System.Diagnostics.Trace.TraceInformation("Found requested section {0}", active.ToString());
                            }
                            catch (ArgumentException)
                            {
                                continue;
                            }
                            break;
                        // An end record closes the active section; data lines are skipped until
                        // another requested header appears.
                        case "S8":
                        case "S7":
                        case "S9":
                            // end of data block
                            if (active != CloneSections.Unknown)
                            {
                                active = CloneSections.Unknown;
                                System.Diagnostics.Trace.TraceInformation("Found end of block for section {0}", active.ToString());
                            }
                            break;
                        case "S1":
                        case "S2":
                        case "S3":
                            // data blocks
                            if (active == CloneSections.Unknown)
                                continue;
                            // The raw line text is kept, not decoded; l is non-null here because
                            // active is set only after an S0 line has created it.
                            l.Add(data);
                            break;
                        default:
                            continue;
                    }
                }
            }
            // No S0 line was found at all.
            if (l == null)
                return CloneReadResult.FileNotValid;
            result = l.ToArray();
            // Headers were found but no data lines were collected, for example because no header
            // matched the requested sections.
            if (result.Length == 0)
                return CloneReadResult.SectionNotFoundOrEmpty;

            return CloneReadResult.Ok;
        }
        #endregion

        /// <summary>
        /// deep copy of all contents of this object.
        /// </summary>
        /// <returns>the deep copy.</returns>
        public override object Clone()
        {
            // The base copy helper adds a Clone of each segment to the new instance's own list.
            DataFileS19 dfs19 = new DataFileS19();
            dfs19.copy(this);
            return dfs19;
        }
    }
}
