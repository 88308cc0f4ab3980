using System;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using App.Properties;
using System.Drawing.Drawing2D;
using RaceCon.Licensing;
using NORREFEN.Ixdalin.Controls;

namespace RaceCon.Model.MeasurementElements
{
  /// <summary>
  /// This is the MeasurementElement class for MeasurementElements which 
  /// need an AlarmMin and AlarmMax to be defended.
  /// </summary>
  public abstract class MeasurementElementMinMax : MeasurementElementTitled
  {
    /// <summary>
    /// Properties category name for scaling properties.
    /// </summary>
    protected const string mScaleCat = "Scale " ;

    /// <summary>
    /// Minimum value of measurement value.
    /// </summary>
    protected double mMinimum;

    /// <summary>
    /// Maximum value of measurement value.
    /// </summary>
    protected double mMaximum = 100;

    /// <summary>
    /// High alarms value of measurement values.
    /// </summary>
    protected double mAlarmHigh = 100;
    /// <summary>
    /// Alarm lower value of this measurement element.
    /// </summary>
    protected double mAlarmLow;

    /// <summary>
    /// Are the frontiers turned to visible or not?
    /// </summary>
    protected bool mAlarmHighEnabled = true;

    /// <summary>
    /// Are the frontiers turned to visible or not?
    /// </summary>
    protected bool mAlarmLowEnabled = true;

    /// <summary>
    /// Drawing mode of this gauge.
    /// </summary>
    private DrawingModes mDrawingMode;

    /// <summary>
    /// Height of the frontier measures.
    /// </summary>
    protected uint mAlarmFrontiersHeight = 110;

    /// <summary>
    /// Are the alamrs flashing?
    /// </summary>
    private bool mAlarmBlinking = true;

    /// <summary>
    /// Color of the alarm high in ARGB.
    /// </summary>
    private int mAlarmHighColorARGB = Color.Red.ToArgb();

    /// <summary>
    /// Color of the low alarm.
    /// </summary>
    private int mAlarmLowColorARGB = Color.Orange.ToArgb();

    /// <summary>
    /// Style of alarm drawing.
    /// </summary>
    private AlarmFrontierStyles mAlarmFrontiersStyle;

    /// <summary>
    /// Alpha value of the alarm frontiers as it has been defined.
    /// </summary>
    private byte mAlarmFrontiersColorAlpha = 255;

    /// <summary>
    /// The style of the dashed frontiers.
    /// </summary>
    private DashStyle mAlarmFrontiersDashStyle = DashStyle.Dot;

    /// <summary>
    /// Alpha value of the alarm triangle area.
    /// </summary>
    private byte mAlarmLayerColorAlpha = 140;

    /// <summary>
    /// Pen width of the dashed frontiers.
    /// </summary>
    private uint mAlarmFrontiersWidth = 4;

    /// <summary>
    /// Flag for having to set the min/max parameters from the linked source.
    /// </summary>
    private bool mMeasElemMinMaxSet;

    /// <summary>
    /// Initializes a new instance of the <see cref="MeasurementElementMinMax"/> class.
    /// </summary>
    public MeasurementElementMinMax() : base() {}

    /// <summary>
    /// Constructor for the MeasurementElement box which is required by
    /// the implemented IPositionable interface.
    /// </summary>
    /// <param name="name">New name of this MeasurementElement.</param>
    /// <param name="location">Initial upper left location of this box.</param>
    private protected MeasurementElementMinMax(string name, Point location)
      : base(name, location) { }

    /// <summary>
    /// Constructor setting the Name and Bounds of this Box.
    /// </summary>
    /// <param name="name">New name of this MeasurementElement.</param>
    /// <param name="bounds">Dimension of this element.</param>
    protected MeasurementElementMinMax(string name, String description, Rectangle bounds) : base(name, description, bounds) { }

