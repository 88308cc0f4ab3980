/*
 * Serves as the common base for measurement display elements placed on measurement pages: it keeps
 * each element's name, title, description, pixel bounds, colors and fonts, and binds the element
 * to one linked channel, characteristic or macro through the box link model. A per-type template
 * store is deserialized lazily from a user setting, cached in a static field, and written back to
 * the setting whenever it is reassigned. "Use as template" clones the element into that store, and
 * setUserDefaults copies the stored values back onto another element through property descriptors.
 * Link add, paste and delete notifications rename the element and copy its title and description
 * from the source. The isValid overloads decide which element types accept which drag-and-drop
 * sources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.MeasurementElements
{
    public abstract class MeasurementElement : SingleChannelReference, IToolboxItem, IImportElement
    {
        /// <summary>
        /// Static cache shared by every element type; null means the user setting must be parsed
        /// again on the next read of ControlsData.
        /// </summary>
        private static DefaultElementsCollection mDefaultElementsCollection;

        protected string mTitle = string.Empty;
        protected string mName = string.Empty;
        protected string mDescription = string.Empty;
        protected BorderStyle mBorderStyle;
        protected Rectangle mBoundsPixel;
        /// <summary>
        /// Colors are held as ARGB integers so they serialize as plain ints; the Color properties
        /// below wrap them and are excluded from XML.
        /// </summary>
        protected int mBackColor = Color.White.ToArgb();
        protected int mMissingDataSourceColor = Color.Red.ToArgb();
        protected bool mFontAutoSize = true;

        protected FontSerializer mCFont = FontSerializer.Standard;
        protected ContentAlignment mTextAlign = ContentAlignment.MiddleLeft;

        private int mElementId;
        private int mForeColor = SystemColors.ControlText.ToArgb();
        private string mCaptionFontName = "Arial";
        private float mCaptionFontSize = 8.25f;
        private bool mCaptionFontBold;
        private bool mCaptionFontKursiv;
        /// <summary>
        /// -1 is the "no explicit rate" sentinel; the DesiredMeasurementRate getter then falls back
        /// to the linked channel's device rate.
        /// </summary>
        private int mDesiredMeasurementRate = -1;
        /// <summary>
        /// Read once from the settings when the type is initialized, so later changes to the width
        /// or height settings do not affect this value.
        /// </summary>
        private protected static readonly Size DefaultCtrlSize = new Size(RcSettings.Default.CtrlWidth, RcSettings.Default.CtrlHeight);

        /// <summary>
        /// Each access to the getter returns the same cached instance. Callers that change it in
        /// place assign it back, so the settings string is stored as well.
        /// </summary>
        private static DefaultElementsCollection ControlsData
        {
            get
            {
                // The first read, or the first read after a set, parses the settings string;
                // DeserializeCtrlCollection never returns null, so the cache is always filled
                // after this branch.
                if (mDefaultElementsCollection == null)
                {
                    mDefaultElementsCollection = DeserializeCtrlCollection(RcSettings.Default.ControlsData);
                }

                return mDefaultElementsCollection;
            }

            set
            {
                // Als User-Settings speichern
                RcSettings.Default.ControlsData = SerializeCtrlCollection(value);
                // Clearing the cache makes the next get re-parse the string just stored, so
                // readers always see the settings string's content rather than the object that was
                // passed in.
                mDefaultElementsCollection = null;
            }
        }

        /// <summary>
        /// Writes the cached template collection as XML to a file; returns false after logging if
        /// opening or serializing fails.
        /// </summary>
        public static bool tryExportDefaults(string path)
        {
            try
            {
                // FileMode.Create overwrites an existing file, so a failed serialize can leave a
                // truncated file behind even though false is returned.
                using (FileStream stream = File.Open(path, FileMode.Create))
                {
                    var xmlSerializer = SafeXmlSerializerFactory.create(typeof(DefaultElementsCollection));
                    xmlSerializer.Serialize(stream, ControlsData);
                    return true;
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(typeof(MeasurementElement), "Couldn't save default data", e);
            }
            return false;
        }

        /// <summary>
        /// Returns false without logging when the file does not exist; on success the loaded
        /// collection replaces the templates and is also persisted to the user setting through the
        /// ControlsData setter.
        /// </summary>
        public static bool tryImportDefaults(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    using (FileStream stream = File.Open(path, FileMode.Open))
                    {
                        var xmlSerializer = SafeXmlSerializerFactory.create(typeof(DefaultElementsCollection));
                        // Assigning through the property, not the field, is what stores the
                        // imported templates in the user settings.
                        ControlsData = (DefaultElementsCollection)xmlSerializer.Deserialize(stream);
                        return true;
                    }
                }
                catch (Exception e)
                {
                    RcLogger.Error(typeof(MeasurementElement), "Couldn't load default data", e);
                }
            }
            return false;
        }

        /// <summary>
        /// A null collection becomes an empty string, which DeserializeCtrlCollection later turns
        /// back into an empty collection without logging.
        /// </summary>
        private static string SerializeCtrlCollection(DefaultElementsCollection collection)
        {
            if (collection == null)
            {
                return string.Empty;
            }

            var SafeXmlSerializer = SafeXmlSerializerFactory.create(typeof(DefaultElementsCollection));
            try
            {
                using (StringWriter writer = new StringWriter())
                {
                    SafeXmlSerializer.Serialize(writer, collection);
                    return writer.ToString();
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(typeof(MeasurementBitElement),
                                "An error occurred while serializing the measurement element control defaults collection.",
                                ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Always returns a usable collection: an empty one for an empty setting or for unreadable
        /// XML, so ControlsData never hands out null.
        /// </summary>
        private static DefaultElementsCollection DeserializeCtrlCollection(string serializedCollection)
        {
            // An empty setting is the normal state before any template was saved, so this case is
            // deliberately not logged.
            if (string.IsNullOrEmpty(serializedCollection))
            {
                // kein Save gemacht, falsche Version, ... Dann macht auch kein Fehler in den Log Zinn
                return new DefaultElementsCollection();
            }

            var SafeXmlSerializer = SafeXmlSerializerFactory.create(typeof(DefaultElementsCollection));
            try
            {
                using (StringReader reader = new StringReader(serializedCollection))
                {
                    return (DefaultElementsCollection)SafeXmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(typeof(MeasurementBitElement),
                                "An error occurred while deserializing the measurement element control defaults collection.",
                                ex);
                // Falling back to an empty collection discards the unreadable setting from the
                // caller's view; it is overwritten on the next template save.
                return new DefaultElementsCollection();
            }
        }

        /// <summary>
        /// Applies the saved template for this element's type property by property; each value goes
        /// through the public setter, so SetValue change handling runs for each applied property.
        /// </summary>
        public void setUserDefaults()
        {
            DefaultPropertiesCollection controlSpecificProps = ControlsData.getRelevantUserDefaults(this);
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.GetType());
            foreach (string propName in controlSpecificProps.Keys)
            {
                // Template keys that no longer match a property of the current type yield null
                // here and are skipped instead of throwing.
                PropertyDescriptor propInfo = props[propName];
                if (propInfo != null)
                {
                    propInfo.SetValue(this, controlSpecificProps[propName]);
                }
            }
        }

        /// <summary>
        /// Returns null both when no template exists and when the template lacks the property, so
        /// callers cannot tell those two cases apart.
        /// </summary>
        public object getUserDefault(string propertyName)
        {
            object val = null;
            DefaultPropertiesCollection controlSpecificProps = ControlsData.getRelevantUserDefaults(this);
            if (controlSpecificProps.ContainsKey(propertyName))
            {
                val = controlSpecificProps[propertyName];
            }
            return val;
        }

        private void addUserDefaults()
        {
            // Remove-then-add keeps at most one template per element type; the clone decouples the
            // template from later edits to this element.
            DefaultElementsCollection collection = ControlsData;
            // first remove
            collection.Remove(this.GetType());
            // then add
            collection.Add((MeasurementElement)this.Clone());
            // Reassigning the same object is required: only the setter serializes the collection
            // into the user settings.
            ControlsData = collection;
        }

        /// <summary>
        /// Drops the template for this element's type and persists the result; when there is no
        /// template, the removal has nothing to remove and the unchanged collection is stored
        /// again.
        /// </summary>
        private void removeUserDefaults()
        {
            DefaultElementsCollection collection = ControlsData;
            collection.Remove(this.GetType());
            ControlsData = collection;
        }

        /// <summary>
        /// Context-menu handlers wired up in getCMItems for the "Use as template" and "Remove
        /// template" entries.
        /// </summary>
        private void menuHandlerSetUserDefault(object sender, EventArgs e)
        {
            addUserDefaults();
        }

        private void menuHandlerRemoveUserDefault(object sender, EventArgs e)
        {
            removeUserDefaults();
        }

        public sealed override bool canExport() => true;

        #region ctors + dtor

        /// <summary>
        /// Parameterless construction leaves the name empty and the bounds as Rectangle.Empty; XML
        /// deserialization can then fill the fields.
        /// </summary>
        protected MeasurementElement()
            : base()
        {
        }

        /// <summary>
        /// Name and title start equal; the bounds come from getInitialSize. Because that call is
        /// virtual, the most derived override runs before the derived constructor body, so an
        /// override must not rely on fields set there.
        /// </summary>
        private protected MeasurementElement(string name)
            : base()
        {
            mName = name;
            mTitle = name;
            mBoundsPixel = new Rectangle(Point.Empty, this.getInitialSize());
        }

        private protected MeasurementElement(string name, Point location)
            : base()
        {
            mName = name;
            mTitle = name;
            mBoundsPixel = new Rectangle(location, this.getInitialSize());
        }

        /// <summary>
        /// Takes explicit bounds, so getInitialSize is not consulted.
        /// </summary>
        private protected MeasurementElement(string name, string description, Rectangle bounds)
        {
            mName = name;
            mTitle = name;
            mDescription = description;
            mBoundsPixel = bounds;
        }

        /// <summary>
        /// Passes doNotCreateId to the base constructor and sets no fields, so name, title and
        /// bounds keep their field defaults.
        /// </summary>
        private protected MeasurementElement(bool doNotCreateId)
            : base(doNotCreateId)
        { }

        #endregion ctors + dtor

        #region IToolboxItem

        /// <summary>
        /// The title keeps the raw text while the name is made valid among the parent's children,
        /// so two elements dropped with the same label can share a title but get distinct names.
        /// </summary>
        void IToolboxItem.setToolboxItemName(string newName)
        {
            mTitle = newName;
            mName = GetValidName(newName, this.Parent);
        }

        void IToolboxItem.setCategoryIndex(int index)
        {
        }

        /// <summary>
        /// Gauges are put into category 0; every other element reports -1. setCategoryIndex ignores
        /// its argument, so this cannot be changed from outside.
        /// </summary>
        int IToolboxItem.getCategoryIndex()
        {
            if (this is MeasurementGaugeElement)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// With a description the tooltip shows the name as title and the description as text;
        /// without one the title is empty and the name becomes the text, e.g. name "RPM", no
        /// description gives text "RPM" and an empty title.
        /// </summary>
        string IToolboxItem.getToolTipText()
        {
            if (!string.IsNullOrEmpty(mDescription))
            {
                return mDescription;
            }
            return mName;
        }

        string IToolboxItem.getToolTipTitle()
        {
            if (!string.IsNullOrEmpty(mDescription))
            {
                return mName;
            }
            return string.Empty;
        }

        ToolStripMenuItem[] IToolboxItem.getContextMenuItems()
        {
            return null;
        }

        ToolTipIcon IToolboxItem.getToolTipIcon()
        {
            return ToolTipIcon.Info;
        }

        #endregion (IToolboxItem)

        #region Properties (public)

        public sealed override bool ProvidesDataInfos
        {
            get
            {
                return true;
            }
        }

        [DefaultValue("")]
        public override string Name
        {
            get
            {
                return mName;
            }
            set
            {
                this.SetValue(ref mName, value, true);
            }
        }


        protected override NameUniqueType NameUniqueType => NameUniqueType.OwnChildLevelThisType;

        #endregion (Properties)

        #region Methods (public)

        #region BoxElement - Members

        /// <summary>
        /// Sealed so every subclass gets the same rename-on-unlink and copy-on-link behavior;
        /// base.linkChanged runs last for every action.
        /// </summary>
        public sealed override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            switch (linkAction)
            {
                // Only when the last link is gone does the element change; deleting one of several
                // links leaves it untouched.
                case LinkAction.Deleted:
                    if (!isLinked())
                    {
                        // Elements that reference a single channel are renamed to a valid variant
                        // of "unlinked"; the change notification is raised in both cases.
                        if (IsReallyReallyUsedToReferenceOnlyASingleChannel)
                        {
                            mName = GetValidName("unlinked", this.Parent);
                        }
                        this.changedBoxElementValue(this);
                    }
                    break;
                // Added and Pasted share the handler; setPropsFromNewLink itself skips copying on
                // Pasted, so pasted elements keep their own name.
                case LinkAction.Added:
                case LinkAction.Pasted:
                    var dragDropType = linkedElement as IDragDropType;
                    setPropsFromNewLink(dragDropType, linkAction);
                    break;
                default: // keine Aktion
                    break;
            }
            base.linkChanged(linkedElement, linkAction);
        }

        public override LinkType getLinkType()
        {
            return LinkType.Destination;
        }

        /// <summary>
        /// Pasting onto an element pastes into its parent, recorded on the command stack so it can
        /// be undone; -1 is passed through to CmdPasteNode unchanged.
        /// </summary>
        public sealed override void paste(List<BoxElement> elements)
        {
            CmdStack.add(new CmdPasteNode(this.Parent, elements, -1), true);
        }

        public sealed override bool canCopy()
        {
            return !this.IsProtected();
        }

        /// <summary>
        /// Deletion needs both an unprotected element and an unlocked page. isDesignModeLocked is
        /// given false here, while getCMItems and prepareProperties call it without an argument.
        /// </summary>
        public sealed override bool canDelete()
        {
            return (!this.IsProtected() && !this.getParent<MeasurementPage>().isDesignModeLocked(false));
        }

        /// <summary>
        /// Adds the template entries below the base and basic entries, framed by separators; both
        /// template entries are tagged NotMultiSelect.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var controlEntries = base.getCMItems(ribbonView);

            var page = this.getParent<MeasurementPage>();

            // An unlocked page offers Delete; a locked page offers only cut and copy.
            BasicBoxElementTasks menuFlags = !page.isDesignModeLocked() ? BasicBoxElementTasks.Delete : BasicBoxElementTasks.CutAndCopy;
            getBasicCMItems(menuFlags, controlEntries);

            controlEntries.Add(new ToolStripSeparator());
            var setUserDefault = new ToolStripMenuItem("Use as template", null,
                                                       new EventHandler(this.menuHandlerSetUserDefault))
                                                       { Tag = TaskCapability.NotMultiSelect };
            var removeUserDefault = new ToolStripMenuItem("Remove template", null,
                                                       new EventHandler(this.menuHandlerRemoveUserDefault))
                                                       { Tag = TaskCapability.NotMultiSelect };
            controlEntries.Add(setUserDefault);
            controlEntries.Add(removeUserDefault);
            controlEntries.Add(new ToolStripSeparator());

            return controlEntries;
        }

        /// <summary>
        /// Any visible result from the base is mapped to DataView; only None passes through
        /// unchanged.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType result = base.getVisibilityType(testHidden);
            if (result == VisibilityType.None) return VisibilityType.None;
            return VisibilityType.DataView;
        }

        public sealed override FilterElementType getFilterType()
        {
            return FilterElementType.MeasurementElement;
        }

        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        /// <summary>
        /// Upgrades elements from projects last written at or before mRCVersion1_7_0_18: font
        /// autosize is turned off, the title font and caption settings are reset to defaults,
        /// colors are reset, and the result reports the element as impacted so the load can react.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool impacted = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // siehe ProjectLoadState.txt
            if (versionLastWritten <= mRCVersion1_7_0_18)
            {
                mFontAutoSize = false;
                // Elements inside a container are moved 25 pixels up, e.g. a top of 40 becomes 15.
                var measContainerElement = this.Parent as MeasurementContainerElement;
                if (measContainerElement != null)
                {
                    mBoundsPixel.Offset(0, -25); // eigenschaft per Inspection nach Optisierung übernommen, da jetzt logisch so
                }
                FontStyle fontStyle = FontStyle.Regular;
                if (mCaptionFontBold)
                {
                    fontStyle |= FontStyle.Bold;
                }
                if (mCaptionFontKursiv)
                {
                    fontStyle |= FontStyle.Italic;
                }
                // Title font and the caption fields are reset together, so the legacy caption
                // values stored in old projects are not carried into the current font.
                mCFont = FontSerializer.Standard;
                mCaptionFontName = "Arial";
                mCaptionFontSize = 8.25f;
                mCaptionFontBold = mCaptionFontKursiv = false;
                // Logger macros and buttons get a transparent background; every other element gets
                // white, matching the field's initial value.
                if (this is MeasurementLoggerMacro || this is MeasurementButtonElement)
                {
                     mBackColor = Color.Transparent.ToArgb();
                }
                else
                {
                     mBackColor = Color.White.ToArgb();
                }
                mForeColor = SystemColors.ControlText.ToArgb();
                impacted = true;
            }

            return impacted;
        }

        /// <summary>
        /// Copies the base property set and leaves out "Linked to" while the owning page is locked
        /// in design mode, so the link cannot be changed from the property grid on a locked page.
        /// </summary>
        protected override PropertyDescriptorCollection prepareProperties()
        {
            var props = base.prepareProperties();
            var newProps = new PropertyDescriptorCollection(null);
            var page = this.getParent<MeasurementPage>();
            for (int i = props.Count - 1; i >= 0; i--)
            {
                var element = props[i];
                // Matching is by display name, so renaming the DisplayName attribute of
                // LinkedDragDropElement would break this filter. A missing page keeps the entry.
                if (element.DisplayName == "Linked to" && page != null && page.isDesignModeLocked())
                {}
                else
                {
                newProps.Add(element);
            }
            }
            return newProps;
        }

        #endregion BoxElement - Members

        #endregion Methods (public)

        #region Designer's Properties (public)

        [DefaultValue(ContentAlignment.MiddleLeft)]
        [Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
        [Category("Alignments ")]
        [DisplayName("Text alignment")]
        [Description("Modify the text alignment.")]
        public virtual ContentAlignment TextAlign
        {
            get
            {
                return mTextAlign;
            }
            set
            {
                this.SetValue(ref mTextAlign, value);
            }
        }

        /// <summary>
        /// Plain setter without SetValue: assigning here raises no change notification, unlike
        /// TitleFont.
        /// </summary>
        [Browsable(false)]
        public FontSerializer CFont
        {
            get
            { return mCFont; }
            set
            { mCFont = value;
            }
        }

        #endregion Designer's Properties

        #region Properties

        [Filter]
        [Category("Data ")]
        [Description("Description of measurement element.")]
        [DefaultValue("")]
        public virtual string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                this.SetValue(ref mDescription, value);
            }
        }

        [Filter(FilterKind.Advanced)]
        [DefaultValue(BorderStyle.None)]
        [DisplayName("Border style")]
        [Category("Appearance ")]
        [Description("Borderstyle of the measurement element.")]
        public virtual BorderStyle BorderStyle
        {
            get
            {
                return mBorderStyle;
            }
            set
            {
                this.SetValue(ref mBorderStyle, value);
            }
        }

        [Filter(FilterKind.Advanced)]
        [DisplayName("Autosize")]
        [Description("Set this value to true to let the control adjust the font size automatically.")]
        [Category("Fonts")]
        public virtual bool FontAutoSize
        {
            get
            {
                return mFontAutoSize;
            }
            set
            {
                this.SetValue(ref mFontAutoSize, value);
            }
        }

        /// <summary>
        /// Not serialized; the link itself lives in the box's link list, and this property only
        /// reads and rewrites that list.
        /// </summary>
        [Filter()]
        [XmlIgnore]
        [DisplayName("Linked to")]
        [Category("Data ")]
        [Description("The linked channel, characteristic or macro for this element.")]
        public virtual IDragDropType LinkedDragDropElement
        {
            get
            {
                return this.getLinkedDragDropElement();
            }
            set
            {
                // Assigning null is ignored, so the link cannot be cleared through this property;
                // assigning the current element is also a no-op.
                if (value != null)
                {
                    IDragDropType old = this.getLinkedDragDropElement();
                    // The old link is removed before the new one is added, so the element ends up
                    // with a single reference.
                    if (!ReferenceEquals(value, old))
                    {
                        if (old != null)
                        {
                            mBox.removeLink(this, (BoxElement)old);
                        }
                        if (value != null)
                        {
                            mBox.addLink(new Link(this.Id, ((BoxElement)value).Id));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plain stored value without change notification; nothing in this class reads it.
        /// </summary>
        [MeasurementExclude]
        [DefaultValue(0)]
        public int ElementId
        {
            get { return mElementId; }
            set { mElementId = value; }
        }

        [Browsable(false)]
        [Category("Data ")]
        [DefaultValue("")]
        public virtual string Title
        {
            get
            {
                return mTitle;
            }
            set
            {
                this.SetValue(ref mTitle, value);
            }
        }

        /// <summary>
        /// Not written to XML itself; Size and Location below are the XML-visible parts of the
        /// rectangle.
        /// </summary>
        [XmlIgnore]
        public Rectangle BoundsPixel
        {
            get
            {
                return mBoundsPixel;
            }
            set
            {
                this.SetValue(ref mBoundsPixel, value);
            }
        }

        /// <summary>
        /// Each setter here builds a new rectangle and passes it to SetValue, so a size or position
        /// change is reported as one bounds change.
        /// </summary>
        [Browsable(false)]
        public Size Size
        {
            get
            {
                return mBoundsPixel.Size;
            }
            set
            {
                this.SetValue(ref mBoundsPixel, new Rectangle(mBoundsPixel.Location, value));
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public int Height
        {
            get
            {
                return mBoundsPixel.Height;
            }
            set
            {
                // Only the height changes; location and width are kept, e.g. bounds (10,20,60,25)
                // with Height 40 become (10,20,60,40).
                this.SetValue(ref mBoundsPixel, new Rectangle(mBoundsPixel.Location, new Size(mBoundsPixel.Width, value)));
            }
        }

        /// <summary>
        /// Carries the position in XML, since BoundsPixel is XmlIgnore.
        /// </summary>
        [MeasurementExclude(false)]
        [Browsable(false)]
        public Point Location
        {
            get
            {
                return mBoundsPixel.Location;
            }
            set
            {
                this.SetValue(ref mBoundsPixel, new Rectangle(value, mBoundsPixel.Size));
            }
        }

        /// <summary>
        /// The ARGB properties are the XML form of the colors and assign the fields without
        /// notification; the Color properties further down are what the property grid edits.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFF000000))]
        public int ForeColorArgb
        {
            get
            {
                return mForeColor;
            }
            set
            {
                mForeColor = value;
            }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFFFFFF))]
        public int BackColorArgb
        {
            get
            {
                return mBackColor;
            }
            set
            {
                mBackColor = value;
            }
        }

        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFFF0000))]
        public int MissingDataSourceColorArgb {
            get {
                return mMissingDataSourceColor;
            }
            set {
                mMissingDataSourceColor = value;
            }
        }

        /// <summary>
        /// The caption fields are kept for loading older projects; checkProjectLoadState resets
        /// them to these defaults.
        /// </summary>
        [MeasurementExclude]
        [Browsable(false)]
        [DefaultValue("Arial")]
        public string CaptionFontName
        {
            get
            {
                return mCaptionFontName;
            }
            set
            {
                mCaptionFontName = value;
            }
        }

        [MeasurementExclude]
        [Browsable(false)]
        [DefaultValue(8.25f)]
        public float CaptionFontSize
        {
            get
            {
                return mCaptionFontSize;
            }
            set
            {
                mCaptionFontSize = value;
            }
        }

        /// <summary>
        /// Not serialized directly; CFont carries the font in XML.
        /// </summary>
        [Description("The font used for the title of the control.")]
        [Category("Fonts")]
        [DisplayName("Title")]
        [XmlIgnore]
        [TypeConverter(typeof(FontTypeConverter))]
        public virtual Font TitleFont
        {
            get
            {
                // Each read creates a new Font object from the stored name, size and style.
                return new Font(mCFont.Name, mCFont.Size, mCFont.Style);
            }
            set
            {
                // The constructor of FontSerializer replaces an empty name or zero size with the
                // standard font.
                this.SetValue(ref mCFont, new FontSerializer(value.Name, value.Style, value.Size));
            }
        }

        [MeasurementExclude]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool CaptionFontBold
        {
            get
            {
                return mCaptionFontBold;
            }
            set
            {
                mCaptionFontBold = value;
            }
        }

        [MeasurementExclude]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool CaptionFontKursiv
        {
            get
            {
                return mCaptionFontKursiv;
            }
            set
            {
                mCaptionFontKursiv = value;
            }
        }

        /// <summary>
        /// Converts between Color and the stored ARGB integer; the setter goes through SetValue,
        /// unlike ForeColorArgb.
        /// </summary>
        [Filter(FilterKind.Advanced)]
        [Category("Colors")]
        [DisplayName("Foreground")]
        [Description("The foreground color of the element.")]
        [XmlIgnore]
        public virtual Color ForeColor
        {
            get
            {
                return Color.FromArgb(mForeColor);
            }
            set
            {
                this.SetValue(ref mForeColor, value.ToArgb());
            }
        }

        [XmlIgnore]
        [Filter(FilterKind.Advanced)]
        [Category("Colors")]
        [DisplayName("Background")]
        [Description("The background color of the element.")]
        public virtual Color BackColor
        {
            get
            {
                return Color.FromArgb(mBackColor);
            }
            set
            {
                this.SetValue(ref mBackColor, value.ToArgb());
            }
        }

        [XmlIgnore]
        [Filter(FilterKind.Advanced)]
        [Category("Colors")]
        [DisplayName("Missing data source")]
        public virtual Color MissingDataSourceColor {
            get {
                return Color.FromArgb(mMissingDataSourceColor);
            
            }
            set {
                this.SetValue(ref mMissingDataSourceColor, value.ToArgb());
            }
        }

        /// <summary>
        /// A stored value other than -1 wins; -1 means "use the linked channel's rate".
        /// </summary>
        [Browsable(false)]
        [DefaultValue(-1)]
        [MeasurementExclude]
        public virtual int DesiredMeasurementRate
        {
            get
            {
                if (mDesiredMeasurementRate == -1)
                {
                    var channel = this.getRefElement<Channel>();
                    if (channel != null)
                    {
                        DeviceConfiguration dev = channel.GetDeviceConfiguration();
                        if (dev != null)
                        {
                            // The rate name stored on the channel is turned into an index by its
                            // device configuration; without a channel or configuration the
                            // sentinel -1 is returned.
                            return dev.GetIndexFromMeasurementRateName(channel.DesiredMeasurementRateStr);
                        }
                    }
                }
                return mDesiredMeasurementRate;
            }
            set
            {
                this.SetValue(ref mDesiredMeasurementRate, value);
            }
        }

        /// <summary>
        /// Subclasses override this to offer a configuration wizard; the base element offers none.
        /// </summary>
        public virtual bool SupportsConfigurationWizard => false;

        #endregion Properties

        #region Methods (public)

        /// <summary>
        /// This member is used within the imports, to get notify of a deactivation or activation in XYConfigControl.cs
        /// </summary>
        internal bool IsImport { get; set; }

        /// <summary>
        /// Sets the rate without SetValue, so no change notification or undo handling takes place.
        /// </summary>
        public void SetRateSilent(int rate)
        {
            mDesiredMeasurementRate = rate;
        }

        /// <summary>
        /// Sets the rate at which the channel is measured for this element without change
        /// notification; an element showing one channel has one rate.
        /// </summary>
        public virtual void setDesiredMeasurementRateSilent(Channel channel, int rate) => SetRateSilent(rate);

        /// <summary>
        /// The base element accepts no drag types, so IsSupportedType is false unless a subclass
        /// overrides this.
        /// </summary>
        public virtual DragType[] getSupportedDragDropTypes()
        {
            return Array.Empty<DragType>();
        }

        /// <summary>
        /// Checks to determine if measurement element can contain another element
        /// </summary>
        /// <param name="measElement"></param>
        /// <returns></returns>
        public bool canContain(MeasurementElement measElement)
        {
            // Wenn this eine Element-Liste ist
            if (this is MeasurementContainerListElement)
            {
                // A list element accepts only channel, numeric up-down and string elements as
                // children.
                return (measElement is MeasurementChannelElement ||
                        measElement is MeasurementNumericUpDownElement ||
                        measElement is MeasurementStringElement);
            }

            // Wenn this ein Container ist
            if (this is MeasurementContainerElement)
            {
                // Any other container accepts every element; all remaining types accept none.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear search with Equals over the supported types; for the base element the result is
        /// always false.
        /// </summary>
        public bool IsSupportedType(DragType type)
        {
            return this.getSupportedDragDropTypes().Any(x => x.Equals(type));
        }

        /// <summary>
        /// Prefers the extended A2L name when the source provides one and falls back to its Name; a
        /// null source gives null.
        /// </summary>
        public static string GetTitle(IDragDropType linkedElement)
        {
            return (linkedElement as IExtendedA2lName)?.getExtendedA2lName() ?? linkedElement?.Name;
        }

        /// <summary>
        /// Expects a non-null source. During import only the name is taken; description and title
        /// keep their imported values.
        /// </summary>
        internal void SetNameFromSource(IDragDropType linkedElement, bool createChangedNotification = false)
        {
            mName = GetValidName(linkedElement.Name, this.Parent);
            // IsImport is set by importers so that imported titles and descriptions are not
            // overwritten by the linked source.
            if (!IsImport)
            {
                mDescription = linkedElement.Description;
                mTitle = GetTitle(linkedElement);
            }
            if (createChangedNotification)
            {
                this.changedBoxElementValue(this);
            }
        }

        /// <summary>
        /// Pasted links keep the pasted element's own name, title and description; only newly added
        /// links copy them from the source.
        /// </summary>
        private protected virtual void setPropsFromNewLink(IDragDropType linkedElement, LinkAction action)
        {
            // NOTE: ListElement shouldn't copy on paste, you can't paste lists normally!
            if (linkedElement != null && action != LinkAction.Pasted)
            {
                SetNameFromSource(linkedElement);
            }
        }

        /// <summary>
        /// Null when there is no reference or when the referenced element is not a drag-and-drop
        /// type.
        /// </summary>
        public IDragDropType getLinkedDragDropElement()
        {
            return this.getRefElement<BoxElement>() as IDragDropType;
        }

        /// <summary>
        /// Default size for new elements, 60 by 25 pixels; subclasses override this, and the
        /// name-taking constructors call it.
        /// </summary>
        public virtual Size getInitialSize()
        {
            return new Size(60, 25);
        }

        /// <summary>Creates the elements as one undoable action, run at once.</summary>
        public void createElements(BoxElementSet elementLabels, Point preferredPosition, Type preferredContainer, object groupTag = null)
            => createElements(elementLabels, preferredPosition, preferredContainer, new List<ICmd>(), groupTag, true);

        // ReSharper disable once UnusedParameter.Global
        public virtual void createElements(BoxElementSet elementLabels, Point preferredPosition, Type preferredContainer, List<ICmd> cmds, object groupTag, bool executeCommands)
        {
            // A caller can pass its own list so these link commands join a larger batch; null
            // starts a new list.
            cmds = cmds ?? new List<ICmd>();

            // Only the first key of the set is linked, so when several elements are dropped the
            // rest are ignored here.
            var sourceToBind = elementLabels.getFirstKey() as IDragDropType;
            var existingLink = this.getRefElement<BoxElement>() as IDragDropType;
            // When a link already exists the user must confirm the replacement; answering No
            // returns before any command is added, leaving cmds unchanged.
            if (existingLink != null)
            {
                if (DialogResult.No == TaskDialog.MessageBox("Replace Channel", string.Format(App.Properties.Resources.strReplaceChannel, existingLink.Name, sourceToBind.Name), TaskDialogButtons.YesNo, SysIcons.Question))
                {
                    return;
                }

                // The old link removal is queued before the new link, so undo restores the
                // previous channel.
                cmds.Add(new CmdRemoveLink(this, (BoxElement)existingLink, null));
            }
            cmds.Add(new CmdAddLink(this, sourceToBind as BoxElement, null));
            // With executeCommands false the commands stay in cmds for the caller to run;
            // otherwise they run at once as one undoable, grouped action.
            if (executeCommands)
            {
                CmdActionList groupCmd = new CmdActionList(cmds, string.Format(App.Properties.Resources.strLinkChn2ME, sourceToBind.Name, this.Name))
                {
                    Group = groupTag
                };
                CmdStack.add(groupCmd, true);
            }
        }

        /// <summary>
        /// Single-link elements accept exactly one element; containers, characteristic containers
        /// and charts accept a set if at least one member is valid.
        /// </summary>
        public bool isValid(BoxElementSet elements)
        {
            // These three types may take several elements at once, so the set is valid if any
            // member is.
            bool guaranteeOnlyValid = this is MeasurementContainerElement
                                      || this is MeasurementCharsContainer
                                      || this is MeasurementZGChartElement;

            // More than one element for a single-link element is rejected before any type check.
            if (!guaranteeOnlyValid && elements.Count > 1)
            {
                return false;
            }

            // Keys that are not drag-and-drop types are skipped; a set without any such key yields
            // false.
            foreach (var element in elements.Keys.OfType<IDragDropType>())
            {
                if (!guaranteeOnlyValid)
                {
                    // For single-link elements the first drag-and-drop key decides the result.
                    return this.isValid(element);
                }
                if (this.isValid(element))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks in order: null, then button elements, then characteristics by type, then
        /// channels.
        /// </summary>
        public bool isValid(IDragDropType element)
        {
            if (element == null)
            {
                return false;
            }

            // Falls es sich um Button handelt, podem andere wie Chars oder Kurven drauf ziehen. Sonst auch
            // Macros, Event oder Framework(hat mit eventmanage bzw. macros zu tun).
            if (this is MeasurementButtonElement)
            {
                // Buttons accept macros only; channels and characteristics are rejected.
                return element is IDragDropMacroType;
            }

            // Characteristics are decided by their type, e.g. a VALUE with a verbal conversion
            // fits a numeric up-down or list element but not a knob.
            var characteristic = element as Characteristic;
            if (characteristic != null)
            {
                bool charValueTabled = characteristic.isVerbalConversion();
                switch (characteristic.Type)
                {
                    case A2LCharacteristicType.VALUE:
                        return this is MeasurementNumericUpDownElement
                               || this is MeasurementContainerListElement
                               || (this is MeasurementKnobElement && !charValueTabled);
                    case A2LCharacteristicType.ASCII:
                        return (this is MeasurementStringElement || this is MeasurementContainerListElement);
                    case A2LCharacteristicType.VAL_BLK:
                    case A2LCharacteristicType.CURVE:
                    case A2LCharacteristicType.MAP:
                        return this is MeasurementCharsContainer;
                    default:
                        // Any other characteristic type throws instead of returning false, so
                        // callers see unexpected types as an exception.
                        throw new NotSupportedException(characteristic.Type.ToString());
                }
            }

            // Hier keine MeasurementCharsContainer! Wird von extern abgefragt und da läuft das getrennt.
            return element is IDragDropChannelType
                   && (this is MeasurementContainerListElement
                       || this is MeasurementChannelElement
                       || this is MeasurementNumericElement
                       || this is MeasurementGaugeElement
                       || this is MeasurementHorizBargraphElement
                       || this is MeasurementVertBargraphElement
                       || this is MeasurementTempElement
                       || this is MeasurementZGChartElement
                       || this is MeasurementBitElement);
        }
        #endregion Methods (public)

        #region Methods (protected)

        /// <summary>
        /// Serializable font description stored as XML attributes; it replaces Font, which the XML
        /// serializer cannot write, and compares by value.
        /// </summary>
        public struct FontSerializer
        {
            /// <summary>
            /// Mutable public statics, so the default can be reassigned at run time; the
            /// constructor uses Standard as its fallback.
            /// </summary>
            public static FontSerializer Standard = new FontSerializer("Microsoft Sans Serif", FontStyle.Regular, 8.25f);
            public static FontSerializer StandardBold = new FontSerializer("Microsoft Sans Serif", FontStyle.Bold, 9.75f);
            [XmlAttribute]
            public string Name;
            [XmlAttribute]
            public FontStyle Style;
            [XmlAttribute]
            public float Size;

            /// <summary>
            /// Equality compares name, style and size; the name comparison is case-sensitive.
            /// </summary>
            public static bool operator ==(FontSerializer f1, FontSerializer f2)
            {
                return f1.Equals(f2);
            }

            public static bool operator !=(FontSerializer f1, FontSerializer f2)
            {
                return !(f1 == f2);
            }

            /// <summary>
            /// An empty name or a size of zero makes the whole value fall back to Standard,
            /// ignoring the given style, e.g. ("", Bold, 12) yields the standard regular font.
            /// </summary>
            public FontSerializer(string name, FontStyle style, float size)
            {
                if (string.IsNullOrEmpty(name) || size == 0)
                {
                    this.Name = FontSerializer.Standard.Name;
                    this.Size = FontSerializer.Standard.Size;
                    this.Style = FontSerializer.Standard.Style;
                }
                else
                {
                    this.Name = name;
                    this.Style = style;
                    this.Size = size;
                }
            }

            /// <summary>
            /// Combines name, style and size with the 397 multiply-and-xor pattern, so values equal
            /// under Equals get the same hash; a null name counts as 0.
            /// </summary>
            public override int GetHashCode()
            {
                int hashCode = (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Style;
                hashCode = (hashCode * 397) ^ Size.GetHashCode();
                return hashCode;
            }

            /// <summary>
            /// Size is compared with float Equals, so a NaN size equals another NaN size.
            /// </summary>
            public bool Equals(FontSerializer other)
            {
                return Name == other.Name && Style == other.Style && Size.Equals(other.Size);
            }

            public override bool Equals(object obj)
            {
                if (obj is FontSerializer f)
                {
                    return this.Equals(f);
                }
                return false;
            }
        }

        /// <summary>
        /// Shows a font in the property grid as a single read-only line without expandable
        /// sub-properties.
        /// </summary>
        internal sealed class FontTypeConverter : TypeConverter
        {
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return false;
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (typeof(string) == destinationType)
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture, object value,
                Type destinationType)
            {
                // Only Font values become text; everything else is left to the base converter.
                if ((typeof(string) == destinationType) && (value is Font))
                {
                    Font f = value as Font;
                    // Gives text like "Arial, 8.25pt, Bold", using the size in points.
                    return String.Format("{0}, {1}pt, {2}", f.Name, f.SizeInPoints, f.Style);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        #endregion Methods (protected)

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for MeasurementElement handles every
        /// subclass unless one overrides Accept.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
