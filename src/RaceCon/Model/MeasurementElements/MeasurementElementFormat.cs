using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.A2L;
using RaceCon.GuiLayer;
using RaceCon.Licensing;

namespace RaceCon.Model.MeasurementElements
{
  /// <summary>
  /// Base class for all number based elements.
  /// </summary>
  public abstract class MeasurementElementFormat : MeasurementElementMinMax
  {
    #region Members

    /// <summary>
    /// The Unit - used or calculated - during measuring and/or calibration.
    /// </summary>
    private protected string mUnit = String.Empty;
    /// <summary>
    /// Format of the displayed value.
    /// </summary>
    private ValueObjectType mDisplayFormat;
    /// <summary>
    /// Count of digits after decimal sign.
    /// </summary>
    private protected uint mDecimalCount = 0;
    /// <summary>
    /// Stores the calculated auto cell width
    /// </summary>
    private protected int[] mAutoCellWidth = { 100, 40 };

    #endregion

    #region Constructor

    private protected MeasurementElementFormat() { }

    private protected MeasurementElementFormat(string name, Point location)
      : base(name, location) { }

    private protected MeasurementElementFormat(string name, string description, Rectangle bounds)
      : base(name, description, bounds) { }

    #endregion

    #region Methods

    /// <summary>
    /// Get valid Properties
    /// </summary>
    /// <returns>Properties collection</returns>
    protected override PropertyDescriptorCollection prepareProperties()
    {
      PropertyDescriptorCollection properties = base.prepareProperties();
      Signals.IDragDropChannelType ch = getLinkedDragDropElement() as Signals.IDragDropChannelType;
      
      // Channels with 64-bit integer types cannot use the Format choice, so the property is hidden
      // for them. Without a linked channel, Format stays visible.
      bool isTextChannel = ch != null && (ch.DataType == DataTypes.A_INT64 || ch.DataType == DataTypes.A_UINT64);
      PropertyDescriptorCollection shownProperties = new PropertyDescriptorCollection(null);
      // Walks backwards, so shownProperties holds the remaining properties in reverse order of the
      // base collection.
      for (int i = properties.Count - 1; i >= 0; i--)
      {
        if (isTextChannel && properties[i].Name == "Format")
          continue;
        shownProperties.Add(properties[i]);
      }
      return shownProperties;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Get or Set the unit.
    /// </summary>
    [Filter]
    [Category("Data ")]
    [DefaultValue("")]
    [Description("The value's unit.")]
    public string Unit
    {
      get { return mUnit; }
      set
      {
        // Also filled from the linked channel's unit when an old project with an empty unit is
        // loaded.
        SetValue(ref mUnit, value);
      }
    }

    /// <summary>
    /// This member is used to store the automatic calculated cell width
    /// </summary>
    [Browsable(false)]
    public int[] AutoCellWidth
    {
      get { return mAutoCellWidth; }
      set
      {
        // Holds computed widths, yet it still goes through SetValue like user-edited properties.
        // The default holds two entries.
        SetValue(ref mAutoCellWidth, value);
      }
    }

    /// <summary>
    /// Decimal count to display if Format is set to Physical.
    /// </summary>
    [Filter]
    [Category("Data ")]
    [DefaultValue(0L)]
    [DisplayName("Decimal places")]
    [Description("The decimal count to display if the format is set to physical.")]
    [XmlElement("DecimalCount")]
    public uint DecimalPlaces
    {
      get { return mDecimalCount; }
      set
      {
        // Values above 15 are clamped to 15 rather than rejected. For example, 20 is stored as 15.
        SetValue(ref mDecimalCount, Math.Min(15, value));
      }
    }

    /// <summary>
    /// Get or Set the displayed format.
    /// </summary>
    [Filter]
    [Category("Data ")]
    [DefaultValue(ValueObjectType.Physical)]
    [DisplayName("Value Format")]
    [Description("The Format of the received value.")]
    [TypeConverter(typeof(EnumDesc))]
    public ValueObjectType Format
    {
      get { return mDisplayFormat; }
      set
      {
        // Ascii is never stored. It is replaced by Physical, so this property never returns Ascii.
        if (value == ValueObjectType.Ascii)
        {
          value = ValueObjectType.Physical;
        }
        SetValue(ref mDisplayFormat, value);
      }
    }
    #endregion
  }
}
