/*
 * Holds five short alignment values, one per data size from byte to 64-bit IEEE float.
 */
namespace RaceCon.Model
{
    public struct A2LAlignment
    {
        public short Byte { get; set; }

        public short Word { get; set; }

        public short Long { get; set; }

        public short Float32IEEE { get; set; }

        public short Float64IEEE { get; set; }
    }
}
