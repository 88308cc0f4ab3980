using System;
using RaceCon.Model;


namespace RaceCon.A2L
{
  /// <summary>
  /// Describes one axis of a characteristic: limits, conversion, and either a referenced axis
  /// points object, a measurement or fixed axis values.
  /// </summary>
  public sealed class A2LAxisDescription
  {
    /// <summary>
    /// NO_INPUT_QUANTITY is the name of inputs quantities without reference to a measurement signal.
    /// </summary>
    public const string NoInputQuantity = "NO_INPUT_QUANTITY";

    /// <summary>
    /// Name held by the parser until RefMeasurement is resolved.
    /// </summary>
    internal string Measurement;
    public A2LAxisType AxisType { get; internal set; }
    internal string CompuMethod;
    public short MaxAxisPoints { get; internal set; }
    public double LowerLimit { get; internal set; }
    public double UpperLimit { get; internal set; }
    public string Format { get; internal set; }
    internal string AxisPtsRef;
    public double LowerLimitExt { get; internal set; }
    public double UpperLimitExt { get; internal set; }
    public A2LDepositType DepositType { get; internal set; }
    public MonotonyType Monotony { get; internal set; }
    public A2LFixAxisPar FixAxisPar { get; internal set; }

    /// <summary>
    /// Contains a physical unit. Overwrites the unit definitions given by the axis conversion method.
    /// </summary>
    public string PhysUnit { get; internal set; }

    /// <summary>
    /// Contains the composition method
    /// </summary>
    public A2LCompuMethod RefCompuMethod { get; internal set; }

    /// <summary>
    /// Contains the axis points measurement directly.
    /// </summary>
    public A2LAxisPts RefAxisPts { get; internal set; }

    /// <summary>
    /// Contains the measurement object directly.
    /// </summary>
    public A2LMeasurement RefMeasurement { get; internal set; }

    public sealed class A2LFixAxisPar
    {
      public readonly A2LFixAxisType Type;
      // ===================
      public readonly double[] AxisPts;

      /// <summary>
      /// Creates an axis with distributed axis points (FIX_AXIS_PAR_DIST)
      /// </summary>
      /// <param name="offset"></param>
      /// <param name="shiftDistance"></param>
      /// <param name="numberApo"></param>
      internal A2LFixAxisPar(double offset, double shiftDistance, int numberApo)
      {
        Type = A2LFixAxisType.FixAxisParDist;

        // Points are evenly spaced, e.g. offset 0, distance 5 and 3 points gives 0, 5, 10.
        AxisPts = new double[numberApo];
        for (int i = 0; i < numberApo; ++i)
          AxisPts[i] = offset + i * shiftDistance;
      }
      /// <summary>
      /// Creates an axis with an offset, a shiftDistance and a number of axis points (FIX_AXIS_PAR)
      /// </summary>
      /// <param name="maxAxisPoints"></param>
      /// <param name="offset"></param>
      /// <param name="shiftDistance"></param>
      /// <param name="numberApo"></param>
      internal A2LFixAxisPar(int maxAxisPoints, double offset,
        double shiftDistance, int numberApo)
      {
        Type = A2LFixAxisType.FixAxisPar;

        // The array is sized by maxAxisPoints, so entries past numberApo stay 0.
        AxisPts = new double[maxAxisPoints];
        // The distance is a power of two exponent, e.g. shiftDistance 3 gives a step of 8.
        double multiplier = Math.Pow(2.0, shiftDistance); // shift
        for (int apo = 0; apo < numberApo; ++apo)
          AxisPts[apo] = offset + apo * multiplier;
      }

      /// <summary>
      /// Creates an axis with a fixed list of axis-points (FIX_AXIS_PAR_LIST)
      /// </summary>
      /// <param name="values"></param>
      internal A2LFixAxisPar(double[] values)
      {
        Type = A2LFixAxisType.FixAxisParList;

        // The caller's array is used as is.
        AxisPts = values;
      }
    }
  }
}
