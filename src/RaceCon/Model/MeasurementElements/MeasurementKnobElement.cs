/*
 * Configures a knob gauge element that is bound to a characteristic, and stores its visual
 * settings in forms XmlSerializer can write. Colours are kept as ARGB integers. Matching Color
 * properties, marked XmlIgnore, convert on every get and set. Colour segments are stored as a
 * struct array and rebuilt into the control library's KnobColorSegmentCollection on each read.
 * When a Characteristic is newly linked, its min, max, increment and decimal count are copied into
 * the scale. checkProjectLoadState later migrates data written by older versions. The inherited
 * alarm and value-colour settings are hidden from the property grid and from XML.
 */
using NORREFEN.Ixdalin.Controls;
using RaceCon.Model.Signals;
using App.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Serialization;
using RaceCon.FunctionLayer.BoxModel;
using NORREFEN.Ixdalin.Controls.Design;
using RaceCon.FunctionLayer;
using RaceCon.Licensing;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>A user configurable gauge element. </summary>
    public sealed class MeasurementKnobElement : MeasurementElementScale, IIncrementSupport
    {
        /// <summary>
        /// Returns the localized type name from the resources, for use where element types are
        /// listed.
        /// </summary>
        public static string getDisplayTypeName()
        {
            return Resources.strMuVKnob;
        }

        #region Fields

        /// <summary>
        /// Stored as an ARGB integer so the serializer can write it; the KnobColor property
        /// converts to and from System.Drawing.Color.
        /// </summary>
        private int mKnobColor;
        private int mKnobIndicatorColor;
        private int mScaleFillColor;
        private int mScaleLineColor;
        private KnobIndicatorStyles mKnobIndicatorStyle;
        /// <summary>
        /// A null array means no segments. A null or empty collection assigned through
        /// ScaleColorSegments is stored as null.
        /// </summary>
        private sKnobColorSegment[] mArrKnobColorSegments;
        private double mScaleMin;
        private double mScaleMax;
        /// <summary>
        /// The step for knob value changes. It defaults to 1 and is overwritten from the
        /// characteristic when a link is made or an old project is migrated.
        /// </summary>
        private double mValueIncrement;

        #endregion

        #region Structure

        /// <summary>
        /// Serializable form of one coloured scale segment. Segments holds the end value and
        /// SegmentStart the start value, both in scale units. Color is an ARGB integer, and the
        /// alpha is also kept in its own field.
        /// </summary>
        public struct sKnobColorSegment
        {
            public int Color;
            public byte ColorAlpha;
            public double Segments;
            public double SegmentStart;
            public bool Visible;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Builds a new collection on every call, so changing the returned collection in place does
        /// not change the element. A null or empty array gives an empty collection, not null.
        /// </summary>
        static NORREFEN.Ixdalin.Controls.KnobColorSegmentCollection fromColorSegmentArray(sKnobColorSegment[] segments)
        {
            NORREFEN.Ixdalin.Controls.KnobColorSegmentCollection coll = new NORREFEN.Ixdalin.Controls.KnobColorSegmentCollection();

            if ((null == segments) || segments.Length == 0)
            {
                return coll;
            }

            for (int i = 0; i < segments.Length; ++i)
            {
                sKnobColorSegment seg = segments[i];
                NORREFEN.Ixdalin.Controls.KnobColorSegment item = new NORREFEN.Ixdalin.Controls.KnobColorSegment();
                // FromArgb on the stored integer restores all four channels, including the
                // colour's own alpha.
                item.Color = System.Drawing.Color.FromArgb(seg.Color);
                item.ColorAlpha = seg.ColorAlpha;
                item.EndValue = seg.Segments;
                item.StartValue = seg.SegmentStart;
                item.Visible = seg.Visible;
                coll.Add(item);
            }
            return coll;
        }

        /// <summary>
        /// Inverse of fromColorSegmentArray, except that an empty collection becomes null. An empty
        /// array therefore round-trips as null, which matches the DefaultValue(null) on
        /// ArrKnobColorSegments.
        /// </summary>
        static sKnobColorSegment[] toColorSegmentArray(NORREFEN.Ixdalin.Controls.KnobColorSegmentCollection coll)
        {
            if ((null == coll) || (coll.Count == 0))
            {
                return null;
            }
            sKnobColorSegment[] sknobColorSeg = new sKnobColorSegment[coll.Count];
            for (int i = 0; i < coll.Count; ++i)
            {
                NORREFEN.Ixdalin.Controls.KnobColorSegment item = coll[i];
                sKnobColorSegment seg = new sKnobColorSegment();

                seg.Color = item.Color.ToArgb();
                seg.ColorAlpha = item.ColorAlpha;
                seg.Segments = item.EndValue;
                seg.SegmentStart = item.StartValue;
                seg.Visible = item.Visible;

                sknobColorSeg[i] = seg;
            }

            return sknobColorSeg;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// These defaults agree with the DefaultValue attributes below. LightSlateGray is
        /// 0xFF778899, Red is 0xFFFF0000 and Black is 0xFF000000. Transparent is 0x00FFFFFF.
        /// mScaleMin stays 0 from field initialization.
        /// </summary>
        public MeasurementKnobElement()
            : base()
        {
            mKnobColor = Color.LightSlateGray.ToArgb();
            mKnobIndicatorColor = Color.Red.ToArgb();
            mScaleFillColor = Color.Transparent.ToArgb();
            mScaleLineColor = Color.Black.ToArgb();
            mKnobIndicatorStyle = KnobIndicatorStyles.Pointer;
            mScaleMax = 100;
            mValueIncrement = 1;
            mBackColor = Color.Transparent.ToArgb();
            // Places the element at the origin with the fixed 105 x 125 size from getInitialSize.
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());

            mChannelPositionPercent = new Point(50, 85);
            mChannelUnitPositionPercent = new Point(50, 60);
            mValueTextPositionPercent = new Point(50, 50);

            mUnitVisible = true;
            mTitleVisible = true;
        }

        /// <summary>
        /// Runs all the default initialization first, then uses the given name as both name and
        /// title.
        /// </summary>
        public MeasurementKnobElement(string name)
            : this()
        {
            mTitle = mName = name;
        }
        #endregion

        #region Hiding inherited properties

        /// <summary>
        /// Each override from here down only passes through to the base. XmlIgnore and
        /// Browsable(false) keep these value-colour and alarm settings out of the XML and the
        /// property grid for knobs.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override byte ValueColorAlpha
        {
            get
            {
                return base.ValueColorAlpha;
            }
            set
            {
                base.ValueColorAlpha = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override Color ValueColor
        {
            get
            {
                return base.ValueColor;
            }
            set
            {
                base.ValueColor = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override UInt32 AlarmFrontiersWidth
        {
            get
            {
                return base.AlarmFrontiersWidth;
            }

            set
            {
                base.AlarmFrontiersWidth = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override byte AlarmLayerColorAlpha
        {
            get
            {
                return base.AlarmLayerColorAlpha;
            }
            set
            {
                base.AlarmLayerColorAlpha = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override AlarmFrontierStyles AlarmFrontiersStyle
        {
            get
            {
                return base.AlarmFrontiersStyle;
            }
            set
            {
                base.AlarmFrontiersStyle = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override bool AlarmBlinking
        {
            get
            {
                return base.AlarmBlinking;
            }
            set
            {
                base.AlarmBlinking = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override double AlarmHigh
        {
            get
            {
                return base.AlarmHigh;
            }
            set
            {
                base.AlarmHigh = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override double AlarmLow
        {
            get
            {
                return base.AlarmLow;
            }
            set
            {
                base.AlarmLow = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override Color AlarmHighColor
        {
            get
            {
                return base.AlarmHighColor;
            }
            set
            {
                base.AlarmHighColor = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override Color AlarmLowColor
        {
            get
            {
                return base.AlarmLowColor;
            }
            set
            {
                base.AlarmLowColor = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override bool AlarmHighEnabled
        {
            get
            {
                return base.AlarmHighEnabled;
            }
            set
            {
                base.AlarmHighEnabled = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override bool AlarmLowEnabled
        {
            get
            {
                return base.AlarmLowEnabled;
            }
            set
            {
                base.AlarmLowEnabled = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override byte AlarmFrontiersColorAlpha
        {
            get
            {
                return base.AlarmFrontiersColorAlpha;
            }

            set
            {
                base.AlarmFrontiersColorAlpha = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override DashStyle AlarmFrontiersDashStyle
        {
            get
            {
                return base.AlarmFrontiersDashStyle;
            }
            set
            {
                base.AlarmFrontiersDashStyle = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override UInt32 AlarmFrontiersHeight
        {
            get
            {
                return base.AlarmFrontiersHeight;
            }
            set
            {
                base.AlarmFrontiersHeight = value;
            }
        }

        #endregion

        #region Scale

        /// <summary>Represents the minimum value of the BoxElement</summary>
        /// <remarks>overrides the behavior of the parrent.</remarks>
        [Browsable(true)]
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Scale ")]
        [DefaultValue(0.0)]
        public override double ScaleMin
        {
            get
            {
                // The knob keeps its own scale bounds in mScaleMin and mScaleMax instead of the
                // base storage. setScaleMinMax writes these fields directly, without SetValue.
                return mScaleMin;
            }
            set
            {
                this.SetValue<double>(ref mScaleMin, value, false);
            }
        }

        /// <summary>Represents the maximum value of the BoxElement</summary>
        /// <remarks>overrides the behavior of the parrent.</remarks>
        [Browsable(true)]
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Scale ")]
        [DefaultValue(100.0)]
        public override double ScaleMax
        {
            get
            {
                return mScaleMax;
            }
            set
            {
                this.SetValue<double>(ref mScaleMax, value, false);
            }
        }

        #endregion

        #region Description and Image

        /// <summary>
        /// Gives the knob type string with the element name in parentheses after it.
        /// </summary>
        public override string GetDeleteMessageName()
        {
            return Resources.strMuVKnob + " (" + Name + ")";
        }

        /// <summary>Is this element a element that is able to be user configured via the wizard</summary>
        public override bool SupportsConfigurationWizard
        {
            get { return true; }
        }

        /// <summary>
        /// Transfers the essential properties from the element that we are poking into us.
        /// </summary>
        /// <param name="element">The element from which to take properties.</param>
        /// <remarks>Regarding the function name this transferes only applicative values.
        /// </remarks>
        public override void setPropsToLinkedElement(BoxElement element)
        {
            // If the argument is null or not a Characteristic, the cast gives null and the unit
            // becomes an empty string.
            Characteristic charact = element as Characteristic;

            // Unit is never set to null here: a missing characteristic or a null unit both give an
            // empty string.
            Unit = charact == null ? string.Empty : charact.Unit ?? string.Empty;
        }

        public override System.Drawing.Image getImageSmall2D()
        {
            return Resources.knob_16;
        }

        /// <summary>
        /// Fixed starting size in pixels. The default constructor uses it for the initial bounds.
        /// </summary>
        public override System.Drawing.Size getInitialSize()
        {
            return new Size(105, 125);
        }
        #endregion

        #region IDragDropable

        /// <summary>Not a preinitialized default value.</summary>
        static readonly DragType[] mSupportedTypes = new[] { DragType.SingleValue };

        /// <summary>
        /// See <see cref="IDragDropable.GetSupportedDragDropTypes"/> on how this is used.
        /// </summary>
        public override DragType[] getSupportedDragDropTypes()
        {
            // Only single values can be dropped onto a knob. Every call returns the same static
            // array instance.
            return mSupportedTypes;
        }

        /// <summary>
        /// Called when a new link has been established
        /// </summary>
        /// <param name="linkedElement">The new link</param>
        private protected override void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
        {
            // Imports and pasted links keep the scale settings the element already has. Only a
            // fresh, non-import link copies them from the characteristic. The base handler runs in
            // every case.
            if (!IsImport)
            {
                Characteristic charac = linkedElement as Characteristic;
                if (charac != null && action != LinkAction.Pasted)
                {
                    // Also moves the alarm low and high limits to the new min and max.
                    setScaleMinMax(charac.Min, charac.Max);
                    if (mValueIncrement != charac.getIncrements())
                    {
                        mValueIncrement = charac.getIncrements();
                    }
                    if (mScaleDecimalPlaces != charac.getFormatValueDecimalCount())
                    {
                        // The decimal count is narrowed to a byte for the scale field.
                        mScaleDecimalPlaces = (byte)charac.getFormatValueDecimalCount();
                    }

                    // Divides the range into ten ticks, for example Min 0 and Max 200 give an
                    // Interval of 20. This goes through the property, while the lines above write
                    // the fields directly.
                    Interval = (charac.Max - charac.Min) / 10;
                }
            }

            base.setPropsFromNewLink(linkedElement, action);
        }
        #endregion

        #region IRcCopyable

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten,
            BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten <= mRCVersion1_7_0_18)
            {
                //This is to fix data created with an older version of the RaceCon that needs to be serializeble.
                if (string.IsNullOrEmpty(Unit))
                {
                    var linkedChar = this.getLinkedElement<Characteristic>();
                    if (linkedChar != null)
                    {
                        mValueIncrement = linkedChar.getIncrements();
                        mScaleDecimalPlaces = (byte)linkedChar.getFormatValueDecimalCount();
                        Unit = linkedChar.Unit;
                        setScaleMinMax(linkedChar.Min, linkedChar.Max);
                    }
                }
                result = true;
            }
            if (versionLastWritten < mRCVersion2_3_0_0)
            {
                if (mArrKnobColorSegments != null)
                {
                    for (int i = 0; i < mArrKnobColorSegments.Length; ++i)
                    {
                        // segment is a copy of the struct, so the converted values must be written
                        // back into the array on the last step of the loop.
                        var segment = mArrKnobColorSegments[i];
                        segment.SegmentStart = ScaleInterval * segment.SegmentStart + ScaleMin;
                        segment.Segments = ScaleInterval * segment.Segments + segment.SegmentStart;
                        mArrKnobColorSegments[i] = segment;
                    }
                }
            }
            return result;
        }

        #endregion

        #region Attributes

        /// <summary>The scaling colors.</summary>
        [Browsable(false), DefaultValue(null)]
        public sKnobColorSegment[] ArrKnobColorSegments
        {
            get
            {
                return mArrKnobColorSegments;
            }
            set
            {
                // Plain assignment with no SetValue call. The serializer uses this path, and the
                // element keeps the caller's array reference.
                mArrKnobColorSegments = value;
            }
        }

        /// <summary>The Color of the knob. </summary>
        [Browsable(false), DefaultValue(unchecked((int)0xFF778899))]
        public int KnobColorARGB
        {
            get
            {
                // The raw integer is what gets serialized. KnobColor, marked XmlIgnore, is the
                // editable view of the same field.
                return mKnobColor;
            }
            set
            {
                mKnobColor = value;
            }
        }

        /// <summary>The Color of the knob indicator.</summary>
        [Browsable(false), DefaultValue(unchecked((int)0xFFFF0000))]
        public int KnobIndicatorColorARGB
        {
            get
            {
                return mKnobIndicatorColor;
            }
            set
            {
                mKnobIndicatorColor = value;
            }
        }

        /// <summary>The fill color of the scale.</summary>
        [Browsable(false), DefaultValue(0x00FFFFFF)]
        public int ScaleFillColorARGB
        {
            get
            {
                return mScaleFillColor;
            }
            set
            {
                mScaleFillColor = value;
            }
        }

        /// <summary>the line color of the scale.</summary>
        [Browsable(false), DefaultValue(unchecked((int)0xFF000000))]
        public int ScaleLineColorARGB
        {
            get
            {
                return mScaleLineColor;
            }
            set
            {
                mScaleLineColor = value;
            }
        }

        /// <summary>The Color of the knob.</summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Colors"), XmlIgnore]
        public System.Drawing.Color KnobColor
        {
            get
            {
                // Rebuilt from the integer on each read, so a colour assigned as a named colour
                // reads back as a plain ARGB colour.
                return System.Drawing.Color.FromArgb(mKnobColor);
            }

            set
            {
                // Only the 32-bit ARGB value is kept, so the name of a named colour is lost.
                this.SetValue<Int32>(ref mKnobColor, value.ToArgb(), false);
            }
        }

        /// <summary>The Color of the knob indicator.</summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Colors"), XmlIgnore]
        public System.Drawing.Color KnobIndicatorColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(mKnobIndicatorColor);
            }

            set
            {
                this.SetValue<Int32>(ref mKnobIndicatorColor, value.ToArgb(), false);
            }
        }

        /// <summary>The Style of the knob indicator</summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Knob")]
        [DefaultValue(KnobIndicatorStyles.Pointer)]
        public KnobIndicatorStyles KnobIndicatorStyle
        {
            get
            {
                return mKnobIndicatorStyle;
            }

            set
            {
                this.SetValue<KnobIndicatorStyles>(ref mKnobIndicatorStyle, value, false);
            }
        }

        /// <summary>The scaling colors.</summary>
        [DefaultValue(null)]
        [XmlIgnore, Category("Gauge")]
        public NORREFEN.Ixdalin.Controls.KnobColorSegmentCollection ScaleColorSegments
        {
            get
            {
                // Returns a new collection on each get. To apply edits, assign the collection back
                // through the setter.
                return fromColorSegmentArray(mArrKnobColorSegments);
            }
            set
            {
                // Converts to the struct array before storing, so an empty collection is stored as
                // null.
                this.SetValue<sKnobColorSegment[]>(ref mArrKnobColorSegments, toColorSegmentArray(value), false);
            }
        }

        /// <summary>The fill color of the scaling as the component of the opacity.</summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Colors"), XmlIgnore]
        public byte ScaleFillColorAlpha
        {
            get
            {
                // Reads the alpha channel of the stored fill colour.
                return this.ScaleFillColor.A;
            }
            set
            {
                // Keeps the existing RGB and replaces only the alpha, going through the
                // ScaleFillColor setter. For example, an alpha of 128 on black stores 0x80000000.
                this.ScaleFillColor = Color.FromArgb(value, ScaleFillColor.R, ScaleFillColor.G,
                    ScaleFillColor.B);
            }
        }

        /// <summary>The fill color of the scale.</summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Colors"), XmlIgnore]
        public System.Drawing.Color ScaleFillColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(mScaleFillColor);
            }

            set
            {
                this.SetValue<Int32>(ref mScaleFillColor, value.ToArgb(), false);
            }
        }

        /// <summary>the line color of the scale.</summary>
        [GuiLayer.Filter(GuiLayer.FilterKind.SimpleSettings)]
        [Category("Colors"), XmlIgnore]
        public System.Drawing.Color ScaleLineColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(mScaleLineColor);
            }

            set
            {
                this.SetValue<Int32>(ref mScaleLineColor, value.ToArgb(), false);
            }
        }

        [XmlIgnore]
        public double Increment
        {
            get
            {
                // Increment is not stored in the element. It reads the StepSize of the linked
                // Characteristic and gives 0 when no Characteristic is linked.
                Characteristic ch = this.getLinkedDragDropElement() as Characteristic;
                if (ch == null)
                {
                    return 0;
                }
                else
                {
                    return ch.StepSize;
                }
            }

            set
            {
                // With no linked Characteristic, the assigned value is discarded.
                Characteristic ch = this.getLinkedDragDropElement() as Characteristic;
                if (ch != null)
                {
                    ch.StepSize = value;
                }
            }
        }

        /// <summary>Value control increments of the slider.</summary>
        [GuiLayer.Filter]
        [DisplayName("Value Increments"), Category("Data "),
         Description("Knob value change."), DefaultValue(1.0)]
        public double ValueIncrement
        {
            get
            {
                // Unlike Increment, this value belongs to the element and is serialized.
                return mValueIncrement;
            }
            set
            {
                this.SetValue<double>(ref mValueIncrement, value, false);
            }
        }
        #endregion

        #region Members
        #region Scale

        /// <summary>
        /// Writes the scale bounds and the alarm limits to the same values, bypassing SetValue.
        /// Returns true if either bound changed; the callers shown here do not use the result.
        /// </summary>
        private bool setScaleMinMax(double min, double max)
        {
            bool result = false;
            if (mScaleMin != min)
            {
                mScaleMin = mAlarmLow = min;
                result = true;
            }
            if (mScaleMax != max)
            {
                result = true;
                mScaleMax = mAlarmHigh = max;
            }
            return result;
        }

        #endregion
        #endregion

        #region IIncrement
        /// <summary>
        /// Returns the element's own stored increment, not the StepSize of the linked
        /// characteristic.
        /// </summary>
        public double GetIncrementForMigration()
        {
            return this.mValueIncrement;
        }
        #endregion
    }
}
