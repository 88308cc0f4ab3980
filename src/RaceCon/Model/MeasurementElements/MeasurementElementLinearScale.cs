using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;

using NORREFEN.Ixdalin.Controls;

using RaceCon.A2L;
using RaceCon.GuiLayer;
using RaceCon.Licensing;

namespace RaceCon.Model.MeasurementElements
{
  /// <summary>
  /// Base class for all scale based elements.
  /// </summary>
  public abstract class MeasurementElementLinearScale : MeasurementElementScale
  {
    /// <summary>
    /// Scale length percentual.
    /// </summary>
    protected uint mScaleLengthPercent;
    /// <summary>
    /// Scale height percentual.
    /// </summary>
    protected uint mScaleIntervalHeight;

    /// <summary>
    /// Count of tick segments. Kept signed, unlike the other scale sizes, and passed through to the
    /// property unchanged.
    /// </summary>
    private int mScaleSegments;
    private uint mScaleSegmentsHeight;
    private uint mScaleSegmentsWidth;
    private uint mScaleHeight;
    private uint mScaleIntervalWidth;
    private uint mGaugeBackgroundImageIndex;
    private bool mScaleColorSegmentsBorderVisible;
    private bool mScaleIntervalBorderVisible;
    private int mScaleColor;
    private int mScaleIntervalBorderColor;
    private RotateFlipType mGaugeImageRotate;
    private sColorSegmentLinear[] mArrColorSegmentsLinear;
    private string mScaleUnit;

    /// <summary>
    /// Every default set here must equal the DefaultValue attribute on the matching property.
    /// XmlSerializer leaves out a value equal to its DefaultValue, so on load the constructor value
    /// is what comes back. If the two differ, an omitted value reloads as the wrong one.
    /// </summary>
    private protected MeasurementElementLinearScale()
      : base()
    {
      mScaleLengthPercent = 70;
      mScaleIntervalHeight = 18;
      mScaleSegments = 5;
      mScaleSegmentsHeight = 6;
      mScaleSegmentsWidth = 3;
      mScaleHeight = 2;
      mScaleIntervalWidth = 3;
      mGaugeBackgroundImageIndex = 4;
      mScaleColorSegmentsBorderVisible = true;
      // Stored as a packed ARGB int so it serializes as a plain number. The Color-typed properties
      // are XmlIgnore views over this field.
      mScaleColor = Color.FromArgb(170, Color.Black.R, Color.Black.G, Color.Black.B).ToArgb();
      mScaleIntervalBorderColor = Color.FromArgb(200, Color.DimGray.R, Color.DimGray.G, Color.DimGray.B).ToArgb();
      mScaleUnit = String.Empty;
      // These fields belong to the base class. This element type overrides only their starting
      // values.
      mScaleDecimalPlaces = 2;
      mAlarmFrontiersHeight = 40;
      mValueTextPositionPercent = new Point(17, 38);
      mChannelPositionPercent = new Point(17, 55);
      mChannelUnitPositionPercent = new Point(17, 72);
      mScalePositionPercent = new Point(21, 36);
    }

    /// <summary>
    /// Distance between Frontier and Scale in Pixels / Percent
    /// <para>This value can never be equal or grater than control height.</para>
    /// </summary>
    [System.ComponentModel.DefaultValue(40)]
    public override uint AlarmFrontiersHeight
    {
      get { return base.AlarmFrontiersHeight; }
      set { base.AlarmFrontiersHeight = value; }
    }

    /// <summary>
    /// Get or Set the count of decimal displayed in scale.
    /// </summary>
    public sealed override byte ScaleDecimalPlaces
    {
      get { return base.ScaleDecimalPlaces; }
      set { base.ScaleDecimalPlaces = value; }
    }

    /// <summary>
    /// Get initial size.
    /// </summary>
    /// <returns>Size of initial measurement element.</returns>
    public override System.Drawing.Size getInitialSize()
    {
      return new System.Drawing.Size(250, 60);
    }

