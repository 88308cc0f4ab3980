/*
 * Describes a calibration characteristic: address, limits, byte order, bit mask, axis
 * descriptions, refresh settings, and its conversion method and record layout. Two members compute
 * values from these. MaxRefreshRate turns the refresh setting into milliseconds, and
 * GetFncValueSingleSize gives the byte width of one function value for a record layout passed in
 * by the caller.
 */
using System;
using RaceCon.A2L.Properties;
using RaceCon.Model;


namespace RaceCon.A2L
{
  public sealed class A2LCharacteristic
  {
    public string Name { get; internal set; }
    public string Description { get; internal set; }

    /// <summary>
    /// Contains the display format. Overwrites the display format
    /// definitions given by the conversion method.
    /// </summary>
    public string Format { get; internal set; }
    public uint Address { get; internal set; }
    public double Min { get; internal set; }
    public double Max { get; internal set; }
    public double ExtendedMin { get; internal set; }
    public double ExtendedMax { get; internal set; }
    public ByteOrders ByteOrder { get; internal set; }
    public uint Bitmask { get; internal set; }
    public bool Readonly { get; internal set; }
    public ushort Number { get; internal set; }
    public A2LAxisDescription[] AxisDescription { get; internal set; }
    public A2LMaxRefresh MaxRefresh { get; internal set; }
    public A2LCharacteristicType A2LCharacteristicType { get; internal set; }
    public int IndexBase { get; internal set; }
    public double StepSize { get; internal set; }

    /// <summary>
    /// Contains a physical unit. Overwrites the unit definitions given by the conversion method.
    /// </summary>
    public string PhysUnit { get; internal set; }

    public A2LCompuMethod RefCompuMethod { get; internal set; }
    public A2LRecordLayout RefRecordLayout { get; internal set; }

    internal string CompuMethodName;
    internal string RecordLayoutName;

    #region A2L Characteristic related logic

    /// <summary>
    /// Scales MaxRefresh.Rate by its unit into milliseconds, e.g. Rate 5 with SU_10MSEC gives 50
    /// and Rate 2 with SU_1SEC gives 2000.
    /// </summary>
    public long MaxRefreshRate
    {
      get
      {
        switch (MaxRefresh.ScalingUnit)
        {
          case A2LScalingUnit.SU_1USEC:
          case A2LScalingUnit.SU_10USEC:
          case A2LScalingUnit.SU_100USEC:
          case A2LScalingUnit.SU_WHEN_FRAME_AVAILABLE:
            // Sub-millisecond units and frame-driven refresh all become 1 ms, whatever Rate holds.
            return 1;
          case A2LScalingUnit.SU_1MSEC:
            return MaxRefresh.Rate;
          case A2LScalingUnit.SU_10MSEC:
            return MaxRefresh.Rate * 10;
          case A2LScalingUnit.SU_100MSEC:
            return MaxRefresh.Rate * 100;
          case A2LScalingUnit.SU_1SEC:
            return MaxRefresh.Rate * 1000;
          case A2LScalingUnit.SU_10SEC:
            return MaxRefresh.Rate * 10000;
          case A2LScalingUnit.SU_1MIN:
            return MaxRefresh.Rate * 1000 * 60;
          case A2LScalingUnit.SU_1HOUR:
            return MaxRefresh.Rate * 1000 * 60 * 60;
          case A2LScalingUnit.SU_1DAY:
            return MaxRefresh.Rate * 1000 * 60 * 60 * 24;
          default:
            // Any scaling unit not listed above yields 0.
            return 0;
        }
      }
    }

    /// <summary>
    /// Used for Calculating Memory consumed by the list
    /// </summary>
    /// <param name="recordLayout"></param>
    /// <returns></returns>
    public int GetFncValueSingleSize(A2LRecordLayout recordLayout)
    {
      // Only the FncValues data type of the layout argument decides the size; the characteristic's
      // own RefRecordLayout is not read here.
      switch (recordLayout.FncValues.DataType)
      {
        // Any data type outside the eight listed cases throws, with the data type name as the
        // message.
        default: throw new NotSupportedException(recordLayout.FncValues.DataType.ToString());

        // Sizes are 1 byte for 8-bit types, 2 for 16-bit, 4 for 32-bit integers and FLOAT32, and 8
        // for FLOAT64.
        case DataTypes.BYTE:
        case DataTypes.SBYTE:
          return 1;
        case DataTypes.WORD:
        case DataTypes.SWORD:
          return sizeof(ushort);
        case DataTypes.LONG:
        case DataTypes.SLONG:
        case DataTypes.FLOAT32:
          return sizeof(uint);
        case DataTypes.FLOAT64:
          return sizeof(ulong);
      }
    }

    #endregion
  }
}
