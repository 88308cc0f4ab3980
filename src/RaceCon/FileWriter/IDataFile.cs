/*
 * Contract for a data file held as a list of memory segments addressed by uint. It covers byte
 * reads and writes at an address, segment lookup by address or range, saving, and EPK checks
 * against an address or the file.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.FileWriter
{
    /// <summary>
    /// A data file made of memory segments.
    /// </summary>
    public interface IDataFile : ICloneable
    {
        List<MemorySegment> MemorySegmentList { get; }

        bool saveDataFile(string fileName, string epk);

        bool setDataBytes(uint address, byte[] data);

        bool getDataBytes(uint address, uint length, out byte[] data);

        uint getSize();

        MemorySegment findMemSeg(uint address);

        List<MemorySegment> findMemSegs(uint address, int size);

        bool epkCheck(uint epkAddress, string expectedEPK);

        bool epkCheckFromFile(string expectedEPK);
    }
}
