using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ObmeTor.FileWriter
{
    /// <summary>
    /// abstarct base class with common functionality for all IDataFiles classes.
    /// </summary>
    public abstract class DataFileBase : IDataFile, ICloneable
    {
        #region abstract hooks

        /// <summary>
        /// load a data file.
        /// </summary>
        /// <param name="fileName">a full path filename.</param>
        /// <returns>true if the file could be loaded, false otherwise.</returns>
        protected abstract bool loadDataFile(string fileName);

        /// <summary>
        /// save the data file to a specified filename.
        /// </summary>
        /// <param name="fileName">a full path filename.</param>
        /// <returns>true if the file could be saved, false otherwise.</returns>
        public abstract bool saveDataFile(string fileName);
        #endregion

        #region protected methods

        /// <summary>
        /// read a non-empty line from a stream and trim it.
        /// </summary>
        /// <param name="reader">the stream to read from.</param>
        /// <returns>a line from the stream.</returns>
        protected static string readLine(TextReader reader)
        {
            // Returns only a trimmed line with tabs turned into spaces, or null at the end of the
            // stream. Blank lines and lines starting with ';' are skipped.
            string line = null;
            do
            {
                line = reader.ReadLine();
                if (line != null)
                {
                    line = line.Trim();
                    line = line.Replace('\t', ' ');
                    // A ';' line counts as a comment and is blanked, so the loop condition reads
                    // past it.
                    if (line.Length > 0 && line[0] == ';')
                        line = string.Empty;
                }
            } while (line != null && line == string.Empty);
            return line;
        }

        /// <summary>
        /// sort the segments by address.
        /// </summary>
        protected void sortSegments()
        {
            // Both file loaders sort before merging, because mergeSmallSegments only looks at
            // neighbours in list order.
            this.mMemSegList.Sort(new MemSegAddressComparer());
        }

        /// <summary>
        /// merge together adjacent segments of which at least one is not larger than 32k.
        /// </summary>
        protected void mergeSmallSegments()
        {
            // Repeats until a full pass merges nothing. After each merge the index shifts, so the
            // pass restarts from the front.
            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int i = 0; i < this.mMemSegList.Count - 1; i++)
                {
                    // Two adjacent segments merge only if at least one is no larger than 32768
                    // bytes. Two big contiguous segments stay apart.
                    if (this.mMemSegList[i].Size <= 32768 ||
                        this.mMemSegList[i + 1].Size <= 32768)
                    {
                        // Segments merge only when they touch exactly. Segments with a gap or an
                        // overlap are never joined.
                        if (this.mMemSegList[i].Address + this.mMemSegList[i].Size ==
                            this.mMemSegList[i + 1].Address)
                        {
                            this.mMemSegList[i].mergeSegment(this.mMemSegList[i + 1]);
                            this.mMemSegList.RemoveAt(i + 1);
                            merged = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// copy all memory segments of a src data file to ourself.
        /// </summary>
        /// <param name="src">the source data file.</param>
        /// <exception cref="ArgumentException"/>
        protected void copy(DataFileBase src)
        {
            // Each segment is cloned so the copy can be edited without changing the source's list.
            for (int i = 0; i < src.mMemSegList.Count; i++)
                this.mMemSegList.Add(src.MemorySegmentList[i].Clone() as MemorySegment);
        }
        #endregion

        #region public static methods

        /// <summary>
        /// open a *.s19 or a *.hex data file.
        /// </summary>
        /// <param name="filename">the s19 or hex filename.</param>
        /// <returns>an object of DataFileS19 or DataFileHex or null.</returns>
        /// <exception cref="System.ApplicationException"/>
        public static IDataFile openDataFile(string filename)
        {
            if (!File.Exists(filename))
                return null;

            // The file type comes only from the extension. ".s19" and anything starting with it
            // (such as ".s19x") is read as S-record, and every other extension is read as Intel
            // Hex.
            bool isS19 = Path.GetExtension(filename.ToLower()).StartsWith(".s19");

            try
            {
                DataFileBase data;

                if (isS19)
                    data = new DataFileS19();
                else
                    data = new DataFileHex();

                if (!data.loadDataFile(filename))
                    return null;

                return data;
            }
            catch (Exception)
            {
                // A parse failure, such as a bad checksum or a missing EOF, comes back as null
                // rather than an exception.
                return null;
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// the list of memory segments.
        /// </summary>
        public List<MemorySegment> MemorySegmentList
        {
            get { return this.mMemSegList; }
        }

        /// <summary>
        /// set a bunch of bytes at the specified location.
        /// </summary>
        /// <param name="address">the bytes start address.</param>
        /// <param name="dataIn">the data bytes.</param>
        /// <returns>true if all bytes could be set, false othewise.</returns>
        public bool setDataBytes(uint address, byte[] dataIn)
        {
            uint length = (uint)dataIn.Length;
            uint i = 0;
            foreach (MemorySegment seg in this.mMemSegList)
            {
                // The 64-bit math keeps address + length and segment end from wrapping past 2^32.
                // "start" is the bytes from the segment start to the request end, and "end" is the
                // bytes from the request start to the segment end. Both must be positive for the
                // two ranges to overlap.
                long start = (long)address + (long)length - seg.Address;
                long end = (long)seg.Address + (long)seg.Size - address;
                if (start > 0 && end > 0)
                {
                    // The overlap is the smaller of the two. Example: segment 0x1000 with size
                    // 0x100, write 0x10 bytes at 0x10F8. Then start is 0x108, end is 8, so 8 bytes
                    // go into this segment.
                    uint l = start <= end ? (uint)start : (uint)end;
                    uint starto = address > seg.Address ? (uint)(address - seg.Address) : 0;

                    // Clamps to the request length for the case where the request lies wholly
                    // inside the segment.
                    l = l > length ? length : l;
                    if (l > seg.Size)
                    {
                        MemorySegment sseg = null;
                        foreach (MemorySegment s1 in this.mMemSegList)
                        {
                            if (s1.Address > seg.Address)
                            {
                                if (sseg == null || sseg.Address - seg.Address > s1.Address - seg.Address)
                                    sseg = s1;
                            }
                        }
                        if (sseg != null)
                            l = l > sseg.Address - address ? sseg.Address - address : l;
                        l = l > seg.Size ? seg.Size : l;
                    }
                    byte[] newData = new byte[l];
                    // The source index is this segment's first written address minus the request
                    // address. It is 0 when the write starts inside the segment.
                    Array.Copy(dataIn, seg.Address + starto - address, newData, 0, newData.Length);
                    seg.setDataBytes(starto, newData);
                    i += (uint)newData.Length;
                }
            }
            // Reports success only if every byte landed in some segment. Bytes in gaps are
            // dropped, and the segments that were covered still get written.
            return i == length;
        }

        /// <summary>
        /// get some data bytes from a specified address.
        /// </summary>
        /// <param name="address">the bytes start address.</param>
        /// <param name="length">the number of bytes to read.</param>
        /// <param name="dataOut">the data array to be filled.</param>
        /// <returns>true if sufficient bytes could be read, false otherwise.</returns>
        public bool getDataBytes(uint address, uint length, out byte[] dataOut)
        {
            // dataOut always has the full length. Bytes that no segment covers stay 0.
            dataOut = new byte[length];
            uint i = 0;
            foreach (MemorySegment seg in this.mMemSegList)
            {
                long start = (long)address + (long)length - seg.Address;
                long end = (long)seg.Address + (long)seg.Size - address;
                if (start > 0 && end > 0)
                {
                    uint l = start <= end ? (uint)start : (uint)end;
                    uint starto = address > seg.Address ? (uint)(address - seg.Address) : 0;

                    l = l > length ? length : l;
                    // Caps the read at the segment size so seg.getDataBytes is never asked for
                    // more than it holds.
                    l = l > seg.Size ? seg.Size : l;
                    byte[] buf = seg.getDataBytes(starto, l);
                    Array.Copy(buf, 0, dataOut, seg.Address + starto - address, buf.Length);
                    i += (uint)buf.Length;
                }
            }
            // False means part of the range fell in a gap. dataOut still holds the bytes that were
            // found.
            return i == length;
        }

        /// <summary>
        /// abstract clone interface.
        /// </summary>
        /// <returns>a deep copy of this object.</returns>
        public abstract object Clone();

        /// <summary>
        /// calculate the memory size in bytes.
        /// </summary>
        /// <returns>the size in bytes.</returns>
        public uint getSize()
        {
            uint size = 0;
            // The sum counts only stored bytes, not the span of the address range. Gaps between
            // segments add nothing.
            for (int i = this.mMemSegList.Count - 1; i >= 0; --i)
                size += this.mMemSegList[i].Size;
            return size;
        }

        /// <summary>
        /// find the memory segment to a given address.
        /// </summary>
        /// <param name="address">the address.</param>
        /// <returns>a memory segment or null.</returns>
        public MemorySegment findMemSeg(uint address)
        {
            for (int i = this.mMemSegList.Count - 1; i >= 0; i--)
            {
                MemorySegment seg = this.mMemSegList[i];
                // The upper test is inclusive, so the address one past a segment's last byte still
                // matches that segment. The search runs from the highest list index down.
                if (address >= seg.Address && address <= seg.Address + seg.Size)
                    return seg;
            }
            return null;
        }

        public List<MemorySegment> findMemSegs(uint address, int size)
        {
            List<MemorySegment> found = new List<MemorySegment>();
            for (int i = this.MemorySegmentList.Count - 1; i >= 0; i--)
            {
                MemorySegment memSeg = this.MemorySegmentList[i];
                uint start = memSeg.Address;
                // Holds the last address inside the segment. For a zero-size segment this
                // evaluates to Address - 1.
                uint end = memSeg.Address + memSeg.Size - 1;

                // Finds every segment that overlaps [address, address + size).
                if (end >= address && start < address + size)
                {
                    found.Add(memSeg);
                }
            }
            return found;
        }

        /// <summary>
        /// check if the epk at the speciefid address is equal to the expected epk.
        /// </summary>
        /// <param name="epkAddress">the epk's memory location.</param>
        /// <param name="expectedEPK">the expeted epk.</param>
        /// <returns></returns>
        public bool epkCheck(uint epkAddress, string expectedEPK)
        {
            // An address of 0 or an empty expected string always fails the check.
            if (epkAddress == 0 || string.IsNullOrEmpty(expectedEPK))
                return false;

            // get the memory segment
            MemorySegment segment = findMemSeg(epkAddress);
            if (segment == null)
                return false;

            // Only the single segment holding epkAddress is checked.
            return segment.epkCheck(epkAddress, expectedEPK);
        }
        #endregion

        #region protected data members

        /// <summary>
        /// the list of memory segments
        /// </summary>
        protected List<MemorySegment> mMemSegList = new List<MemorySegment>();

        #endregion

        #region private class MemSegAddressComparer

        /// <summary>
        /// a helper class for sorting the memory segments
        /// by its address in ascending order.
        /// </summary>
        private sealed class MemSegAddressComparer : IComparer<MemorySegment>
        {
            #region IComparer<MemorySegment> interface member

            /// <summary>
            /// comparer function.
            /// </summary>
            /// <param name="x">object x</param>
            /// <param name="y">object y</param>
            /// <returns></returns>
            public int Compare(MemorySegment x, MemorySegment y)
            {
                // Sorts ascending by start address. Equal addresses compare as equal, so List.Sort
                // may leave them in any order.
                if (x.Address < y.Address) return -1;
                if (x.Address == y.Address) return 0;
                return 1;
            }
            #endregion
        }
        #endregion
    }
}
