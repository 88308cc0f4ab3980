/*
 * Models a channel-bound bar-graph display element: it holds orientation, colour style, a min/max
 * range, a tick list and optional lower/upper limit decorations, and turns them into a preview
 * drawing and a BarGraph entry for the display file. An instance comes either from defaults, where
 * the static constructor builds template decorations that the instance constructor clones, or from
 * a DisplayUnibarElement whose colours and ticks are copied over. Linking a channel resets the
 * range and generates ticks. Project loading runs migrations for files last written by older
 * application versions. createInXMLDisplay then emits the scaled file element, or only a warning
 * when no channel is linked.
 */
using DevExpress.XtraEditors;
using RaceCon.Common;
using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
using static RaceCon.FileWriter.DDUXMLSupport.DDUXMLDisplay;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RaceCon.Model.DisplayElements
{
    public sealed class XmlDisplayBargraphElement : XmlDisplayChannelSourceElement
    {
        #region Constants

        /// <summary>
        /// Upper bound on tick label length; checkProjectLoadState cuts longer labels to this many
        /// characters in projects last written before mRCVersion2_5_0_200.
        /// </summary>
        public const int mMaxTicValueTextLength = 7;

        #endregion

        #region Members

        /// <summary>
        /// Template decoration for the lower limit. The default constructor and createInXMLDisplay
        /// clone it, so edits to one element do not reach this shared instance.
        /// </summary>
        public static DecoULType mDefaultLowerDeco;
        public static DecoULType mDefaultUpperDeco;
        /// <summary>
        /// Template for the normal decoration, built once in the static constructor and cloned per
        /// instance.
        /// </summary>
        private static readonly DecoType mDefaultDeco;

        /// <summary>
        /// Fixed at 20 and only exposed read-only through MaxBargraphTics.
        /// </summary>
        private readonly int mMaxBargraphTics = 20;
        private bool mTicksVisible = true;

        // Attributes
        private OrientationType mOrientation;
        /// <summary>
        /// The range starts at the float extremes until a channel link, a conversion or a format
        /// copy sets real bounds.
        /// </summary>
        private float mMin = float.MinValue;
        private float mMax = float.MaxValue;
        private BarGraphStyle mStyle;

        /// <summary>
        /// Starts with an empty tick list; linking, conversion or the BarTicksValue and Ticks
        /// setters fill it.
        /// </summary>
        private DisplayUnibarElement.BarTicksVis mVisualBarTicks
            = new DisplayUnibarElement.BarTicksVis(new BarTicks());

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// The default size comes from the display grid, and each decoration is cloned from the
        /// static templates so this element owns its copies.
        /// </summary>
        public XmlDisplayBargraphElement()
        {
            mBounds = new Rectangle(Point.Empty, getDefaultSize());
            mDeco = (DecoType)mDefaultDeco.Clone();
            mLowerLimitDeco = (DecoULType)mDefaultLowerDeco.Clone();
            mUpperLimitDeco = (DecoULType)mDefaultUpperDeco.Clone();
        }

        /// <summary>
        /// Conversion from a DisplayUnibarElement: border, background and active-segment colours
        /// map into a single BarGraphDecoType, and the title colours go through
        /// ForeGround/BackGround, so TicksColor takes the title foreground.
        /// </summary>
        public XmlDisplayBargraphElement(DisplayUnibarElement srcElement) : base(srcElement)
        {
            mName = srcElement.Name;
            mBounds = srcElement.BoundsPixel;
            mDeco = new DecoType(new BarGraphDecoType(toBorderStyle(srcElement.BorderType),
                srcElement.Background.ToColor(),
                srcElement.BorderForeground.ToColor(),
                srcElement.BorderBackground.ToColor(),
                srcElement.BorderForeground.ToColor(),
                srcElement.BorderBackground.ToColor(),
                srcElement.ActiveSegmentForeground.ToColor(),
                srcElement.ActiveSegmentBackground.ToColor(),
                srcElement.ActiveSegmentForeground.ToColor()));
            ForeGround = srcElement.TitleForeground.ToColor();
            BackGround = srcElement.TitleBackground.ToColor();
            Channel linkChannel = getLinkedElement<Channel>();
            
            // The upper limit keeps a float.MaxValue threshold and recolours bar, title, ticks and
            // border red; the lower limit below uses float.MinValue and orange.
            mUpperLimitDeco = new DecoULType(float.MaxValue, 0F, mDeco.BarGraphDeco);
            mUpperLimitDeco.BarGraphDeco.BarFGCol =
                mUpperLimitDeco.BarGraphDeco.TitleFGCol =
                    mUpperLimitDeco.BarGraphDeco.TicksCol =
                        mUpperLimitDeco.BarGraphDeco.BorderFGCol =
                            new ColorType(Color.Red);

            mLowerLimitDeco = new DecoULType(float.MinValue, 0F, mDeco.BarGraphDeco);
            mLowerLimitDeco.BarGraphDeco.BarFGCol =
                mLowerLimitDeco.BarGraphDeco.TitleFGCol =
                    mLowerLimitDeco.BarGraphDeco.TicksCol =
                        mLowerLimitDeco.BarGraphDeco.BorderFGCol =
                            new ColorType(Color.Orange);

            // Ticks are copied and sorted, then Min and Max are read from the first and last tick
            // entries, so the source must hold at least one tick.
            mVisualBarTicks = new DisplayUnibarElement.BarTicksVis(srcElement.BarTicksValue.BarTicks);
            mVisualBarTicks.BarTicks.Sort(mVisualBarTicks.BarTicks);
            mMin = (float)srcElement.BarTicksValue.BarTicks[0].Value;
            mMax = (float)srcElement.BarTicksValue.BarTicks[mVisualBarTicks.BarTicks.Count - 1].Value;
            mTicksVisible = true;
        }

        /// <summary>
        /// Builds the templates: a single-line default with a light grey (240,240,240) border and
        /// black text, plus double-line upper (red) and lower (orange) limit styles.
        /// </summary>
        static XmlDisplayBargraphElement()
        {
            var borderColor = Color.FromArgb(240, 240, 240);
            var textColor = Color.FromArgb(0, 0, 0);

            var bargraphDeco = new BarGraphDecoType(StyleType.single_line, textColor, textColor, borderColor, textColor, textColor,
                textColor, borderColor, borderColor);
            
            mDefaultDeco = new DecoType(bargraphDeco);

            bargraphDeco = new BarGraphDecoType(StyleType.double_line, textColor, textColor, Color.Red, textColor, textColor,
                textColor, Color.Red, Color.Red);
            
            mDefaultUpperDeco = new DecoULType(float.MaxValue, 0F, bargraphDeco);

            bargraphDeco = new BarGraphDecoType(StyleType.double_line, textColor, textColor, Color.Orange, textColor, textColor,
                textColor, Color.Orange, Color.Orange);
            
            mDefaultLowerDeco = new DecoULType(float.MinValue, 0F, bargraphDeco);
        }

        /// <summary>
        /// Hides the base class's static method with `new`; callers reach this version only through
        /// this type.
        /// </summary>
        public new static string getDisplayTypeName()
        {
            return App.Properties.Resources.strDisplayTypeDispUnibar;
        }

        /// <summary>
        /// Setting the foreground also sets TicksColor, so tick marks follow the text colour and
        /// raise its change notifications.
        /// </summary>
        [XmlIgnore]
        public override Color ForeGround
        {
            set
            {
                TicksColor = base.ForeGround = value;
            }
            get
            {
                return base.ForeGround;
            }
        }

        /// <summary>
        /// The default size is 50 by 6 grid units of the display definition at index 4; for a 4×4
        /// grid that gives 200×24 pixels.
        /// </summary>
        public override Size getDefaultSize()
        {
            Size unit = GroupDisplay.mDisplayDefinition[4].sizeGrid;
            return new Size(50 * unit.Width, 6 * unit.Height);
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.bargraph_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.bargraph_48;
        }

        #endregion

        #region Model Interface

        /// <summary>
        /// Picks the preview value. If ValueTypeOnDisplay is not 1 the bar shows Max/2, for example
        /// 50 when Max is 100. If it is 1, the bar shows a random physical value of the linked
        /// channel when test values are on, and 0 otherwise. A limit decoration is passed only when
        /// its Use flag is set; otherwise null goes to the drawer.
        /// </summary>
        public override void OnPaint(PaintEventArgs e, Channel linkedChannel, DecoStyleType style, PointF factor)
        {
            double actualValue= Max / 2d;
            if (RcSettings.Default.ValueTypeOnDisplay == 1)
            {
                actualValue = mTestValues ? Convert.ToDouble(linkedChannel?.getRandomPhysicalValue(false) ?? 0.0) : 0.0;
            }

            // Draw bargraph
            Draw.DrawBargraph(e, mDeco, mUseLowerLimit ? mLowerLimitDeco : null, mUseUpperLimit ? mUpperLimitDeco : null,
                toXMLPaintString(mTitle), mTicksVisible, mStyle, mOrientation, mVisualBarTicks.BarTicks, factor, actualValue, mMin, mMax);
        }

        /// <summary>
        /// A link counts as required for as long as the element has none.
        /// </summary>
        public override bool isLinkRequired()
        {
            return !isLinked();
        }

        #endregion

        #region Properties

        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public int MaxBargraphTics
        {
            get
            {
                return mMaxBargraphTics;
            }
        }

        /// <summary>
        /// Like the other persisted properties here, the setter goes through SetValue tagged as
        /// display configuration, not by writing the field directly.
        /// </summary>
        [Print("Orientation"), XmlAttribute, System.ComponentModel.DefaultValue(OrientationType.hori_lr),
        System.ComponentModel.Browsable(false),
        TypeConverter(typeof(EnumDesc))]
        public OrientationType Orientation
        {
            get
            {
                return mOrientation;
            }
            set
            {
                SetValue(ref mOrientation, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
            }
        }

        [Print("Color mode"), XmlAttribute, System.ComponentModel.DefaultValue(BarGraphStyle.solid),
        System.ComponentModel.Browsable(false),
        TypeConverter(typeof(EnumDesc))]
        public BarGraphStyle Style
        {
            get
            {
                return mStyle;
            }
            set
            {
                SetValue(ref mStyle, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
            }
        }
        
        [Print("Show tics"), XmlAttribute, System.ComponentModel.DefaultValue(true),
        System.ComponentModel.Browsable(false)]
        public bool TicksVisible
        {
            get
            {
                return mTicksVisible;
            }
            set
            {
                SetValue(ref mTicksVisible, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
            }
        }

        [Print("Minimum value"), XmlAttribute, System.ComponentModel.DefaultValue(float.MinValue),
        System.ComponentModel.Browsable(false)]
        public float Min
        {
            get
            {
                return mMin;
            }
            set
            {
                SetValue(ref mMin, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
            }
        }

        [Print("Maximum value"), XmlAttribute, System.ComponentModel.DefaultValue(float.MaxValue),
        System.ComponentModel.Browsable(false)]
        public float Max
        {
            get
            {
                return mMax;
            }
            set
            {
                SetValue(ref mMax, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
            }
        }

        /// <summary>
        /// The setter keeps ticks sorted and skips the change notifications while deserializing.
        /// </summary>
        [XmlIgnore,
        System.ComponentModel.Browsable(false)]
        public DisplayUnibarElement.BarTicksVis BarTicksValue
        {
            get
            {
                return mVisualBarTicks;
            }
            set
            {
                mVisualBarTicks = value;
                mVisualBarTicks.BarTicks.Sort(mVisualBarTicks.BarTicks);
                if (IsDeserializing) return;
                changedBoxElementValue(this);
                configurationChanged();
            }
        }

        /// <summary>
        /// Unlike BarTicksValue, this setter does not sort the new ticks. It always calls
        /// configurationChanged, even during deserialization, and never calls
        /// changedBoxElementValue.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public BarTicks Ticks
        {
            set
            {
                mVisualBarTicks = new DisplayUnibarElement.BarTicksVis(value);
                configurationChanged();
            }
            get
            {
                return mVisualBarTicks.BarTicks;
            }
        }

        /// <summary>
        /// The colour lives in the decoration's TicksCol, not in a field of its own. Assigning an
        /// equal colour returns early, so no notification fires.
        /// </summary>
        [Print("Tic color"), XmlIgnore]
        public Color TicksColor
        {
            set
            {
                var oldValue = TicksColor;
                if (oldValue == value) { return; }

                mDeco.BarGraphDeco.TicksCol = new ColorType(value);
                if (IsDeserializing) return;
                changedBoxElementValue(this);
                configurationChanged();
            }
            get
            {
                return mDeco.BarGraphDeco.TicksCol.ToColor();
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Builds a "Tics list" entry holding an HTML table of label and value pairs, with values
        /// formatted to four decimals (12.5 becomes "12.5000"). The table is empty when
        /// isDataVisible(true) is false. This entry comes before all base entries.
        /// </summary>
        public override List<string[]> getPropertiesStringRepresentations()
        {
            // Create Table with received information
            StringBuilder ticList = new StringBuilder();

            if (isDataVisible(true))
            {
                ticList.Append(App.Properties.Resources.strHTMLTableStart);
                ticList.Append(buildHTMLTableHeader("Tick label", "Value"));
                foreach (var tic in Ticks)
                {
                    ticList.Append(buildHTMLTableRow(tic.ValueText, tic.Value.ToString("F4")));
                }
                ticList.Append(App.Properties.Resources.strHTMLCloseTable);
            }

            var infos = new List<string[]>();
            infos.Add(new[] {
                "Tics list",         ticList.ToString()
            });
            infos.AddRange(base.getPropertiesStringRepresentations());
            return infos;
        }

        #endregion

        #region Format Interface

        /// <summary>
        /// Copies orientation, style, tick visibility and range from another bar graph. With the
        /// command stack on and a differing value, a CmdValueChanged is queued for undo and the
        /// field stays unchanged. Otherwise the field is written directly, bypassing SetValue
        /// notifications. Other element types only reach the base call.
        /// </summary>
        public override void SetFormatFromElement(List<ICmd> commands, BoxElement formatBase, bool useCommandStack)
        {
            if (formatBase is XmlDisplayBargraphElement srcElement)
            {
                if (useCommandStack && srcElement.Orientation != Orientation)
                {
                    commands.Add(new CmdValueChanged(this, "Orientation", Orientation, srcElement.Orientation, null));
                }
                else
                {
                    mOrientation = srcElement.Orientation;
                }

                if (useCommandStack && srcElement.Style != Style)
                {
                    commands.Add(new CmdValueChanged(this, "Style", Style, srcElement.Style, null));
                }
                else
                {
                    mStyle = srcElement.Style;
                }

                if (useCommandStack && srcElement.TicksVisible != TicksVisible)
                {
                    commands.Add(new CmdValueChanged(this, "TicksVisible", TicksVisible, srcElement.TicksVisible, null));
                }
                else
                {
                    mTicksVisible = srcElement.TicksVisible;
                }

                // Floats count as different only beyond float.Epsilon. A smaller difference, or a
                // command-stack-free call, assigns the source value directly.
                if (useCommandStack && Math.Abs(srcElement.Min - Min) > float.Epsilon)
                {
                    commands.Add(new CmdValueChanged(this, "Min", Min, srcElement.Min, null));
                }
                else
                {
                    mMin = srcElement.Min;
                }

                if (useCommandStack && Math.Abs(srcElement.Max - Max) > float.Epsilon)
                {
                    commands.Add(new CmdValueChanged(this, "Max", Max, srcElement.Max, null));
                }
                else
                {
                    mMax = srcElement.Max;
                }
            }

            base.SetFormatFromElement(commands, formatBase, useCommandStack);
        }

        #endregion

        #region BoxElement Methods

        #region Linking

        /// <summary>
        /// Runs only for a link that is not a paste and names a different source than UsedSource. A
        /// pasted element therefore keeps its copied range and ticks.
        /// </summary>
        private protected override void setPropsFromNewLink(IDragDropChannelType linkedElement, LinkAction action)
        {
            if (((action != LinkAction.Pasted) && (UsedSource != linkedElement.Name)))
            {
                UsedSource = linkedElement.Name;
                mMin = (float)linkedElement.Min;
                mMax = (float)linkedElement.Max;

                // Calculate ticks
                float range = mMax - mMin;
                float step = range / 6;
                float q1 = step * 2;
                float q2 = step * 4;
                float q3 = step * 5;

                // Create new list for ticks
                string numFormat = string.Format("f{0}", linkedElement.getFormatValueDecimalCount());
                this.mVisualBarTicks.BarTicks.Clear();
                this.mVisualBarTicks.BarTicks.AddRange(new[] {
                    new BarTick(mMin, mMin.ToString(numFormat)),
                    new BarTick(mMin + step,  (mMin + step).ToString(numFormat)),
                    new BarTick(mMin + q1, (mMin + q1).ToString(numFormat)),
                    new BarTick(mMin + q2, (mMin + q2).ToString(numFormat)),
                    new BarTick(mMin + q3, (mMin + q3).ToString(numFormat)),
                    new BarTick(mMax, mMax.ToString(numFormat))
                });
            }

            base.setPropsFromNewLink(linkedElement, action);
        }

        #endregion

        #region Loading Project

        /// <summary>
        /// Returns true when the base or either migration reports a change. The second migration
        /// always sets showChange, so loading any file older than mRCVersion2_5_0_400 returns true.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var retVal = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            var showChange = false;

            // V2.5.0.200: MAXBARGRAPHTICVALUELENGTH_UPDATE
            if (versionLastWritten < mRCVersion2_5_0_200)
            {
                // Truncates each over-long label to mMaxTicValueTextLength characters ("1234.5678"
                // becomes "1234.567") and logs a single warning naming the element.
                for(var idxTic = 0; idxTic < Ticks.Count; idxTic++)
                {
                    var tic = Ticks[idxTic];
                    if (tic.ValueText.Length > mMaxTicValueTextLength)
                    {
                        tic.ValueText = tic.ValueText.Substring(0, mMaxTicValueTextLength);
                        showChange = true;
                    }
                }

                if (showChange)
                {
                    MessageModel.AddLogMessage(LogLevel.Warning,
                        string.Format(App.Properties.Resources.strWarningBarGraphTickValueAdjusted, Name), this, false);
                }
            }

            // V2.5.0.400: DISPLAY_LINK_UPDATE
            if (versionLastWritten < mRCVersion2_5_0_400)
            {
                // Sets UsedSource to the linked channel's name, or to an empty string when no
                // channel is linked.
                var channel = getLinkedChannel();
                UsedSource = channel != null ? channel.Name : string.Empty;
                showChange = true;
            }

            retVal |= showChange;

            return retVal;
        }

        #endregion

        #region File Writing

        /// <summary>
        /// Without a linked channel, only a warning is logged and nothing is added to the list.
        /// </summary>
        internal override void createInXMLDisplay(List<BaseElement> displayElementsList, PointF factor)
        {
            var channel = getLinkedElement<Channel>();
            if (channel == null)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strNoChannelSourceConfigured, this, false);
                return;
            }
            // Missing limit decorations are replaced with template clones and kept on the
            // instance. They reach the output only if the matching Use flag is set.
            if (mLowerLimitDeco == null)
            {
                mLowerLimitDeco = (DecoULType)mDefaultLowerDeco.Clone();
            }

            if (mUpperLimitDeco == null)
            {
                mUpperLimitDeco = (DecoULType)mDefaultUpperDeco.Clone();
            }

            // The element is always visible and uses small font. It is built from unscaled pixel
            // bounds, and scaling by factor happens afterwards, before it is appended.
            var displayElement = new BarGraph(getElementId(), VisMode.always, mBounds.Location, mBounds.Size,
                FontSize.small, toXMLDisplayString(mTitle), mStyle, mOrientation,
                mTicksVisible, mMin, mMax, mVisualBarTicks.BarTicks, channel, null, mDeco, 
                mUseLowerLimit ? mLowerLimitDeco : null,
                mUseUpperLimit ? mUpperLimitDeco : null);

            displayElement.scale(factor);
            displayElementsList.Add(displayElement);
        }

        #endregion
        #endregion

    }
}
