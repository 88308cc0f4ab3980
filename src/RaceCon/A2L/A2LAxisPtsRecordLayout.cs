/*
 * Plain value holding an axis points entry's position, data type, index order and address type,
 * settable only within the assembly.
 */
namespace RaceCon.A2L
{
  public struct A2LAxisPtsRecordLayout
  {
    public short Position { get; internal set; }
    public DataTypes DataType { get; internal set; }
    public A2LIndexOrder IndexOrder { get; internal set; }
    public A2LAddrType AddrType { get; internal set; }
  }
}
