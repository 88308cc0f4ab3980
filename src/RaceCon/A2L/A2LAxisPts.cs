/*
 * Describes an axis-points object: its memory address, byte order, point count, limits, deposit
 * and monotony settings, and the conversion method and record layout it refers to. Every setter is
 * internal, so values are filled in inside the library and only read from outside it.
 */
using RaceCon.Model;

namespace RaceCon.A2L
{
  public sealed class A2LAxisPts
  {
    public uint Address { get; internal set; }
    public string Name { get; internal set; }
    public string MeasurementName { get; internal set; }
    public string Description { get; internal set; }
    public ByteOrders ByteOrder { get; internal set; }
    public short MaxAxisPts { get; internal set; }
    public string Format { get; internal set; }
    public double Min { get; internal set; }
    public double Max { get; internal set; }
    public double MaxDiff { get; internal set; }
    public A2LDepositType DepositType { get; internal set; }
    public MonotonyType Monotony { get; internal set; }
    public bool Readonly { get; internal set; }

    /// <summary>
    /// Contains a physical unit. Overwrites the unit definitions given by the axis conversion method.
    /// </summary>
    public string PhysUnit { get; internal set; }

    public A2LCompuMethod RefCompuMethod { get; internal set; }
    public A2LRecordLayout RefRecordLayout { get; internal set; }

    /// <summary>
    /// These keep the plain names of the conversion method and record layout, separate from
    /// RefCompuMethod and RefRecordLayout, which hold the objects themselves.
    /// </summary>
    internal string CompuMethodName;
    internal string RecordLayoutName;

    /// <summary>
    /// Returns Name as stored, so an unset name gives null.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
  }
}