    /// <summary>
    /// Method to check/modify initial state of a loaded project.
    /// </summary>
    /// <param name="versionLastWritten">version of project last written</param>
    /// <param name="parentElement">parent element (null if at toplevel)</param>
    /// <param name="calledFromImport">info flag if called from measurement or parameter import</param>
    /// <returns>true if anything is modified, false if nothing has to be changed</returns>
    protected sealed override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
    {
      // The base upgrade runs first, and its result is OR-ed with the changes made here. That way
      // a base-only change is still reported.
      bool isModified = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

      // Applies only to projects last written by that version or earlier. Newer projects pass
      // through untouched.
      if (versionLastWritten <= mRCVersion1_7_0_18)
      {
        // An existing unit is kept. Only an empty one is filled from the linked channel. Without a
        // linked channel it stays empty.
        if (String.IsNullOrEmpty(Unit))
        {
          Signals.Channel channel = this.getLinkedElement<Signals.Channel>();
          if (channel != null)
          {
            Unit = channel.Unit;
          }
        }

        // Overwrites whatever index the old project held with the current default, even one the
        // user had chosen.
        mGaugeBackgroundImageIndex = 4;
        
        // Reported as modified for every old project, even when the unit was not filled and the
        // index was already the default.
        isModified = true;
      }

      return isModified;
    }

    /// <summary>
    /// The Colors of the scale's segments.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(null)]
    public sColorSegmentLinear[] ArrColorSegmentsLinear
    {
      get { return mArrColorSegmentsLinear; }
      set
      {
        // Assigned directly, bypassing SetValue. Loading from XML therefore does not count as an
        // edit.
        mArrColorSegmentsLinear = value;
      }
    }

    /// <summary>
    /// Builds a new collection on every call. Editing the returned collection does not change this
    /// element until the collection is assigned back through the setter. Null or empty input yields
    /// an empty collection, never null.
    /// </summary>
    private static ColorSegmentLinearCollection fromColorSegmentArray(sColorSegmentLinear[] segments)
    {
      ColorSegmentLinearCollection res = new ColorSegmentLinearCollection();
      if (segments == null || segments.Length == 0)
      {
        return res;
      }
      for (int i = 0; i < segments.Length; i++)
      {
        sColorSegmentLinear colSeg = segments[i];
        ColorSegmentLinear colctrlSeg = new ColorSegmentLinear();
        colctrlSeg.ColorAlpha = colSeg.ColorAlpha;
        // Converts the packed ARGB ints back to Color. This is the reverse of ToArgb in
        // toColorSegmentArray, so the values round-trip exactly.
        colctrlSeg.FillColor1 = Color.FromArgb(colSeg.FillColor1);
        colctrlSeg.FillColor2 = Color.FromArgb(colSeg.FillColor2);
        colctrlSeg.HeightPercent = colSeg.HeightPercent;
        colctrlSeg.HorizontalPosition = colSeg.HorizontalPosition;
        colctrlSeg.ValueEnd = colSeg.ValueEnd;
        colctrlSeg.ValueStart = colSeg.ValueStart;
        colctrlSeg.Visible = colSeg.Visible;
        res.Add(colctrlSeg);
      }
      return res;
    }

    /// <summary>
    /// An empty collection maps to null, not to a zero-length array. That matches
    /// DefaultValue(null), so an element with no segments writes no segment data.
    /// </summary>
    private static sColorSegmentLinear[] toColorSegmentArray(ColorSegmentLinearCollection coll)
    {
      if (coll == null || coll.Count == 0)
      {
        return null;
      }
      sColorSegmentLinear[] data = new sColorSegmentLinear[coll.Count];
      for (int i = 0; i < coll.Count; i++)
      {
        ColorSegmentLinear colCtrlSeg = coll[i];
        sColorSegmentLinear colSeg = new sColorSegmentLinear();
        colSeg.ColorAlpha = colCtrlSeg.ColorAlpha;
        colSeg.FillColor1 = colCtrlSeg.FillColor1.ToArgb();
        colSeg.FillColor2 = colCtrlSeg.FillColor2.ToArgb();
        colSeg.HeightPercent = colCtrlSeg.HeightPercent;
        colSeg.HorizontalPosition = colCtrlSeg.HorizontalPosition;
        colSeg.ValueEnd = colCtrlSeg.ValueEnd;
        colSeg.ValueStart = colCtrlSeg.ValueStart;
        colSeg.Visible = colCtrlSeg.Visible;
        data[i] = colSeg;
      }
      return data;
    }

    /// <summary>
    /// The scale's interval border color as ARGB value.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(-932615831)]
    public int ScaleIntervalBoderColorARGB
    {
      get { return mScaleIntervalBorderColor; }
      set { mScaleIntervalBorderColor = value; }
    }