    #region MeasurementElement overrides
    /// <summary>
    /// Update properties from newly linked source.
    /// </summary>
    /// <param name="linkedElement">Source of the linked element.</param>
    /// <param name="action"></param>
    private protected override void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
    {
      // The range is taken from a channel only once per element; the flag is set even when nothing
      // was copied, so a later relink keeps the user's scale.
      if (!mMeasElemMinMaxSet)
      {
        // Imported elements keep their stored range but are still marked as set, so a first link
        // after import does not overwrite it.
        if (!IsImport)
        {
          IDragDropChannelType linkedChannel = linkedElement as IDragDropChannelType;
          // A paste brings the copied element's own range along, so only a fresh link from a
          // channel changes the scale and alarms.
          if ((linkedChannel != null) && action != LinkAction.Pasted)
          {
            setMinMax(linkedChannel.Min, linkedChannel.Max);
          }
        }
        mMeasElemMinMaxSet = true;
      }
      // The base runs after the range is set and on every link, whether or not the range was
      // taken.
      base.setPropsFromNewLink(linkedElement, action);
    }

    #endregion
    #region Element properties
    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [CategoryAttribute("Gauge"), DefaultValue(DrawingModes.Normal)]
    public DrawingModes DrawingMode
    {
      get { return mDrawingMode; }
      set { SetValue(ref mDrawingMode, value); }
    }

    /// <summary>
    /// Maximum and Minimum are written without checks, so Minimum may end up above Maximum; code
    /// that draws the scale gets the values as given.
    /// </summary>
    [FilterAttribute]
    [Description("The end value of the scale."), CategoryAttribute("Data "), DefaultValue(100)]
    public virtual double Maximum
    {
      get { return mMaximum; }
      set { SetValue(ref mMaximum, value); }
    }

    [FilterAttribute]
    [Description("The start value of the scale."), CategoryAttribute("Data "), DefaultValue(0)]
    public virtual double Minimum
    {
      get { return mMinimum; }
      set { SetValue(ref mMinimum, value); }
    }

