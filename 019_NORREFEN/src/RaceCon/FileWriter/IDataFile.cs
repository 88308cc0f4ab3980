using System;
using System.Collections.Generic;

namespace RaceCon.FileWriter
{
    /// <summary>
    /// abilities of data structore BinaryFile
    /// </summary>
    public interface IDataFile : ICloneable
    {
        /// <summary> save the data into a file </summary>
        bool saveDataFile(string fileName);

        /// <summary> set data at given address </summary>
        bool setDataBytes(UInt32 address, byte[] data);

        /// <summary> get data at given address  </summary>
        bool getDataBytes(UInt32 address, UInt32 length, out byte[] data);

        /// <summary> get the size of the file = biggest address </summary>
        UInt32 getSize();

        /// <summary> find the memory segment at given address </summary>
        MemorySegment findMemSeg(UInt32 address);

        /// <summary> find the memory segments that overlap with address and size </summary>
        List<MemorySegment> findMemSegs(UInt32 address, int size);

        /// <summary> read and compare EPK to expected </summary>
        bool epkCheck(UInt32 epkAddress, string expectedEPK);


        /// <summary>
        /// The segments held by the file, which findMemSeg and findMemSegs search by address. The
        /// property is read-only, but the returned list itself could still be modified through the
        /// reference. Addresses are unsigned 32-bit values, while findMemSegs takes its size as a
        /// signed int.
        /// </summary>
        List<MemorySegment> MemorySegmentList
        {
            get;
        }
    }   // IDataFile

}   // RaceCon.FileWriter
