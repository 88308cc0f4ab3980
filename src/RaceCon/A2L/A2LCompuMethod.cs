/*
 * Defines the base for conversions between raw and physical values, plus an identity variant. That
 * variant backs the shared Default and passes values through unchanged, with unit none and format
 * 8.2.
 */
namespace RaceCon.A2L
{
  public abstract class A2LCompuMethod
  {
    public const string NoCompuMethod = "NO_COMPU_METHOD";
    /// <summary>
    /// One shared identity instance whose name equals the NoCompuMethod text.
    /// </summary>
    public static readonly A2LCompuMethod Default = new A2LCompuMethodDefault("NO_COMPU_METHOD");

    protected internal A2LCompuMethodType mMethodType;
    public A2LCompuMethodType Type { get { return mMethodType; } }

    public readonly string Name;
    public abstract string Unit { get; }
    protected internal const string NoUnit = "none";
    protected internal string mUnit;
    public virtual string A2lUnit { get { return mUnit; } set { mUnit = value; } }

    public abstract string Format { get; set; }

    public abstract double ToPhysical(double rawValue);
    public abstract double ToRaw(double physicalValue, bool isFloat);
    public abstract override string ToString();


    public A2LCompuMethod(string name)
    {
      Name = name;
    }
  }

  public sealed class A2LCompuMethodDefault : A2LCompuMethod
  {
    private const string DefaultFormat = @"8.2";
    private const string DefaultValue = @"x";

    public override string Unit { get { return NoUnit; } }
    /// <summary>
    /// Always returns none; the inherited setter still writes mUnit, but this getter never reads
    /// it.
    /// </summary>
    public override string A2lUnit { get { return NoUnit; } }


    /// <summary>
    /// Assignments are ignored, so Format always stays 8.2.
    /// </summary>
    public override string Format { get { return DefaultFormat; } set { } }


    public override double ToPhysical(double rawValue)
    {
      return rawValue;
    }

    public override double ToRaw(double physicalValue, bool isFloat)
    {
      return physicalValue;
    }

    public override string ToString()
    {
      return DefaultValue;
    }

    internal A2LCompuMethodDefault(string name)
      : base(name)
    {
      mMethodType = A2LCompuMethodType.IDENTICAL;
    }
  }
}