    /// <remarks/>
    [DefaultValue(4)]
    public virtual uint AlarmFrontiersWidth
    {
      get => mAlarmFrontiersWidth;
      set => SetValue(ref mAlarmFrontiersWidth, value);
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [CategoryAttribute("Colors"), DefaultValue(140)]
    public virtual byte AlarmLayerColorAlpha
    {
      get { return mAlarmLayerColorAlpha; }
      set { SetValue(ref mAlarmLayerColorAlpha, value); }
    }

    /// <remarks/>
    [DefaultValue(AlarmFrontierStyles.Dashed)]
    public virtual AlarmFrontierStyles AlarmFrontiersStyle
    {
      get => mAlarmFrontiersStyle;
      set => SetValue(ref mAlarmFrontiersStyle, value);
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [CategoryAttribute("Alarm"), DefaultValue(true)]
    public virtual bool AlarmBlinking
    {
      get { return mAlarmBlinking; }
      set { SetValue(ref mAlarmBlinking, value); }
    }


    /// <summary>
    /// AlarmHigh is not kept within Minimum and Maximum here; only setMinMax moves it along with
    /// the range.
    /// </summary>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [DisplayName("Alarm high"), CategoryAttribute("Data "), DefaultValue(100d)]
    public virtual double AlarmHigh
    {
      get { return mAlarmHigh; }
      set
      {
        SetValue(ref mAlarmHigh, value);
      }
    }

    [FilterAttribute(FilterKind.xmlSerialize)]
    [DisplayName("Alarm low"), CategoryAttribute("Data "), DefaultValue(0d)]
    public virtual double AlarmLow
    {
      get { return mAlarmLow; }
      set
      {
        SetValue(ref mAlarmLow, value);
      }
    }

    /// <remarks/>
    [Browsable(false)]
    [DefaultValue(-65536)]
    public int AlarmHighColorARGB
    {
      // Raw ARGB accessor for XML; the setter writes the field directly without SetValue, so
      // loading a file raises no change notification. The default -65536 is Color.Red as ARGB.
      get { return mAlarmHighColorARGB; }
      set { mAlarmHighColorARGB = value; }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [XmlIgnore]
    [CategoryAttribute("Colors")]
    public virtual Color AlarmHighColor
    {
      // Colour form for the property grid, built from the serialized ARGB field; XmlIgnore keeps
      // it out of the file so the colour is stored once.
      get { return Color.FromArgb(mAlarmHighColorARGB); }
      set
      {
        SetValue(ref mAlarmHighColorARGB, value.ToArgb());
      }
    }

    /// <remarks/>
    [Browsable(false)]
    [DefaultValue(-23296)]
    public int AlarmLowColorARGB
    {
      // -23296 is Color.Orange as ARGB, the same as the field initialiser.
      get { return mAlarmLowColorARGB; }
      set { mAlarmLowColorARGB = value; }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [XmlIgnore]
    [CategoryAttribute("Colors")]
    public virtual Color AlarmLowColor
    {
      get { return Color.FromArgb(mAlarmLowColorARGB); }
      set
      {
        SetValue(ref mAlarmLowColorARGB, value.ToArgb());
      }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [CategoryAttribute("Alarm")]
    public virtual bool AlarmHighEnabled
    {
      get { return mAlarmHighEnabled; }
      set
      {
        SetValue(ref mAlarmHighEnabled, value);
      }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [CategoryAttribute("Alarm")]
    public virtual bool AlarmLowEnabled
    {
      get { return mAlarmLowEnabled; }
      set
      {
        SetValue(ref mAlarmLowEnabled, value);
      }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [CategoryAttribute("Colors"), DefaultValue(255)]
    public virtual byte AlarmFrontiersColorAlpha
    {
      get { return mAlarmFrontiersColorAlpha; }
      set { SetValue(ref mAlarmFrontiersColorAlpha, value); }
    }

    [FilterAttribute(FilterKind.xmlSerialize)]
    [CategoryAttribute("Alarm"), DefaultValue(DashStyle.Dot)]
    public virtual DashStyle AlarmFrontiersDashStyle
    {
      get { return mAlarmFrontiersDashStyle; }
      set { SetValue(ref mAlarmFrontiersDashStyle, value); }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [DefaultValue(110), CategoryAttribute("Alarm")]
    public virtual uint AlarmFrontiersHeight
    {
      get { return mAlarmFrontiersHeight; }
      set { SetValue(ref mAlarmFrontiersHeight, value); }
    }

    /// <summary>
    /// Indicates whether the element has been set from model.
    /// </summary>
    [DefaultValue(false)]
    public bool MeasElemMinMaxSet
    {
      // Serialized so that a saved element keeps its range on reload instead of taking the
      // channel's range again on its next link.
      get => mMeasElemMinMaxSet;
      set => mMeasElemMinMaxSet = value;
    }

    /// <summary>
    /// Sets the alarms from Min and Max ranges.
    /// </summary>
    /// <param name="min">Minimum value</param>
    /// <param name="max">Maximum value</param>
    /// <returns></returns>
    protected bool setMinMax(double min, double max)
    {
      // True if either limit changed, so the caller can tell whether anything needs redrawing or
      // saving.
      bool ret = false;
      if (mMinimum != min)
      {
        // The low alarm follows only when the minimum actually changes; with an unchanged minimum
        // a user-set AlarmLow stays.
        mMinimum = mAlarmLow = min;
        ret = true;
      }
      // Same rule for the top end: e.g. a channel 0..8000 on a new element (0..100) leaves Minimum
      // and AlarmLow at 0 and sets Maximum and AlarmHigh to 8000.
      if (mMaximum != max)
      {
        ret = true;
        // The fields are assigned directly, bypassing SetValue, so the property setters'
        // notification does not run for this change.
        mMaximum = mAlarmHigh = max;
      }
      return ret;
    }

    #endregion
  }
}