    /// <summary>
    /// The scale's color as ARGB value.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(-1442840576)]
    public int ScaleColorARGB
    {
      get { return mScaleColor; }
      set { mScaleColor = value; }
    }

    /// <summary>
    /// The scale's unit.
    /// </summary>
    [Filter(FilterKind.Project)]
    [DefaultValue("")]
    [Category("Scale ")]
    public string ScaleUnit
    {
      get { return mScaleUnit; }
      set
      {
        // SetValue is used so that user edits go through the shared change handling. Plain field
        // writes, as in ArrColorSegmentsLinear, skip it.
        SetValue(ref mScaleUnit, value);
      }
    }

    /// <summary>
    /// Switch on or off to draw a frame around the BarGraph
    /// </summary>
    [Filter(FilterKind.Project)]
    [DefaultValue(true)]
    [Category("Gauge")]
    public bool ScaleColorSegmentsBorderVisible
    {
      get { return mScaleColorSegmentsBorderVisible; }
      set
      {
        SetValue(ref mScaleColorSegmentsBorderVisible, value);
      }
    }

    /// <summary>
    /// Decides which background image in control's resources is used to build the bar graph range control
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Gauge")]
    [DefaultValue(4)]
    public uint GaugeBackgroundImageIndex
    {
      get { return mGaugeBackgroundImageIndex; }
      set
      {
        SetValue(ref mGaugeBackgroundImageIndex, value);
      }
    }

    /// <summary>
    /// Rotation of the control's background image, none (0°), 90°, 180° or 270°
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Gauge")]
    [DefaultValue(RotateFlipType.RotateNoneFlipNone)]
    public System.Drawing.RotateFlipType GaugeImageRotate
    {
      get { return mGaugeImageRotate; }
      set
      {
        SetValue(ref mGaugeImageRotate, value);
      }
    }


    /// <summary>
    /// Scale length percentual.
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Scale ")]
    [DefaultValue(70)]
    public uint ScaleLengthPercent
    {
      get { return mScaleLengthPercent; }
      set
      {
        SetValue(ref mScaleLengthPercent, value);
      }
    }

    /// <summary>
    /// Scale height in pixel.
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Scale ")]
    [DefaultValue(2)]
    public uint ScaleHeight
    {
      get { return mScaleHeight; }
      set
      {
        SetValue(ref mScaleHeight, value);
      }
    }

    /// <summary>
    /// Scale Interval width in pixel.
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Scale ")]
    [DefaultValue(3)]
    public uint ScaleIntervalWidth
    {
      get { return mScaleIntervalWidth; }
      set
      {
        SetValue(ref mScaleIntervalWidth, value);
      }
    }

    /// <summary>
    /// Scale Interval height in pixel.
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Scale ")]
    [DefaultValue(18)]
    public uint ScaleIntervalHeight
    {
      get { return mScaleIntervalHeight; }
      set
      {
        SetValue(ref mScaleIntervalHeight, value);
      }
    }

    /// <summary>
    /// Count of scale segments.
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Scale ")]
    [DefaultValue(5)]
    public int ScaleSegments
    {
      get { return mScaleSegments; }
      set
      {
        SetValue(ref mScaleSegments, value);
      }
    }

    /// <summary>
    /// Scale segments height in pixel.
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Scale ")]
    [DefaultValue(6)]
    public uint ScaleSegmentsHeight
    {
      get { return mScaleSegmentsHeight; }
      set
      {
        SetValue(ref mScaleSegmentsHeight, value);
      }
    }

    /// <summary>
    /// Scale segments width in pixel.
    /// </summary>
    [Filter(FilterKind.Project)]
    [Category("Scale ")]
    [DefaultValue(3)]
    public uint ScaleSegmentsWidth
    {
      get { return mScaleSegmentsWidth; }
      set
      {
        SetValue(ref mScaleSegmentsWidth, value);
      }
    }

    /// <summary>
    /// The transparency of the scale interval.
    /// </summary>
    [Filter(FilterKind.Project)]
    [XmlIgnore]
    [Category("Colors")]
    public byte ScaleIntervalColorAlpha
    {
      get { return ScaleIntervalColor.A; }
      set
      {
        // Replaces only the alpha channel and keeps RGB. The change is written back through the
        // colour property, so no separate field is stored.
        ScaleIntervalColor = Color.FromArgb(value, ScaleIntervalColor.R, ScaleIntervalColor.G, ScaleIntervalColor.B);
      }
    }

