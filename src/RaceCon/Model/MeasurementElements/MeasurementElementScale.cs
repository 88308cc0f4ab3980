/*
 * Holds the shared settings of scale-style measurement elements. These are the unit, tick
 * interval, multiplier, decimal places, fonts, colors, visibility flags and percent positions of
 * the value, channel name and unit texts. Most editable properties write through SetValue. The
 * Font and Color properties are XML-ignored views over FontSerializer fields and integer ARGB
 * fields, which are persisted by separate non-browsable properties. Linking a channel copies its
 * decimal count and unit in setPropsFromNewLink, a linked MeasuredSource supplies the unit in
 * setPropsToLinkedElement, and unit changes elsewhere arrive as commands through
 * IDependingOnUnitChange. An Interval of zero doubles as the AutoScale flag.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Linq;
using RaceCon.Common;
using RaceCon.GuiLayer;
using pointf = System.Drawing.Point;
using Alias = RaceCon.Model.Signals;
using RaceCon.Model.Signals;

#endregion

namespace RaceCon.Model.MeasurementElements 
{
   /// <summary>
   /// Abstract base for scale elements; min/max storage stays in MeasurementElementMinMax and is
   /// shown again here as ScaleMin and ScaleMax.
   /// </summary>
   public abstract class MeasurementElementScale : MeasurementElementMinMax, IDependingOnUnitChange
   {
      #region Properties

      
      /// <summary>
      /// Positions use System.Drawing.Point through the pointf alias, so each coordinate is a whole
      /// number; the defaults share X 50 and differ in Y: scale 50, value text 66, unit 76, channel
      /// name 88.
      /// </summary>
      protected pointf mChannelPositionPercent = new pointf(50, 88);

      protected pointf mScalePositionPercent = new pointf(50, 50);

      protected pointf mChannelUnitPositionPercent = new pointf(50, 76);

      protected pointf mValueTextPositionPercent = new pointf(50, 66);

      /// <summary>
      /// Shared by every instance and returned as-is by getSupportedDragDropTypes, so channels are
      /// the only drag type offered.
      /// </summary>
      private static readonly DragType[] mSupportedTypes = new DragType[]{DragType.Channel};

      /// <summary>
      /// The four FontSerializer fields back both the browsable Font properties and the serialized
      /// SFont, ChFont, UFont and VFont properties; only the value text font starts bold.
      /// </summary>
      protected FontSerializer mScaleFont = FontSerializer.Standard;

      protected FontSerializer mChFont = FontSerializer.Standard;

      protected FontSerializer mUFont = FontSerializer.Standard;

      protected FontSerializer mVFont = FontSerializer.StandardBold;

      protected bool mChannelVisible = true;

      protected bool mUnitVisible = true;

      /// <summary>
      /// Colors are kept as ARGB integers so XML serialization goes through the ARGB properties,
      /// while the Color properties wrapping them are XmlIgnore.
      /// </summary>
      protected int mValueColor = Color.Red.ToArgb();

      /// <summary>
      /// Filled from the linked channel's format decimal count when a new channel link is made.
      /// </summary>
      protected byte mScaleDecimalPlaces;

      private string mUnit = string.Empty;

      /// <summary>
      /// Zero means automatic scaling, as read by AutoScale; the Interval setter keeps it at zero
      /// or above.
      /// </summary>
      private double mInterval;

      /// <summary>
      /// Serialized through IntervalOffset, which is hidden from the property grid.
      /// </summary>
      private double mIntervalOffset;

      private double mMultiplier = 1.0;

      private bool mValueTextVisible = true;

      private uint mValueHeight = 10;

      /// <summary>
      /// Black with alpha 200 of 255, so interval marks start partly transparent, whereas the
      /// description color below starts fully opaque.
      /// </summary>
      private int mScaleIntervalColor = Color.FromArgb(200, Color.Black.R, Color.Black.G, Color.Black.B).ToArgb();

      private int mScaleDescriptionColor = Color.FromArgb(255, Color.Black.R, Color.Black.G, Color.Black.B).ToArgb();

      private uint mGaugeEffectImageIndex = 1;

      private bool mScaleColorSegmentsVisible = true;

      private bool mScaleDescriptionVisible = true;


      #endregion

      #region Con/destructor

      /// <summary>
      /// This constructor and the (name, location) one both switch off the high and low alarms,
      /// matching the DefaultValue(false) on AlarmHighEnabled and AlarmLowEnabled.
      /// </summary>
      public MeasurementElementScale()
      {
         this.mAlarmHighEnabled = this.mAlarmLowEnabled = false;
      }

      private protected MeasurementElementScale(string name, pointf location)
         : base(name, location)
      {
         this.mAlarmHighEnabled = this.mAlarmLowEnabled = false;
      }

      /// <summary>
      /// Leaves the alarm flags as the base constructor sets them; unlike the two constructors
      /// above it does not clear them.
      /// </summary>
      private protected MeasurementElementScale(string name, string description, Rectangle bounds)
         : base(name, description, bounds)
      {}

      #endregion

      /// <summary>
      /// BackColor, ForeColor and FontAutoSize are hidden from the property grid and XML output;
      /// their accessors only forward to the base class.
      /// </summary>
      [XmlIgnore]
      [Browsable(false)]
      public override Color BackColor
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return base.BackColor; }
         [System.Diagnostics.DebuggerStepThrough]
         set { base.BackColor = value; }
      }

      [XmlIgnore]
      [Browsable(false)]
      public override Color ForeColor
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return base.ForeColor; }
         [System.Diagnostics.DebuggerStepThrough]
         set { base.ForeColor = value; }
      }

      [XmlIgnore]
      [Browsable(false)]
      public override bool FontAutoSize
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return base.FontAutoSize; }
         [System.Diagnostics.DebuggerStepThrough]
         set { base.FontAutoSize = value; }
      }

      /// <summary>
      /// Re-declared only to attach DefaultValue(false); the serializer then omits false and the
      /// grid shows false as the default.
      /// </summary>
      [DefaultValue(false)]
      public override bool AlarmHighEnabled
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return base.AlarmHighEnabled; }
         [System.Diagnostics.DebuggerStepThrough]
         set { base.AlarmHighEnabled = value; }
      }

      [DefaultValue(false)]
      public override bool AlarmLowEnabled
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return base.AlarmLowEnabled; }
         [System.Diagnostics.DebuggerStepThrough]
         set { base.AlarmLowEnabled = value; }
      }

      public override bool SupportsConfigurationWizard
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// The unit comes from the element only when it is a MeasuredSource with a non-null Unit; any
      /// other element, or a null unit, yields an empty string. The assignment goes through Unit,
      /// hence through SetValue.
      /// </summary>
      public override void setPropsToLinkedElement(BoxElement element)
      {
         this.Unit = (element as Alias.MeasuredSource)?.Unit ?? string.Empty;
      }

      public override DragType[] getSupportedDragDropTypes()
      {
         return MeasurementElementScale.mSupportedTypes;
      }

      /// <summary>
      /// During import nothing is copied, so stored settings are not overwritten; a pasted link
      /// also keeps the current decimal places and unit. The base call runs in every case, after
      /// the copying.
      /// </summary>
      private protected override void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
      {
         if (!this.IsImport)
         {
            IDragDropChannelType linkedChannelObject = linkedElement as IDragDropChannelType;
            if (linkedChannelObject != null && action != LinkAction.Pasted)
            {
               // The int count is cast to byte, so only counts from 0 to 255 arrive unchanged;
               // both fields are written directly, without SetValue, unlike the Unit setter.
               this.mScaleDecimalPlaces = (byte)linkedChannelObject.getFormatValueDecimalCount();
               this.mUnit = linkedChannelObject.Unit;
            }
         }

         base.setPropsFromNewLink(linkedElement, action);
      }

      #region Scale

      /// <summary>
      /// ScaleMin and ScaleMax read and write Minimum and Maximum, so the bounds are stored once in
      /// the base; both are hidden from grid and XML and can be overridden.
      /// </summary>
      [Browsable(false), XmlIgnore]
      public virtual double ScaleMin
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.Minimum;
         }

         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.Minimum = value;
         }
      }

      [Browsable(false), XmlIgnore]
      public virtual double ScaleMax
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.Maximum;
         }

         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.Maximum = value;
         }
      }

      [Filter]
      [DefaultValue("")]
      [Description("The unit to display.")]
      [Category("Data ")]      
      public string Unit
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return mUnit;
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mUnit, value, false);
         }
      }

      #region Implementation of IDependingOnUnitChange
      /// <summary>
      /// Unit is not changed here; a CmdValueChanged naming the "Unit" property, with the current
      /// unit and newUnit, is appended to cmdList, and the change takes effect only when that
      /// command runs.
      /// </summary>
      void IDependingOnUnitChange.AdjustDependentUnits(BoxElement sourceElement, string newUnit, IList<ICmd> cmdList)
      {
         cmdList.Add(new CmdValueChanged(this, "Unit", this.Unit, newUnit, null));
      }
      #endregion Implementation of IDependingOnUnitChange

      [Filter(FilterKind.DoesNotContain)]
      [DefaultValue(true)]
      [Category("Scale ")]      
      public virtual bool ChannelUnitVisible
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return mUnitVisible;
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mUnitVisible, value, false);
         }
      }

      /// <summary>
      /// ChFont, UFont and VFont are the serialized forms of the channel, unit and value fonts;
      /// they assign the fields directly, without SetValue.
      /// </summary>
      [Browsable(false)]
      public FontSerializer ChFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mChFont; }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.mChFont = value; }
      }

      [Browsable(false)]
      public FontSerializer UFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mUFont; }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.mUFont = value; }
      }

      [Browsable(false)]
      public FontSerializer VFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mVFont; }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.mVFont = value; }
      }

      /// <summary>
      /// Each read builds a new Font from the stored name, size and style; assigning keeps only
      /// those three, so other Font settings such as its GraphicsUnit are not stored.
      /// </summary>
      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [Description("The font used for channel name of the control.")]
      [Category("Fonts")]
      [DisplayName("Channel")]
      [TypeConverter(typeof(FontTypeConverter))]
      public Font ChannelNameFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return new Font(this.mChFont.Name, this.mChFont.Size, this.mChFont.Style);
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mChFont, new FontSerializer(value.Name, value.Style, value.Size), false);
         }
      }

      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [Description("The font used for the value of the control.")]
      [Category("Fonts")]
      [DisplayName("Value")]
      [TypeConverter(typeof(FontTypeConverter))]
      public Font ValueTextFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return new Font(this.mVFont.Name, this.mVFont.Size, this.mVFont.Style);
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mVFont, new FontSerializer(value.Name, value.Style, value.Size), false);
         }
      }

      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [Description("The font used for unit of the control.")]
      [Category("Fonts")]
      [DisplayName("Unit")]
      [TypeConverter(typeof(FontTypeConverter))]
      public Font ChannelUnitFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return new Font(this.mUFont.Name, this.mUFont.Size, this.mUFont.Style);
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mUFont, new FontSerializer(value.Name, value.Style, value.Size), false);
         }
      }

      /// <summary>
      /// Negative values are clamped to zero, e.g. setting -5 stores 0, which also switches
      /// AutoScale on.
      /// </summary>
      [DefaultValue(0.0)]
      public virtual double Interval
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return mInterval;
         }

         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mInterval, Math.Max(0, value), false);
         }
      }

      /// <summary>
      /// Grid-facing alias of Interval, not serialized itself; it calls the virtual Interval, so
      /// overrides and the clamp to zero still apply.
      /// </summary>
      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [DefaultValue(0.0)]
      [Category("Scale ")]
      public double ScaleInterval
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.Interval;
         }

         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.Interval = value;
         }
      }

      [Browsable(false)]
      [DefaultValue(0.0)]
      public double IntervalOffset
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return mIntervalOffset;
         }

         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mIntervalOffset, value, false);
         }
      }

      /// <summary>
      /// Derived from Interval rather than stored. Turning it off sets a tenth of the range:
      /// Minimum 0 and Maximum 200 give Interval 20. Turning it on sets Interval to 0. If Maximum
      /// equals or is below Minimum, e.g. 100 and 0, the tenth is 0 or -10 and the clamp stores 0,
      /// so AutoScale stays on.
      /// </summary>
      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      [Description("Enable/disable autoscaling.")]
      [DefaultValue(true)]
      public bool AutoScale
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mInterval == 0; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.Interval = value ? 0 : ((this.Maximum - this.Minimum) / 10); }
      }

      /// <summary>
      /// Serialized form of the scale label font, assigned directly without SetValue.
      /// </summary>
      [Browsable(false)]
      public FontSerializer SFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mScaleFont; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.mScaleFont = value; }
      }

      /// <summary>
      /// Same conversion as the other Font properties: a new Font per read, only name, style and
      /// size kept on write.
      /// </summary>
      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [DisplayName("Scale Font")]
      [Category("Fonts")]
      [Description("The font used for the scale labels.")]
      [TypeConverter(typeof(FontTypeConverter))]
      public Font ScaleDescriptionFont
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return new Font(this.mScaleFont.Name, this.mScaleFont.Size, this.mScaleFont.Style);
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mScaleFont, new FontSerializer(value.Name, value.Style, value.Size), false);
         }
      }

      /// <summary>
      /// Stored as given; zero and negative multipliers are not rejected.
      /// </summary>
      [Filter]
      [Category("Scale ")]
      [Description("Amount by which the scale's values are multiplied before being displayed.")]
      [DefaultValue(1.0)]
      public double Multiplier
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mMultiplier; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref mMultiplier, value, false); }
      }

      [Filter(FilterKind.DoesNotContain)]
      [DefaultValue(10)]
      [Category("Scale ")]
      public uint ValueHeight
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.mValueHeight;
         }

         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mValueHeight, value, false);
         }
      }

      /// <summary>
      /// Changes only the alpha: it rebuilds the color from the new alpha and the current RGB and
      /// stores it through ValueColor, so SetValue still runs. For example, alpha 128 on opaque red
      /// keeps R 255, G 0, B 0.
      /// </summary>
      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [Category("Colors")]
      public virtual byte ValueColorAlpha
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.ValueColor.A;
         }

         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.ValueColor = Color.FromArgb(value, this.ValueColor.R, this.ValueColor.G, this.ValueColor.B);
         }
      }

      /// <summary>
      /// Converts between Color and the stored ARGB integer; a named color such as Red reads back
      /// as an unnamed color with the same ARGB value.
      /// </summary>
      [XmlIgnore]
      [Filter(FilterKind.DoesNotContain)]
      [Category("Colors")]
      public virtual Color ValueColor
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return Color.FromArgb(this.mValueColor);
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mValueColor, value.ToArgb(), false);
         }
      }

      [Filter(FilterKind.DoesNotContain)]
      [Category("Gauge")]
      [DefaultValue(1)]
      public uint GaugeEffectImageIndex
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mGaugeEffectImageIndex; }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mGaugeEffectImageIndex, value, false); }
      }

      [DefaultValue(true)]
      [Filter(FilterKind.DoesNotContain)]
      [Category("Gauge")]
      public bool ScaleColorSegmentsVisible
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mScaleColorSegmentsVisible; }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref mScaleColorSegmentsVisible, value, false); }
      }

      /// <summary>
      /// Positions are stored as given; no check keeps the coordinates within 0 to 100.
      /// </summary>
      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      public pointf ValueTextPositionPercent
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mValueTextPositionPercent; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mValueTextPositionPercent, value, false); }
      }

      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      public pointf ChannelNamePositionPercent
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mChannelPositionPercent; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mChannelPositionPercent, value, false); }
      }

      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      public pointf ChannelUnitPositionPercent
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mChannelUnitPositionPercent; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mChannelUnitPositionPercent, value, false); }
      }

      [DefaultValue(true)]
      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      public bool ValueTextVisible
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mValueTextVisible; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mValueTextVisible, value, false); }
      }

      [DefaultValue(true)]
      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      public virtual bool ChannelNameVisible
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return mChannelVisible;
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mChannelVisible, value, false);
         }
      }

      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      [DefaultValue(true)]
      public bool ScaleDescriptionVisible
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mScaleDescriptionVisible; }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref mScaleDescriptionVisible, value, false); }
      }

      /// <summary>
      /// Like ValueColor, the description and interval colors convert to and from ARGB integers and
      /// store them through SetValue.
      /// </summary>
      [Filter(FilterKind.DoesNotContain)]
      [XmlIgnore]
      [Category("Colors")]
      public Color ScaleDescriptionColor
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return Color.FromArgb(this.mScaleDescriptionColor); }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mScaleDescriptionColor, value.ToArgb(), false); }
      }

      [Filter(FilterKind.DoesNotContain)]
      [XmlIgnore]
      [Category("Colors")]
      public Color ScaleIntervalColor
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return Color.FromArgb(this.mScaleIntervalColor); }
         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mScaleIntervalColor, value.ToArgb(), false); }
      }

      /// <summary>
      /// Set automatically by a new channel link in setPropsFromNewLink and freely editable
      /// afterwards.
      /// </summary>
      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")]
      public virtual byte ScaleDecimalPlaces
      {
         [System.Diagnostics.DebuggerStepThrough]
         get
         {
            return this.mScaleDecimalPlaces;
         }
         [System.Diagnostics.DebuggerStepThrough]
         set
         {
            this.SetValue(ref this.mScaleDecimalPlaces, value, false);
         }
      }

      [Filter(FilterKind.DoesNotContain)]
      [Category("Scale ")] 
      public pointf ScalePositionPercent
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return this.mScalePositionPercent; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.SetValue(ref this.mScalePositionPercent, value, false); }
      }

      /// <summary>
      /// ValueColorARGB, ScaleDescriptionColorARGB and ScaleIntervalColorARGB carry the colors
      /// through XML; they write the fields directly without SetValue, and a value equal to its
      /// DefaultValue is left out of the XML.
      /// </summary>
      [Browsable(false)]
      [DefaultValue(2130706687)] 
      public int ValueColorARGB
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mValueColor; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.mValueColor = value; }
      }

      [Browsable(false)]
      [DefaultValue(-16777216)]
      public int ScaleDescriptionColorARGB
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mScaleDescriptionColor; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.mScaleDescriptionColor = value; }
      }

      [Browsable(false)]
      [DefaultValue(-931690343)]
      public int ScaleIntervalColorARGB
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return mScaleIntervalColor; }

         [System.Diagnostics.DebuggerStepThrough]
         set { this.mScaleIntervalColor = value; }
      }

      #endregion
   }
}
