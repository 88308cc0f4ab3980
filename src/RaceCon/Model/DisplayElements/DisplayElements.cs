using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using RaceCon.DisplayRenderer;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.Model.DisplayElements {
    #region *************** 04 Display Numeric Element ***************
    [CoverageExcludeAttribute]
    public sealed class DisplayNumericElement : DisplayVisibleElement {
        #region *** public static methods***
        /// <summary>
        /// Looks up the grid cell size by casting the enum to an index into the display
        /// definitions. For a grid of 4×8 pixels the result is a 48×32 rectangle at the origin.
        /// </summary>
        public static Rectangle getInitialSize (DisplayTypes displayType) {
            Size gridSize = GroupDisplay.mDisplayDefinition[(int)displayType].sizeGrid;
            Size newSize = new Size(12 * gridSize.Width, 4 * gridSize.Height);
            return new Rectangle(Point.Empty, newSize);
        }
        public static string getDisplayTypeName () {
            return App.Properties.Resources.strDisplayTypeDispNumeric;
        }
        #endregion

        #region *** constructors ***
        /// <summary>
        /// Leaves mFormat unassigned, so Format returns null until the serializer sets it.
        /// </summary>
        public DisplayNumericElement () {
            //for serialize only
        }
        /// <summary>
        /// Builds a default format, sizes the element from the grid, and gives name and title the
        /// same text.
        /// </summary>
        public DisplayNumericElement(DisplayTypes displayType) {
            mFormat = new DisplayElementFormat();
            mBoundsPixel = getInitialSize(displayType);
            mVal = -8888;
            mName = mTitle = "Medium";
            Size gridSize = GroupDisplay.mDisplayDefinition[(int)displayType].sizeGrid;
        }
        #endregion
        [Browsable(false)]
        public override DisplayElementFormat Format {
            get { return mFormat; }
            set { mFormat = value; }
        }
        private DisplayElementFormat mFormat;

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport) {
            bool setToolboxHints = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Wir handeln se nur auf Gruppenebene so um:
            if (versionLastWritten < BoxElement.mRCVersion2_1_0_0 && this.getParent<GroupDisplay>() != null) {
                setToolboxHints = true;
                parentElement.ChildElements.Remove(this);
                XmlDisplayAlphaNumericElement numericElem = new XmlDisplayNumericElement(this);
                parentElement.ChildElements.Add(numericElem);
            }
            return setToolboxHints;
        }
	}
    #endregion

    #region *************** 04 Display Numeric Element ***************
    [CoverageExcludeAttribute]
    public sealed class DisplayNumericLargeElement : DisplayVisibleElement {
        #region *** public static methods***
        /// <summary>
        /// The height is six grid rows plus one more, so seven rows in total. With a 4×8 grid the
        /// rectangle is 88×56.
        /// </summary>
        public static Rectangle getInitialSize(DisplayTypes displayType) {
            Size gridSize = GroupDisplay.mDisplayDefinition[(int)displayType].sizeGrid;
            Size newSize = new Size(22 * gridSize.Width, 6 * gridSize.Height + gridSize.Height);
            return new Rectangle(Point.Empty, newSize);
        }
        #endregion

        #region *** constructors ***
        public DisplayNumericLargeElement() {
            //for serialize only
        }
        /// <summary>
        /// Uses LargeElementFormat, which must be assignable to DisplayElementFormat because it is
        /// stored in that field.
        /// </summary>
        public DisplayNumericLargeElement(DisplayTypes displayType) {
            mFormat = new LargeElementFormat();
            mBoundsPixel = getInitialSize(displayType);
            mVal = -888;
            mName = mTitle = "Large";
            Size gridSize = GroupDisplay.mDisplayDefinition[(int)displayType].sizeGrid;
        }
        #endregion
        [Browsable(false)]
        public override DisplayElementFormat Format {
            get { return mFormat; }
            set { mFormat = value; }
        }
        private DisplayElementFormat mFormat;

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport) {
            bool setToolboxHints = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Wir handeln se nur auf Gruppenebene so um:
            if (versionLastWritten < BoxElement.mRCVersion2_1_0_0 && this.getParent<GroupDisplay>() != null) {
                setToolboxHints = true;
                parentElement.ChildElements.Remove(this);
                XmlDisplayNumericElement numericElem = new XmlDisplayNumericElement(this);
                parentElement.ChildElements.Add(numericElem);
            }
            return setToolboxHints;
        }
    }
    #endregion

    #region *************** 05 Display ShiftLED Element (only DDU6 and DDU7) ***************
    [CoverageExcludeAttribute]
    public sealed class DisplayShiftLEDElement : DisplayElement {
        #region Members
        [Browsable(false)]
        public String RevChannel { get { return mRevChannel; } set { mRevChannel = value; } }
        /// <summary>
        /// The channel names start as empty strings rather than null.
        /// </summary>
        private String mRevChannel = String.Empty;

        [Browsable(false)]
        public String GearChannel { get { return mGearChannel; } set { mGearChannel = value; } }
        private String mGearChannel = String.Empty;

        public LEDGears ShiftLevels { get { return mLEDGears; } set { mLEDGears = value; } }
        /// <summary>
        /// Nothing in this class creates the table, so ShiftLevels stays null after the
        /// parameterless constructor until a value is assigned.
        /// </summary>
        private LEDGears mLEDGears;
        #endregion

        #region Constructors
        public DisplayShiftLEDElement () {
            //for serialize only
        }
        #endregion

        [CoverageExcludeAttribute]
        public sealed class LED2Rev : ICloneable {
            #region Members
            private String mGearName;
            private List<short> mValueList = new List<short>();
            #endregion

            #region Constructors
            public LED2Rev() {
                //for serialize
            }
            /// <summary>
            /// DDU8 rows get ten values from 8100 to 9000 in steps of 100. Every other type gets
            /// five values, from 8600 to 9000.
            /// </summary>
            public LED2Rev(string gearName, DisplayTypes displayType) {
                mGearName = gearName;
                if (displayType != DisplayTypes.DDU8) {
                    mValueList.AddRange(new short[] {8600, 8700, 8800, 8900, 9000 });
                }
                else {
                    mValueList.AddRange(new short[] {8100,8200, 8300, 8400, 8500, 8600, 8700, 8800, 8900, 9000 });
                }
            }
            #endregion
            #region ICloneable Member
            /// <summary>
            /// Copies the list entry by entry, so the clone's list is independent. Because short is
            /// a value type, later edits to either row do not affect the other.
            /// </summary>
            public object Clone() {
                LED2Rev val = new LED2Rev();
                val.mGearName = this.mGearName;
                for (int i = 0; i < this.mValueList.Count; i++) {
                    val.mValueList.Add(this.mValueList[i]);
                }
                return val;
            }
            #endregion
            #region Properties
            public String Gear { get { return mGearName; } set { mGearName = value; } }
            /// <summary>
            /// List is the form written to XML. The L01–L10 properties are XmlIgnore views over it.
            /// </summary>
            public List<short> List { get { return mValueList; } set { mValueList = value; } }

            /// <summary>
            /// L01–L05 index the list directly, so reading or writing them with fewer than five
            /// entries throws ArgumentOutOfRangeException.
            /// </summary>
            [XmlIgnore]
            public short L01 { get { return mValueList[0]; } set { mValueList[0] = value; } }
            [XmlIgnore]
            public short L02 { get { return mValueList[1]; } set { mValueList[1] = value; } }
            [XmlIgnore]
            public short L03 { get { return mValueList[2]; } set { mValueList[2] = value; } }
            [XmlIgnore]
            public short L04 { get { return mValueList[3]; } set { mValueList[3] = value; } }
            [XmlIgnore]
            public short L05 { get { return mValueList[4]; } set { mValueList[4] = value; } }
            /// <summary>
            /// L06–L10 expect a list of either five or ten entries. With five entries the getters
            /// mirror L01–L05 (L06 returns index 0, and L10 returns index 4) and the setters do
            /// nothing. With ten entries they read and write indices 5–9.
            /// </summary>
            [XmlIgnore]
            public short L06 { get { return mValueList.Count > 5 ? mValueList[5] : mValueList[0]; } set { if (mValueList.Count > 5) { mValueList[5] = value; } } }
            [XmlIgnore]
            public short L07 { get { return mValueList.Count > 5 ? mValueList[6] : mValueList[1]; } set { if (mValueList.Count > 5) { mValueList[6] = value; } } }
            [XmlIgnore]
            public short L08 { get { return mValueList.Count > 5 ? mValueList[7] : mValueList[2]; } set { if (mValueList.Count > 5) { mValueList[7] = value; } } }
            [XmlIgnore]
            public short L09 { get { return mValueList.Count > 5 ? mValueList[8] : mValueList[3]; } set { if (mValueList.Count > 5) { mValueList[8] = value; } } }
            [XmlIgnore]
            public short L10 { get { return mValueList.Count > 5 ? mValueList[9] : mValueList[4]; } set { if (mValueList.Count > 5) { mValueList[9] = value; } } }
            #endregion
        }
        [CoverageExcludeAttribute]
        public sealed class LEDGears : List<LED2Rev>, ICloneable {
            #region Constructors
            public LEDGears() {
                //for serialize
            }
            /// <summary>
            /// Labels the rows "1" to countGears: countGears 3 gives rows "1", "2" and "3", each
            /// with the default values for displayType. A count of zero leaves the table empty.
            /// </summary>
            public LEDGears(uint countGears, DisplayTypes displayType) {
                for (uint i = 0; i < countGears; i++) {
                    Add(new LED2Rev((i + 1).ToString(), displayType));
                }
            }
            #endregion
            #region ICloneable Member
            /// <summary>
            /// Deep copy: each row is cloned through LED2Rev.Clone, not shared.
            /// </summary>
            public object Clone() {
                LEDGears val = new LEDGears();
                for (int i = 0; i < this.Count; i++) {
                    val.Add((LED2Rev)this[i].Clone());
                }
                return val;
            }
            #endregion
            #region ToString
            /// <summary>
            /// Produces a tab-separated table. The header is chosen from the first row's value
            /// count only: more than five values gives the L01–L10 header, otherwise L01–L05. Every
            /// row is written as its gear label and then its values, separated by tabs, with a
            /// newline after the last value. For example, a five-value row "1" becomes
            /// "1\t8600\t8700\t8800\t8900\t9000\n". An empty table yields an empty string, and a
            /// row with no values writes only its label and a tab, with no newline.
            /// </summary>
            public override string ToString() {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < Count; i++) {
                    LED2Rev l2R = this[i];
                    List<short> values = l2R.List;

                    if (i == 0) {
                        if (values.Count > 5) {
                            sb.Append("Gear\tL01\tL02\tL03\tL04\tL05\tL06\tL07\tL08\tL09\tL10\n");
                        }
                        else {
                            sb.Append("Gear\tL01\tL02\tL03\tL04\tL05\n");
                        }
                    }
                    sb.AppendFormat("{0}\t", l2R.Gear);
                    for (int j = 0; j < values.Count; j++) {
                        sb.AppendFormat("{0}{1}",
                            values[j],
                            ((j < values.Count - 1) ? '\t' : '\n'));
                    }
                }
                return sb.ToString();
            }
            #endregion
        }
    }
    #endregion

    #region *************** 06 Display SingleLED Element ***************
    [CoverageExcludeAttribute]
    public sealed class DisplaySingleLEDElement : DisplayElement {
        #region Members
        public LEDName LEDsName { get { return mLEDName; } set { mLEDName = value; } }
        private LEDName mLEDName;
        #endregion
        #region Constructors
        public DisplaySingleLEDElement () {
            //for serialize only
        }
        #endregion
    }
    #endregion

    #region *************** 07 Display UniBarElement ***************
    [CoverageExcludeAttribute]
    public sealed class DisplayUnibarElement : DisplayVisibleElement {
        private readonly BarTicks mBarTicks;

        #region *** public static methods***
        /// <summary>
        /// Spans the full display width and is five grid rows tall. A display 480 pixels wide with
        /// an 8-pixel grid height gives a 480×40 rectangle.
        /// </summary>
        public static Rectangle getInitialSize(DisplayTypes displayType) {
            Size gridSize = GroupDisplay.mDisplayDefinition[(int)displayType].sizeGrid;
            Size displaySize = GroupDisplay.mDisplayDefinition[(int)displayType].size;
            Size newSize = new Size(displaySize.Width, 5 * gridSize.Height);
            return new Rectangle(Point.Empty, newSize);
        }
        #endregion

        #region *** constructors ***
        public DisplayUnibarElement() {
            //for serialize only
        }
        /// <summary>
        /// Sets no border, color index 0 for the border foreground and both title colors, index 15
        /// for the border background, and an empty title.
        /// </summary>
        public DisplayUnibarElement(DisplayTypes displayType) {
            mBoundsPixel = getInitialSize(displayType);
            mBorderType = DisplayElementBorderType.No;
            mBorderColorFg = mTitleColorFg = mTitleColorBg = new DisplayColor(0);
            mBorderColorBg = new DisplayColor(15);
            mTitle = String.Empty;
            mName = "Bargraph";
            mVal = 50;
            mBarTicks = new BarTicks();
            // Seven ticks by default and nine for DDU8, placed at 1000, 2000 and so on. Each label
            // is the value divided by 1000, so 3000 is labelled "3".
            int count = 7;
            if (displayType == DisplayTypes.DDU8) {
                count = 9;
            }
            for (int i = 0; i < count; i++) {
                int bt = (i + 1) * 1000;
                mBarTicks.Add(new BarTick(bt, (bt / 1000).ToString()));
            }
            // The wrapper refers to the same BarTicks instance built above, so Ticks returns these
            // ticks.
            mVisualBarTicks = new BarTicksVis(mBarTicks);
        }
        #endregion

        /// <summary>
        /// This override and the ones below return the inherited value but discard every
        /// assignment. Title is also XmlIgnore, so it is not written and keeps what the constructor
        /// set.
        /// </summary>
        [Print(false)]
        [XmlIgnore]
        [Browsable(false)]
        public override DeTextAlignment TextAlign {
            get { return base.TextAlign; }
            set { /*ignore setting*/ }
        }

        [Print(false)]
        [XmlIgnore]
        [Browsable(false)]
        public override String Title {
            get { return base.Title; }
            set { /*ignore setting*/ }
        }
        /// <summary>
        /// The text colors read the fields directly and ignore assignment. The base Foreground and
        /// Background setters still write mTextColorFg and mTextColorBg, so those remain the way to
        /// change them.
        /// </summary>
        [Browsable(false)]
        public override DisplayColor TextForeground { get { return mTextColorFg; } set { /*ignore setting*/ } }
        [Browsable(false)]
        public override DisplayColor TextBackground { get { return mTextColorBg; } set { /*ignore setting*/ } }
        [Print(false)]
        [Browsable(false)]
        public override DisplayColor TitleForeground { get { return mTitleColorFg; } set { /* ignore settings*/ } }

        [Print(false)]
        [Browsable(false)]
        public override DisplayColor TitleBackground { get { return mTitleColorBg; } set { /* ignore settings*/ } }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport) {
            bool setToolboxHints = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Wir handeln se nur auf Gruppenebene so um:
            if (versionLastWritten < BoxElement.mRCVersion2_1_0_0 && this.getParent<GroupDisplay>() != null) {
                setToolboxHints = true;
                parentElement.ChildElements.Remove(this);
                XmlDisplayBargraphElement bargraphElem = new XmlDisplayBargraphElement(this);
                parentElement.ChildElements.Add(bargraphElem);
            }
            return setToolboxHints;
        }

        #region Members
        /// <summary>
        /// BarTicksValue is XmlIgnore, so the tick data is serialized through Ticks only.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public BarTicksVis BarTicksValue { get { return mVisualBarTicks; } set { mVisualBarTicks = value; } }

        [Browsable(false)]
        public BarTicks Ticks { get { return mVisualBarTicks.BarTicks; } set { mVisualBarTicks = new BarTicksVis(value); } }

        /// <summary>
        /// Starts with a wrapper around an empty list, so Ticks does not meet a null wrapper after
        /// the parameterless constructor.
        /// </summary>
        private BarTicksVis mVisualBarTicks = new BarTicksVis(new BarTicks());

        [Browsable(false)]
        public DisplayColor ActiveSegmentForeground { get { return activeSegmentForeground; } set { activeSegmentForeground = value; } }
        private DisplayColor activeSegmentForeground = new DisplayColor(0);

        [Browsable(false)]
        public DisplayColor ActiveSegmentBackground { get { return activeSegmentBackground; } set { activeSegmentBackground = value; } }
        private DisplayColor activeSegmentBackground = new DisplayColor(15);

        /// <summary>
        /// Read-only holder for a BarTicks reference. It does not copy the list, so changes to the
        /// list show through it.
        /// </summary>
        public sealed class BarTicksVis {
            private readonly BarTicks mBarTicks;
            public BarTicksVis(BarTicks barTicks) {
                mBarTicks = barTicks;
            }
            public BarTicks BarTicks { get { return mBarTicks; } }
        }
        #endregion
    }
    #endregion

    #region *************** BASIC Classes ***************
    /// <summary>
    /// Kind of a basic class that defines basic display properties as position, colors etc.
    /// </summary>
    public abstract class DisplayVisibleElement : DisplayElement {
        [Browsable(false)]
        public override int ElementId { get { return mElementId; } set { mElementId = value; } }
        private int mElementId;

        /// <summary>
        /// The title takes the raw text, while the name goes through GetValidName together with
        /// Parent, so the two can differ.
        /// </summary>
        public override void setToolboxItemName(string newName) {
            mTitle = newName;
            mName = GetValidName(newName, Parent);
        }

        [Filter]
        [Browsable(true)]
        [Description("The title of the display element")]
        [Category("Data ")]
        public virtual String Title {
            get { return mTitle; }
            set {mTitle = value;}
        }
        [Browsable(false)]
        public double Val {
            get { return mVal; }
            // Writes through SetValue with a reference to the field instead of assigning it
            // directly.
            set { SetValue(ref mVal, value); }
        }
        [Browsable(false)]
        public Rectangle BoundsPixel {
            get { return mBoundsPixel; }
            // Clamps only the position to zero or more; width and height are stored unchanged.
            // (-5, 10, 40, 20) becomes (0, 10, 40, 20).
            set { mBoundsPixel = new Rectangle(Math.Max(0, value.X), Math.Max(0, value.Y), value.Width, value.Height); }
        }
        [Browsable(false)]
        public Size Size { get { return mBoundsPixel.Size; } }
        [Browsable(false)]
        public virtual DisplayElementBorderType BorderType { get { return mBorderType; } set { mBorderType = value; } }
        [Browsable(false)]
        public virtual DeTextAlignment TextAlign { get { return mTextAlignment; } set { mTextAlignment = value; } }
        [Browsable(false)]
        [XmlIgnore]
        public virtual DisplayElementFormat Format { get { return null; } set { } }
        /// <summary>
        /// Compares colors by Index only. If any of text, title or border foreground differs from
        /// the new value, the text color is set. Outside deserialization, title and border are set
        /// too, so that separately stored title and border colors read from XML are not
        /// overwritten. Example: text 15, title 15, border 0, then setting 15 makes all three 15.
        /// changedBoxElementValue runs in either case.
        /// </summary>
        [Browsable(false)]
        public virtual DisplayColor Foreground { 
            get { return mTextColorFg; }
            set {
                if (mTextColorFg.Index != value.Index ||
                    mTitleColorFg.Index != value.Index ||
                    mBorderColorFg.Index != value.Index ) {
                    mTextColorFg = value;
                    if (!BoxElement.IsDeserializing) {
                        mTitleColorFg = value;
                        mBorderColorFg = value;
                    }
                    changedBoxElementValue(this);
                }
            }
        }
        [Browsable(false)]
        public virtual DisplayColor Background {
            get { return mTextColorBg; }
            set {
                if (mTextColorBg.Index != value.Index ||
                    mTitleColorBg.Index != value.Index ||
                    mBorderColorBg.Index != value.Index) {
                    mTextColorBg = value;
                    if (!BoxElement.IsDeserializing) {
                        mTitleColorBg = value;
                        mBorderColorBg = value;
                    }
                    changedBoxElementValue(this);
                }
            }
        }
        [Browsable(false)]
        public virtual DisplayColor TitleForeground { get { return mTitleColorFg; } set { mTitleColorFg = value; } }
        [Browsable(false)]
        public virtual DisplayColor TitleBackground { get { return mTitleColorBg; } set { mTitleColorBg = value; } }
        [Browsable(false)]
        public virtual DisplayColor TextForeground { get { return mTextColorFg; } set { mTextColorFg = value; } }
        [Browsable(false)]
        public virtual DisplayColor TextBackground { get { return mTextColorBg; } set { mTextColorBg = value; } }
        [Browsable(false)]
        public virtual DisplayColor BorderForeground { get { return mBorderColorFg; } set { mBorderColorFg = value; } }
        [Browsable(false)]
        public virtual DisplayColor BorderBackground { get { return mBorderColorBg; } set { mBorderColorBg = value; } }

        #region Private variables

        /// <summary>
        /// Shared state for derived classes in this assembly. Foregrounds default to color index 15
        /// and backgrounds to 0, with a single-line border and middle-right alignment.
        /// </summary>
        private protected String mTitle = String.Empty;
        private protected double mVal;
        private protected Rectangle mBoundsPixel;
        private protected DisplayElementBorderType mBorderType = DisplayElementBorderType.SingleLine;
        private protected DisplayColor mBorderColorFg = new DisplayColor(15);
        private protected DisplayColor mBorderColorBg = new DisplayColor(0);
        private protected DisplayColor mTitleColorFg = new DisplayColor(15);
        private protected DisplayColor mTitleColorBg = new DisplayColor(0);
        private protected DisplayColor mTextColorFg = new DisplayColor(15);
        private protected DisplayColor mTextColorBg = new DisplayColor(0);
        private protected DeTextAlignment mTextAlignment = DeTextAlignment.MiddleRight;

        #endregion
    }
    #endregion
}
