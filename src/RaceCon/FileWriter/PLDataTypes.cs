/*
 * Enumerates 16-bit type codes for bit-vector, unsigned, floating-point and signed types from 8 to
 * 64 bits, plus NONE as zero.
 */
using System;

namespace RaceCon.FileWriter
{
    public enum PLDataTypes : UInt16
    {
        NONE = 0x00,

        BVEC8 = 0x0101,
        BVEC16 = 0x0201,
        BVEC32 = 0x0401,
        BVEC64 = 0x0801,

        UINT8 = 0x4101,
        UINT16 = 0x4201,
        UINT32 = 0x4401,
        UINT64 = 0x4801,

        FLOAT32 = 0x8401,
        FLOAT64 = 0x8801,

        SINT8 = 0xC101,
        SINT16 = 0xC201,
        SINT32 = 0xC401,
        SINT64 = 0xC801
    }
}
