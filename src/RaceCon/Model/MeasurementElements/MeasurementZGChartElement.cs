/*
 * Models a chart element on a measurement page that plots one trace per linked channel and stores
 * the chart's appearance and scaling settings for the property grid and XML. Traces are child
 * ChartMeasurement elements, each linked to one Channel, and the chart itself only forwards drops,
 * units and link changes to them. Dropped channels become new traces in createElements, and other
 * dropped items are handed to the parent page. On load, checkProjectLoadState moves traces read
 * from the legacy XML array into child elements, re-targets their links and drops duplicate
 * traces. Colours are kept as ARGB ints for XML and exposed again as System.Drawing or WPF
 * colours.
 */
using NORREFEN.A2L;
using NORREFEN.A2L.Design;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals ;
using static RaceCon.Common.ECCFile;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace RaceCon.Model.MeasurementElements
{
    public sealed partial class MeasurementZGChartElement : MeasurementElementTitled, IDependingOnUnitChange
    {
        /// <summary>
        /// Template size that getInitialSize copies for new charts and for the constructor's
        /// bounds.
        /// </summary>
        private static readonly System.Drawing.Size mInitialSize = new System.Drawing.Size(400, 300);
        /// <summary>
        /// Only channels are accepted as drops; createElements forwards any other dropped item to
        /// the parent page.
        /// </summary>
        static readonly DragType[] mSupportedTypes = new DragType[] { DragType.Channel };
        /// <summary>
        /// Palette for new traces, picked round-robin by trace index, so the tenth trace (index 9)
        /// wraps back to the first colour.
        /// </summary>
        static readonly Color[] mDefaultColors = new Color[]
        {
            Color.FromArgb(0xc0,0x00,0x00),
            Color.FromArgb(0x00,0x00,0xff),
            Color.FromArgb(0x00,0x80,0x00),
            Color.FromArgb(0xff,0x80,0x00),
            Color.FromArgb(0x00,0xff,0xff),
            Color.FromArgb(0x80,0x80,0xff),
            Color.FromArgb(0xc0,0x80,0xc0),
            Color.FromArgb(0xff,0xff,0x00),
            Color.FromArgb(0x80,0x80,0x80)
        };

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strMuvOsci;
        }

        /// <summary>
        /// Reads traces from project XML that still holds them as an array named ChartMeasurements;
        /// checkProjectLoadState turns the entries into child elements and then sets this to null
        /// so they are moved only once.
        /// </summary>
        [XmlArray("ChartMeasurements")]
        public List<ChartMeasurement> LEGACY_ChartMeasurements_MIGRATION_USE_ONLY { get; set; }

        #region Constructors

        /// <summary>
        /// Names and titles the chart from the resource string, places it at the origin with the
        /// initial size and sets a single border to match the BorderStyle default.
        /// </summary>
        public MeasurementZGChartElement()
        {
            mName = mTitle = App.Properties.Resources.strMuvOsci;
            mBoundsPixel = new System.Drawing.Rectangle(System.Drawing.Point.Empty, getInitialSize());
            mTitleVisible = true;

            mBorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Runs the default constructor first, then replaces its resource-based name and title with
        /// the given name.
        /// </summary>
        public MeasurementZGChartElement(string name)
            : this()
        {
            mTitle = mName = name;
        }

        #endregion Constructors

        #region Public interface

        /// <summary>
        /// Only adds attributes to the base behaviour: the value is hidden from the property grid
        /// and left out of the XML.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override bool FontAutoSize
        {
            get
            {
                return base.FontAutoSize;
            }

            set
            {
                base.FontAutoSize = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid; the default attribute matches the constructor, so an
        /// unchanged border is not written to XML.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(BorderStyle.FixedSingle)]
        public override System.Windows.Forms.BorderStyle BorderStyle
        {
            get 
            {
                return base.BorderStyle;
            }

            set
            {
                base.BorderStyle = value;
            }
        }

        public override bool SupportsConfigurationWizard { get { return true; } }

        [Browsable(false)]
        [XmlIgnore]
        public override Signals.IDragDropType LinkedDragDropElement 
        { 
            // The chart has no single linked element; its channels are linked to the child traces,
            // so the getter returns null and the setter discards its value.
            get { return null; } 
            set { }
        }

        public override string GetDeleteMessageName()
        {
            return App.Properties.Resources.strMuvOsci + " (" + Name + ")";
        }

        /// <summary>
        /// When a measured source is pushed to its dependants, its unit is copied onto the trace
        /// that shows it. Only the first matching trace is updated, and any other element type is
        /// ignored.
        /// </summary>
        public override void setPropsToLinkedElement(BoxElement element)
        {
            Signals.MeasuredSource ch = element as Signals.MeasuredSource;
            if (ch != null)
            {
                foreach (ChartMeasurement cm in ChartMeasurements)
                {
                    if (object.Equals(cm.Measurement, ch))
                    {
                        cm.Unit = ch.Unit;
                        break;
                    }
                }
            }
        }

        public override DragType[] getSupportedDragDropTypes()
        {
            return mSupportedTypes;
        }

        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.chart_element_16x16;
        }

        public override System.Drawing.Size getInitialSize()
        {
            return new System.Drawing.Size(mInitialSize.Width, mInitialSize.Height);
        }

        public override LinkType getLinkType()
        {
            return LinkType.MultiDestination;
        }

        /// <summary>
        /// Turns each dropped channel into a new trace child, and a channel already shown by a
        /// trace gets no second one. The colour index starts at the current trace count: with two
        /// traces and three new channels, they get palette entries 2, 3 and 4. Each new trace adds
        /// a CmdAddLink to cmds. Dropped items that are not channels are collected and created on
        /// the parent page.
        /// </summary>
        public override void createElements(BoxElementSet elementLabels, System.Drawing.Point preferredPosition, Type preferredContainer, List<ICmd> cmds, object groupTag, bool executeCommands)
        {
            BoxElementSet remainingLabels = new BoxElementSet();
            int pos = ChartMeasurements.Count();
            // Built once before the loop from all child traces, including unlinked ones, whose
            // null measurement simply never matches a channel.
            HashSet<Channel> existing =  ChildElements.OfType<ChartMeasurement>().Select(x => x.Measurement).ToHashSet();
            foreach (BoxElement label in elementLabels.Keys)
            {
                Channel channel = label as Channel;
                if (channel != null)
                {
                    if(!existing.Contains(channel))
                    {
                        ChartMeasurement chartMeasurement = new ChartMeasurement(channel, mDefaultColors[pos++ % mDefaultColors.Length]);
                        AddBoxElement(chartMeasurement, false, -1);
                        cmds.Add(new CmdAddLink(chartMeasurement, channel));
                    }
                }
                else
                {
                    remainingLabels.Add(label, null);
                }
            }

            if (remainingLabels.Count > 0)
            {
                // The size is passed as empty and executeCommands as false, so the page only
                // appends its commands to the same cmds list and the single push below records
                // everything.
                MeasurementPage.createElements(this.getParent<MeasurementPage>(), System.Drawing.Size.Empty, remainingLabels, preferredPosition, preferredContainer, null, groupTag, cmds, false);
            }

            // cmds can already hold commands from the caller, so the count covers those as well;
            // one command keeps its own description and several share a generic one. The group tag
            // lets the stack treat the list with other commands of the same drop.
            if (cmds.Count > 0 & executeCommands)
                CmdStack.add(new CmdActionList(cmds, cmds.Count > 1 ? "Added new measurement element(s)." : cmds[0].Description) { Group = groupTag }, true);
        }

        /// <summary>
        /// Returns true when the loaded project had to be changed, either by migrating legacy
        /// traces or by removing duplicate traces.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool oldVersionFound = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (LEGACY_ChartMeasurements_MIGRATION_USE_ONLY?.Count > 0)
            {
                // Channel links that the legacy format kept on the chart itself, and a copy of the
                // chart's missing links, which the loop below hands out to the traces.
                List<Channel> links = getLinkedElements<Channel>();
                List<MissingLink> missingLinks = MissingLinks?.ToList() ?? new List<MissingLink>();
                foreach (ChartMeasurement chartMeasurement in LEGACY_ChartMeasurements_MIGRATION_USE_ONLY)
                {
                    AddBoxElement(chartMeasurement, false, -1);
                    // A trace with a stored id takes over the chart's link to the channel with
                    // that id: the link moves from the chart to the trace, and the matching
                    // missing-link entry is dropped from the chart's list.
                    if (chartMeasurement.MeasurementId != sId.Empty)
                    {
                        Channel link = links.FirstOrDefault(x => x.Id == chartMeasurement.MeasurementId);
                        if (link != null)
                        {
                            removeLink(this, link);
                            addLink(chartMeasurement, link);
                            missingLinks.Remove(new MissingLink(link));
                            continue;
                        }
                    }
                    // Without a resolved id, the trace claims the first missing link whose name
                    // equals its own name or its name plus "_" plus the device name, e.g. trace
                    // "Speed" matches a missing link "Speed_ECU1" with device "ECU1". Iterating a
                    // copy lets the entry be removed inside the loop.
                    foreach (MissingLink missingLink in missingLinks.ToList())
                    {
                        if (missingLink.Name == chartMeasurement.Name || missingLink.Name == chartMeasurement.Name + "_" + missingLink.DeviceName)
                        {
                            chartMeasurement.MissingLinks = new MissingLink[] { missingLink };
                            missingLinks.Remove(missingLink);
                            break;
                        }
                    }
                }
                LEGACY_ChartMeasurements_MIGRATION_USE_ONLY = null;
                // Whatever no trace claimed stays on the chart; an empty list is stored as null.
                MissingLinks = missingLinks.Any() 
                    ? missingLinks.ToArray() 
                    : null;
                oldVersionFound = true;
            }

            // Keeps the first trace per channel and removes later duplicates; ToList takes a
            // snapshot because ChildElements is changed inside the loop.
            HashSet<BoxElement> existing = new HashSet<BoxElement>();
            foreach (ChartMeasurement innerChart in ChartMeasurements.ToList())
            {
                if (innerChart.Measurement != null && !existing.Add(innerChart.Measurement))
                {
                    ChildElements.Remove(innerChart);
                    oldVersionFound = true;
                }
            }
            return oldVersionFound;
        }

        /// <summary>
        /// Whether the rates of the traces were changed on this chart; while not, the chart takes
        /// the rate of another element that already measures a channel.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsDesiredMeasurementRateChanged { get; set; }

        /// <summary>
        /// Gets or sets the desired measurement rate of this trace.
        /// Has no effect on the qualities of MeasurementChart.
        /// </summary>
        [XmlIgnore]
        public override int DesiredMeasurementRate
        {
            // The chart has no rate of its own; each trace's DesiredMeasurementRate holds the
            // rate.
            get { return -1; }
            set { /* no implementation, as getter always returns -1 */ }
        }

        /// <summary>
        /// The ARGB int properties are the serialized form of the Color properties below; they are
        /// hidden from the grid and assign the field without going through SetValue.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(-16777216)]
        public int Reticle1BrushARGB
        {
            get { return mReticle1Brush; }
            set { mReticle1Brush = value; }
        }

        [Browsable(false)]
        [DefaultValue(-16777216)]
        public int Reticle2BrushARGB
        {
            get { return mReticle2Brush; }
            set { mReticle2Brush = value; }
        }

        [Browsable(false)]
        [DefaultValue(-657931)]
        public int ReticleInfoBackgroundARGB
        {
            get { return mReticleInfoBackground; }
            set { mReticleInfoBackground = value; }
        }

        [Browsable(false)]
        [DefaultValue(-16777216)]
        public int ScaleXBrushARGB
        {
            get { return mScaleXBrush; }
            set { mScaleXBrush = value; }
        }

        [Browsable(false)]
        [DefaultValue(-8355712)]
        public int ScopeGridBrushARGB
        {
            get { return mScopeGridBrush; }
            set { mScopeGridBrush = value; }
        }

        [Browsable(false)]
        [DefaultValue(-8355712)]
        public int ScopeSubGridBrushARGB
        {
            get { return mScopeSubGridBrush; }
            set { mScopeSubGridBrush = value; }
        }

        [Browsable(false)]
        [DefaultValue(-1)]
        public int ScopeBackgroundARGB
        {
            get { return mScopeBackground; }
            set { mScopeBackground = value; }
        }

        [Browsable(false)]
        [DefaultValue(-1)]
        public int LegendBackgroundARGB
        {
            get { return mLegendBackground; }
            set { mLegendBackground = value; }
        }

        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color Reticle1Brush
        {
            get { return Color.FromArgb(mReticle1Brush); }
            set { SetValue(ref mReticle1Brush, value.ToArgb(), false); }
        }

        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color Reticle2Brush
        {
            get { return Color.FromArgb(mReticle2Brush); }
            set { SetValue(ref mReticle2Brush, value.ToArgb(), false); }
        }

        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color ReticleInfoBackground
        {
            get { return Color.FromArgb(mReticleInfoBackground); }
            set { SetValue(ref mReticleInfoBackground, value.ToArgb(), false); }
        }
        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color XAxisScaleBrush
        {
            get { return Color.FromArgb(mScaleXBrush); }
            set { SetValue(ref mScaleXBrush, value.ToArgb(), false); }
        }

        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color ScopeBackground
        {
            get { return Color.FromArgb(mScopeBackground); }
            set { SetValue(ref mScopeBackground, value.ToArgb(), false); }
        }

        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color ScopeGridBrush
        {
            get { return Color.FromArgb(mScopeGridBrush); }
            set { SetValue(ref mScopeGridBrush, value.ToArgb(), false); }
        }

        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color ScopeSubGridBrush
        {
            get { return Color.FromArgb(mScopeSubGridBrush); }
            set { SetValue(ref mScopeSubGridBrush, value.ToArgb(), false); }
        }

        [Category("Colors"), Filter(FilterKind.Category)]
        [XmlIgnore]
        public Color LegendBackground
        {
            get { return Color.FromArgb(mLegendBackground); }
            set { SetValue(ref mLegendBackground, value.ToArgb(), false); }
        }

        [Category("Data "), Filter]
        [DefaultValue(true)]
        public bool AutoScale
        {
            get { return mAutoScale; }
            set { SetValue(ref mAutoScale, value, false); }
        }

        [Category("Data "), Filter(FilterKind.Category)]
        [DefaultValue(90)]
        public int AutoScrollOffsetX
        {
            get { return mAutoScrollOffsetX; }
            set { SetValue(ref mAutoScrollOffsetX, value, false); }
        }

        [Category("Data "), Filter(FilterKind.Category)]
        [DefaultValue(30000)]
        public int Cache
        {
            get { return mCache; }
            set { SetValue(ref mCache, value, false); }
        }

        [Category("Data "), Filter]
        [DefaultValue(3)]
        public int DecimalPlaces
        {
            get { return mDecimalPlaces; }
            set { SetValue(ref mDecimalPlaces, value, false); }
        }

        [Category("Data "), Filter(FilterKind.Category)]
        [DefaultValue(1)]
        public int KeyboardOffsetX
        {
            get { return mKeyboardOffsetX; }
            set { SetValue(ref mKeyboardOffsetX, value, false); }
        }

        [Category("Data "), Filter(FilterKind.Category)]
        [DefaultValue(1)]
        public int KeyboardOffsetY
        {
            get { return mKeyboardOffsetY; }
            set { SetValue(ref mKeyboardOffsetY, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1)]
        public double Reticle1Thickness
        {
            get { return mReticle1Thickness; }
            set { SetValue(ref mReticle1Thickness, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1)]
        public double Reticle2Thickness
        {
            get { return mReticle2Thickness; }
            set { SetValue(ref mReticle2Thickness, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(0.9)]
        public double ReticleInfoOpacity
        {
            get { return mReticleInfoOpacity; }
            set { SetValue(ref mReticleInfoOpacity, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(10d)]
        public double ReticleSnap
        {
            get { return mReticleSnap; }
            set { SetValue(ref mReticleSnap, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(true)]
        public bool ReticleSnapsToPoints
        {
            get { return mReticleSnapsToPoints; }
            set { SetValue(ref mReticleSnapsToPoints, value, false); }
        }

        [Category("Data "), Filter(FilterKind.Category)]
        [DefaultValue(true)]
        [XmlIgnore]
        public bool Running
        {
            get { return mRunning; }
            set { SetValue(ref mRunning, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(6d)]
        public double ScaleLineLength
        {
            get { return mScaleLineLength; }
            set { SetValue(ref mScaleLineLength, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(3d)]
        public double ScaleSubLineLength
        {
            get { return mScaleSubLineLength; }
            set { SetValue(ref mScaleSubLineLength, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(2d)]
        public double ScaleThickness
        {
            get { return mScaleThickness; }
            set { SetValue(ref mScaleThickness, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(10d)]
        [XmlElement("OnlineXAxisWidth")]
        public double XAxisScaleInterval
        {
            get { return mScaleXInterval; }
            set { SetValue(ref mScaleXInterval, Math.Min(360d, Math.Max(0, value)), false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(null)]
        [XmlElement("ScaleXName")]
        public string XAxisScaleName
        {
            get { return mScaleXName; }
            set { SetValue(ref mScaleXName, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(11d)]
        [XmlElement("ScaleXNameFontSize")]
        public double XAxisScaleNameFontSize
        {
            get { return mScaleXNameFontSize; }
            set { SetValue(ref mScaleXNameFontSize, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(4)]
        [XmlElement("ScaleXSegments")]
        public int XAxisScaleSegments
        {
            get { return mScaleXSegments; }
            set { SetValue(ref mScaleXSegments, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1)]
        [XmlElement("ScaleXSubSegments")]
        public int XAxisScaleSubSegments
        {
            get { return mScaleXSubSegments; }
            set { SetValue(ref mScaleXSubSegments, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue("s")]
        [XmlElement("ScaleXUnit")]
        public string XAxisScaleUnit
        {
            get { return mScaleXUnit; }
            set { SetValue(ref mScaleXUnit, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(9d)]
        [XmlElement("ScaleXUnitFontSize")]
        public double XAxisScaleUnitFontSize
        {
            get { return mScaleXUnitFontSize; }
            set { SetValue(ref mScaleXUnitFontSize, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(8)]
        [XmlElement("ScaleYSegments")]
        public int YAxisScaleSegments
        {
            get { return mScaleYSegments; }
            set { SetValue(ref mScaleYSegments, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(2)]
        [XmlElement("ScaleYSubSegments")]
        public int YAxisScaleSubSegments
        {
            get { return mScaleYSubSegments; }
            set { SetValue(ref mScaleYSubSegments, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1d)]
        public double ScopeGridThickness
        {
            get { return mScopeGridThickness; }
            set { SetValue(ref mScopeGridThickness, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1d)]
        public double ScopeGridOpacity
        {
            get { return mScopeGridOpacity; }
            set { SetValue(ref mScopeGridOpacity, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1d)]
        public double ScopeSubGridOpacity
        {
            get { return mScopeSubGridOpacity; }
            set { SetValue(ref mScopeSubGridOpacity, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1d)]
        public double ScopeSubGridThickness
        {
            get { return mScopeSubGridThickness; }
            set { SetValue(ref mScopeSubGridThickness, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(default(NORREFEN.Ixdalin.XamlControls.PlotStyles))]
        public NORREFEN.Ixdalin.XamlControls.PlotStyles PlotStyle
        {
            get { return mPlotStyle; }
            set { SetValue(ref mPlotStyle, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(false)]
        public bool ShowLegend
        {
            get { return mShowLegend; }
            set { SetValue(ref mShowLegend, value, false); }
        }

        [Category("Appearance "), Filter(FilterKind.Category)]
        [DefaultValue(1)]
        public double LegendOpacity
        {
            get { return mLegendOpacity; }
            set { SetValue(ref mLegendOpacity, value, false); }
        }

        /// <summary>The value axes the chart's channels share through their axis index.</summary>
        [Browsable(false), XmlIgnore]
        public System.Collections.ObjectModel.ObservableCollection<NORREFEN.Ixdalin.XamlControls.Axis> Axes
        {
            get { return mAxes; }
            set { SetValue(ref mAxes, value, false); }
        }

        #endregion Public interface

        #region Xml properties

        private bool mAutoScale = true;

        private int mAutoScrollOffsetX = 90;

        private int mCache = 30000;

        private int mDecimalPlaces = 3;

        private int mKeyboardOffsetX = 1;

        private int mKeyboardOffsetY = 1;

        private int mReticle1Brush = Color.Black.ToArgb();

        private double mReticle1Thickness = 1;

        private int mReticle2Brush = Color.Black.ToArgb();

        private double mReticle2Thickness = 1;

        private int mReticleInfoBackground = Color.FromArgb(0xf5, 0xf5, 0xf5).ToArgb();

        private double mReticleInfoOpacity = 0.9;

        private double mReticleSnap = 10;

        private bool mReticleSnapsToPoints = true;

        private bool mRunning = true;

        private double mScaleLineLength = 6;

        private double mScaleSubLineLength = 3;

        private double mScaleThickness = 2;

        private int mScaleXBrush = Color.Black.ToArgb();

        private double mScaleXInterval = 10;

        private string mScaleXName;

        private double mScaleXNameFontSize = 11;

        private int mScaleXSegments = 4;

        private int mScaleXSubSegments = 1;

        private string mScaleXUnit = "s";

        private double mScaleXUnitFontSize = 9;

        private int mScaleYSegments = 8;

        private int mScaleYSubSegments = 2;

        private int mScopeBackground = Color.White.ToArgb();

        private int mScopeGridBrush = Color.Gray.ToArgb();

        private double mScopeGridThickness = 1;

        private int mScopeSubGridBrush = Color.Gray.ToArgb();

        private int mLegendBackground = Color.White.ToArgb();

        private double mScopeGridOpacity = 1;

        private double mScopeSubGridOpacity = 1;

        private double mScopeSubGridThickness = 1;

        private NORREFEN.Ixdalin.XamlControls.PlotStyles mPlotStyle;

        private bool mShowLegend;

        private double mLegendOpacity = 1;

        private System.Collections.ObjectModel.ObservableCollection<NORREFEN.Ixdalin.XamlControls.Axis> mAxes =
            new System.Collections.ObjectModel.ObservableCollection<NORREFEN.Ixdalin.XamlControls.Axis>();

        /// <summary>
        /// Splits the stored ARGB int into its four bytes through System.Drawing.Color and builds
        /// the WPF colour from them, alpha included.
        /// </summary>
        private static System.Windows.Media.Color convertToMediaColor(int colorARGB)
        {
            Color c = Color.FromArgb(colorARGB);
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Carries over only the font name; size and style stay in the FontSerializer and are read
        /// through the separate size properties.
        /// </summary>
        private static System.Windows.Media.FontFamily convertToMediaFont(FontSerializer font)
        {
            return new System.Windows.Media.FontFamily(font.Name);
        }

        /// <summary>
        /// Inverse of convertToMediaColor, so a colour keeps all four channels when it goes to WPF
        /// and back.
        /// </summary>
        private static int convertFromMediaColor(System.Windows.Media.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B).ToArgb();
        }

        #endregion Xml properties

        #region Object implementation

        public sealed partial class ChartMeasurement : SingleChannelReference
        {
            private int mAlarmBrushColor;

            private int mEllipseFillColor;

            private int mEllipseStrokeColor;

            private FontSerializer mNameFont;

            private FontSerializer mUnitFont;

            private int mDesiredMeasurementRate;

            /// <summary>
            /// The int overload picks a palette entry by index modulo the palette length, so index
            /// 11 gives entry 2.
            /// </summary>
            internal ChartMeasurement(Channel measurement, int colorIndex) : this(measurement, mDefaultColors[colorIndex % mDefaultColors.Length]){}

            #region Public interface

            /// <summary>
            /// Shows the linked channel's name, or an empty string while the trace has no channel.
            /// </summary>
            public override string ToString()
            {
                return Measurement?.Name ?? "";
            }

            /// <summary>
            /// Trace colour in serialized form; DisplayColor and ScaleBrush read and write this
            /// same value.
            /// </summary>
            public int ARGBColor { get; set; }

            [XmlIgnore]
            public Color DisplayColor
            {
                get { return Color.FromArgb(ARGBColor); }
                set { ARGBColor = value.ToArgb(); }
            }

            [DefaultValue(1d)]
            [XmlElement("Width")]
            public double LineThickness { get; set; }

            public sId MeasurementId { get; set; }

            [XmlIgnore]
            [Browsable(false)]
            public Channel Measurement
            {
                // Resolved on each get from the element reference held by the base class, so it is
                // null while the channel link is missing.
                get { return getRefElement<Channel>(); }
            }

            public MeasurementElement.FontSerializer NameFont
            {
                get { return mNameFont; }
                set { mNameFont = value; }
            }

            public MeasurementElement.FontSerializer UnitFont
            {
                get { return mUnitFont; }
                set { mUnitFont = value; }
            }

            [DefaultValue(-16777216)]
            public int AlarmBrushColorARGB
            {
                get { return mAlarmBrushColor; }
                set { mAlarmBrushColor = value; }
            }

            [DefaultValue(-16777216)]
            public int EllipseFillColorARGB
            {
                get { return mEllipseFillColor; }
                set { mEllipseFillColor = value; }
            }

            [DefaultValue(-16777216)]
            public int EllipseStrokeColorARGB
            {
                get { return mEllipseStrokeColor; }
                set { mEllipseStrokeColor = value; }
            }

            [XmlIgnore]
            public System.Windows.Media.SolidColorBrush AlarmBrush
            {
                // Each get builds a new brush from the stored ARGB value; changing the colour of a
                // returned brush does not change the trace.
                get { return new System.Windows.Media.SolidColorBrush(convertToMediaColor(mAlarmBrushColor)); }
                set { mAlarmBrushColor = convertFromMediaColor((value).Color); }
            }

            [XmlIgnore]
            public System.Windows.Media.Color EllipseFill
            {
                get { return convertToMediaColor(mEllipseFillColor); }
                set { mEllipseFillColor = convertFromMediaColor(value); }
            }

            [XmlIgnore]
            public System.Windows.Media.Color EllipseStroke
            {
                get { return convertToMediaColor(mEllipseStrokeColor); }
                set { mEllipseStrokeColor = convertFromMediaColor(value); }
            }

            [XmlIgnore]
            public System.Windows.Media.Color ScaleBrush
            {
                get { return convertToMediaColor(ARGBColor); }
                set { ARGBColor = convertFromMediaColor(value); }
            }

            [DefaultValue(100d)]
            public double AlarmHigh { get; set; }

            [DefaultValue(0d)]
            public double AlarmLow { get; set; }

            [DefaultValue(false)]
            public bool AlarmHighEnabled { get; set; }

            [DefaultValue(false)]
            public bool AlarmLowEnabled { get; set; }

            [DefaultValue(-1)]
            public int AxisIndex { get; set; }

            [DefaultValue(2)]
            public int DecimalPlaces { get; set; }

            [DefaultValue(6d)]
            public double EllipseSize { get; set; }

            [DefaultValue(1d)]
            public double EllipseStrokeThickness { get; set; }

            [DefaultValue(true)]
            public bool EllipseVisible { get; set; }

            [DefaultValue(false)]
            public bool HighlightLine { get; set; }

            [DefaultValue(100d)]
            public double Maximum { get; set; }

            [DefaultValue(0d)]
            public double Minimum { get; set; }

            [DefaultValue(1d)]
            public double Opacity { get; set; }

            [DefaultValue(null)]
            public override string Name { get; set; }

            [DefaultValue(null)]
            public string Unit { get; set; }

            [XmlIgnore]
            [DefaultValue(null)]
            public System.Windows.Media.FontFamily NameFontFamily
            {
                get
                {
                    return convertToMediaFont(mNameFont);
                }

                set
                {
                    // Only the family name is written into the existing name font; the size stays
                    // as it was. A null value makes value.Source throw.
                    mNameFont.Name = value.Source;
                }
            }

            [XmlIgnore]
            [DefaultValue(null)]
            public System.Windows.Media.FontFamily UnitFontFamily
            {
                get
                {
                    return convertToMediaFont(mUnitFont);
                }

                set
                {
                    mUnitFont.Name = value.Source;
                }
            }

            [XmlIgnore]
            [DefaultValue(null)]
            public double NameFontSize
            {
                get
                {
                    return mNameFont.Size;
                }

                set
                {
                    // Stored as float in the font serializer, so a double size loses precision
                    // beyond float range.
                    mNameFont.Size = (float)value;
                }
            }

            [XmlIgnore]
            [DefaultValue(null)]
            public double UnitFontSize
            {
                get
                {
                    return mUnitFont.Size;
                }

                set
                {
                    mUnitFont.Size = (float)value;
                }
            }

            #endregion Public interface

            #region Xml properties

            [DefaultValue(true)]
            public bool Enabled { get; set; }

            /// <summary>
            /// -1 means the trace has no rate of its own: the getter then looks up the linked
            /// channel's rate name in its device configuration and returns that index. Without a
            /// channel or configuration it returns -1.
            /// </summary>
            [DefaultValue(-1)]
            public int DesiredMeasurementRate
            {
                get
                {
                    if (mDesiredMeasurementRate == -1)
                    {
                        Channel ch = Measurement;
                        if (ch != null)
                        {
                            RaceCon.A2L.DeviceConfiguration dc = ch.GetDeviceConfiguration();
                            if (dc != null)
                                return dc.GetIndexFromMeasurementRateName(ch.DesiredMeasurementRateStr);
                        }
                    }
                    return mDesiredMeasurementRate;
                }
                // Goes through SetValue, unlike SetRateSilent.
                set { SetValue(ref mDesiredMeasurementRate, value, false); }
            }

            #endregion Xml properties

            /// <summary>
            /// Writes the rate field directly, bypassing the SetValue path used by the
            /// DesiredMeasurementRate setter.
            /// </summary>
            public void SetRateSilent(int rate)
            {
                mDesiredMeasurementRate = rate;
            }

            #region Object implementation

            public override DocumentType getDocumentType()
            {
                return DocumentType.Unknown;
            }

            public override LinkType getLinkType()
            {
                // A trace is the destination of exactly one channel link, while the parent chart
                // is a multi-destination element.
                return LinkType.Destination;
            }

            public override VisibilityType getVisibilityType(bool testHidden = true)
            {
                return VisibilityType.None;
            }

            public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
            {
                base.linkChanged(linkedElement, linkAction);
                // After the base handles the link change, the parent chart is passed to
                // changedBoxElementValue.
                changedBoxElementValue(new BoxElement[] { Parent });
            }

            #endregion Object implementation
        }

        /// <summary>
        /// The chart itself references several channels through its traces, so this returns false
        /// even though the single-channel references live in the children.
        /// </summary>
        protected override bool IsReallyReallyUsedToReferenceOnlyASingleChannel => false;

        [XmlIgnore]
        public IEnumerable<ChartMeasurement> ChartMeasurements => ChildElements.OfType<ChartMeasurement>().Where(x => x.Measurement != null);
        /// <summary>
        /// Every trace showing the source channel gets the new unit directly. Measurement cannot be
        /// null in the filter because ChartMeasurements already drops unlinked traces.
        /// </summary>
        void IDependingOnUnitChange.AdjustDependentUnits(BoxElement sourceElement, string newUnit, IList<ICmd> cmdList)
        {
            foreach (ChartMeasurement link in ChartMeasurements.Where(x => x.Measurement.Equals(sourceElement)))
            {
                link.Unit = newUnit;
            }
        }
        #endregion Object implementation
    }
}
