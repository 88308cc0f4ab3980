using System;
using System.IO;
using System.Collections.Generic;
using Crypt;
using RaceCon.Common;
namespace RaceCon.FileWriter
{
    /// <summary>
    /// Abstract base class used for inheriting DataFileHex and DataFileS19 for use with factory
    /// method DataFileBase.OpenDataFile().  This class also facilitates big file operations like
    /// writing, getting size, reading, merging of small data in segments, sorting segments, and
    /// finding EPK.
    /// </summary>
    public abstract class DataFileBase : IDataFile, ICloneable
    {
        #region Static

        /// <summary>
        /// Factory method for reading either S19 or HEX files from stream.  Creates a DataFileHex
        /// or DataFileS19 internally and loads the file from stream.
        /// </summary>
        /// <param name="stream">Stream for reading HEX or S19 bytes</param>
        /// <param name="isS19">Specifies whether the stream is HEX or S19</param>
        /// <returns>DataFileHex or DataFileS19</returns>
        /// <remarks>Caller still owns and must close the stream.</remarks>
        public static IDataFile openDataFile(Stream stream, bool isS19)
        {
            // Only the HEX or S19 parser is chosen here; a load that returns false yields null,
            // while parse exceptions thrown by the loader pass through to the caller.
            DataFileBase file = isS19 ? new DataFileS19() as DataFileBase : new DataFileHex() as DataFileBase;

            if (!file.loadDataFile(stream))
                return null;

            return file;
        }

