/*
 * Holds an offset, a size and a CRC value as one small value-type record.
 */
namespace RaceCon.FileWriter
{
    internal struct LocationInfo
    {
        internal int Offset;
        internal int Size;
        internal uint Crc;
    }
}
