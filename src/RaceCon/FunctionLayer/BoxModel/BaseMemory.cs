/*
 * Holds a device's memory segments and stores or loads them with the BoxElement binary formatter.
 * On load, it recomputes the validity flag of older segments. It can also export selected page
 * kinds to an S19 or hex data file, and it clips an address range to a page.
 */
using RaceCon.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace RaceCon.FunctionLayer.BoxModel
{
    /// <summary>
    /// Required by the binary formatter, which writes the whole object including mSegments.
    /// </summary>
    [Serializable]
    public sealed class BaseMemory
    {
        public static BaseMemory deserialize(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return deserialize(stream);
            }
        }

        public static BaseMemory deserialize(Stream stream)
        {
            var formatter = BoxElementBinaryFormatter.Create();
            var memory = (BaseMemory)formatter.Deserialize(stream);

            // An older segment marked invalid becomes valid if any byte differs from 0xFF; data
            // that is all 0xFF stays invalid. Its version is then raised so the check does not
            // repeat once the memory is saved again.
            for (int idx = memory.Segments.Length - 1; idx >= 0; --idx)
            {
                var segment = memory.Segments[idx];
                if (segment.Version < DeviceMemorySegment.mCurrentSegmentVersion && segment.IsDataValid == false)
                {
                    for (int i = 0; i < segment.Data.Length; ++i)
                    {
                        if (segment.Data[i] != 0xFF)
                        {
                            segment.IsDataValid = true;
                            break;
                        }
                    }

                    // After trying to fix validity, set the version to the current one.
                    segment.Version = DeviceMemorySegment.mCurrentSegmentVersion;
                }
            }

            return memory;
        }

        /// <summary>
        /// Clips the range from address to address + length to the page. For example, a page at
        /// 0x1000 of length 0x100 with address 0x0F80 and length 0x100 gives address 0x1000 and
        /// length 0x80. An empty page or a range with no overlap leaves both values unchanged.
        /// </summary>
        public static void ReduceToDefinedPage(sPage page, ref uint address, ref uint length)
        {
            if (page.Length == 0)
            {
                return;
            }

            if ((address >= (page.Address + page.Length)) || ((address + length) <= page.Address))
            {
                return;
            }

            uint upperBoundary = Math.Min(page.Address + page.Length, address + length);

            if (page.Address > address)
            {
                address = page.Address;
            }
            length = upperBoundary - address;
        }

        public BaseMemory(DeviceMemorySegment[] segments)
        {
            mSegments = segments;
        }

        public DeviceMemorySegment[] Segments
        {
            get
            {
                return mSegments;
            }
        }

        /// <summary>
        /// Matches PageKind by equality, unlike save2File, which tests flag bits. Returns the
        /// summed data length of the matching segments.
        /// </summary>
        public uint getSegsList(DevicePage pageType, out List<DeviceMemorySegment> segList)
        {
            segList = new List<DeviceMemorySegment>();
            uint length = 0;
            for (int i = 0; i < mSegments.Length; ++i)
            {
                DeviceMemorySegment seg = mSegments[i];
                if (seg.PageKind == pageType)
                {
                    length += (uint)seg.Data.Length;
                    segList.Add(seg);
                }
            }

            return length;
        }

        public bool save2File(string filename, DevicePage pages, string epk, byte recordLength = 16)
        {
            // An extension that starts with ".s19", in any case, selects S19; every other name
            // gets the hex writer with the given record length.
            FileWriter.IDataFile file = Path.GetExtension(filename).ToLower().StartsWith(".s19")
                                          ? new FileWriter.DataFileS19()
                                          : (FileWriter.IDataFile)new FileWriter.DataFileHex(recordLength);

            foreach (var memSegment in mSegments)
            {
                // A segment is exported when its PageKind shares any bit with pages.
                if ((memSegment.PageKind & pages) != 0)
                {
                    file.MemorySegmentList.Add(new FileWriter.MemorySegment(memSegment.Address, memSegment.Data));
                }
            }

            return file.saveDataFile(filename, epk);
        }

        public void serialize(string filename)
        {
            var basePath = Common.IOOperation.GetDirectoryName(filename);
            // Creates a missing target directory first; an empty directory part means the current
            // directory is used.
            if (!String.IsNullOrEmpty(basePath) && Directory.Exists(basePath) == false)
            {
                Directory.CreateDirectory(basePath);
            }

            // FileMode.Create overwrites any existing file.
            using (FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                var formatter = BoxElementBinaryFormatter.Create();
                formatter.Serialize(stream, this);
            }
        }

        private readonly DeviceMemorySegment[] mSegments;
    }
}
