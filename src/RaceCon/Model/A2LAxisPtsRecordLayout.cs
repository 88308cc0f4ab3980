/*
 * Pairs a position with data type, index order and address type for axis points in a record
 * layout. All four are settable, and a default value leaves each at zero.
 */
namespace RaceCon.Model
{
    public struct A2LAxisPtsRecordLayout
    {
        public A2LAxisPtsRecordLayout(short position, A2LDataType dataType, A2LIndexOrder indexInrOrDecr,
                                      A2LAddrType addrType) : this()
        {
            Position = position;
            DataType = dataType;
            IndexIncrOrDecr = indexInrOrDecr;
            AddrType = addrType;
        }

        public short Position { get; set; }
        public A2LDataType DataType { get; set; }
        public A2LIndexOrder IndexIncrOrDecr { get; set; }
        public A2LAddrType AddrType { get; set; }
    }
}
