/*
 * Pairs a position with data type, index mode and address type for function values. All four are
 * settable and zero-valued by default.
 */
using RaceCon.A2L;

namespace RaceCon.Model
{
    public struct A2LFunctionValue
    {
        public A2LFunctionValue(short position, DataTypes dataType, A2LIndexMode indexMode,
                                A2LAddrType addrType) : this()
        {
            Position = position;
            DataType = dataType;
            IndexMode = indexMode;
            AddrType = addrType;
        }

        public short Position { get; set; }
        public DataTypes DataType { get; set; }
        public A2LIndexMode IndexMode { get; set; }
        public A2LAddrType AddrType { get; set; }
    }
}
