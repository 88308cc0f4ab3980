/*
 * Pairs a short number with an A2L data type in a mutable value type.
 */
namespace RaceCon.Model
{
    public struct A2LAblDataType
    {
        public A2LAblDataType(short number, A2LDataType dataType) : this()
        {
            Number = number;
            DataType = dataType;
        }

        public short Number { get; set; }
        public A2LDataType DataType { get; set; }
    }
}
