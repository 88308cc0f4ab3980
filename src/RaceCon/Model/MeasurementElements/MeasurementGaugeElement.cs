/*
 * Circular gauge element that stores arrow, scale, value-follow-segment and alarm-radius settings
 * for the editor and the XML serializer. Colors sit in int ARGB fields. The serializer writes them
 * through hidden ARGB properties, and the editor reaches the same fields through XmlIgnore'd Color
 * wrappers. Segment lists are likewise kept as struct arrays and converted to collections on each
 * property access. The constructor sets the values named in the DefaultValue attributes, so
 * unchanged settings are left out of XML and come back from construction on load.
 */
using NORREFEN.Ixdalin.Controls;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace RaceCon.Model.MeasurementElements
{
    public sealed class MeasurementGaugeElement : MeasurementElementScale
    {
        #region Structs
        /// <summary>
        /// Stored form of one scale color segment, with the color held as an ARGB int so it can
        /// round-trip through XML; fromColorSegmentArray and toColorSegmentArray copy every field
        /// to and from ColorSegment.
        /// </summary>
        public struct sColorSegment
        {
            public int      Color;
            public byte     ColorAlpha;
            public uint     OuterPosition;
            public int      ValueEnd;
            public int      ValueStart;
            public bool     Visible;
            public uint     Width;
        }

        /// <summary>
        /// Stored form of one value-follow segment; both fill colors are ARGB ints, converted by
        /// fromValueFollowSegmentArray and toValueFollowSegmentArray.
        /// </summary>
        public struct sValueFollowSegment
        {
            public uint EndFollowSegment;
            public int  FillColor1;  
            public int  FillColor2;
            public byte FillColorAlpha;
        }
        #endregion

        #region Backing Fields
        // General Settings.
        private ValueStyles mArrowStyle;                   
        /// <summary>
        /// Not set in the constructor, so it starts at the enum's zero value, DashStyle.Solid,
        /// which matches the DefaultValue on ArrowDashStyle.
        /// </summary>
        private DashStyle   mArrowDashStyle;               
        private int         mArrowCircleColor;              // Used for serialization purposes only.
        private int         mArrowColor;                    // Used for serialization purposes only.
        private uint        mArrowCircleRadius;             
        private bool        mArrowCircleVisible;            
        private bool        mArrowVisible;                  
        private uint        mArrowLineWidth;                
        private uint        mArrowLength;                   
        // Gauge.
        private RotateTypes mGaugeImageRotate;              
        private uint        mGaugeBackgroundImageIndex;     
        // Scale.
        private uint        mScaleRadius;                   
        private int         mScaleAngleStart;               
        private uint        mScaleAngleDegrees;             
        // ValueFollowSegments.
        private int         mValueFollowSegmentsBorderColor; // Used for serialization purposes only.
        private uint        mValueFollowSegmentsBorderWidth; 
        private uint        mValueFollowSegmentsCount;      
        private uint        mValueFollowSegmentsGap;        
        private uint        mValueFollowSegmentsRadius;     
        private uint        mValueFollowSegmentsRadiusWidth; 
        private bool        mValueFollowSegmentsVisible;    
        // Alarm.
        private uint        mAlarmFrontiersRadius;    

        // From the bargraph
        private sColorSegment[]         mArrColorSegments;
        /// <summary>
        /// Both segment arrays are null when there are no segments, because the array converters
        /// return null for a null or empty collection; that equals the DefaultValue(null) on their
        /// properties, so nothing is written to XML.
        /// </summary>
        private sValueFollowSegment[]   mArrValueFollowSegments;
        /// <summary>
        /// Set once the range has been decided on the first link in setPropsFromNewLink. It is
        /// persisted through GaugeElemMinMaxSet, so a loaded gauge does not take a linked channel's
        /// range there again.
        /// </summary>
        private bool                    mGaugeMinMaxSet;
        #endregion

        #region PropertyToXmlHelperMethods
        /// <summary>
        /// Hidden from the property grid but not XmlIgnore'd, so this is the member the serializer
        /// reads and writes; ScaleColorSegments is the editable view of the same array, which is
        /// returned and stored here without copying.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public sColorSegment[] ArrColorSegments
        {
            get { return mArrColorSegments; }
            set { mArrColorSegments = value; }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public sValueFollowSegment[] ArrValueFollowSegments
        {
            get { return mArrValueFollowSegments; }
            set { mArrValueFollowSegments = value; }
        }

        /// <summary>
        /// XmlSerializer skips a member whose value equals its DefaultValue, so this number matches
        /// the constructor's Color.Red.ToArgb(), 0xFFFF0000 or -65536 as a signed int; with a
        /// different number, a color equal to the attribute would be omitted and reload as the
        /// constructor's color.
        /// </summary>
        [DefaultValue(-65536)]
        [Browsable(false)]
        public int ArrowColorARGB
        {
            get { return mArrowColor; }
            set { mArrowColor = value; }
        }

        /// <summary>
        /// Same pairing as ArrowColorARGB: the constructor's Color.FromArgb(240, Color.SlateGray)
        /// is 0xF0708090, which as a signed int is -261062512.
        /// </summary>
        [DefaultValue(-261062512)]
        [Browsable(false)]
        public int ArrowCircleColorARGB
        {
            get { return mArrowCircleColor; }
            set { mArrowCircleColor = value; }
        }

        #endregion
        #region PropertiesSerialized
        // General
        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(14)]
        public uint GaugeBackgroundImageIndex
        {
            get { return mGaugeBackgroundImageIndex; }
            set { SetValue(ref mGaugeBackgroundImageIndex, value); }
        }

        /// <summary>
        /// Editable wrapper over mArrowColor; each get builds a Color from the stored int, so a
        /// named color set here comes back as a plain ARGB color with the same components.
        /// </summary>
        [XmlIgnore]
        [Filter(FilterKind.Selection)]
        [Category("Colors")]
        public Color ArrowColor
        {
            get { return Color.FromArgb(mArrowColor); }
            set { SetValue(ref mArrowColor, value.ToArgb()); }
        }

        /// <summary>
        /// Setting the alpha rebuilds the color from the current red, green and blue and assigns it
        /// through ArrowColor, so it goes through SetValue like a color change; for example alpha
        /// 128 on red gives FromArgb(128, 255, 0, 0).
        /// </summary>
        [XmlIgnore]
        [Filter(FilterKind.Selection)]
        [Category("Colors")]
        public byte ArrowColorAlpha
        {
            get { return ArrowColor.A; }
            set { ArrowColor = Color.FromArgb(value, ArrowColor.R, ArrowColor.G, ArrowColor.B); }
        }

        [XmlIgnore]
        [Filter(FilterKind.Selection)]
        [Category("Colors")]
        public Color ArrowCircleColor
        {
            get { return Color.FromArgb(mArrowCircleColor); }
            set { SetValue(ref mArrowCircleColor, value.ToArgb()); }
        }

        [XmlIgnore]
        [Filter(FilterKind.Selection)]
        [Category("Colors")]
        public byte ArrowCircleColorAlpha
        {
            get { return ArrowCircleColor.A; }
            set { ArrowCircleColor = Color.FromArgb(value, ArrowCircleColor.R, ArrowCircleColor.G, ArrowCircleColor.B); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(10)]
        public uint ArrowCircleRadius
        {
            get { return mArrowCircleRadius; }
            set { SetValue(ref mArrowCircleRadius, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(false)]
        public bool ArrowCircleVisible
        {
            get { return mArrowCircleVisible; }
            set { SetValue(ref mArrowCircleVisible, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(true)]
        public bool ArrowVisible
        {
            get { return mArrowVisible; }
            set { SetValue(ref mArrowVisible, value); }
        }

        /// <summary>
        /// default(ValueStyles) equals the zero value the field has after construction, since the
        /// constructor leaves mArrowStyle unset; GaugeImageRotate below relies on the same pairing.
        /// </summary>
        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(default(ValueStyles))]
        public ValueStyles ArrowStyle
        {
            get { return mArrowStyle; }
            set { SetValue(ref mArrowStyle, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(DashStyle.Solid)]
        public DashStyle ArrowDashStyle
        {
            get { return mArrowDashStyle; }
            set { SetValue(ref mArrowDashStyle, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(2)]
        public uint ArrowLineWidth
        {
            get { return mArrowLineWidth; }
            set { SetValue(ref mArrowLineWidth, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(90)]
        public uint ArrowLength
        {
            get { return mArrowLength; }
            set { SetValue(ref mArrowLength, value); }
        }

        // Gauge
        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(default(RotateTypes))]
        public RotateTypes GaugeImageRotate
        {
            get { return mGaugeImageRotate; }
            set { SetValue(ref mGaugeImageRotate, value); }
        }

        // Scale
        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(110)]
        public uint ScaleRadius
        {
            get { return mScaleRadius; }
            set { SetValue(ref mScaleRadius, value); }
        }

        /// <summary>
        /// Signed, unlike ScaleAngleDegrees, so the start angle can be negative; both start at 240
        /// in the constructor.
        /// </summary>
        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(240)]
        public int ScaleAngleStart
        {
            get { return mScaleAngleStart; }
            set { SetValue(ref mScaleAngleStart, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(240)]
        public uint ScaleAngleDegrees
        {
            get { return mScaleAngleDegrees; }
            set { SetValue(ref mScaleAngleDegrees, value); }
        }

        /// <summary>
        /// The collection is rebuilt from mArrColorSegments on every get with new ColorSegment
        /// objects, so edits to a returned collection or its items are stored only when the
        /// collection is assigned back through the setter. The getter never returns null: a null
        /// array gives an empty collection.
        /// </summary>
        [Category("Gauge")]
        [DefaultValue(null)]
        [XmlIgnore]
        public ColorSegmentCollection ScaleColorSegments
        {
            get 
            {
                return fromColorSegmentArray(mArrColorSegments); 
            }
            set
            {
                // Converted back to a struct array; an empty or null collection is stored as null.
                SetValue(ref mArrColorSegments, toColorSegmentArray(value));
            }
        }

        // ValueFollowSegment
        [DefaultValue(-16777216)]
        [Browsable(false)]
        public int ValueFollowSegmentsBorderColorARGB
        {
            // Serialized form of the border color; its default, -16777216, is 0xFF000000, the
            // constructor's Color.Black.ToArgb().
            get { return mValueFollowSegmentsBorderColor; }
            set { mValueFollowSegmentsBorderColor = value; }
        }

        [XmlIgnore]
        [Filter(FilterKind.Selection)]
        [Category("Colors")]
        public Color ValueFollowSegmentsBorderColor
        {
            get { return Color.FromArgb(mValueFollowSegmentsBorderColor); }
            set { SetValue(ref mValueFollowSegmentsBorderColor, value.ToArgb()); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(2)]
        public uint ValueFollowSegmentsBorderWidth
        {
            get { return mValueFollowSegmentsBorderWidth; }
            set { SetValue(ref mValueFollowSegmentsBorderWidth, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(30)]
        public uint ValueFollowSegmentsCount
        {
            get { return mValueFollowSegmentsCount; }
            set { SetValue(ref mValueFollowSegmentsCount, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(1)]
        public uint ValueFollowSegmentsGap
        {
            get { return mValueFollowSegmentsGap; }
            set { SetValue(ref mValueFollowSegmentsGap, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(60)]
        public uint ValueFollowSegmentsRadius
        {
            get { return mValueFollowSegmentsRadius; }
            set { SetValue(ref mValueFollowSegmentsRadius, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(5)]
        public uint ValueFollowSegmentsRadiusWidth
        {
            get { return mValueFollowSegmentsRadiusWidth; }
            set { SetValue(ref mValueFollowSegmentsRadiusWidth, value); }
        }

        [Filter(FilterKind.Selection)]
        [Category("Gauge")]
        [DefaultValue(true)]
        public bool ValueFollowSegmentsVisible
        {
            get { return mValueFollowSegmentsVisible; }
            set { SetValue(ref mValueFollowSegmentsVisible, value); }
        }

        /// <summary>
        /// Same rebuild-on-get behaviour as ScaleColorSegments: changes to the returned collection
        /// take effect only when it is assigned back.
        /// </summary>
        [XmlIgnore]
        [Category("Gauge")]
        [DefaultValue(null)]
        public ValueFollowSegmentCollection ValueFollowSegments
        {
            get
            {
                return fromValueFollowSegmentArray( mArrValueFollowSegments );
            }
            set
            {
                SetValue(ref mArrValueFollowSegments, toValueFollowSegmentArray(value));
            }
        }

        // Alarm
        [Filter(FilterKind.Selection)]
        [Category("Alarm")]
        [DefaultValue(110)]
        public uint AlarmFrontiersRadius
        {
            get { return mAlarmFrontiersRadius; }
            set { SetValue(ref mAlarmFrontiersRadius, value); }
        }

        /// <summary>
        /// Plain setter without SetValue, used by the serializer to restore the flag. It carries no
        /// XmlIgnore, so it is serialized, and because of its DefaultValue it is written only when
        /// true.
        /// </summary>
        [DefaultValue(false)]
        public bool GaugeElemMinMaxSet
        {
            get { return mGaugeMinMaxSet; }
            set { mGaugeMinMaxSet = value; }
        }
        #endregion
        #region MethodsStatic
        /// <summary>
        /// The display name as used in RaceCon.
        /// </summary>
        public static string getDisplayTypeName()
        {
            // get name from resources.
            return App.Properties.Resources.strMuVCircularGauge;
        }
        /// <summary>
        /// Converts stored structs to editable ColorSegment objects in array order; the int color
        /// becomes a Color, while ColorAlpha is copied as a separate field beside the color's own
        /// alpha.
        /// </summary>
        private static ColorSegmentCollection fromColorSegmentArray( sColorSegment[] segments )
        {
            ColorSegmentCollection result = new ColorSegmentCollection();

            if (segments == null || segments.Length == 0)
            {
                return result;
            }

            for (int i = 0; i < segments.Length; i++)
            {
                sColorSegment segment = segments[i];
                ColorSegment cs = new ColorSegment();
                cs.Color            = Color.FromArgb( segment.Color );
                cs.ColorAlpha       = segment.ColorAlpha;
                cs.OuterPosition    = segment.OuterPosition;
                cs.ValueEnd         = segment.ValueEnd; 
                cs.ValueStart       = segment.ValueStart;
                cs.Visible          = segment.Visible;
                cs.Width            = segment.Width;

                result.Add( cs );
            }

            return result;
        }

        /// <summary>
        /// Converts the editor collection to stored structs index by index, turning each Color into
        /// its ARGB int.
        /// </summary>
        private static sColorSegment[] toColorSegmentArray(ColorSegmentCollection coll)
        {
            // Returning null rather than an empty array keeps the stored value equal to
            // DefaultValue(null), so an empty list leaves no XML element; the getter's converter
            // turns null back into an empty collection.
            if (coll == null || coll.Count == 0)
                return null;

            sColorSegment[] segments = new sColorSegment[coll.Count];
            for (int i = 0; i < coll.Count; i++)
            {
                ColorSegment cs = coll[i];
                sColorSegment segment = new sColorSegment();
                segment.Color           = cs.Color.ToArgb();
                segment.ColorAlpha      = cs.ColorAlpha;
                segment.OuterPosition   = cs.OuterPosition;
                segment.ValueEnd        = cs.ValueEnd;
                segment.ValueStart      = cs.ValueStart;
                segment.Visible         = cs.Visible;
                segment.Width           = cs.Width;
                segments[i] = segment;
            }
            return segments;
        }

        /// <summary>
        /// Mirrors fromColorSegmentArray for value-follow segments: both fill colors become Colors
        /// and FillColorAlpha is copied separately.
        /// </summary>
        private static ValueFollowSegmentCollection fromValueFollowSegmentArray(sValueFollowSegment[] segments)
        {
            ValueFollowSegmentCollection result = new ValueFollowSegmentCollection();

            if (segments == null || segments.Length == 0)
            {
                return result;
            }


            for (int i = 0; i < segments.Length; i++)
            {
                sValueFollowSegment segment = segments[i];
                ValueFollowSegment va = new ValueFollowSegment();
                va.EndFollowSegment = segment.EndFollowSegment;
                va.FillColor1 = Color.FromArgb( segment.FillColor1 );
                va.FillColor2 = Color.FromArgb( segment.FillColor2 );
                va.FillColorAlpha = segment.FillColorAlpha;
                result.Add(va);
            }

            return result;
        }

        private static sValueFollowSegment[] toValueFollowSegmentArray( ValueFollowSegmentCollection coll )
        {
            // Like toColorSegmentArray, a null or empty collection becomes null.
            if (coll == null || coll.Count == 0)
                return null;

            
            sValueFollowSegment[] segments = new sValueFollowSegment[coll.Count];
            for (int i = 0; i < coll.Count; i++)
            {
                ValueFollowSegment vf = coll[i];
                sValueFollowSegment segment = new sValueFollowSegment();
                segment.EndFollowSegment = vf.EndFollowSegment;
                segment.FillColor1 = vf.FillColor1.ToArgb();
                segment.FillColor2 = vf.FillColor2.ToArgb();
                segment.FillColorAlpha = vf.FillColorAlpha;

                segments[i] = segment;
            }
            return segments;
        }
        #endregion
        #region MethodsConstructors
        /// <summary>
        /// Each value here matches the DefaultValue on its property. The serializer omits values
        /// equal to those attributes, so on load the element keeps whatever this constructor set
        /// for them.
        /// </summary>
        public MeasurementGaugeElement()
        {
            // Colors
            mArrowCircleColor               = Color.FromArgb(240, Color.SlateGray).ToArgb();
            mArrowColor                     = Color.Red.ToArgb();

            // Values 
            mArrowCircleRadius              = 10;
            mArrowVisible                   = true;
            mArrowLineWidth                 = 2;
            mArrowLength                    = 90;
            mGaugeBackgroundImageIndex      = 14;
            mScaleRadius                    = 110;
            mScaleAngleStart                = 240;
            mScaleAngleDegrees              = 240;
            mValueFollowSegmentsBorderColor = Color.Black.ToArgb();
            mValueFollowSegmentsBorderWidth = 2;
            mValueFollowSegmentsCount       = 30;
            mValueFollowSegmentsGap         = 1;
            mValueFollowSegmentsRadius      = 60;
            mValueFollowSegmentsRadiusWidth = 5;
            mValueFollowSegmentsVisible     = true;
            mAlarmFrontiersRadius           = 110;
            // getInitialSize resolves to this sealed class's override, so a new gauge is 190 by
            // 190 pixels.
            mBoundsPixel                    = new Rectangle(Point.Empty, getInitialSize());
            // Channel name, unit and value text share x 50 and sit at y 74, 84 and 97 percent, in
            // that order.
            mChannelPositionPercent         = new Point(50, 74);
            mChannelUnitPositionPercent     = new Point(50, 84);
            mValueTextPositionPercent       = new Point(50, 97);

            mBackColor = Color.Transparent.ToArgb();
        }

        /// <summary>
        /// Create new control and immediately set the name.
        /// </summary>
        public MeasurementGaugeElement(string name)
            : this()
        {
            // this() runs first, so the name is applied on top of all defaults and is used as both
            // name and title.
            mName = mTitle = name;
        }
        #endregion

        #region MethodsOverride
        /// <summary>
        /// Millionth time.
        /// </summary>
        /// <returns>name.</returns>
        public override string GetDeleteMessageName()
        {
            // For a gauge named Gauge1 the result is the resource text followed by " (Gauge1)".
            return App.Properties.Resources.strMuVCircularGauge + " (" + Name + ")";
        }

        /// <summary>
        /// Small icon - used when dragging stuff around.
        /// </summary>
        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.circular_gauge_16;
        }

        /// <summary>
        /// Load the initial size of the BargraphElement. 
        /// Gauge is square.
        /// </summary>
        /// <returns>Control size.</returns>
        public override Size getInitialSize()
        {
            // Square default size; the constructor builds the initial bounds from this value.
            return new Size(190, 190);
        }

        /// <summary>
        /// Decides the gauge's range the first time it is linked, then passes the link on to the
        /// base class, which is called in every case.
        /// </summary>
        private protected override void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
        {
            if (!mGaugeMinMaxSet)
            {
                // Imported elements keep their imported range: the flag below is still set, so no
                // later link copies a channel range.
                if (!IsImport)
                {
                    IDragDropChannelType linkedChannel = linkedElement as IDragDropChannelType;
                    // Only a channel link carries Min and Max; any other linked type, or a paste,
                    // leaves the range as it is.
                    if (linkedChannel != null) if (action != LinkAction.Pasted) //min-max doesn't change when pasted control is dragdroped onto another channel
                            setMinMax(linkedChannel.Min, linkedChannel.Max);
                }
                // Set even when nothing was copied, so a gauge first pasted onto a channel keeps
                // its pasted range through later drag-drops as well.
                mGaugeMinMaxSet = true;
            }
            base.setPropsFromNewLink(linkedElement, action);
        }
        #endregion

        #region ProjectCompatibility
        /// <summary>
        /// Performs ceratin actions if an old imported project os loaded that ininitage
        /// different fields have to be initated in a different way.
        /// </summary>
        /// <param name="versionLastWritten"> Version the project was loaded.</param>
        /// <param name="parentElement">The parent element of the imported item, or null.</param>
        /// <param name="calledFromImport">A value indicating whether or not this method call is a import.</param>
        /// <returns>Returns true if the element was adapted, otherwise the flag returned by the base method.</returns>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            // The base adaptation runs first; its result is kept and is overwritten with true only
            // when the gauge-specific step below applies.
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);


            // Applies only to projects last written by the version in mRCVersion1_7_0_18 or an
            // earlier one.
            if (versionLastWritten <= BoxElement.mRCVersion1_7_0_18)
            {
                // A unit already stored is kept; an empty one is taken from the linked channel
                // when there is one.
                if (string.IsNullOrEmpty(this.Unit))
                {
                    Channel channel = this.getLinkedElement<Channel>();
                    if (channel != null)
                    {
                        this.Unit = channel.Unit;
                    }
                }
                // Passes the element's current Minimum and Maximum back through setMinMax, so the
                // loaded range goes through the same path as a range copied from a newly linked
                // channel.
                this.setMinMax(this.Minimum, this.Maximum);
                // The background index, bounds and arrow color are written to the backing fields
                // directly rather than through the properties. The height shrinks by 20, so a
                // 190-pixel-high gauge becomes 170, and the arrow turns blue with alpha 200.
                this.mGaugeBackgroundImageIndex = 14;

                // Reduce the height of the gauge bounds by 20.
                this.mBoundsPixel = new Rectangle(this.BoundsPixel.X, this.BoundsPixel.Y, this.BoundsPixel.Width, this.BoundsPixel.Height - 20);

                // Change the colors.
                this.mArrowColor = Color.FromArgb(200, Color.Blue).ToArgb();
                result = true;
            }
            return result;
        }
        #endregion
    }
}