    /// <summary>
    /// Draw a border for each scale segment.
    /// </summary>
    [Filter(FilterKind.Project)]
    [DefaultValue(false)]
    [Category("Scale ")]
    public bool ScaleIntervalBorderVisible
    {
      get { return mScaleIntervalBorderVisible; }
      set
      {
        SetValue(ref mScaleIntervalBorderVisible, value);
      }
    }

    /// <summary>
    /// The Scale's interval border color.
    /// </summary>
    [Filter(FilterKind.Project)]
    [XmlIgnore]
    [Category("Colors")]
    public Color ScaleIntervalBorderColor
    {
      get { return Color.FromArgb(mScaleIntervalBorderColor); }
      set
      {
        // Stored as ARGB, so a named colour comes back from the getter as an unnamed Color with
        // the same components.
        SetValue(ref mScaleIntervalBorderColor, value.ToArgb());
      }
    }

    /// <summary>
    /// The transparency of the scale interval border.
    /// </summary>
    [Filter(FilterKind.Project)]
    [XmlIgnore]
    [Category("Colors")]
    public byte ScaleIntervalBorderColorAlpha
    {
      get { return ScaleIntervalBorderColor.A; }
      set
      {
        // Goes through the ScaleIntervalBorderColor setter so the change is recorded via SetValue,
        // like a direct colour edit.
        ScaleIntervalBorderColor = Color.FromArgb(value, ScaleIntervalBorderColor.R, ScaleIntervalBorderColor.G, ScaleIntervalBorderColor.B);
      }
    }

    /// <summary>
    /// The Color of the scale.
    /// </summary>
    [Filter(FilterKind.Project)]
    [XmlIgnore]
    [Category("Colors")]
    public Color ScaleColor
    {
      get { return Color.FromArgb(mScaleColor); }
      set
      {
        SetValue(ref mScaleColor, value.ToArgb());
      }
    }

    /// <summary>
    /// The transparency of the scale.
    /// </summary>
    [Filter(FilterKind.Project)]
    [XmlIgnore]
    [Category("Colors")]
    public byte ScaleColorAlpha
    {
      get { return ScaleColor.A; }
      set
      {
        // Goes through the ScaleColor setter. The stored ARGB value is the only state, and alpha
        // is derived from it.
        ScaleColor = Color.FromArgb(value, ScaleColor.R, ScaleColor.G, ScaleColor.B);
      }
    }

    /// <summary>
    /// The Colors of the scale's segments.
    /// </summary>
    [XmlIgnore]
    [Category("Gauge")]
    [DefaultValue(null)]
    public ColorSegmentLinearCollection ScaleColorSegments
    {
      // Each get returns a fresh converted copy. Editors must assign the result back for changes
      // to persist.
      get { return fromColorSegmentArray(mArrColorSegmentsLinear); }
      set
      {
        // Converted before SetValue, so the stored form is always the array or null. An empty
        // collection is stored as null.
        SetValue(ref mArrColorSegmentsLinear, toColorSegmentArray(value));
      }
    }

    /// <summary>
    /// Scale data
    /// </summary>
    public struct sColorSegmentLinear
    {
      /// <summary>
      /// The transparency of color gradient in scale in % (0 .. 100%).
      /// </summary>
      public byte ColorAlpha;
      /// <summary>
      /// The start fill color of color gradient in scale.
      /// </summary>
      public int   FillColor1;
      /// <summary>
      /// The end fill color of color gradient in scale.
      /// </summary>
      public int   FillColor2;
      /// <summary>
      /// Height of the colored bar within the scale in %.
      /// </summary>
      public uint  HeightPercent;
      /// <summary>
      /// Horizontal position of the colored bar within the scale in %.
      /// </summary>
      public uint  HorizontalPosition;
      /// <summary>
      /// The physical End Value of the this color segment.
      /// </summary>
      public int   ValueEnd;
      /// <summary>
      /// The physical Start Value of the this color segment.
      /// </summary>
      public int   ValueStart;
      /// <summary>
      /// Determine if the color gradient in scale is visible.
      /// </summary>
      public bool  Visible;
    }
  }
}
