/*
 * Models a titled measurement element that gathers characteristics as child entries and holds the
 * display settings for their charts, data grid and tabs. Characteristics reach it in three ways: a
 * drop handled by createElements, a list of ids passed to the six-argument constructor, or entries
 * read from the LinkedCharacteristics XML element that checkProjectLoadState moves in during load.
 * Each time, CharCurve.FromCharacteristic or CharMap.FromCharacteristic builds an entry, the entry
 * is added as a child, and the link to the characteristic is then attached to that entry. Colors
 * are stored as ARGB ints that XML serialization writes, and paired Color properties expose them
 * to the property grid. setPropsToLinkedElement later refreshes only the name, unit, id and axis
 * labels of the child whose channel name matches.
 */
using NORREFEN.Ixdalin.Controls;
using Unity;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Its children are CharInfo entries. It accepts value-block, curve and map drops, reports
    /// itself as a multi-destination link, and answers true to RemoveWhenRemovingLastChild. The
    /// parameterless constructor checks BoxElement.IsDeserializing. The six-argument constructor
    /// calls base(true) and builds entries from characteristic ids.
    /// </summary>
    public sealed class MeasurementCharsContainer : MeasurementElementTitled
    {
        #region Fields
        /// <summary>
        /// Size of a new container, 600 by 500 pixels. getInitialSize returns a copy of it. The
        /// splitter defaults in both constructors come from its height of 500, using integer
        /// division.
        /// </summary>
        private static readonly Size mInitialSize = new Size(600, 500);
        /// <summary>
        /// Drag types a drop may carry: value blocks, curves and maps. getSupportedDragDropTypes
        /// returns this one shared array instance on every call, so the same contents apply to
        /// every container.
        /// </summary>
        private static readonly DragType[] mSupportedTypes = new DragType[] { DragType.ValueBlock, DragType.Curve, DragType.Map };

        /// <summary>
        /// Data font in serializable form. The Font property builds a System.Drawing.Font from it
        /// on each read, and its setter replaces it with a new FontSerializer.
        /// </summary>
        private FontSerializer mDFont;
        /// <summary>
        /// The fields from here to the tab hover colors hold colors as ARGB ints rather than Color
        /// values. Each is written to and read from XML through an int property marked
        /// Browsable(false), and shown in the property grid through a matching Color property
        /// marked XmlIgnore.
        /// </summary>
        private int mChartCharacteristicsAxisXBrush;
        private int mChartCharacteristicsAxisYBrush;
        private int mChartCharacteristicsScopeBackground;
        private int mChartCharacteristicsScopeGridBrush;
        private int mChartCurveAxisXBrush;
        private int mChartCurveAxisYBrush;
        private int mChartCurveScopeBackground;
        private int mChartCurveScopeGridBrush;
        private int mChartMapAxisColorX;
        private int mChartMapAxisColorY;
        private int mChartMapAxisColorZ;
        private int mChartOperationPointXAxisXBrush;
        private int mChartOperationPointXAxisYBrush;
        private int mChartOperationPointXScopeBackground;
        private int mChartOperationPointXScopeGridBrush;
        private int mChartOperationPointYAxisXBrush;
        private int mChartOperationPointYAxisYBrush;
        private int mChartOperationPointYScopeBackground;
        private int mChartOperationPointYScopeGridBrush;
        private int mChartModificationPointXAxisXBrush;
        private int mChartModificationPointXAxisYBrush;
        private int mChartModificationPointXScopeBackground;
        private int mChartModificationPointXScopeGridBrush;
        private int mChartModificationPointYAxisXBrush;
        private int mChartModificationPointYAxisYBrush;
        private int mChartModificationPointYScopeBackground;
        private int mChartModificationPointYScopeGridBrush;
        private int mDataGridViewOperationPointColor;
        private int mDataGridViewOperationPointFixedColor;
        private int mSelectedTabHoverColor;
        private int mTabHoverColor;
        /// <summary>
        /// Visibility and map-rendering switches. Each property has a DefaultValue equal to the
        /// value the constructors assign. XmlSerializer therefore leaves an unchanged switch out of
        /// the XML, and on load the switch keeps the constructor value.
        /// </summary>
        private bool mChartCharacteristicsVisible;
        private bool mChartMapFlipAxis;
        private bool mChartMapFlipAxisAnimations;
        private bool mChartMapLegendVisible;
        private bool mChartMapModificationPointWithAll;
        private bool mChartMapShowSurfaceBrushAtAxis;
        private bool mChartMapWireframe;
        private bool mChartOperationPointVisible;
        private bool mChartModificationPointVisible;
        private bool mChartVisible;
        private bool mDataGridViewVisible;
        private bool mDataGridViewShowColorSpectrum;
        private bool mDataGridViewAutoScrollToOperationPoint;
        private bool mOperationPointNeighbor;
        private ContentAlignment mChartMapLegendAlignment;
        /// <summary>
        /// Hopping, thickness, style and radius of the operation point drawn in the data grid. The
        /// radius begins at 1 and is then raised to 5 for new containers at the end of the
        /// parameterless constructor.
        /// </summary>
        private int mDataGridViewOperationPointHopping;
        private int mDataGridViewOperationPointThickness;
        private OperationPointStyles mDataGridViewOperationPointStyle;
        private int mDataGridViewOperationPointRadius;
        /// <summary>
        /// Index of the selected tab. It is hidden from the property grid but still serialized, and
        /// its setter does no bounds check.
        /// </summary>
        private int mSelectedIndex;
        /// <summary>
        /// Splitter positions in pixels. SplitterDistance and SplitterWidth carry DefaultValue
        /// attributes. The curve and map distances have none, so XmlSerializer writes them on every
        /// save.
        /// </summary>
        private int mSplitterDistance;
        private int mSplitterDistanceCurve;
        private int mSplitterDistanceMap1;
        private int mSplitterDistanceMap2;
        private int mSplitterDistanceMap3;
        private int mSplitterDistanceMap4;
        private int mSplitterWidth;
        /// <summary>
        /// Grid opacities and thicknesses, all starting at 1. The operation-point and
        /// modification-point values are serialized under element names fixed by XmlElement
        /// attributes on their properties.
        /// </summary>
        private double mChartCharacteristicsScopeGridOpacity;
        private double mChartCharacteristicsScopeGridThickness;
        private double mChartCurveScopeGridOpacity;
        private double mChartCurveScopeGridThickness;
        private double mChartMapWireframeThickness;
        private double mChartOperationPointXScopeGridOpacity;
        private double mChartOperationPointXScopeGridThickness;
        private double mChartOperationPointYScopeGridOpacity;
        private double mChartOperationPointYScopeGridThickness;
        private double mChartModificationPointXScopeGridOpacity;
        private double mChartModificationPointXScopeGridThickness;
        private double mChartModificationPointYScopeGridOpacity;
        private double mChartModificationPointYScopeGridThickness;
        /// <summary>
        /// Swap flag and per-axis order for the chart. X starts Normal and Y starts Reverse,
        /// matching the DefaultValue attributes on ChartXAxisOrder and ChartYAxisOrder.
        /// </summary>
        private bool mChartSwapAxis;
        private AxisOrders mChartXAxisOrder;
        private AxisOrders mChartYAxisOrder;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Assigns every display setting its default first. Then it sets the inherited name, title,
        /// bounds, title visibility and border, and finally adjusts the operation-point radius
        /// depending on whether deserialization is in progress.
        /// </summary>
        public MeasurementCharsContainer()
            : base()
        {
            // Arguments are name, style, then size. The Font setter uses the same order when it
            // builds a FontSerializer from a Font.
            mDFont = new FontSerializer("Microsoft Sans Serif", FontStyle.Regular, 8.25f);
            // Axis brushes start black, scope backgrounds white and grids silver. Each stored int
            // equals the hex DefaultValue on its ARGB property, so unchanged colors are omitted
            // from the XML.
            mChartCharacteristicsAxisXBrush = Color.Black.ToArgb();
            mChartCharacteristicsAxisYBrush = Color.Black.ToArgb();
            mChartCharacteristicsScopeBackground = Color.White.ToArgb();
            mChartCharacteristicsScopeGridBrush = Color.Silver.ToArgb();
            mChartCurveAxisXBrush = Color.Black.ToArgb();
            mChartCurveAxisYBrush = Color.Black.ToArgb();
            mChartCurveScopeBackground = Color.White.ToArgb();
            mChartCurveScopeGridBrush = Color.Silver.ToArgb();
            // Unlike the other colors, the map axis colors are built from components rather than
            // named Color members. Their ints equal the hex DefaultValue on
            // ChartMapAxisColorXARGB, ChartMapAxisColorYARGB and ChartMapAxisColorZARGB; for
            // example 46, 139, 87 is 0x2E, 0x8B, 0x57 with full alpha.
            mChartMapAxisColorX = Color.FromArgb(46, 139, 87).ToArgb();
            mChartMapAxisColorY = Color.FromArgb(65, 105, 225).ToArgb();
            mChartMapAxisColorZ = Color.FromArgb(178, 34, 34).ToArgb();
            mChartOperationPointXAxisXBrush = Color.Black.ToArgb();
            mChartOperationPointXAxisYBrush = Color.Black.ToArgb();
            mChartOperationPointXScopeBackground = Color.White.ToArgb();
            mChartOperationPointXScopeGridBrush = Color.Silver.ToArgb();
            mChartOperationPointYAxisXBrush = Color.Black.ToArgb();
            mChartOperationPointYAxisYBrush = Color.Black.ToArgb();
            mChartOperationPointYScopeBackground = Color.White.ToArgb();
            mChartOperationPointYScopeGridBrush = Color.Silver.ToArgb();
            mChartModificationPointXAxisXBrush = Color.Black.ToArgb();
            mChartModificationPointXAxisYBrush = Color.Black.ToArgb();
            mChartModificationPointXScopeBackground = Color.White.ToArgb();
            mChartModificationPointXScopeGridBrush = Color.Silver.ToArgb();
            mChartModificationPointYAxisXBrush = Color.Black.ToArgb();
            mChartModificationPointYAxisYBrush = Color.Black.ToArgb();
            mChartModificationPointYScopeBackground = Color.White.ToArgb();
            mChartModificationPointYScopeGridBrush = Color.Silver.ToArgb();
            mDataGridViewOperationPointColor = Color.Red.ToArgb();
            mDataGridViewOperationPointFixedColor = Color.Red.ToArgb();
            mSelectedTabHoverColor = Color.White.ToArgb();
            mTabHoverColor = Color.Silver.ToArgb();

            // Of these switches, only map axis flipping, modification point with all, map
            // wireframe, chart visibility, grid visibility and grid auto-scroll start on. All the
            // others start off.
            mChartCharacteristicsVisible = false;
            mChartMapFlipAxis = true;
            mChartMapFlipAxisAnimations = false;
            mChartMapLegendVisible = false;
            mChartMapModificationPointWithAll = true;
            mChartMapShowSurfaceBrushAtAxis = false;
            mChartMapWireframe = true;
            mChartOperationPointVisible = false;
            mChartModificationPointVisible = false;
            mChartVisible = true;
            mDataGridViewVisible = true;
            mDataGridViewShowColorSpectrum = false;
            mDataGridViewAutoScrollToOperationPoint = true;
            mOperationPointNeighbor = false;
            mChartMapLegendAlignment = ContentAlignment.TopLeft;
            // Hopping 50, thickness 1, cross style and radius 1 all equal the DefaultValue
            // attributes on their properties. The radius is the one value changed again further
            // down.
            mDataGridViewOperationPointHopping = 50;
            mDataGridViewOperationPointThickness = 1;
            mDataGridViewOperationPointStyle = OperationPointStyles.Cross;
            mDataGridViewOperationPointRadius = 1;
            mSelectedIndex = 0;
            mSplitterDistance = 30;
            // deviation multiplies sixths of the initial height. 500 / 6 truncates to 83, and 4 *
            // 83 gives a curve splitter of 332, not the 333.3 an exact fraction would give.
            const int deviation = 4;
            mSplitterDistanceCurve = deviation * (mInitialSize.Height / 6);
            // With a height of 500 the map splitters come out as 250, then 2 * 166 = 332, then 332
            // + 83 = 415, then 332 + 41 = 373. Each division truncates before it is multiplied or
            // added.
            mSplitterDistanceMap1 = mInitialSize.Height / 2;
            mSplitterDistanceMap2 = 2 * (mInitialSize.Height / 3);
            mSplitterDistanceMap3 = 2 * (mInitialSize.Height / 3) + mInitialSize.Height / 6;
            mSplitterDistanceMap4 = 2 * (mInitialSize.Height / 3) + mInitialSize.Height / 12;
            mSplitterWidth = 4;
            mChartCharacteristicsScopeGridOpacity = 1;
            mChartCharacteristicsScopeGridThickness = 1;
            mChartCurveScopeGridOpacity = 1;
            mChartCurveScopeGridThickness = 1;
            mChartMapWireframeThickness = 1;
            mChartOperationPointXScopeGridOpacity = 1;
            mChartOperationPointXScopeGridThickness = 1;
            mChartOperationPointYScopeGridOpacity = 1;
            mChartOperationPointYScopeGridThickness = 1;
            mChartModificationPointXScopeGridOpacity = 1;
            mChartModificationPointXScopeGridThickness = 1;
            mChartModificationPointYScopeGridOpacity = 1;
            mChartModificationPointYScopeGridThickness = 1;

            mChartSwapAxis = false;

            mChartXAxisOrder = AxisOrders.Normal;
            mChartYAxisOrder = AxisOrders.Reverse;

            // Name and title start as the same resource string. The one-argument constructor then
            // overwrites both.
            mName = mTitle = Resources.strDefMeasChars;
            // Bounds sit at Point.Empty and use the virtual getInitialSize, which this class
            // answers with 600 by 500.
            mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());

            mTitleVisible = true;
            mBorderStyle = BorderStyle.FixedSingle;

            // During deserialization the radius stays 1, so a file that omitted the element loads
            // as 1; it was omitted because its saved value equaled DefaultValue(1). A newly
            // created container instead gets 5. Because 5 differs from the default, it is written
            // out on save.
            if (!BoxElement.IsDeserializing)
            {
                mDataGridViewOperationPointRadius = 5;
            }
        }

        /// <summary>
        /// Runs the full default setup through this(), then replaces both name and title with the
        /// given name.
        /// </summary>
        public MeasurementCharsContainer(string name)
            : this()
        {
            mName = mTitle = name;
        }

        /// <summary>
        /// Builds a container from an id, name, bounds, header colors and characteristic ids. It
        /// calls base(true) instead of base() and repeats the parameterless constructor's defaults
        /// field by field. It has no IsDeserializing branch, so the operation-point radius stays 1
        /// here.
        /// </summary>
        public MeasurementCharsContainer(sId containerId, string name, Rectangle bounds, int headerForeColor, int headerBackColor, List<sId> characteristicIDs)
            : base(true)
        {
            this.mDFont = new FontSerializer("Microsoft Sans Serif", FontStyle.Regular, 8.25f);
            mChartCharacteristicsAxisXBrush = Color.Black.ToArgb();
            mChartCharacteristicsAxisYBrush = Color.Black.ToArgb();
            mChartCharacteristicsScopeBackground = Color.White.ToArgb();
            mChartCharacteristicsScopeGridBrush = Color.Silver.ToArgb();
            mChartCurveAxisXBrush = Color.Black.ToArgb();
            mChartCurveAxisYBrush = Color.Black.ToArgb();
            mChartCurveScopeBackground = Color.White.ToArgb();
            mChartCurveScopeGridBrush = Color.Silver.ToArgb();
            mChartMapAxisColorX = Color.FromArgb(46, 139, 87).ToArgb();
            mChartMapAxisColorY = Color.FromArgb(65, 105, 225).ToArgb();
            mChartMapAxisColorZ = Color.FromArgb(178, 34, 34).ToArgb();
            mChartOperationPointXAxisXBrush = Color.Black.ToArgb();
            mChartOperationPointXAxisYBrush = Color.Black.ToArgb();
            mChartOperationPointXScopeBackground = Color.White.ToArgb();
            mChartOperationPointXScopeGridBrush = Color.Silver.ToArgb();
            mChartOperationPointYAxisXBrush = Color.Black.ToArgb();
            mChartOperationPointYAxisYBrush = Color.Black.ToArgb();
            mChartOperationPointYScopeBackground = Color.White.ToArgb();
            mChartOperationPointYScopeGridBrush = Color.Silver.ToArgb();
            mChartModificationPointXAxisXBrush = Color.Black.ToArgb();
            mChartModificationPointXAxisYBrush = Color.Black.ToArgb();
            mChartModificationPointXScopeBackground = Color.White.ToArgb();
            mChartModificationPointXScopeGridBrush = Color.Silver.ToArgb();
            mChartModificationPointYAxisXBrush = Color.Black.ToArgb();
            mChartModificationPointYAxisYBrush = Color.Black.ToArgb();
            mChartModificationPointYScopeBackground = Color.White.ToArgb();
            mChartModificationPointYScopeGridBrush = Color.Silver.ToArgb();
            mDataGridViewOperationPointColor = Color.Red.ToArgb();
            mDataGridViewOperationPointFixedColor = Color.Red.ToArgb();
            mSelectedTabHoverColor = Color.White.ToArgb();
            mTabHoverColor = Color.Silver.ToArgb();

            mChartCharacteristicsVisible = false;
            mChartMapFlipAxis = true;
            mChartMapFlipAxisAnimations = false;
            mChartMapLegendVisible = false;
            mChartMapModificationPointWithAll = true;
            mChartMapShowSurfaceBrushAtAxis = false;
            mChartMapWireframe = true;
            mChartOperationPointVisible = false;
            mChartModificationPointVisible = false;
            mChartVisible = true;
            mDataGridViewVisible = true;
            mDataGridViewShowColorSpectrum = false;
            mDataGridViewAutoScrollToOperationPoint = true;
            mOperationPointNeighbor = false;
            mChartMapLegendAlignment = ContentAlignment.TopLeft;
            mDataGridViewOperationPointHopping = 50;
            mDataGridViewOperationPointThickness = 1;
            mDataGridViewOperationPointStyle = OperationPointStyles.Cross;
            mDataGridViewOperationPointRadius = 1;
            mSelectedIndex = 0;
            mSplitterDistance = 30;
            const int deviation = 4;
            mSplitterDistanceCurve = deviation * (mInitialSize.Height / 6);
            mSplitterDistanceMap1 = mInitialSize.Height / 2;
            mSplitterDistanceMap2 = 2 * (mInitialSize.Height / 3);
            mSplitterDistanceMap3 = 2 * (mInitialSize.Height / 3) + mInitialSize.Height / 6;
            mSplitterDistanceMap4 = 2 * (mInitialSize.Height / 3) + mInitialSize.Height / 12;
            mSplitterWidth = 4;
            mChartCharacteristicsScopeGridOpacity = 1;
            mChartCharacteristicsScopeGridThickness = 1;
            mChartCurveScopeGridOpacity = 1;
            mChartCurveScopeGridThickness = 1;
            mChartMapWireframeThickness = 1;
            mChartOperationPointXScopeGridOpacity = 1;
            mChartOperationPointXScopeGridThickness = 1;
            mChartOperationPointYScopeGridOpacity = 1;
            mChartOperationPointYScopeGridThickness = 1;
            mChartModificationPointXScopeGridOpacity = 1;
            mChartModificationPointXScopeGridThickness = 1;
            mChartModificationPointYScopeGridOpacity = 1;
            mChartModificationPointYScopeGridThickness = 1;

            mChartSwapAxis = false;

            mChartXAxisOrder = AxisOrders.Normal;
            mChartYAxisOrder = AxisOrders.Reverse;

            // The given bounds replace the initial size and position. The header colors are taken
            // as ARGB ints, like the other stored colors.
            mName = mTitle = name;
            mBoundsPixel = bounds;
            Id = containerId;
            mTitleForeColor = headerForeColor;
            mTitleBackColor = headerBackColor;

            // Each id is resolved through the box. An element that is not a Characteristic is
            // skipped, and so is a null result, because the as-cast then also yields null. An
            // empty list adds no entries.
            var box = getBox();
            foreach (var tag in characteristicIDs)
            {
                var bElement = box.getBoxElement(tag);
                var characteristic = bElement as Characteristic;
                if (characteristic == null)
                {
                    continue;
                }
                // Only VALUE, CURVE and MAP characteristics become entries. Characteristics of any
                // other type are passed over without a log message.
                if (characteristic.Type is A2LCharacteristicType.VALUE or A2LCharacteristicType.CURVE or A2LCharacteristicType.MAP)
                {
                    // VALUE and CURVE both produce a CharCurve, and MAP a CharMap. Each factory
                    // fills the entry with the characteristic's name, unit, id, range-based
                    // interval, increments, decimals and axis channel values.
                    CharCurve link =
                        characteristic.Type switch
                        {
                            A2LCharacteristicType.VALUE or A2LCharacteristicType.CURVE => CharCurve.FromCharacteristic(characteristic),
                            A2LCharacteristicType.MAP => CharMap.FromCharacteristic(characteristic),
                            _ => throw new NotSupportedException(),
                        };
                    // The entry first joins the container. Then the container's own link to the
                    // characteristic is removed and the entry is linked to it, so the
                    // characteristic is referenced through the child rather than through the
                    // container.
                    AddBoxElement(link, false, -1);
                    removeLink(this, bElement);
                    addLink(link, bElement);
                }
            }

            // Title visibility and the single-line border are set to the same values the
            // parameterless constructor uses.
            mTitleVisible = true;
            mBorderStyle = BorderStyle.FixedSingle;
        }
        #endregion Constructors

        /// <summary>
        /// Filled only from XML, under the element name LinkedCharacteristics.
        /// checkProjectLoadState moves its items into children and then sets it to null;
        /// XmlSerializer does not write a null list, so saves after migration carry no such
        /// element.
        /// </summary>
        [XmlArray("LinkedCharacteristics")]
        public List<CharInfo> LEGACY_LinkedCharacteristics_MIGRATION_USE_ONLY { get; set; }

        #region Properties
        /// <summary>
        /// Fixed at true. No field or setting of this class changes the answer.
        /// </summary>
        public override bool RemoveWhenRemovingLastChild
        {
            get { return true; }
        }

        /// <summary>
        /// Overridden only to hide the inherited value from XML and from the property grid. Reads
        /// and writes still go to the base property.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override bool FontAutoSize
        {
            get { return base.FontAutoSize; }
            set { base.FontAutoSize = value; }
        }

        /// <summary>
        /// The getter always returns null and assignments are discarded, so the container never
        /// exposes a linked drag-drop element.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override IDragDropType LinkedDragDropElement
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Serialized form of the data font. The visible Font property is XmlIgnore, so this
        /// property carries the font through save and load.
        /// </summary>
        [Browsable(false)]
        public FontSerializer DFont
        {
            get { return mDFont; }
            set { mDFont = value; }
        }

        [XmlIgnore]
        [Filter(FilterKind.Layout)]
        [Description("The font used for the data text of the control.")]
        [Category("Fonts")]
        [DisplayName("Data")]
        [TypeConverter(typeof(FontTypeConverter))]
        public Font Font
        {
            // A new Font object is built on every read, so each caller owns the instance it gets,
            // including its disposal. Changing that object does not change the stored font.
            get
            {
                return new Font(this.mDFont.Name, this.mDFont.Size, this.mDFont.Style);
            }
            // A null value throws when Name is read. The new FontSerializer goes through SetValue,
            // like the other visible settings.
            set
            {
                this.SetValue(ref this.mDFont, new FontSerializer(value.Name, value.Style, value.Size));
            }
        }

        #region Chart characteristics

        /// <summary>
        /// Serialized twin of ChartCharacteristicsXAxisBrush. Its setter assigns the field
        /// directly, while the Color property's setter goes through SetValue. The DefaultValue is
        /// Color.Black.ToArgb(), the constructor's value.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartCharacteristicsAxisXBrushARGB
        {
            get { return mChartCharacteristicsAxisXBrush; }
            set { mChartCharacteristicsAxisXBrush = value; }
        }

        /// <summary>
        /// Converts the stored int with Color.FromArgb on every read and stores value.ToArgb() on
        /// write. A named color such as Color.Black therefore comes back as an unnamed color with
        /// the same ARGB value, which is not equal to Color.Black under Color equality.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCharacteristicsXAxisBrush
        {
            get { return Color.FromArgb(mChartCharacteristicsAxisXBrush); }
            set { SetValue(ref mChartCharacteristicsAxisXBrush, value.ToArgb()); }
        }

        /// <summary>
        /// The axis order settings sit in this region but are hidden from the grid, and their
        /// setters use SetValue. The X default is Normal, the same as the constructor's.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(AxisOrders.Normal)]
        public AxisOrders ChartXAxisOrder
        {
            get => mChartXAxisOrder;
            set => SetValue(ref mChartXAxisOrder, value);
        }

        /// <summary>
        /// Reverse is both the constructor value and the DefaultValue, so only a Y order of Normal
        /// is written to XML.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(AxisOrders.Reverse)]
        public AxisOrders ChartYAxisOrder
        {
            get => mChartYAxisOrder;
            set => SetValue(ref mChartYAxisOrder, value);
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartCharacteristicsAxisYBrushARGB
        {
            get { return mChartCharacteristicsAxisYBrush; }
            set { mChartCharacteristicsAxisYBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCharacteristicsYAxisBrush
        {
            get { return Color.FromArgb(mChartCharacteristicsAxisYBrush); }
            set { SetValue(ref mChartCharacteristicsAxisYBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int ChartCharacteristicsScopeBackgroundARGB
        {
            get { return mChartCharacteristicsScopeBackground; }
            set { mChartCharacteristicsScopeBackground = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCharacteristicsScopeBackground
        {
            get { return Color.FromArgb(mChartCharacteristicsScopeBackground); }
            set { SetValue(ref mChartCharacteristicsScopeBackground, value.ToArgb()); }
        }

        /// <summary>
        /// The leading m is part of the public name and so of the XML element name. Several ARGB
        /// properties below are named the same way. Renaming any of them changes both what is
        /// written and what existing files are matched against.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC0C0C0))]
        public int mChartCharacteristicsScopeGridBrushARGB
        {
            get { return mChartCharacteristicsScopeGridBrush; }
            set { mChartCharacteristicsScopeGridBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCharacteristicsScopeGridBrush
        {
            get { return Color.FromArgb(mChartCharacteristicsScopeGridBrush); }
            set { SetValue(ref mChartCharacteristicsScopeGridBrush, value.ToArgb()); }
        }
        #endregion Chart characteristics

        #region Chart curve

        /// <summary>
        /// Curve chart colors use the same int and Color pairing as the characteristics chart, with
        /// the same black, white and silver defaults.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartCurveAxisXBrushARGB
        {
            get { return mChartCurveAxisXBrush; }
            set { mChartCurveAxisXBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCurveXAxisBrush
        {
            get { return Color.FromArgb(mChartCurveAxisXBrush); }
            set { SetValue(ref mChartCurveAxisXBrush, value.ToArgb()); }
        }

        /// <summary>
        /// This serialized name starts with m, unlike its siblings ChartCurveAxisXBrushARGB and
        /// ChartCurveScopeBackgroundARGB. Keep the name as it is, because it is the XML element
        /// name.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int mChartCurveAxisYBrushARGB
        {
            get { return mChartCurveAxisYBrush; }
            set { mChartCurveAxisYBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCurveYAxisBrush
        {
            get { return Color.FromArgb(mChartCurveAxisYBrush); }
            set { SetValue(ref mChartCurveAxisYBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int ChartCurveScopeBackgroundARGB
        {
            get { return mChartCurveScopeBackground; }
            set { mChartCurveScopeBackground = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCurveScopeBackground
        {
            get { return Color.FromArgb(mChartCurveScopeBackground); }
            set { SetValue(ref mChartCurveScopeBackground, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC0C0C0))]
        public int ChartCurveScopeGridBrushARGB
        {
            get { return mChartCurveScopeGridBrush; }
            set { mChartCurveScopeGridBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartCurveScopeGridBrush
        {
            get { return Color.FromArgb(mChartCurveScopeGridBrush); }
            set { SetValue(ref mChartCurveScopeGridBrush, value.ToArgb()); }
        }
        #endregion Chart curve

        #region Chart map

        /// <summary>
        /// Map axis colors pair the same way. Their hex defaults are the constructor's RGB
        /// components with alpha 0xFF.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF2E8B57))]
        public int ChartMapAxisColorXARGB
        {
            get { return mChartMapAxisColorX; }
            set { mChartMapAxisColorX = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartMapXAxisColor
        {
            get { return Color.FromArgb(mChartMapAxisColorX); }
            set { SetValue(ref mChartMapAxisColorX, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF4169E1))]
        public int ChartMapAxisColorYARGB
        {
            get { return mChartMapAxisColorY; }
            set { mChartMapAxisColorY = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartMapYAxisColor
        {
            get { return Color.FromArgb(mChartMapAxisColorY); }
            set { SetValue(ref mChartMapAxisColorY, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFB22222))]
        public int ChartMapAxisColorZARGB
        {
            get { return mChartMapAxisColorZ; }
            set { mChartMapAxisColorZ = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartMapZAxisColor
        {
            get { return Color.FromArgb(mChartMapAxisColorZ); }
            set { SetValue(ref mChartMapAxisColorZ, value.ToArgb()); }
        }
        #endregion Chart map

        #region Chart operation point x

        /// <summary>
        /// Operation-point X chart colors. The two axis-brush ints carry the m prefix in their
        /// names, while the background and grid ints do not. The Color properties use the word
        /// order ChartXAxisOperationPoint, unlike the field names.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int mChartOperationPointXAxisXBrushARGB
        {
            get { return mChartOperationPointXAxisXBrush; }
            set { mChartOperationPointXAxisXBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisOperationPointXAxisBrush
        {
            get { return Color.FromArgb(mChartOperationPointXAxisXBrush); }
            set { SetValue(ref mChartOperationPointXAxisXBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int mChartOperationPointXAxisYBrushARGB
        {
            get { return mChartOperationPointXAxisYBrush; }
            set { mChartOperationPointXAxisYBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisOperationPointYAxisBrush
        {
            get { return Color.FromArgb(mChartOperationPointXAxisYBrush); }
            set { SetValue(ref mChartOperationPointXAxisYBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int ChartOperationPointXScopeBackgroundARGB
        {
            get { return mChartOperationPointXScopeBackground; }
            set { mChartOperationPointXScopeBackground = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisOperationPointScopeBackground
        {
            get { return Color.FromArgb(mChartOperationPointXScopeBackground); }
            set { SetValue(ref mChartOperationPointXScopeBackground, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC0C0C0))]
        public int ChartOperationPointXScopeGridBrushARGB
        {
            get { return mChartOperationPointXScopeGridBrush; }
            set { mChartOperationPointXScopeGridBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisOperationPointScopeGridBrush
        {
            get { return Color.FromArgb(mChartOperationPointXScopeGridBrush); }
            set { SetValue(ref mChartOperationPointXScopeGridBrush, value.ToArgb()); }
        }
        #endregion Chart operation point x

        #region Chart operation point y

        /// <summary>
        /// Operation-point Y chart colors follow the same int and Color split, without the m prefix
        /// on any serialized name.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartOperationPointYAxisXBrushARGB
        {
            get { return mChartOperationPointYAxisXBrush; }
            set { mChartOperationPointYAxisXBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisOperationPointXAxisBrush
        {
            get { return Color.FromArgb(mChartOperationPointYAxisXBrush); }
            set { SetValue(ref mChartOperationPointYAxisXBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartOperationPointYAxisYBrushARGB
        {
            get { return mChartOperationPointYAxisYBrush; }
            set { mChartOperationPointYAxisYBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisOperationPointYAxisBrush
        {
            get { return Color.FromArgb(mChartOperationPointYAxisYBrush); }
            set { SetValue(ref mChartOperationPointYAxisYBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int ChartOperationPointYScopeBackgroundARGB
        {
            get { return mChartOperationPointYScopeBackground; }
            set { mChartOperationPointYScopeBackground = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisOperationPointScopeBackground
        {
            get { return Color.FromArgb(mChartOperationPointYScopeBackground); }
            set { SetValue(ref mChartOperationPointYScopeBackground, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC0C0C0))]
        public int ChartOperationPointYScopeGridBrushARGB
        {
            get { return mChartOperationPointYScopeGridBrush; }
            set { mChartOperationPointYScopeGridBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisOperationPointScopeGridBrush
        {
            get { return Color.FromArgb(mChartOperationPointYScopeGridBrush); }
            set { SetValue(ref mChartOperationPointYScopeGridBrush, value.ToArgb()); }
        }
        #endregion Chart operation point y

        #region Chart modification point x

        /// <summary>
        /// Modification-point X chart colors mirror the operation-point ones: black axes, white
        /// background, silver grid.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartModificationPointXAxisXBrushARGB
        {
            get { return mChartModificationPointXAxisXBrush; }
            set { mChartModificationPointXAxisXBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisModificationPointXAxisBrush
        {
            get { return Color.FromArgb(mChartModificationPointXAxisXBrush); }
            set { SetValue(ref mChartModificationPointXAxisXBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartModificationPointXAxisYBrushARGB
        {
            get { return mChartModificationPointXAxisYBrush; }
            set { mChartModificationPointXAxisYBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisModificationPointYAxisBrush
        {
            get { return Color.FromArgb(mChartModificationPointXAxisYBrush); }
            set { SetValue(ref mChartModificationPointXAxisYBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int ChartModificationPointXScopeBackgroundARGB
        {
            get { return mChartModificationPointXScopeBackground; }
            set { mChartModificationPointXScopeBackground = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisModificationPointScopeBackground
        {
            get { return Color.FromArgb(mChartModificationPointXScopeBackground); }
            set { SetValue(ref mChartModificationPointXScopeBackground, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC0C0C0))]
        public int ChartModificationPointXScopeGridBrushARGB
        {
            get { return mChartModificationPointXScopeGridBrush; }
            set { mChartModificationPointXScopeGridBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartXAxisModificationPointScopeGridBrush
        {
            get { return Color.FromArgb(mChartModificationPointXScopeGridBrush); }
            set { SetValue(ref mChartModificationPointXScopeGridBrush, value.ToArgb()); }
        }
        #endregion Chart modification point x

        #region Chart modification point y

        /// <summary>
        /// Modification-point Y chart colors, with the same pairing and defaults as the X chart.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartModificationPointYAxisXBrushARGB
        {
            get { return mChartModificationPointYAxisXBrush; }
            set { mChartModificationPointYAxisXBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisModificationPointXAxisBrush
        {
            get { return Color.FromArgb(mChartModificationPointYAxisXBrush); }
            set { SetValue(ref mChartModificationPointYAxisXBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ChartModificationPointYAxisYBrushARGB
        {
            get { return mChartModificationPointYAxisYBrush; }
            set { mChartModificationPointYAxisYBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisModificationPointYAxisBrush
        {
            get { return Color.FromArgb(mChartModificationPointYAxisYBrush); }
            set { SetValue(ref mChartModificationPointYAxisYBrush, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int ChartModificationPointYScopeBackgroundARGB
        {
            get { return mChartModificationPointYScopeBackground; }
            set { mChartModificationPointYScopeBackground = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisModificationPointScopeBackground
        {
            get { return Color.FromArgb(mChartModificationPointYScopeBackground); }
            set { SetValue(ref mChartModificationPointYScopeBackground, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC0C0C0))]
        public int ChartModificationPointYScopeGridBrushARGB
        {
            get { return mChartModificationPointYScopeGridBrush; }
            set { mChartModificationPointYScopeGridBrush = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color ChartYAxisModificationPointScopeGridBrush
        {
            get { return Color.FromArgb(mChartModificationPointYScopeGridBrush); }
            set { SetValue(ref mChartModificationPointYScopeGridBrush, value.ToArgb()); }
        }
        #endregion Chart modification point y

        #region Data grid view

        /// <summary>
        /// The normal and fixed operation-point colors in the data grid are stored separately,
        /// though both start red. This int's serialized name again begins with m.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFF0000))]
        public int mDataGridViewOperationPointColorARGB
        {
            get { return mDataGridViewOperationPointColor; }
            set { mDataGridViewOperationPointColor = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color DataGridViewOperationPointColor
        {
            get { return Color.FromArgb(mDataGridViewOperationPointColor); }
            set { SetValue(ref mDataGridViewOperationPointColor, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFF0000))]
        public int DataGridViewOperationPointFixedColorARGB
        {
            get { return mDataGridViewOperationPointFixedColor; }
            set { mDataGridViewOperationPointFixedColor = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color DataGridViewOperationPointFixedColor
        {
            get { return Color.FromArgb(mDataGridViewOperationPointFixedColor); }
            set { SetValue(ref mDataGridViewOperationPointFixedColor, value.ToArgb()); }
        }

        /// <summary>
        /// Tab hover colors live in this region as well: white for the selected tab, silver for the
        /// others.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int SelectedTabHoverColorARGB
        {
            get { return mSelectedTabHoverColor; }
            set { mSelectedTabHoverColor = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color SelectedTabHoverColor
        {
            get { return Color.FromArgb(mSelectedTabHoverColor); }
            set { SetValue(ref mSelectedTabHoverColor, value.ToArgb()); }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC0C0C0))]
        public int TabHoverColorARGB
        {
            get { return mTabHoverColor; }
            set { mTabHoverColor = value; }
        }

        [Filter(FilterKind.Layout)]
        [Category("Colors")]
        [XmlIgnore]
        public Color TabHoverColor
        {
            get { return Color.FromArgb(mTabHoverColor); }
            set { SetValue(ref mTabHoverColor, value.ToArgb()); }
        }
        #endregion Data grid view

        #region Appearance

        /// <summary>
        /// The appearance settings from here on have setters that go through SetValue. All of them
        /// use the category string with a trailing space. A property given the same word without
        /// the space would have a different category string and so appear under a separate heading.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool ChartCharacteristicsVisible
        {
            get { return mChartCharacteristicsVisible; }
            set { SetValue(ref mChartCharacteristicsVisible, value); }
        }

        #region Map

        /// <summary>
        /// Map chart switches. FlipAxis, ModificationPointWithAll and Wireframe default on;
        /// FlipAxisAnimations, LegendVisible and ShowSurfaceBrushAtAxis default off.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(true)]
        public bool ChartMapFlipAxis
        {
            get { return mChartMapFlipAxis; }
            set { SetValue(ref mChartMapFlipAxis, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool ChartMapFlipAxisAnimations
        {
            get { return mChartMapFlipAxisAnimations; }
            set { SetValue(ref mChartMapFlipAxisAnimations, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool ChartMapLegendVisible
        {
            get { return mChartMapLegendVisible; }
            set { SetValue(ref mChartMapLegendVisible, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(true)]
        public bool ChartMapModificationPointWithAll
        {
            get { return mChartMapModificationPointWithAll; }
            set { SetValue(ref mChartMapModificationPointWithAll, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool ChartMapShowSurfaceBrushAtAxis
        {
            get { return mChartMapShowSurfaceBrushAtAxis; }
            set { SetValue(ref mChartMapShowSurfaceBrushAtAxis, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(true)]
        public bool ChartMapWireframe
        {
            get { return mChartMapWireframe; }
            set { SetValue(ref mChartMapWireframe, value); }
        }
        #endregion Map

        #region Operation point / Modification point

        /// <summary>
        /// Both point overlays on the chart default off, matching the constructor.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool ChartOperationPointVisible
        {
            get { return mChartOperationPointVisible; }
            set { SetValue(ref mChartOperationPointVisible, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool ChartModificationPointVisible
        {
            get { return mChartModificationPointVisible; }
            set { SetValue(ref mChartModificationPointVisible, value); }
        }
        #endregion Operation point / Modification point

        /// <summary>
        /// The chart and the data grid both start visible. Each can be hidden independently, with
        /// no check that at least one stays visible.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(true)]
        public bool ChartVisible
        {
            get { return mChartVisible; }
            set { SetValue(ref mChartVisible, value); }
        }

        #region Data grid view

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(true)]
        public bool DataGridViewVisible
        {
            get { return mDataGridViewVisible; }
            set { SetValue(ref mDataGridViewVisible, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool DataGridViewShowColorSpectrum
        {
            get { return mDataGridViewShowColorSpectrum; }
            set { SetValue(ref mDataGridViewShowColorSpectrum, value); }
        }

        /// <summary>
        /// OperationPointNeighbor is grouped with the data-grid settings and defaults off.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(false)]
        public bool OperationPointNeighbor
        {
            get { return mOperationPointNeighbor; }
            set { SetValue(ref mOperationPointNeighbor, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(ContentAlignment.TopLeft)]
        public ContentAlignment ChartMapLegendAlignment
        {
            get { return mChartMapLegendAlignment; }
            set { SetValue(ref mChartMapLegendAlignment, value); }
        }

        /// <summary>
        /// The setter does no range check, so any int, including zero or a negative number, is
        /// stored and serialized as given.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(50)]
        public int DataGridViewOperationPointHopping
        {
            get { return mDataGridViewOperationPointHopping; }
            set { SetValue(ref mDataGridViewOperationPointHopping, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1)]
        public int DataGridViewOperationPointThickness
        {
            get { return mDataGridViewOperationPointThickness; }
            set { SetValue(ref mDataGridViewOperationPointThickness, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(OperationPointStyles.Cross)]
        public OperationPointStyles DataGridViewOperationPointStyle
        {
            get { return mDataGridViewOperationPointStyle; }
            set { SetValue(ref mDataGridViewOperationPointStyle, value); }
        }

        /// <summary>
        /// Resetting this property in the property grid uses DefaultValue and so gives 1, not the 5
        /// that new containers start with.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1)]
        public int DataGridViewOperationPointRadius
        {
            get { return mDataGridViewOperationPointRadius; }
            set { SetValue(ref mDataGridViewOperationPointRadius, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(true)]
        public bool DataGridViewAutoScrollToOperationPoint
        {
            get { return mDataGridViewAutoScrollToOperationPoint; }
            set { SetValue(ref mDataGridViewAutoScrollToOperationPoint, value); }
        }
        #endregion Data grid view

        /// <summary>
        /// Hidden, serialized tab index. A stored index beyond the number of tabs is kept unchanged
        /// here.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0)]
        public int SelectedIndex
        {
            get { return mSelectedIndex; }
            set { SetValue(ref mSelectedIndex, value); }
        }

        /// <summary>
        /// The default of 30 matches the constructor, so an unchanged distance is left out of the
        /// XML.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(30)]
        public int SplitterDistance
        {
            get { return mSplitterDistance; }
            set { SetValue(ref mSplitterDistance, value); }
        }

        /// <summary>
        /// Has no DefaultValue attribute, so the derived start value of 332, or any later value, is
        /// written on every save.
        /// </summary>
        [Browsable(false)]
        public int SplitterDistanceCurve
        {
            get { return mSplitterDistanceCurve; }
            set { SetValue(ref mSplitterDistanceCurve, value); }
        }

        /// <summary>
        /// Map splitter positions start at 250, 332, 415 and 373 for a 500-pixel height. This class
        /// does not rescale them when the bounds change.
        /// </summary>
        [Browsable(false)]
        public int SplitterDistanceMap1
        {
            get { return mSplitterDistanceMap1; }
            set { SetValue(ref mSplitterDistanceMap1, value); }
        }

        [Browsable(false)]
        public int SplitterDistanceMap2
        {
            get { return mSplitterDistanceMap2; }
            set { SetValue(ref mSplitterDistanceMap2, value); }
        }

        [Browsable(false)]
        public int SplitterDistanceMap3
        {
            get { return mSplitterDistanceMap3; }
            set { SetValue(ref mSplitterDistanceMap3, value); }
        }

        [Browsable(false)]
        public int SplitterDistanceMap4
        {
            get { return mSplitterDistanceMap4; }
            set { SetValue(ref mSplitterDistanceMap4, value); }
        }

        /// <summary>
        /// Unlike the splitter distances, the width is shown in the grid. Its default is 4.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(4)]
        public int SplitterWidth
        {
            get { return mSplitterWidth; }
            set { SetValue(ref mSplitterWidth, value); }
        }

        #region Grid scope opacity and thickness

        /// <summary>
        /// Opacities and thicknesses are doubles with DefaultValue(1.0), and the setters do no
        /// clamping.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        public double ChartCharacteristicsScopeGridOpacity
        {
            get { return mChartCharacteristicsScopeGridOpacity; }
            set { SetValue(ref mChartCharacteristicsScopeGridOpacity, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        public double ChartCharacteristicsScopeGridThickness
        {
            get { return mChartCharacteristicsScopeGridThickness; }
            set { SetValue(ref mChartCharacteristicsScopeGridThickness, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        public double ChartCurveScopeGridOpacity
        {
            get { return mChartCurveScopeGridOpacity; }
            set { SetValue(ref mChartCurveScopeGridOpacity, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        public double ChartCurveScopeGridThickness
        {
            get { return mChartCurveScopeGridThickness; }
            set { SetValue(ref mChartCurveScopeGridThickness, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        public double ChartMapWireframeThickness
        {
            get { return mChartMapWireframeThickness; }
            set { SetValue(ref mChartMapWireframeThickness, value); }
        }

        /// <summary>
        /// XmlElement keeps the element name ChartOperationPointXScopeGridOpacity, which follows
        /// the field's naming, while the property follows the naming of the Color properties.
        /// Renaming the property therefore leaves the XML unchanged.
        /// </summary>
        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartOperationPointXScopeGridOpacity")]
        public double ChartXAxisOperationPointScopeGridOpacity
        {
            get { return mChartOperationPointXScopeGridOpacity; }
            set { SetValue(ref mChartOperationPointXScopeGridOpacity, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartOperationPointXScopeGridThickness")]
        public double ChartXAxisOperationPointScopeGridThickness
        {
            get { return mChartOperationPointXScopeGridThickness; }
            set { SetValue(ref mChartOperationPointXScopeGridThickness, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartOperationPointYScopeGridOpacity")]
        public double ChartYAxisOperationPointScopeGridOpacity
        {
            get { return mChartOperationPointYScopeGridOpacity; }
            set { SetValue(ref mChartOperationPointYScopeGridOpacity, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartOperationPointYScopeGridThickness")]
        public double ChartYAxisOperationPointScopeGridThickness
        {
            get { return mChartOperationPointYScopeGridThickness; }
            set { SetValue(ref mChartOperationPointYScopeGridThickness, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartModificationPointXScopeGridOpacity")]
        public double ChartXAxisModificationPointScopeGridOpacity
        {
            get { return mChartModificationPointXScopeGridOpacity; }
            set { SetValue(ref mChartModificationPointXScopeGridOpacity, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartModificationPointXScopeGridThickness")]
        public double ChartXAxisModificationPointScopeGridThickness
        {
            get { return mChartModificationPointXScopeGridThickness; }
            set { SetValue(ref mChartModificationPointXScopeGridThickness, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartModificationPointYScopeGridOpacity")]
        public double ChartYAxisModificationPointScopeGridOpacity
        {
            get { return mChartModificationPointYScopeGridOpacity; }
            set { SetValue(ref mChartModificationPointYScopeGridOpacity, value); }
        }

        [Filter(FilterKind.Layout)]
        [Category("Appearance ")]
        [DefaultValue(1.0)]
        [XmlElement("ChartModificationPointYScopeGridThickness")]
        public double ChartYAxisModificationPointScopeGridThickness
        {
            get { return mChartModificationPointYScopeGridThickness; }
            set { SetValue(ref mChartModificationPointYScopeGridThickness, value); }
        }
        #endregion Grid scope opacity and thickness
        #endregion Appearance

        /// <summary>
        /// Filters the children again each time it is enumerated. It yields only CharInfo entries
        /// whose referenced Characteristic currently resolves, so an entry whose reference is
        /// missing drops out of the sequence but stays a child.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<CharInfo> LinkedCharacteristics
        {
            get
            {
                return this.ChildElements.OfType<CharInfo>().Where(x => x.Characteristic != null);
            }
        }

        /// <summary>
        /// Hidden from the grid. It defaults to false, matching both constructors.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool ChartSwapAxis 
        {
            get => mChartSwapAxis;
            set => SetValue(ref mChartSwapAxis, value);
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Static label taken from resources; it needs no instance.
        /// </summary>
        public static string getDisplayTypeName()
        {
            return Resources.strCharContainerName;
        }

        /// <summary>
        /// Returns the shared static array itself, not a copy.
        /// </summary>
        public override DragType[] getSupportedDragDropTypes()
        {
            return mSupportedTypes;
        }

        public override Image getImageSmall2D()
        {
            return Resources.characteristics_16x16;
        }

        /// <summary>
        /// Inserts the current Name into the resource format string. Name equals the title unless
        /// one of them was changed on its own.
        /// </summary>
        public override string GetDeleteMessageName()
        {
            return string.Format(Resources.strCharacteristicsContainerDeleteName, Name);
        }

        /// <summary>
        /// A new Size is built each time, so callers cannot alter mInitialSize through the result.
        /// </summary>
        public override Size getInitialSize()
        {
            return new Size(mInitialSize.Width, mInitialSize.Height);
        }

        /// <summary>
        /// The container can receive many links, while each CharInfo entry reports Destination.
        /// </summary>
        public override LinkType getLinkType()
        {
            return LinkType.MultiDestination;
        }

        /// <summary>
        /// After the base work, refreshes the name, unit, id and axis labels of the child entry
        /// whose ChannelName equals the characteristic's Name. User-adjustable values such as
        /// increments, interval and decimal places are left as they are.
        /// </summary>
        public override void setPropsToLinkedElement(BoxElement element)
        {
            base.setPropsToLinkedElement(element);
            Characteristic characteristic = element as Characteristic;
            // An element that is not a Characteristic gets only the base behavior.
            if (characteristic == null)
            {
                return;
            }
            // Characteristic types other than VALUE, CURVE and MAP match no case and change
            // nothing.
            switch (characteristic.Type)
            {
                case A2LCharacteristicType.VALUE:
                case A2LCharacteristicType.CURVE:
                    {
                        // FirstOrDefault takes the first match, so with duplicate channel names
                        // only one entry is refreshed. Because CharMap derives from CharCurve, a
                        // map entry with the same name also passes the c is CharCurve test. When
                        // nothing matches, charInfo is null and the call is skipped.
                        var charInfo = (CharCurve)this.LinkedCharacteristics.FirstOrDefault(c => c is CharCurve && c.ChannelName == characteristic.Name);
                        charInfo?.SetUserUnmodifiablePropertiesFromCharacteristic(characteristic);
                    }
                    break;
                case A2LCharacteristicType.MAP:
                    {
                        // Map characteristics are matched only among CharMap children, by the same
                        // name rule.
                        var charInfo = (CharMap)this.LinkedCharacteristics.FirstOrDefault(c => c is CharMap && c.ChannelName == characteristic.Name);
                        charInfo?.SetUserUnmodifiablePropertiesFromCharacteristic(characteristic);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sorts the dropped elements. Value blocks, curves and maps become entries of this
        /// container; everything else is handed to the parent MeasurementPage to be created there.
        /// Entries are added as children right away, while their links are queued as CmdAddLink
        /// commands in cmds.
        /// </summary>
        public override void createElements(BoxElementSet elementLabels, Point preferredPosition, Type preferredContainer, List<ICmd> cmds, object groupTag, bool executeCommands)
        {
            // Collects the elements this container does not take. Only the keys are used when the
            // set is passed on.
            var similarLabels = new BoxElementSet();

            foreach (BoxElement element in elementLabels.Keys)
            {
                Characteristic characteristic = element as Characteristic;
                if (characteristic == null)
                {
                    similarLabels.Add(element, null);
                    continue;
                }
                // Dispatches on getDragType rather than the A2L type, so the cases line up with
                // the drag types in mSupportedTypes.
                switch (characteristic.getDragType())
                {
                    case DragType.ValueBlock:
                    case DragType.Curve:
                        {
                            var charCurve = CharCurve.FromCharacteristic(characteristic);
                            // The entry is added immediately, outside the command list. Only the
                            // link from entry to characteristic is left to the queued command.
                            AddBoxElement(charCurve, false, -1);
                            cmds.Add(new CmdAddLink(charCurve, characteristic, null));
                        }
                        break;
                    case DragType.Map:
                        {
                            var charMap = CharMap.FromCharacteristic(characteristic);
                            AddBoxElement(charMap, false, -1);
                            cmds.Add(new CmdAddLink(charMap, characteristic, null));
                        }
                        break;
                    // Characteristics with any other drag type are forwarded to the page together
                    // with the non-characteristics.
                    default:
                        similarLabels.Add(element, null);
                        break;
                }
            }
            // The page call receives the same cmds list and groupTag, so any command it appends
            // becomes part of the batch built below. Its last argument is false.
            if (similarLabels.Count > 0)
            {
                MeasurementPage.createElements(getParent<MeasurementPage>(), Size.Empty, similarLabels, preferredPosition, preferredContainer, null, groupTag, cmds, false);
            }
            // The & evaluates both sides. When executeCommands is false, the queued commands stay
            // in cmds for the caller. Dropping one curve leaves a single CmdAddLink, and its
            // Description names the batch; two or more commands get the generic text.
            if ((cmds.Count > 0) & executeCommands)
            {
                var batch = new CmdActionList(cmds, cmds.Count > 1 ? "Added new measurement element(s)." : cmds[0].Description)
                {
                    Group = groupTag,
                };
                CmdStack.add(batch, true);
            }
        }

        /// <summary>
        /// Moves entries from the legacy list into children during load. It returns true whenever
        /// that migration ran, whatever the base returned; otherwise the base result passes
        /// through.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // ?.Count on a null list yields null, and null > 0 is false, so a missing or empty
            // list skips migration entirely.
            var legacyTransitionedCharsToNewMetaData = LEGACY_LinkedCharacteristics_MIGRATION_USE_ONLY?.Count > 0;
            if (legacyTransitionedCharsToNewMetaData)
            {
                var linkedA2LChars = getLinkedElements();
                // Works on a copy of MissingLinks, or on an empty list when there are none. The
                // property itself is replaced only once, after the loop.
                var missing = MissingLinks?.ToList() ?? new();
                foreach (var charInfo in LEGACY_LinkedCharacteristics_MIGRATION_USE_ONLY)
                {
                    // An entry with an id is first looked up among the container's current links
                    // by Id. An entry whose id is empty, or whose id is not found, falls through
                    // to name matching against the missing links.
                    if (charInfo.CharacteristicId != sId.Empty)
                    {
                        var linked = linkedA2LChars.FirstOrDefault(x => x.Id == charInfo.CharacteristicId);
                        if (linked != null)
                        {
                            var @char = linked as Characteristic;
                            if (@char == null)
                            {
                                // If the linked element is not a Characteristic, the entry is
                                // dropped outright, without trying name matching.
                                continue;
                            }
                            if (@char.Type is A2LCharacteristicType.VALUE or A2LCharacteristicType.CURVE or A2LCharacteristicType.MAP)
                            {
                                // A supported type becomes a child and takes over the container's
                                // link, in the same order as the import constructor. The element
                                // is then taken off the local missing list.
                                AddBoxElement(charInfo, false, -1);
                                removeLink(this, linked);
                                addLink(charInfo, linked);
                                missing.Remove(new MissingLink(linked));
                            }
                            else
                            {
                                // An unsupported type is only logged as a warning, with the
                                // characteristic's name or the unknown text when the name is null.
                                // The entry is not added.
                                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strCharTypeNotSupported, @char.Name ?? Resources.strUnknown), this, false);
                            }
                            continue;
                        }
                    }
                    // Iterates a snapshot so matches can be removed from missing inside the loop.
                    // A missing link matches on the entry's name alone, or on name, underscore and
                    // device name: an entry named Speed matches a missing link named Speed_Dev1
                    // whose DeviceName is Dev1. Only the first match is used.
                    foreach (var m in missing.ToList())
                    {
                        if (m.Name == charInfo.Name || m.Name == $"{charInfo.Name}_{m.DeviceName}")
                        {
                            AddBoxElement(charInfo, false, -1);
                            // The entry takes over exactly that one missing link, which leaves the
                            // container's list. An entry with no match is never added as a child.
                            charInfo.MissingLinks = [m];
                            missing.Remove(m);
                            break;
                        }
                    }
                }
                // Clearing the list keeps migration from running a second time. MissingLinks
                // becomes null rather than an empty array once every missing link has been
                // claimed.
                LEGACY_LinkedCharacteristics_MIGRATION_USE_ONLY = null;
                MissingLinks = missing.Any() ? missing.ToArray() : null;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Empty override: a rename passed in here leaves this container unchanged, whatever the
        /// base version would do.
        /// </summary>
        public override void adjustDependentNames(BoxElement sourceElement, string oldName, string newName)
        {
        }

        /// <summary>
        /// Double dispatch: this call selects the visitor's Visit overload for
        /// MeasurementCharsContainer at compile time.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);

        /// <summary>
        /// Reports false for the container, while its CharInfo children derive from
        /// SingleChannelReference.
        /// </summary>
        protected override bool IsReallyReallyUsedToReferenceOnlyASingleChannel => false;
        #endregion Methods

        #region Types
        /// <summary>
        /// Child entry that references one characteristic and keeps its per-characteristic chart
        /// and gauge settings. Values come from the characteristic in two groups: name, unit and
        /// id, which setPropsToLinkedElement also refreshes later, and interval, increment and
        /// decimal places, which only the FromCharacteristic factories fill.
        /// </summary>
        public abstract class CharInfo : SingleChannelReference
        {
            #region Constructors
            protected CharInfo()
                : base()
            {
            }
            #endregion Constructors

            #region Properties
            /// <summary>
            /// Also serves as Name through the override below. Renaming the entry therefore changes
            /// the value that setPropsToLinkedElement and legacy migration match against.
            /// </summary>
            public string ChannelName { get; set; }

            /// <summary>
            /// Maximum scaling for gauge controls.
            /// </summary>
            [DefaultValue(100.0)]
            public double ScaleMaximum { get; set; } = 100.0;

            /// <summary>
            /// Minimum scaling for gauge controls.
            /// </summary>
            [DefaultValue(0.0)]
            public double ScaleMinimum { get; set; }

            /// <summary>
            /// Name and ChannelName are one value: both accessors forward to ChannelName.
            /// </summary>
            public override string Name
            {
                get { return ChannelName; }
                set { ChannelName = value; }
            }

            /// <summary>
            /// Copied from the characteristic's Unit together with the name and id.
            /// </summary>
            public string ChannelUnit { get; set; }

            /// <summary>
            /// Color used for gauge control.
            /// </summary>
            [DefaultValue(unchecked((int)0xFFFF0000))]
            public int AlarmHighColorARGB { get; set; } = Color.Red.ToArgb();

            /// <summary>
            /// Color used for gauge control.
            /// </summary>
            [DefaultValue(unchecked((int)0xFFFFA500))]
            public int AlarmLowColorARGB { get; set; } = Color.Orange.ToArgb();

            /// <summary>
            /// Color used for gauge control.
            /// </summary>
            [DefaultValue(unchecked((int)0xFFFF0000))]
            public int MaximumColorARGB { get; set; } = Color.Red.ToArgb();

            /// <summary>
            /// Color used for gauge control.
            /// </summary>
            [DefaultValue(unchecked((int)0xFF008000))]
            public int MinimumColorARGB { get; set; } = Color.Green.ToArgb();

            /// <summary>
            /// Color used for gauge control.
            /// </summary>
            [XmlIgnore]
            public Color MaximumColor
            {
                // Converts the stored ARGB int on every read. The setter writes the int property
                // directly, with no SetValue as there is on the container.
                get { return Color.FromArgb(MaximumColorARGB); }
                set { this.MaximumColorARGB = value.ToArgb(); }
            }

            /// <summary>
            /// Color used for gauge control.
            /// </summary>
            [XmlIgnore]
            public Color MinimumColor
            {
                get { return Color.FromArgb(MinimumColorARGB); }
                set { this.MinimumColorARGB = value.ToArgb(); }
            }

            /// <summary>
            /// Indicates whether to blink on hard limit.
            /// </summary>
            [DefaultValue(true)]
            public bool HardLimitBlinking { get; set; } = true;

            /// <summary>
            /// Indicates whether to blink on alarm.
            /// </summary>
            [DefaultValue(true)]
            public bool AlarmBlinking { get; set; } = true;

            /// <summary>
            /// Indicates whether alarm high is enabled.
            /// </summary>
            [DefaultValue(true)]
            public bool AlarmHighEnabled { get; set; } = true;

            /// <summary>
            /// Indicates whether alarm low is enabled.
            /// </summary>
            [DefaultValue(true)]
            public bool AlarmLowEnabled { get; set; } = true;

            /// <summary>
            /// Indicates whether to autoscale. If <b>false</b> ScaleMaximum and ScaleMinimum are used otherwise autoscaling is performed.
            /// </summary>
            [DefaultValue(true)]
            public bool AutoScale { get; set; } = true;

            /// <summary>
            /// Number of decimal places to format value in chart controls.
            /// </summary>
            [DefaultValue(2)]
            public int DecimalPlaces { get; set; } = 2;

            /// <summary>
            /// Increment of the value for chart controls when changing axis.
            /// </summary>
            [DefaultValue(1.0)]
            public double Increment { get; set; } = 1.0;

            /// <summary>
            /// Interval size layout tick mark interval setting chart controls.
            /// </summary>
            [DefaultValue(1.0)]
            public double Interval { get; set; } = 1.0;

            /// <summary>
            /// Indicates whether the operation point sould be shown.
            /// </summary>
            [DefaultValue(false)]
            public bool OperationPoint { get; set; }

            /// <summary>
            /// Increment of the CHARACTERISTIC for operation point "GetCharacteristic()".
            /// </summary>
            [DefaultValue(1.0)]
            [XmlIgnore]
            public double IncrementChar 
            {
                // The value lives on the characteristic: reads return its StepSize, or 0.0 when
                // the reference does not resolve.
                get { var c = this.Characteristic; return c == null ? 0.0 : c.StepSize; }
                // Writes go straight to the characteristic's StepSize and are dropped when there
                // is no characteristic. The property is XmlIgnore, so the entry's own XML never
                // carries it.
                set { var c = this.Characteristic; if (c != null) { c.StepSize = value; } }
            }

            /// <summary>
            /// Value format: <see cref="ValueObjectType.Physical"/> or <see cref="ValueObjectType.Hex"/>
            /// </summary>
            [DefaultValue(ValueObjectType.Physical)]
            public ValueObjectType Format { get; set; }

            /// <summary>
            /// Id of the characteristic the entry was filled from. It is set with the name and
            /// unit, reset to sId.Empty when the link is removed, and read by legacy migration to
            /// find the linked element.
            /// </summary>
            public sId CharacteristicId { get; set; }

            /// <summary>
            /// Resolved through getRefElement on every access and null while the reference is
            /// missing. LinkedCharacteristics and the step-size properties rely on that null.
            /// </summary>
            [XmlIgnore]
            public Characteristic Characteristic => getRefElement<Characteristic>();
            #endregion Properties

            #region Methods
            /// <summary>
            /// Migration helpers. The value increment always exists, while the axis increments
            /// report -1 unless a subclass with that axis overrides them, as CharCurve does for X
            /// and CharMap for Y.
            /// </summary>
            public double GetValueIncrementForMigration() => Increment;

            public virtual double GetXAxisIncrementForMigration() => -1;

            public virtual double GetYAxisIncrementForMigration() => -1;

            /// <summary>
            /// Subclasses call this first and then add the names and units of their axis channels.
            /// </summary>
            public virtual void SetUserUnmodifiablePropertiesFromCharacteristic(Characteristic characteristic)
            {
                ChannelName = characteristic.Name;
                ChannelUnit = characteristic.Unit;
                CharacteristicId = characteristic.Id;
            }

            /// <summary>
            /// Interval is a tenth of the characteristic's range: Min 0 and Max 250 give 25, and
            /// equal Min and Max give 0. Increment and decimal places come from the
            /// characteristic's own helpers, with the decimal count cast to int.
            /// </summary>
            public virtual void SetUserModifiablePropertiesFromCharacteristic(Characteristic characteristic)
            {
                Interval = (characteristic.Max - characteristic.Min) / 10.0;
                Increment = characteristic.getIncrements();
                DecimalPlaces = (int)characteristic.getFormatValueDecimalCount();
            }

            /// <summary>
            /// Gets the state of the axis control.
            /// </summary>
            /// <param name="index">Index of the axis to get state for.</param>
            /// <returns><see cref="AxisStates"/> value.</returns>
            public AxisStates getAxisState(int index)
            {
                // Characteristic must resolve here, or this line throws NullReferenceException.
                // The index goes straight to getAxisDescription.
                A2LAxisDescription axisDesc = Characteristic.getAxisDescription(index);
                // A common axis reports Dependent and a fixed axis Locked. A RES_AXIS follows the
                // characteristic's ReadOnly flag: read-only gives Locked, otherwise Editable. Any
                // other axis type throws NotSupportedException carrying the type's name.
                switch (axisDesc.AxisType)
                {
                    case A2LAxisType.COM_AXIS:
                        return AxisStates.Dependent;

                    case A2LAxisType.RES_AXIS:
                        if (Characteristic.ReadOnly)
                        {
                            return AxisStates.Locked;
                        }
                        else
                        {
                            return AxisStates.Editable;
                        }

                    case A2LAxisType.FIX_AXIS:
                        return AxisStates.Locked;

                    default:
                        throw new NotSupportedException(string.Format("{0}", axisDesc.AxisType));
                }
            }

            /// <summary>
            /// Entries are not documents of any known type.
            /// </summary>
            public override DocumentType getDocumentType()
            {
                return DocumentType.Unknown;
            }

            /// <summary>
            /// An entry only receives a link, pairing with the container's MultiDestination.
            /// </summary>
            public override LinkType getLinkType()
            {
                return LinkType.Destination;
            }

            /// <summary>
            /// Returns None whatever testHidden is.
            /// </summary>
            public override VisibilityType getVisibilityType(bool testHidden = true)
            {
                return VisibilityType.None;
            }

            /// <summary>
            /// Base handling runs first. On removal the stored id is cleared, so an id lookup no
            /// longer finds the old element. For every link action, not only removal, the parent is
            /// then reported as changed.
            /// </summary>
            public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
            {
                base.linkChanged(linkedElement, linkAction);
                if (linkAction == LinkAction.Removed)
                {
                    CharacteristicId = sId.Empty;
                }

                changedBoxElementValue(Parent);
            }
            #endregion Methods
        }

        /// <summary>
        /// Entry for VALUE and CURVE characteristics. It adds the X-axis name, unit, decimals,
        /// increment and alarm switches to CharInfo, and CharMap extends it with the same set for
        /// the Y axis.
        /// </summary>
        public class CharCurve : CharInfo
        {
            #region Constructors
            /// <summary>
            /// Protected, so outside code creates instances through FromCharacteristic; CharMap
            /// chains to it.
            /// </summary>
            protected CharCurve()
                : base()
            {
            }

            /// <summary>
            /// Fills the modifiable values first, then the unmodifiable ones. Each override calls
            /// its base first, so a CharCurve ends up with the value settings plus the X-axis
            /// settings.
            /// </summary>
            public static CharCurve FromCharacteristic(Characteristic characteristic)
            {
                var charInfo = new CharCurve();
                charInfo.SetUserModifiablePropertiesFromCharacteristic(characteristic);
                charInfo.SetUserUnmodifiablePropertiesFromCharacteristic(characteristic);
                return charInfo;
            }
            #endregion Constructors

            #region Properties
            /// <summary>
            /// Number of decimal places to format value in chart controls.
            /// </summary>
            [DefaultValue(2)]
            [XmlElement("DecimalPlacesX")]
            public int XAxisDecimalPlaces { get; set; } = 2;

            /// <summary>
            /// XmlElement names such as AxisXName differ from the property names, so renaming a
            /// property leaves the XML unchanged. DefaultValue(null) keeps an unset name out of the
            /// file.
            /// </summary>
            [DefaultValue(null)]
            [XmlElement("AxisXName")]
            public string XAxisName { get; set; }

            [DefaultValue(null)]
            [XmlElement("AxisXUnit")]
            public string XAxisUnit { get; set; }

            /// <summary>
            /// Increment of the value for chart controls when changing x axis.
            /// </summary>
            [DefaultValue(1.0)]
            public double IncrementX { get; set; } = 1.0;

            /// <summary>
            /// Indicates whether x axis alarm high is enabled.
            /// </summary>
            [DefaultValue(true)]
            [XmlElement("AlarmHighEnabledX")]
            public bool XAxisAlarmHighEnabled { get; set; } = true;

            /// <summary>
            /// Indicates whether x axis alarm low is enabled.
            /// </summary>
            [DefaultValue(true)]
            [XmlElement("AlarmLowEnabledX")]
            public bool XAxisAlarmLowEnabled { get; set; } = true;

            /// <summary>
            /// CHARACTERISTIC axis increment at X axis.
            /// </summary>
            [XmlIgnore]
            public double XAxisIncrement
            {
                // Same pattern as IncrementChar, for the characteristic's StepSizeX.
                get { var c = this.Characteristic; return c == null ? 0.0 : c.StepSizeX; }
                set { var c = this.Characteristic; if (c != null) { c.StepSizeX = value; } }
            }
            #endregion Properties

            #region Methods
            /// <summary>
            /// The X axis name and unit come from axis channel 0. When getAxisChannel returns null,
            /// both keep their previous values, which are null for a fresh entry.
            /// </summary>
            public override void SetUserUnmodifiablePropertiesFromCharacteristic(Characteristic characteristic)
            {
                base.SetUserUnmodifiablePropertiesFromCharacteristic(characteristic);
                Channel axis = characteristic.getAxisChannel(0);
                if (axis != null)
                {
                    XAxisName = axis.Name;
                    XAxisUnit = axis.Unit;
                }
            }

            /// <summary>
            /// With axis channel 0 present, the X decimals are read from that channel, while
            /// IncrementX comes from the characteristic's getIncrements(0). Without the channel
            /// they stay at 2 and 1.0.
            /// </summary>
            public override void SetUserModifiablePropertiesFromCharacteristic(Characteristic characteristic)
            {
                base.SetUserModifiablePropertiesFromCharacteristic(characteristic);
                Channel axis = characteristic.getAxisChannel(0);
                if (axis != null)
                {
                    XAxisDecimalPlaces = (int)axis.getFormatValueDecimalCount();
                    IncrementX = characteristic.getIncrements(0);
                }
            }

            /// <summary>
            /// Supplies IncrementX to migration code in place of the base -1.
            /// </summary>
            public override double GetXAxisIncrementForMigration() => IncrementX;
            #endregion Methods
        }

        /// <summary>
        /// Entry for MAP characteristics. It keeps everything CharCurve sets for the X axis and
        /// adds the matching Y-axis values from axis channel 1.
        /// </summary>
        public sealed class CharMap : CharCurve
        {
            #region Constructors
            /// <summary>
            /// Public, unlike CharCurve's constructor.
            /// </summary>
            public CharMap()
                : base()
            {
            }

            /// <summary>
            /// Same order as CharCurve.FromCharacteristic. Because the overrides chain, the value,
            /// X and Y settings are all filled.
            /// </summary>
            public static CharMap FromCharacteristic(Characteristic characteristic)
            {
                var charInfo = new CharMap();
                charInfo.SetUserModifiablePropertiesFromCharacteristic(characteristic);
                charInfo.SetUserUnmodifiablePropertiesFromCharacteristic(characteristic);
                return charInfo;
            }
            #endregion Constructors

            #region Properties
            /// <summary>
            /// Number of decimal places to format value in chart controls.
            /// </summary>
            [DefaultValue(2)]
            [XmlElement("DecimalPlacesY")]
            public int YAxisDecimalPlaces { get; set; } = 2;

            /// <summary>
            /// No DefaultValue here, but XmlSerializer still omits a null string, so an unset Y
            /// name or unit is not written.
            /// </summary>
            [XmlElement("AxisYName")]
            public string YAxisName { get; set; }

            [XmlElement("AxisYUnit")]
            public string YAxisUnit { get; set; }

            /// <summary>
            /// Increment of the value for chart controls when changing y axis.
            /// </summary>
            [DefaultValue(1.0)]
            public double IncrementY { get; set; } = 1.0;

            /// <summary>
            /// Indicates whether y axis alarm high is enabled.
            /// </summary>
            [DefaultValue(true)]
            [XmlElement("AlarmHighEnabledY")]
            public bool YAxisAlarmHighEnabled { get; set; } = true;

            /// <summary>
            /// Indicates whether y axis alarm low is enabled.
            /// </summary>
            [DefaultValue(true)]
            [XmlElement("AlarmLowEnabledY")]
            public bool YAxisAlarmLowEnabled { get; set; } = true;

            /// <summary>
            /// CHARACTERISTIC axis increment at Y axis.
            /// </summary>
            [XmlIgnore]
            public double YAxisIncrement
            {
                // Reads and writes the characteristic's StepSizeY, with 0.0 and a dropped write
                // when no characteristic resolves.
                get { var c = this.Characteristic; return c == null ? 0.0 : c.StepSizeY; }
                set { var c = this.Characteristic; if (c != null) { c.StepSizeY = value; } }
            }
            #endregion Properties

            #region Methods
            /// <summary>
            /// Sets the Y axis name and unit from axis channel 1, after the base has set the name,
            /// unit, id and X axis.
            /// </summary>
            public override void SetUserUnmodifiablePropertiesFromCharacteristic(Characteristic characteristic)
            {
                base.SetUserUnmodifiablePropertiesFromCharacteristic(characteristic);
                Channel yAxis = characteristic.getAxisChannel(1);
                if (yAxis != null)
                {
                    YAxisName = yAxis.Name;
                    YAxisUnit = yAxis.Unit;
                }
            }

            /// <summary>
            /// Y decimals come from axis channel 1 and IncrementY from getIncrements(1). A missing
            /// channel leaves 2 and 1.0.
            /// </summary>
            public override void SetUserModifiablePropertiesFromCharacteristic(Characteristic characteristic)
            {
                base.SetUserModifiablePropertiesFromCharacteristic(characteristic);
                Channel axis = characteristic.getAxisChannel(1);
                if (axis != null)
                {
                    YAxisDecimalPlaces = (int)axis.getFormatValueDecimalCount();
                    IncrementY = characteristic.getIncrements(1);
                }
            }

            /// <summary>
            /// Migration gets IncrementY here and IncrementX through the inherited override, so a
            /// map reports both axis increments.
            /// </summary>
            public override double GetYAxisIncrementForMigration() => IncrementY;
            #endregion Methods
        }
        #endregion Types
    }
}
