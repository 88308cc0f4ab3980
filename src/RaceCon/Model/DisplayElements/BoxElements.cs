/*
 * Defines the shared base for display elements written to the XML display output, plus a struct
 * pairing a grab rectangle with a cursor and a size/move mode. The base class keeps a title, a
 * visibility mode and pixel bounds, and routes most edits through SetValue or through command
 * objects pushed onto CmdStack. It also supplies the context menu, toolbox tooltip, drag-drop
 * check and a fallback paint routine that subclasses replace. Subclasses emit their XML through
 * createInXMLDisplay, and text bound for the display can pass through a regex helper that rewrites
 * blanks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RaceCon.Common;
using static RaceCon.FileWriter.DDUXMLSupport.DDUXMLDisplay;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace RaceCon.Model.DisplayElements
{

    /// <summary>
    /// Struct for moving and resizing the display layout
    /// </summary>
    public struct DDUXGrabRectangle
    {
        /// <summary>
        /// Rectangle the pointer is tested against; Cursor and Mode say what to show and which move
        /// or resize to perform when it is hit.
        /// </summary>
        public Rectangle Bounds;
        public Cursor Cursor;
        public SizeMoveMode Mode;

        public DDUXGrabRectangle(Rectangle bounds, Cursor cursor, SizeMoveMode mode)
        {
            Bounds = bounds;
            Cursor = cursor;
            Mode = mode;
        }
    }

    /// <summary>
    /// Interface class to abstract non-xml display elements like RaceConText from specific display elements.
    /// </summary>
    public abstract class XmlDisplayElementBase : SingleRefChannel, IToolboxItem, IImportElement
    {
        /// <summary>
        /// Hint describing a resource used by a display element
        /// </summary>
        public struct ResourceHintType
        {
            /// <summary>
            /// Type of the resource hint
            /// </summary>
            public enum ResourceKind
            {
                /// <summary>
                /// Resource kind is unknow.
                /// </summary>
                Unknown = 0, 

                /// <summary>
                /// Resource kind is limit.
                /// </summary>
                Limit = 1,

                /// <summary>
                /// Resource kind is value.
                /// </summary>
                Value = 2
            }

            /// <summary>
            /// Type of the resource hint
            /// </summary>
            [XmlAttribute]
            public string TypeName;

            /// <summary>
            /// Type of the resource hint
            /// </summary>
            [XmlAttribute]
            public ResourceKind Kind;

            /// <summary>
            /// Name of the device from which the channel to be displayed comes
            /// </summary>
            [XmlAttribute]
            [DefaultValue(null)]
            public string Device;

            /// <summary>
            /// Name of the resource label
            /// </summary>
            [XmlAttribute]
            [DefaultValue(null)]
            public string Name;

            /// <summary>
            /// Description of what the element is describing.
            /// </summary>
            [DefaultValue(null)]
            public string Description;

            /// <summary>
            /// Constructor for resource hint.
            /// </summary>
            /// <param name="kind">Kind of resource.</param>
            /// <param name="typeName">Type name of element</param>
            /// <param name="name">Name of element.</param>
            /// <param name="device">Device name.</param>
            /// <param name="description">Description which element describes.</param>
            public ResourceHintType(ResourceKind kind, string typeName, string name, string device, string description)
            {
                Kind = kind;
                TypeName = typeName;
                Name = name;
                Device = device;
                Description = description;
            }

            /// <summary>
            /// String represntation for resource hint.
            /// </summary>
            /// <returns>String representation</returns>
            public override string ToString()
            {
                // Joins the five fields with slashes in the order
                // Kind/TypeName/Name/Device/Description, so a Limit hint with a null Device gives
                // "Limit/T/N//D", because string.Format renders null arguments as empty text.
                return string.Format("{0}/{1}/{2}/{3}/{4}", Kind, TypeName, Name, Device, Description);
            }
        }

        /// <summary>
        /// Matches one letter, digit or underscore, of either case, directly followed by a space;
        /// only that single trailing space is captured.
        /// </summary>
        private readonly static Regex mBlankRegEx = new Regex("[a-z0-9_] ", RegexOptions.IgnoreCase);

        private static string MatchEvaluatorPaintBlank(Match match)
        {
            // blank characters are removed in output display, manual protection from this seems necessary when formated string is wanted for display (new format in NORREFEN 2014-02-13)
            return string.Format("{0}{1}", match.Value.Substring(0, 1), '\u0081');
        }

        /// <summary>
        /// Same replacement as the paint variant, but formatted with the invariant culture.
        /// </summary>
        private static string MatchEvaluatorDisplayBlank(Match match)
        {
            // blank characters are removed in output display, manual protection from this seems necessary when formated string is wanted for display (new format in NORREFEN 2014-02-13)
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", match.Value.Substring(0, 1), '\u0081');
        }

        internal static string toXMLDisplayString(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return mBlankRegEx.Replace(text, MatchEvaluatorDisplayBlank);
        }

        /// <summary>
        /// Same contract as toXMLDisplayString but uses the paint evaluator; callers pick this one
        /// for on-screen rendering.
        /// </summary>
        private protected static string toXMLPaintString(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return mBlankRegEx.Replace(text, MatchEvaluatorPaintBlank);
        }

        /// <summary>
        /// Captures the two digit groups of a printf-style float format, so "%5.2f" yields "5" and
        /// "2" as groups 1 and 2.
        /// </summary>
        private protected static readonly Regex mDEFormatMatcher = new Regex("%(\\d+).(\\d+)f");

        private protected const string mDebugCat = "Debug";

        /// <summary>
        /// Styles to decorate descriptions of displayed channels
        /// </summary>
        public enum DecoStyleType
        {
            /// <summary>
            /// Standard
            /// </summary>
            [Description("standard")]
            Standard,
            /// <summary>
            /// Lower boundary
            /// </summary>
            [Description("lower limit")]
            LowerLimit,
            /// <summary>
            /// Upper boundary
            /// </summary>
            [Description("upper limit")]
            UpperLimit,
        }
        
        /// <summary>
        /// Converts seconds to milliseconds and clamps into the ushort range, e.g. 70 s gives
        /// 70000, which is cut to 65535, and -3 s gives 0.
        /// </summary>
        private protected static ushort getTimeInMs(int timeInSec)
        {
            var timeInMs = timeInSec * 1000;
            return (ushort)Math.Min(Math.Max(0, timeInMs), ushort.MaxValue); //because that is what MSR expects
        }

        private protected string mTitle;
        private protected RaceCon.FileWriter.DDUXMLSupport.DDUXMLDisplay.VisMode mVisMode;
        /// <summary>
        /// Only the copy constructor assigns this; getElementId does not read it.
        /// </summary>
        private protected int mElementId;
        private protected System.Drawing.Rectangle mBounds;

        public XmlDisplayElementBase()
        {
        }

        /// <summary>
        /// Copies parent, id, pixel bounds and element id from an existing visible element, so a
        /// converted element keeps its place and size; title and visibility mode keep their
        /// defaults.
        /// </summary>
        private protected XmlDisplayElementBase(DisplayVisibleElement srcElement)
        {
            Parent = srcElement.Parent;
            Id = srcElement.Id;
            mBounds = srcElement.BoundsPixel;
            mElementId = srcElement.ElementId;
        }

        /// <summary>
        /// Gets and provides an element id for the display element
        /// </summary>
        /// <returns>The element id of this display element</returns>
        public int getElementId()
        {
            // The id is computed from getParentIndex over XmlDisplayElementBase siblings each
            // time, not read from mElementId.
            return getParentIndex<XmlDisplayElementBase>();
        }

        [XmlAttribute]
        [DefaultValue(null)]
        [Browsable(false)]
        public string Title
        {
            get { return mTitle; }
            set
            {
                // Changes go through SetValue tagged as recording-or-display configuration, unlike
                // the Size and Location setters, which write mBounds directly.
                SetValue(ref mTitle, value, DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }


        [XmlAttribute]
        [DefaultValue(RaceCon.FileWriter.DDUXMLSupport.DDUXMLDisplay.VisMode.always)]
        [Browsable(false)]
        public virtual RaceCon.FileWriter.DDUXMLSupport.DDUXMLDisplay.VisMode VisMode
        {
            get { return mVisMode; }
            set
            {
                SetValue(ref mVisMode, value, DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }

        [Browsable(false)]
		public Size Size 
		{ 
			get { return mBounds.Size;}
			// Writes the size straight into mBounds with no clamping and without SetValue.
			set { mBounds.Size = value;}
		}

		[Browsable(false)]
		public Point Location 
		{
			get { return mBounds.Location; }
			// Negative coordinates are clamped to 0, so (-5, 10) becomes (0, 10); like Size, this
			// bypasses SetValue.
			set { mBounds.Location = new Point(Math.Max(0, value.X), Math.Max(0, value.Y)); }
		}
        
        /// <summary>
        /// Gets or sets the boundaries of the xml display element
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual System.Drawing.Rectangle Bounds
        {
            get
            {
                return mBounds;
            }

            set
            {
                // Clamps X and Y to at least 0 while passing width and height through unchanged,
                // then stores the result via SetValue.
                SetValue(ref mBounds, new Rectangle(Math.Max(0, value.X), Math.Max(0, value.Y), value.Width, value.Height), DeviceConfigPart.RecordingOrDisplayConfig);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool TestValues{ get { return true; } set{} }

        /// <summary>
        /// Creates the xml display element of this element in the xml structure
        /// </summary>
        /// <param name="displayElementsList">Output list of xml elements</param>
        /// <param name="factor">The factor</param>
        internal abstract void createInXMLDisplay(List<BaseElement> displayElementsList, PointF factor);

        internal bool hasTransparentBackground()
        {
            // True only for picture and alarm-icon elements whose UseTransparency is set; every
            // other element type reports an opaque background.
            return (this is XmlDisplayPictureElement && (this as XmlDisplayPictureElement).UseTransparency) ||
                   (this is XmlDisplayAlarmIconElement && (this as XmlDisplayAlarmIconElement).UseTransparency);
        }

        internal bool isAlarmElement()
        {
            return (this is XmlDisplayAlarmElement || this is XmlDisplayAlarmIconElement);
        }

        [Browsable(false)]
        public sealed override string Name { get { return base.Name; } set { base.Name = value; } }
        
        [Print(false)]
        [XmlIgnore]
        [Browsable(false)]
        public sealed override string DeviceName { get { return base.DeviceName; } }

        public sealed override SingleChannelReference.DeviceConfigurationPart getDeviceConfigurationPart()
		{
			return SingleChannelReference.DeviceConfigurationPart.Display;
		}

		public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
		{
			// Checks run cheapest first: protection, then the drag effect, then the data format.
			// Only a set of exactly one element that holds a Channel is accepted.
			if (IsProtected(false))
				return false;
			if (!isEffectAllowed(effect, data))
				return false;
			if (!data.GetDataPresent(typeof(BoxElementSet)))
				return false;
			var srcElements = data.GetData(typeof(BoxElementSet)) as BoxElementSet;
			return (srcElements.Count == 1 && srcElements.contains<Channel>());
		}

		public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            var visibility = base.getVisibilityType(testHidden);
            // Hidden elements stay hidden; any other visibility reported by the base is collapsed
            // to DataView.
            if (visibility == VisibilityType.None)
                return VisibilityType.None;
			return VisibilityType.DataView;
        }

        public sealed override FilterElementType getFilterType()
        {
            return FilterElementType.DisplayElement;
        }

        public sealed override bool canDelete()
        {
            // Deletion and copying are both blocked exactly when the element is protected.
            return !IsProtected(false);
        }

        public sealed override bool canCopy()
        {
            return !IsProtected(false);
        }

        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> toolStripItems = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties, toolStripItems);

            // The ordering and unlink entries are added only when the element is unprotected and
            // the main view shows the display-configuration ribbon page.
            var mainForm = Application.OpenForms["MainView"] as IMainView;
            if (!IsProtected(false) && mainForm != null && mainForm.CurrentPageType == RibbonPageType.DisplayConfig)
            {
                // Elements on a DisplayPageAll page still get the ordering entries, but disabled
                // and carrying the all-pages hint as tooltip.
                var onAllPagesPage = (getParent<DisplayPageAll>() != null);
                var tooltip = App.Properties.Resources.strAllPageHint;
                // Every entry is inserted at index 0, so the final order is reversed from the
                // code: remove channel, separator, bring to front, send to back, separator, then
                // the base items.
                toolStripItems.Insert(0, new ToolStripSeparator());
                var item = new ToolStripMenuItem(App.Properties.Resources.strCmsSendToBack, App.Properties.Resources.SendToBack, onSendToBack);
                toolStripItems.Insert(0, item);
                if (onAllPagesPage)
                {
                    item.ToolTipText = tooltip;
                    item.Enabled = false;
                }
                item = new ToolStripMenuItem(App.Properties.Resources.strCmsBringToFront, App.Properties.Resources.BringToFront, onBringToFront);
                toolStripItems.Insert(0, item);
                if (onAllPagesPage)
                {
                    item.ToolTipText = tooltip;
                    item.Enabled = false;
                }
                toolStripItems.Insert(0, new ToolStripSeparator());
                item = new ToolStripMenuItem(App.Properties.Resources.strCmsRemoveChannel, null, onRemoveLink);
                // Removing the channel is only offered while the element is linked.
                item.Enabled = this.isLinked();
                toolStripItems.Insert(0,item);
            }


            return toolStripItems;
        }

        #region IToolboxItem Members

        int IToolboxItem.getCategoryIndex()
		{
			// Toolbox grouping: numeric 0, bargraph 1, alarm and alarm icon 2, label and picture
			// 3, any other type -1.
			if (this is XmlDisplayNumericElement)
                return 0;
			if (this is XmlDisplayBargraphElement)
                return 1;
			if (this is XmlDisplayAlarmElement || this is XmlDisplayAlarmIconElement)
                return 2;
            if (this is XmlDisplayLabelElement || this is XmlDisplayPictureElement)
                return 3;
            return -1;
		}

		void IToolboxItem.setCategoryIndex(int index)
		{
		}

		void IToolboxItem.setToolboxItemName(string newName)
		{
			// Stores a name made valid against the parent directly in mName, bypassing the Name
			// setter.
			mName = GetValidName(newName, Parent);
		}
		
		string IToolboxItem.getToolTipText()
		{
			// Expresses the element's pixel size in grid cells of display definition entry 4 with
			// integer division, e.g. 120x40 pixels on a 20x20 grid reads "6x2".
			var gridSize = GroupDisplay.mDisplayDefinition[4].sizeGrid;
			var size = new Size(Size.Width / gridSize.Width, Size.Height / gridSize.Height);
			return string.Format("Size:\t\t{1}{0}", Environment.NewLine, string.Format("{0}x{1}", size.Width, size.Height));
		}

		string IToolboxItem.getToolTipTitle()
		{
			return mName;
		}

		ToolTipIcon IToolboxItem.getToolTipIcon()
		{
			return ToolTipIcon.Info;
		}

		ToolStripMenuItem[] IToolboxItem.getContextMenuItems()
		{
			return null;
		}

		void onRemoveLink(object sender, EventArgs e)
		{
            // Does nothing when no channel is linked; otherwise the removal is issued as a command
            // on CmdStack.
            var linkedChannel = getLinkedChannel();
            if (linkedChannel == null)
                return;
            CmdStack.add(new CmdRemoveLink(this,linkedChannel));
        }

        void onSendToBack(object sender, EventArgs e)
        {
            (Parent as DisplayPageBase).SendToBack(this);
        }

        void onBringToFront(object sender, EventArgs e)
        {
            (Parent as DisplayPageBase).BringToFront(this);
        }

        #endregion

        /// <summary>
        /// Fallback for element types that do not override painting: fills the clip rectangle
        /// yellow and centres the text "missing draw method" in it.
        /// </summary>
        public virtual void OnPaint(PaintEventArgs e, Channel linkedChannel, DecoStyleType style, PointF factor)
        {
            using (Brush brush = new SolidBrush(Color.Yellow))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
            using (Font font = new Font(FontFamily.GenericSansSerif, 24))
            {
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    using (StringFormat stringFormat = new StringFormat())
                    {
                        stringFormat.LineAlignment = stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.Trimming = StringTrimming.Character;
                        e.Graphics.DrawString("missing draw method", font, brush, e.ClipRectangle, stringFormat);
                    }
                }
            }
        }

        public override bool canExport()
        {
            return true;
        }

        public virtual bool isLinkRequired()
        {
            return false;
        }

        public virtual void addChannelLink(Channel newChannel)
        {
            // All steps are collected here so the unlink, link and title change reach CmdStack as
            // a single CmdActionList entry.
            var cmds = new List<ICmd>();

            var linkedChannel = getLinkedElement<Channel>();
            if (linkedChannel != null)
            {
                // If a channel is already linked, the user confirms the replacement; answering No
                // returns before any command is pushed.
                if (DialogResult.Yes == GuiLayer.TaskDialog.MessageBox(GuiLayer.TaskDialog.MainFormHandle, Application.ProductName, "Replace Channel", string.Format(App.Properties.Resources.strReplaceChannel, linkedChannel.Name, newChannel.Name), GuiLayer.TaskDialogButtons.YesNo, GuiLayer.SysIcons.Warning))
                {
                    cmds.Add(new CmdRemoveLink(this, linkedChannel));
                }
                else
                    return;
            }

            cmds.Add(new CmdAddLink(this, newChannel));

            // The title becomes the new channel's extended A2L name; newChannel must implement
            // IExtendedA2lName, or the cast throws InvalidCastException.
            var title = ((IExtendedA2lName)newChannel).getExtendedA2lName();
            cmds.Add(new CmdValueChanged(this, "Title", Title, title));

            var cmd = new CmdActionList(cmds, string.Format(App.Properties.Resources.strLinkChannel2DisplayElement, Name, newChannel.Name));
            CmdStack.add(cmd);
        }

        /// <summary>
        /// Gets a default size of a DisplayElement to use in the GUI
        /// </summary>
        /// <returns>The default size</returns>
        public virtual Size getDefaultSize()
        {
            // Empty size by default; subclasses override to give a usable GUI size.
            return System.Drawing.Size.Empty;
        }

        public void getCMItems(BasicBoxElementTasks taskSet, List<ToolStripItem> toolStrips)
        {
            // Public entry point to the base getBasicCMItems, letting callers request any task set
            // into their own list.
            getBasicCMItems(taskSet, toolStrips);
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's Visit overload for XmlDisplayElementBase handles this
            // element.
            return visitor.Visit(this);
        }

        public virtual IList<BoxElement> getLinkableChannels()
        {
            return new List<BoxElement>();
        }

		/// <summary>
		/// The name of the property the expression reads, e.g. "VisMode" for () => VisMode.
		/// </summary>
		private protected static string GetPropName<T>(System.Linq.Expressions.Expression<Func<T>> property)
			=> ((System.Linq.Expressions.MemberExpression)property.Body).Member.Name;

		/// <summary>
		/// Copies formatting, here only VisMode, from formatBase; a formatBase that is not an
		/// XmlDisplayElementBase leaves everything unchanged.
		/// </summary>
		public virtual void SetFormatFromElement(List<ICmd> commands, BoxElement formatBase, bool useCommandStack)
		{
			var displayElemBase = formatBase as XmlDisplayElementBase;

			if (displayElemBase != null)
			{
                if (useCommandStack)
                {
                    // A VisMode change command is added only when the value differs.
                    if (displayElemBase.VisMode != VisMode)
                    {
                        commands.Add(new CmdValueChanged(this, GetPropName(() => VisMode), VisMode, displayElemBase.VisMode));
                    }
                    // The whole list is pushed as one action, including commands the caller placed
                    // in it beforehand, and only when it is non-empty.
                    if (commands.Count > 0)
                        CmdStack.add(new CmdActionList(commands, "Assigned display element format"), true);
                }
                else
				{
				    // Without the command stack the field is set directly, so no SetValue call
				    // runs and the commands list is left untouched.
				    mVisMode = displayElemBase.VisMode;
                }
            }
        }

    }
}