        /// <summary>
        /// If file is an encrypted .vhx or .vs19 file, the logic decrypts it in a temporary file.
        /// Note that the filename is not expected to contain a .v extension when the files were
        /// decrypted by the client.
        /// </summary>
        /// <param name="filename">Path and filename of file</param>
        /// <returns>A DataFileHex or DataFileS19 object.</returns>
        public static IDataFile openDataFile(string filename)
        {

            // Missing files and files failing the encryption state check both yield null rather
            // than throwing, so callers must check for null.
            if (!File.Exists(filename))
                return null;
            if (!LicenseVerifier.VerifyFileEncryptionState(filename))
                return null;

            // The format is taken from the extension alone, so ".s19" and its encrypted ".s19v"
            // form both match, and anything else is read as Intel HEX.
            var isS19 = Path.GetExtension(filename.ToLower()).StartsWith(".s19");

            // A temp file is created up front so the finally block always has a path to delete,
            // even when no decryption happens.
            string tempFile = Path.GetTempFileName();
            try
            {
                // Decrypt if needed
                if (filename.ToLower().EndsWith("v") && Cryptographer.IsEncrypted(filename))
                {
                    // The temp path is replaced by a named file in the temporary directory; the
                    // file first created by GetTempFileName is not deleted afterwards, only this
                    // replacement is.
                    tempFile = Path.Combine(
                            ApplicationPaths.GetTemporaryDirectory(),
                            Path.GetFileNameWithoutExtension(filename) + (isS19 ? ".s19" : ".hex"));
                    Cryptographer.DecryptFile(filename, tempFile);                    
                    // From here on the decrypted copy is read instead of the encrypted original.
                    filename = tempFile;
                }


                using (FileStream sr = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    return openDataFile(sr, isS19);
            }
            catch (Exception)
            {
                // Any failure while decrypting or parsing, including a bad checksum or a missing
                // EOF record, is reported as null.
                return null;
            }
            finally
            {
                // Runs after the stream above is closed, so the decrypted copy can be removed; the
                // second argument is passed through to the delete helper.
                IOOperation.SaveFileDelete(tempFile, 3);
            }
        }

        /// <summary>
        /// Static reads a line and trims whitespace off the front and back of the string
        /// </summary>
        /// <param name="reader">Reader to read line from</param>
        /// <returns>line that was trimmed and replaced of \t chars with spaces or null if EOF</returns>
        protected static string readLine(System.IO.TextReader reader)
        {
            string line = null;
            do
            {
                // Blank and whitespace-only lines are skipped, so callers only ever see null at
                // end of input or a non-empty line.
                line = reader.ReadLine();
                if (line != null)
                {
                    line = line.Trim();
                    line = line.Replace('\t', ' ');
                }
            }
            while (line != null && line == string.Empty);

            return line;
        }

        #endregion Static

        #region IDataFile Members

        #region Properties

        public string EpkFromFile { get; set; }

        public List<MemorySegment> MemorySegmentList { get { return this.mMemSegList; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets databytes into every segment in the memory segment array
        /// </summary>
        /// <param name="address">Starting address of dataIn</param>
        /// <param name="dataIn">Data that should be written to segments</param>
        /// <returns>True if all data has been copied</returns>
        public bool setDataBytes(uint address, byte[] dataIn)
        {
            uint lenIn = (uint)dataIn.Length;
            uint bytesCopied = 0;

            foreach (MemorySegment seg in this.mMemSegList)
            {
                // Bytes from the start of the segment to the end of the input range; zero or less
                // means the input ends before this segment begins.
                long lenAddrEnd = (long)address + (long)lenIn - (long)seg.Address;
                // Bytes from the start of the input to the end of the segment; zero or less means
                // the segment ends before the input begins.
                long segAddrEnd = (long)seg.Address + (long)seg.Size - (long)address;
                // Only segments that overlap the input range are written; bytes falling in gaps
                // between segments are not copied, so the result becomes false.
                if (lenAddrEnd > 0 && segAddrEnd > 0)
                {
                    // Example: segment 0x1000 size 0x100, input at 0x10F0 of 0x40 bytes:
                    // lenAddrEnd 0x130, segAddrEnd 0x10, so 0x10 bytes land at offset 0xF0.
                    uint lenToCopy = lenAddrEnd <= segAddrEnd ? (uint)lenAddrEnd : (uint)segAddrEnd;
                    
                    // Set the offset
                    uint offset = (uint)((address > seg.Address) ? (address - seg.Address) : 0);

                    // lenToCopy is limited to length of buffer to copy from
                    lenToCopy = (lenToCopy > lenIn) ? lenIn : lenToCopy;

                    // lenToCopy is limited to the room left in seg from offset
                    lenToCopy = (lenToCopy > seg.Size - offset) ? seg.Size - offset : lenToCopy;

                    // Check for segment overlapping
                    if (lenToCopy > seg.Size)
                    {
                        MemorySegment segBeyond = null;

                        // Zoom up to the segment beyond, allows for pasting everything that can be pasted instead of giving up at first segment
                        foreach (MemorySegment s in this.mMemSegList)
                        {
                            if (s.Address > seg.Address)
                            {
                                if (segBeyond == null || segBeyond.Address - seg.Address > s.Address - seg.Address)
                                {
                                    segBeyond = s;
                                }
                            }
                        }

                        // Limit the length of what we try to paste to fit the segment.
                        if (segBeyond != null)
                        {
                            // The length is cut so the write stops where the next higher segment
                            // starts; that segment takes its own share on its own pass of the
                            // outer loop.
                            lenToCopy = (lenToCopy > segBeyond.Address - address) ? segBeyond.Address - address : lenToCopy;
                        }
                    }

                    byte[] part = new byte[lenToCopy];
                    // Source index is the distance from the input start to the first byte written
                    // in this segment; it is zero when the input starts inside the segment.
                    Array.Copy(dataIn, seg.Address + offset - address, part, 0, part.Length);
                    seg.setDataBytes(offset, part);

                    bytesCopied += (uint)part.Length;
                }
            }

            // True only when every input byte landed in some segment; overlapping segments could
            // count a byte twice.
            return (bytesCopied == lenIn);
        }

        /// <summary>
        /// Gets a byte[] of the given length.  If length is greater than the file
        /// length, the rest of the data is left as 0x00.
        /// </summary>
        /// <param name="address">Offset of the file (address start).</param>
        /// <param name="length">Number of bytes to return starting at given offset</param>
        /// <param name="dataOut">The requested bytes.</param>
        /// <returns>true if file has all data</returns>
        public bool getDataBytes(uint address, uint length, out byte[] dataOut)
        {
            // Initialize all bytes to 0x00
            dataOut = new byte[length];

            // Track the number of bytes successfully copied
            uint bytesCopied = 0;

            foreach (MemorySegment seg in this.mMemSegList)
            {
                long lenAddrEnd = (long)address + (long)length - (long)seg.Address;
                // Same overlap test as in setDataBytes; non-overlapping segments add nothing and
                // their range stays 0x00.
                long segAddrEnd = (long)seg.Address + (long)seg.Size - (long)address;
                if (lenAddrEnd > 0 && segAddrEnd > 0)
                {
                    uint lenToCopy = lenAddrEnd <= segAddrEnd ? (uint)lenAddrEnd : (uint)segAddrEnd;

                    // Set the offset
                    uint offset = (uint)((address > seg.Address) ? (address - seg.Address) : 0);

                    // lenToCopy is limited to length of buffer to copy into
                    lenToCopy = (lenToCopy > length) ? length : lenToCopy;

                    // lenToCopy is limited to length of seg
                    lenToCopy = (lenToCopy > seg.Size) ? seg.Size : lenToCopy;

                    // Get the segment bytes
                    byte[] part = seg.getDataBytes(offset, lenToCopy);

                    // Copy them into the return array
                    Array.Copy(part, 0, dataOut, seg.Address + offset - address, part.Length);
                    // A request that spans a gap between segments returns false, though the
                    // covered bytes are still filled in.
                    bytesCopied += (uint)part.Length;
                }
            }

            // We're successful if we copied as many bytes as we wanted to.
            return (bytesCopied == length);
        }

        /// <summary>
        /// Gets the combined size of all segments in the data file.
        /// </summary>
        /// <returns>Total size of all MemorySegments combined</returns>
        public uint getSize()
        {
            uint size = 0;

            for (int i = mMemSegList.Count - 1; i >= 0; i--)
                size += mMemSegList[i].Size;

            return size;
        }

        /// <summary>
        /// Finds a memory segment that contains the specified address.
        /// </summary>
        /// <param name="address">Address to search for</param>
        /// <returns>Returns null if a segment is not found</returns>
        public MemorySegment findMemSeg(uint address)
        {
            // Search all segments looking for the address.
            for (int i = mMemSegList.Count - 1; i >= 0; i--)
            {
                MemorySegment seg = mMemSegList[i];
                // The end test is inclusive, so the address one past a segment's last byte still
                // matches it; segments are scanned from last to first.
                if (address >= seg.Address && address <= seg.Address + seg.Size)
                    return seg;
            }

            return null;
        }

        /// <summary>
        /// Finds all of the memory segments that contain the address of interest.
        /// </summary>
        /// <param name="address">The address to look for.</param>
        /// <param name="size">The size of address to look for.</param>
        /// <returns>List<MemorySegment> meeting search criteria.  If no segments meet search list is empty.</MemorySegment></returns>
        public List<MemorySegment> findMemSegs(uint address, int size)
        {
            List<MemorySegment> lst = new List<MemorySegment>();

            // Search all segments looking for the address.
            for (int i = MemorySegmentList.Count - 1; i >= 0; i--)
            {
                MemorySegment seg = MemorySegmentList[i];

                uint addr = seg.Address;
                // Last valid address of the segment; a zero-size segment would wrap this to a
                // large value.
                uint addrEnd = seg.Address + seg.Size - 1;

                // Any overlap of the range [address, address + size) with the segment counts;
                // segments are returned in reverse list order.
                if (addrEnd >= address && addr < (address + size))
                    lst.Add(seg);
            }
            return lst;
        }

        /// <summary>
        /// Checks if the EPK and magic number are at the expected address.
        /// </summary>
        /// <param name="epkAddress">Address where epk magic number and epk string are expected to exist.</param>
        /// <param name="expectedEPK">Expected EPK to be compared to data in epk address</param>
        /// <returns>true if address has magic number immediately followed by epk and EPK located is equal to expectedEPK</returns>
        public bool epkCheck(uint epkAddress, string expectedEPK)
        {
            // Address zero is treated as "no EPK address" and always fails the check.
            if (epkAddress == 0 ||
                string.IsNullOrEmpty(expectedEPK))
                return false;

            MemorySegment seg = findMemSeg(epkAddress);

            if (seg == null)
                return false;

            return seg.epkCheck(epkAddress, expectedEPK);
        }

        /// <summary>
        /// Check the EPK that was embedded in the HEX file with expectedEPK and see if it's the same.
        /// </summary>
        /// <param name="expectedEPK">Expected EPK to compared to data in epk address</param>
        /// <returns>True if the EPK read from the file is the same as expectedEPK</returns>
        public bool epkCheckFromFile(string expectedEPK)
        {
            // A file without the embedded EPK line never matches, even when expectedEPK is empty
            // too.
            if (string.IsNullOrEmpty(EpkFromFile))
                return false;

            return (EpkFromFile == expectedEPK);
        }

        #endregion Methods

        #endregion IDataFile Members

        #region Inherited Members

        // Override methods

        /// <summary>
        /// Save data in inherited HEX or S19 format
        /// </summary>
        /// <param name="fileName">File name that will be serialized</param>
        /// <param name="epk">Optional EPK that can be embedded into the header of the file.</param>
        /// <returns>true if sucessful in saving to file</returns>
        public abstract bool saveDataFile(string fileName, string epk);

        // Allow copy via ICloneable
        public abstract object Clone();

        // Use this to load from HEX or S19 file
        protected abstract bool loadDataFile(Stream stream);

        #endregion Inherited Members

        #region Members

        /// <summary>
        /// Segments of this size or smaller are merged with adjacent segments.
        /// </summary>
        private const uint MAX_SMALL_SEGMENT_SIZE = 32768;

        /// <summary>
        /// Segments found in data file.
        /// </summary>
        protected List<MemorySegment> mMemSegList = new List<MemorySegment>();

        #endregion Members

        #region Methods

        /// <summary>
        /// Sorts the memory segments array by segment address
        /// </summary>
        protected void sortSegments()
        {
            // Sorting by address comes before merging, which only joins list neighbours.
            mMemSegList.Sort(new MemSegAddressComparer());
        }

        /// <summary>
        /// Merges really small segments (32k or less) to next segment.
        /// </summary>
        protected void mergeSmallSegments()
        {
            bool didMerge = true;
            // Restarts the scan after every merge because removing an element shifts the indices;
            // passes repeat until a full pass merges nothing.
            while (didMerge)
            {
                didMerge = false;
                for (int i = 0; i < mMemSegList.Count - 1; i++)
                {
                    MemorySegment seg1 = mMemSegList[i];
                    MemorySegment seg2 = mMemSegList[i + 1];

                    // One side being small is enough; two large segments are never joined, even
                    // when contiguous.
                    if(seg1.Size <= MAX_SMALL_SEGMENT_SIZE || seg2.Size <= MAX_SMALL_SEGMENT_SIZE)
                    {
                        // Only exact contiguity merges, so a gap of even one byte keeps segments
                        // apart.
                        if ((seg1.Address + seg1.Size) == seg2.Address)
                        {
                            seg1.mergeSegment(seg2);
                            mMemSegList.RemoveAt(i + 1);
                            didMerge = true;
                            break;
                        }
                    }
                }
            }
        }

        protected void copy(DataFileBase src)
        {
            // Segments are cloned, so changes to the copy do not reach the source segments;
            // existing segments in this list are kept and the clones are appended.
            for (int i = 0; i < src.mMemSegList.Count; i++)
                mMemSegList.Add(src.MemorySegmentList[i].Clone() as MemorySegment);
        }

        #endregion Methods

        private sealed class MemSegAddressComparer : IComparer<MemorySegment>
        {
            public int Compare(
                MemorySegment x,
                MemorySegment y)
            {
                // Equal addresses compare as equal, so the order of duplicate-address segments
                // after List.Sort is not fixed.
                if (x.Address < y.Address)
                    return -1;
                else if (x.Address == y.Address)
                    return 0;

                return 1;
            }
        }
    }
}
