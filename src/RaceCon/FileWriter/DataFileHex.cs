using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace RaceCon.FileWriter
{
    public sealed class DataFileHex : DataFileBase
    {
        #region Constructors

        /// <summary>
        /// Create a default instance of Intel HEX data file.
        /// </summary>
        public DataFileHex()
        {
        }

        /// <summary>
        /// Create an instance of Intel HEX data file that specifies a record length.
        /// </summary>
        public DataFileHex(byte recordLength)
        {
            // The record length must be a power of two, because record start addresses are aligned
            // by masking with length minus one.
            mRecordLength = recordLength;
        }

        /// <summary>
        /// Create an instance of Intel HEX data file that initializes memory segment array
        /// </summary>
        public DataFileHex(List<MemorySegment> memSegList)
        {
            // The given list is used as is, not copied, so the caller and this file share the same
            // segment objects.
            mMemSegList = memSegList;
        }

        #endregion

        #region Static

        /// <summary>
        /// Record structure for an intel HEX file
        /// </summary>
        struct Record
        {
            #region Constructors

            /// <summary>
            /// Create an extended record given a record type.  No data is automatically stored in
            /// these extended record kinds.
            /// </summary>
            /// <param name="type">Record type to create</param>
            public Record(RecordType type)
            {
                switch (type)
                {
                    case (RecordType.Data):

                        throw new System.ArgumentException(
                            "Use interface Record(byte GetLength) to create a data record", "type");

                    case (RecordType.Eof):

                        mData = (byte[])eof.Clone();
                        break;

                    case (RecordType.ExtendedSegmentAddr):

                        mData = (byte[])esa.Clone();
                        break;

                    case (RecordType.ExtendedLinearAddr):

                        mData = (byte[])ela.Clone();
                        break;

                    default:

                        throw new System.ArgumentException(
                            "Record() only supports extended record types.", "type");

                }
            }

            /// <summary>
            /// Default constructor initializes a record of length state.
            /// </summary>
            /// <param name="length">Length of bytes in record</param>
            public Record(byte length)
            {
                // Record layout: length byte, two address bytes, type byte, data bytes, then one
                // checksum byte, giving data length plus 5.
                mData = new byte[length + 4 + 1];

                // initializing length byte
                mData[0] = length;

                // initializing type byte
                mData[3] = (byte)(RecordType.Data);

            }

            /// <summary>
            /// Create a data record from a string of ASCII
            /// </summary>
            /// <param name="ascii">string of ASCII to create a byte record</param>
            public Record(string ascii)
            {
                //always a length of n+1
                mData = new byte[(ascii.Length - 1) / 2];

                uint checksum = 0;
                for (int i = 0; i < mData.Length; i++)
                {
                    // Parsing starts at index 1 to skip the leading ':'; each pair of hex digits
                    // gives one byte.
                    byte b = Convert.ToByte(ascii.Substring((i * 2) + 1, 2), 16);
                    checksum += b;
                    mData[i] = b;
                }

                // All bytes, checksum included, must sum to zero modulo 256.
                if ((checksum & 0xff) != 0)
                    throw new System.ApplicationException("bad checksum");

                // The declared data length must match the number of bytes actually present on the
                // line.
                if (mData.Length != mData[0] + 4 + 1)
                    throw new System.ApplicationException("bad GetLength");

                switch (Type)
                {
                    case RecordType.ExtendedSegmentAddr:
                    case RecordType.ExtendedLinearAddr:

                        // Extended address records always carry exactly two data bytes.
                        if (mData[0] != 2)
                            throw new System.ApplicationException("bad record format");

                        break;

                    case RecordType.Eof:

                        if (mData[0] != 0)
                            throw new System.ApplicationException("bad record format");

                        break;

                }
            }

            #endregion

            #region Static

            #region Constants

            static readonly byte[] eof = { 0x00, 0x00, 0x00, 0x01, 0xFF };
            static readonly byte[] esa = { 0x02, 0x00, 0x00, 0x02, 0x00, 0x00, 0x00 };
            static readonly byte[] ela = { 0x02, 0x00, 0x00, 0x04, 0x00, 0x00, 0x00 };

            #endregion

            #region Enums
            /// <summary>
            /// Types of records that can be contained in a record.
            /// </summary>
            public enum RecordType
            {
                Data = 0,
                Eof = 1,
                ExtendedSegmentAddr = 2,
                StartSegmentAddr = 3,
                ExtendedLinearAddr = 4,
                StartLinearAddr = 5,
            }

            #endregion

            #endregion

            #region Members

            /// <summary>
            /// The hold data of the record
            /// </summary>
            private byte[] mData;

            #endregion

            #region Methods

            /// <summary>
            /// Output record
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                // Generate a new checksum on the fly
                mData[mData.Length - 1] = getChkSum();

                sb.Append(":");

                for (int i = 0; i < mData.Length; i++)
                {
                    sb.AppendFormat("{0:X2}", mData[i]);
                }

                return sb.ToString();
            }

            #endregion

            #region Properties

            /// <summary>
            /// Get or set a byte at an index of data
            /// </summary>
            public byte this[int index]
            {
                get
                {
                    switch (Type)
                    {
                        case RecordType.Data:

                            return mData[index + 4];   // offset for the header

                        default:

                            throw new System.ArgumentException(
                                "Data indexing is only support for data type records.");
                    }
                }
                set
                {
                    switch (Type)
                    {
                        case RecordType.Data:

                            mData[index + 4] = value;  // offset for the header

                            break;

                        default:

                            throw new System.ArgumentException(
                                "Data indexing is only support for data type records.");
                    }
                }
            }

            /// <summary>
            /// Get or set the segment or linear address of a record
            /// </summary>
            public uint Address
            {
                get
                {
                    switch (Type)
                    {
                        case RecordType.Data:
                            // Data records carry only the low 16 bits; the upper part comes from
                            // the latest extended address record.
                            return ((uint)mData[1] << 8) + mData[2];

                        case RecordType.ExtendedLinearAddr:
                            // Example: data bytes 0x12 0x34 give linear base 0x12340000.
                            return ((uint)mData[4] << 24) + ((uint)mData[5] << 16);

                        case RecordType.ExtendedSegmentAddr:
                            // Segment base is the 16-bit value times 16; data bytes 0x12 0x34 give
                            // 0x12340.
                            return ((uint)mData[4] << 12) + ((uint)mData[5] << 4);
					}
					return 0; }

				set {
                    switch (Type)
                    {
                        case RecordType.Data:

                            mData[1] = (byte)((value & 0xff00) >> 8);
                            // The low byte is aligned down to the record length, which assumes
                            // that length is a power of two; with 16 bytes, 0x1237 gives 0x1230.
                            mData[2] = (byte)((value & 0xff) & ~(mData[0] - 1));

                            break;

                        case RecordType.ExtendedLinearAddr:

                            mData[4] = (byte)((value & 0xff000000) >> 24);
                            mData[5] = (byte)((value & 0xff0000) >> 16);

                            break;

                        case RecordType.ExtendedSegmentAddr:

                            // Keeps bits 4 through 19, so the segment base can only address up to
                            // 0xFFFF0.
                            mData[4] = (byte)((value & 0x0ff000) >> 12);
                            mData[5] = (byte)((value & 0x0ff0) >> 4);

                            break;
                    }
                }
            }

            /// <summary>
            /// Get the the type of the record
            /// </summary>
            internal RecordType Type
            {
                get
                {
                    return (RecordType)mData[3];
                }
            }

            /// <summary>
            /// Get the length of a data type of record
            /// </summary>
            internal int Length
            {
                get // Length of the data array
                {
                    return mData[0];
                }
                set // Set the length of the data array
                {
                    if (RecordType.Data == Type)
                    {
                        // Existing data bytes are kept up to the smaller of the old and new
                        // lengths, and the checksum slot is recreated empty.
                        int len = value < mData[0] ? value : mData[0];
                        len += 4; // $tll0

                        byte[] newData = new byte[value + 4 + 1];
                        Array.Copy(mData, newData, len);
                        mData = newData;

                        mData[0] = (byte)value;
                    }
                    else
                        throw new System.ArgumentException(
                            "Cannot adjust size of data for non-data records.");
                }
            }

            internal uint getLastAddress()
            {
                switch (Type)
                {   // must only be data
                    case RecordType.Data:
                        // Last address in the 16-bit space; with an address of 0x1230 and a length
                        // of 16, this gives 0x123F.
                        return (Address + mData[0] - 1);
                }
                return 0;
            }

            #endregion

            #region Members

            /// <summary>
            /// Return the checksum of the data
            /// </summary>
            private byte getChkSum()
            {
                ushort checkSum = 0;
                for (int i = 0; i < mData.Length - 1; i++)
                    checkSum += mData[i];
                // Two's complement of the byte sum, so a sum over the whole record comes to zero.
                return (byte)(0x100 - (checkSum & 0xff));
            }

            #endregion

        }

        #endregion

        #region Members

        /// <summary>
        /// Maximum number of bytes per HEX file record line
        /// </summary>
        private readonly byte mRecordLength = 16;

        #endregion

        #region IDataFile Members

        #region Methods

        /// <summary>
        /// Save the intel hex data file to given file name
        /// </summary>
        /// <param name="fileName">name of file to store into</param>
        /// <param name="epk">raw epk string to be embedded into the file</param>
        public override bool saveDataFile(string fileName, string epk)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            if (string.IsNullOrWhiteSpace(fileName)) throw new ArgumentException("fileName");

            bool retVal;

            // Save to memory stream first
            MemoryStream workingMs = new MemoryStream();
            StreamWriter sw = new StreamWriter(workingMs);

            try
            {
                // Find the max size of all memory blocks to see what kind
                // of record we should start with.
                uint maxSize = 0;
            foreach (MemorySegment seg in mMemSegList)
            {
                // The highest end address decides whether extended address records are needed and
                // which kind is used.
                if ((seg.Address + seg.Size) > maxSize)
                    maxSize = (seg.Address + seg.Size);
            }

                // convert the buffer to .hex format
            Record.RecordType etype;
            // Anything up to 64K needs no extended records; up to 1 MB uses segment records;
            // beyond that uses linear records.
            if (maxSize <= 0xffff)
                    etype = Record.RecordType.Data;
            else if (maxSize <= 0xfffff)
                    etype = Record.RecordType.ExtendedSegmentAddr;
            else
                    etype = Record.RecordType.ExtendedLinearAddr;

                // Convert to official extended format
                uint lastExtAddr = 1;

            foreach (MemorySegment seg in mMemSegList)
            {
                uint baseAddress = seg.Address;
                uint baseEAddress = 0;

                    // The first record starts on a record-length boundary; the bytes before the
                    // segment start are padded with 0xFF below.
                    baseAddress &= (~((uint)mRecordLength - 1));

                bool waitingForEAddr = true; // no need to have a 0 EAddr record
                Record r = new Record(mRecordLength);
                r.Address = baseAddress;
                    int offsetIn = 0;
                    int offsetOut = 0;

                // Pad the first record to baseAddress if we offset any bytes
                for (; baseAddress < seg.Address; baseAddress++)
                        r[offsetOut++] = 0xff;

                while (offsetIn < seg.Size)
                {
                        // If we just crossed 64 K, write ext address
                        if ((baseAddress & 0xffff) == 0)
                        waitingForEAddr = true;

                    if (waitingForEAddr && etype != Record.RecordType.Data)
                    {
                        Record eaddr = new Record(etype);
                            eaddr.Address = baseAddress & 0xffff0000;
                        baseEAddress = eaddr.Address;

                        // The first value, 1, can never equal an aligned base, so the first
                        // extended record is always written; later ones are written only when the
                        // base changes.
                        if (baseEAddress != lastExtAddr)
                            sw.WriteLine(eaddr.ToString());
                        lastExtAddr = baseEAddress;

                        waitingForEAddr = false;
                    }

            	    // Store byte
                        r[offsetOut++] = seg[offsetIn++];
                    baseAddress++;

                        // What ever happens in the next statement, we need a new record
                        if (baseAddress > (baseEAddress + r.getLastAddress()))
                    {
                        sw.WriteLine(r.ToString());
                        r = new Record(mRecordLength);
                        r.Address = baseAddress;
                            offsetOut = 0;
                    }

                }

                if (offsetOut != 0)
                {
                        // Be sure to not pad r's length to the record length
                        // Bending the rules
                        r.Length = (offsetOut);
                    sw.WriteLine(r.ToString());
                }
            }

            // write to file with eof and checksum string
            
                byte[] obmetorEpkTag = new byte[] { 1 };
                var obmetorEpkLengthTag = (epk?.Length ?? 0).ToString("X2");
                
                // The trailer line after ';' reads "RC" + "01;" + the EPK length in two hex digits
                // + the EPK, which is the form the loader reads back.
                var rawEpk = "RC" + obmetorEpkTag[0].ToString("X2") + ";" + obmetorEpkLengthTag + epk;


            sw.WriteLine(new Record(Record.RecordType.Eof).ToString());
                // Written after the EOF record as a ';' comment line, so plain HEX readers can
                // ignore it.
                sw.WriteLine(";" + rawEpk);

            sw.Flush();

                    // Rewinds the buffer so the copy or encryption below reads from the start.
                    workingMs.Position = 0;

                Stream outStream = workingMs;

                        // Names ending in "v" are written encrypted, matching the way openDataFile
                        // detects encrypted files.
                        if (fileName.EndsWith("v", StringComparison.OrdinalIgnoreCase))
                {
                            // Encrypt the file
                            using (Stream encryptedStream = Crypt.Cryptographer.EncryptStream(outStream, false))
                            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                                encryptedStream.CopyTo(fs);
                }
                else
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                                outStream.CopyTo(fs);
                }

                retVal = true;
            }
            finally
            {
                sw.Dispose();
            }

            return retVal;
        }

        /// <summary>
        /// Copy constructor creates a duplicate of the DataFileHex.
        /// </summary>
        public override object Clone()
        {
            DataFileHex clone = new DataFileHex();
            clone.copy(this);

            return clone;
        }
        #endregion

        #endregion

        #region Inherited Methods

        /// <summary>
        /// Load an intel hex file into memory
        /// </summary>
        /// <param name="stream">stream containing the HEX file data</param>
        protected override bool loadDataFile(Stream stream)
        {
            stream.Position = 0;
            using (StreamReader streamReader = new StreamReader(stream))
            {
                // Loading replaces any existing segments.
                mMemSegList.Clear();

                MemorySegment mem = null;

                uint currEAddr = 0;
                int bIndex = 0;
                string line;

                bool eofFound = false;
                // Lines that do not start with ':' are not parsed as records; only ';' lines are
                // scanned for the EPK.
                while ((line = readLine(streamReader)) != null)
                {
                    // Skip empty lines
                    if (String.IsNullOrEmpty(line))
                        continue;

                    // Skip comment lines (This means the lines are not data files).
                    if (line[0] == ':' == false)
                    {
                        // If this is the EPK string then extract all the EPK and put it in the string
                        if (line.Length > 0 && line.StartsWith(";", StringComparison.InvariantCultureIgnoreCase))
                        {
                            try
                            {
                                // Split up the embedded code
                                var epkInfo = line.Substring(1);

                                //
                                // The line should be a RC01;XXEPK
                                // RC = Obmetor
                                // 01 = EPKID
                                // XX = EPK Length
                                // EPK = The EPK in ASCII
                                //
                                var epkParts = epkInfo.Split(';');
                                
                                // Only the part after the single ';' is used; the first two
                                // characters are the length field, and the rest is taken as the
                                // EPK without checking it against that length.
                                if (epkParts.Length == 2)
                                {
                                    var firstPartEpk = epkParts[1];

                                    // Get the EPK length which is immediately after the epk tag
                                    if (firstPartEpk.Length >= 2)
                                        EpkFromFile = firstPartEpk.Substring(2);
                                }

                            }
                            catch
                            {
                                // If this fails its not a big deal we're reading EPK info
                                // Lets move onto the next one.
                            }
                        }

                        continue;
                    }

                    Record rec = new Record(line);
                    switch (rec.Type)
                    {
                        case Record.RecordType.ExtendedSegmentAddr:
                        case Record.RecordType.ExtendedLinearAddr:
                            // Each extended address record closes the current segment, so a new
                            // segment starts at the new base.
                            currEAddr = rec.Address;

                            // allocate the next set of data
                            if (null != mem)
                            {
                                mMemSegList.Add(mem);
                                mem = null;
                            }

                            break;

                        case Record.RecordType.Data:
                            
                            // make a new mem if not made
                            if (mem == null)
                                mem = new MemorySegment(currEAddr + rec.Address);

                            // Copy data to the mem
                            bIndex = (int)(rec.Address + currEAddr - mem.Address);

                            for (int i = 0; i < rec.Length; i++)
                            {
                                // Writes go through the segment indexer, which must accept indexes
                                // beyond its current size.
                                mem[bIndex++] = rec[i];
                            }
                            break;

                        case Record.RecordType.Eof:

                            // End of File condition no good file found
                            eofFound = true;
                            break;

                    }// end switch
                }

                // A missing EOF record throws, so truncated files are rejected.
                if (!eofFound)
                    throw new ApplicationException("EOF was not found");

                // This is in case the eof comes before any ext record has to offer
                if (mem != null)
                    mMemSegList.Add(mem);

                // Sort the mMemSegList
                sortSegments();
                // Merging needs the sorted order, because it only compares neighbouring segments
                // in the list.
                mergeSmallSegments();

                return true;
            }
        }

        #endregion
    }
}
