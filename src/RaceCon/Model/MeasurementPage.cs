/*
 * Models one measurement sheet: a box element that owns measurement elements and answers tree-view
 * questions (context menu, copy, delete, move, drag and drop, icon, sort letter, shortcut) from
 * its index among sibling pages. Elements reach a sheet in two ways. createFromSheetElements
 * builds sensor and CAN containers directly as children from the definitions whose MeasSheet
 * equals the sheet name. The createElements overloads and ChangeType instead build undoable
 * commands and hand them to CmdStack. Layout helpers step positions diagonally by CtrlOffset or
 * search for a free spot among the bounds of existing direct children. checkProjectLoadState
 * rewrites or removes children of older projects and reports whether a save is needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model
{
    /// <summary>
    /// A measurement sheet holding measurement elements to visualize input/output signals
    /// </summary>
    public class MeasurementPage : BoxElement, IImportElement {

        /// <summary>
        /// Read once from the settings when the type is initialized. In the static createElements
        /// it decides, by modulo on the running element count, when a new list container has to be
        /// started.
        /// </summary>
        public static readonly uint MaxElemMeasurementList = RcSettings.Default.MaxElemMeasurementList;
        /// <summary>
        /// Upper limit for curves and maps added to the single characteristics container built in
        /// one createElements call; items beyond it are skipped without a message.
        /// </summary>
        private static readonly uint MaxElemMap = RcSettings.Default.MaxElemMap;
        /// <summary>
        /// Size of the shared zero point calibration button that createSensors places to the right
        /// of the first row of sensor containers.
        /// </summary>
        private static readonly Size mZeroPointCalibButtonSize = new Size(75, 80);

        //sensor controls
        public const int CtrlOffset = 20;

        /// <summary>
        /// Size of macro buttons (width/height).
        /// </summary>
        private const int mMacroButtonSize = 60;

        /// <summary>
        /// Horizontal difference between right border of macro buttons and end of visible component.
        /// </summary>
        private const int mMacroButtonToBorderWidth = 4;

        /// <summary>
        /// The height of the measurement container header.
        /// </summary>
        private const int ContainerHeaderSize = 20;

        /// <summary>
        /// The background color of this measurement sheet.
        /// </summary>
        private int mBackColor = RcSettings.Default.SheetDefaultBackColor.ToArgb();

        /// <summary>
        /// the name of the sheet.
        /// </summary>
        private string mName = string.Empty;

        /// <summary>
        /// Starts as true for pages made with the parameterless constructor; the name constructor
        /// clears it so a newly created page is editable.
        /// </summary>
        private bool mIsDesignModeLocked = true;

        /// <summary>
        /// Stored as a raw integer with default 0, like the foreground value below, and only
        /// exposed through the property setters.
        /// </summary>
        private int mTabBackgroundColor;

        private int mTabForegroundColor;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MeasurementPage() {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">name of the measurement sheet</param>
        public MeasurementPage(string name) {
            // Assigned straight to the field, so SetValue is not involved while the page is being
            // constructed.
            this.mName = name;

            // Needed to open calibration configuration on startup
            mIsDesignModeLocked = false;
        }

        /// <summary>
        /// Indicates if user can change to designmode for the selected sheet. 
        /// <para />
        /// Only visible and a change only takes effect if license property AddMeasurementFolder is false.
        /// </summary>
        [Filter]
        [XmlAttribute]
        [Category("Measurement page properties")]
        [DisplayName("Is designmode locked")]
        [Description("Indicates if user can change to designmode for the selected sheet. Only visible and a change only takes effect if license property AddMeasurementFolder is false.")]
        [DefaultValue(true)]
        public bool IsDesignModeLocked {
            get { return mIsDesignModeLocked; }
            set { SetValue(ref mIsDesignModeLocked, value, false); }
        }

        /// <summary>
        /// Determines if the user can change the measurement config <br/>
        /// Unless ignoreBypassLicense is set, a bypass or master license unlocks the sheet.
        /// </summary>
        public virtual bool isDesignModeLocked(bool ignoreBypassLicense = false) {
            // With ignoreBypassLicense the stored flag is returned unchanged, so license state has
            // no effect.
            if (ignoreBypassLicense) {
                return IsDesignModeLocked;
            }
            // Locked only when the flag is set and the license is neither a bypass nor a master
            // license. For example, a locked page under a master license reports false here, so
            // canDelete can still allow deletion.
            return IsDesignModeLocked && !LicenseVerifier.LicenseProperties.BypassProtection && !LicenseVerifier.LicenseProperties.IsMasterLicense;
        }

        /// <summary>
        /// The name of the sheet.
        /// </summary>
        [Filter]
        [Category("Measurement page properties")]
        public override string Name { get { return mName; } set { SetValue(ref mName, value, true); } }

        public sealed override bool CanChangeProtectionState {
            get { return true; }
        }

        public sealed override bool CanChangeVisibility {
            get {
                return true;
            }
        }


        protected override FunctionLayer.BoxModel.NameUniqueType NameUniqueType {
            get { return FunctionLayer.BoxModel.NameUniqueType.OwnChildLevelThisType; }
        }

        protected override char NameDelimiter {
            get { return ' '; }
        }

        /// <summary>
        /// The base implementation runs only after every pasted measurement element has been moved,
        /// so it receives the final locations.
        /// </summary>
        public override void paste(System.Collections.Generic.List<BoxElement> elements) {
            // ensure that every element does not overlap with any other in this sheet.
            List<MeasurementElement> rElements = this.getDirectBoxElementList<MeasurementElement>();
            // Pasted items that are not measurement elements are not moved and pass through to the
            // base call unchanged.
            foreach (MeasurementElement me in elements.OfType<MeasurementElement>()) {
                // this does not ensures that me do not overlap with any element of this sheet.
                Point newPos = me.Location;
                // The first step is always applied, so a copy never lands exactly on its source
                // position.
                newPos.Offset(CtrlOffset, CtrlOffset);

                // but now it does
                while (rElements.Any(x => x.Location == newPos)) {
                    newPos.Offset(CtrlOffset, CtrlOffset);
                }
                me.Location = newPos;
                // Each placed element joins the comparison list, so two pasted elements with the
                // same start location end up on different diagonal steps.
                rElements.Add(me);
            }
            base.paste(elements);
        }



        /// <summary>
        /// Pages are ordered among themselves by OrderIndex; comparisons against any other element
        /// type use the base rule.
        /// </summary>
        public override int SortByElement(BoxElement element) {
            if (element is MeasurementPage) {
                return OrderIndex.CompareTo(element.OrderIndex);
            }
            return base.SortByElement(element);
        }
        private protected override string getSortString() {
            // The sort key is one letter taken from the index among sibling pages: index 0 gives
            // "A", index 2 gives "C".
            return ((char)('A' + this.getParentIndex<MeasurementPage>())).ToString();
        }

        public override string getImageKey() {
            // The key combines the runtime type name with the 1-based page index, for example
            // "MeasurementPage_3" for the third page.
            return string.Format("{0}_{1}", GetType().Name, this.getParentIndex<MeasurementPage>() + 1);
        }
        public override Image getImageSmall2D() {
            // Draws the 1-based page number over the 16 pixel page icon in a fixed blue, so each
            // page gets its own numbered image.
            return GraphicLib.overlayBitmap(App.Properties.Resources.page_16, (this.getParentIndex<MeasurementPage>() + 1).ToString(), Color.FromArgb(0x01, 0x3A, 0xB8));
        }

        /// <summary>
        /// Gets the context menu for the sheet represented in the tree view
        /// </summary>
        /// <returns>List of menu items</returns>
        public override System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> getCMItems(RibbonPageType ribbonView) {
            
            var items = base.getCMItems(ribbonView);

            // Adds the standard delete, cut/copy, paste, properties and move tasks to the list the
            // base returned.
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties | BasicBoxElementTasks.MoveUpDown, items);


            // The add-page entry appears only on unprotected pages and only when the license
            // allows adding measurement folders.
            if (!IsProtected(false) && LicenseVerifier.LicenseProperties.AddMeasurementFolders) {
                items.Insert(0, new ToolStripSeparator());
                // Both inserts use index 0, so after the second one the add-page item comes first
                // and the separator directly below it.
                items.Insert(0, new ToolStripMenuItem(Resources.strAddMeasPage, Resources.page_16, MenuHandlerAddMeasurementPage));
            }
            return items;
        }

        /// <summary>
        /// Add a new measurement page. 
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="e">event arguments.</param>
        private void MenuHandlerAddMeasurementPage(object sender, EventArgs e) {
            // The new page goes into the parent MeasurementFolder through a command, so it can be
            // undone. The name constructor leaves the new page's design mode unlocked.
            CmdAddNode cmd = new CmdAddNode(getParent<MeasurementFolder>(), new MeasurementPage(Resources.strNewMeasSheetName));
            CmdStack.add(cmd);
        }

        public override bool canCopy() {
            return true;
        }

        public override bool canDelete() {
            // Protection and the design mode lock both block deletion; the lock check here takes
            // bypass and master licenses into account.
            if (IsProtected(false) || isDesignModeLocked(false)) {
                return false;
            }
            MeasurementFolder parent = getParent<MeasurementFolder>();
            // Needs a parent folder with at least two pages, so the last page of a folder is never
            // deletable and a page without a parent folder is not either.
            return parent != null && parent.getDirectBoxElementList<MeasurementPage>().Count > 1;
        }

        /// <summary>
        /// A page can move up unless it is protected or already first among its sibling pages.
        /// </summary>
        public override bool canMoveUp() {
            return
                (!IsProtected(false)) && (this.getParentIndex<MeasurementPage>() > 0);
        }

        public override bool canMoveDown() {            
            // A page can move down unless it is protected or already last; the count includes only
            // MeasurementPage children of the parent.
            return !IsProtected(false) && (this.getParentIndex<MeasurementPage>() < Parent.getDirectBoxElementList<MeasurementPage>().Count - 1);
        }

        public override VisibilityType getVisibilityType(bool testHidden = true) {

            // Any visibility other than None is reduced to ProjectView.
            VisibilityType t = base.getVisibilityType(testHidden);
            if (t == VisibilityType.None) {
                return VisibilityType.None;
            } else {
                return VisibilityType.ProjectView;
            }
        }

        public override DocumentType getDocumentType() {
            return DocumentType.Sheet;
        }

        /// <summary>
        /// Drops coming from the project view are always refused.
        /// </summary>
        public override bool CanDropToProjectView(DragDropEffects effect, IDataObject data) {
            return false;
        }

        public override bool canDropFromGui(DragDropEffects effect, IDataObject data) {
            // The base effect check runs first; if it fails, no payload is inspected.
            if (!isEffectAllowed(effect, data)) {
                return false;
            }

            // A tool item is checked before a box element set; when both are present, only the
            // tool item decides.
            bool drapDropTool = data.GetDataPresent(typeof(ToolDataItem));
            bool boxElementSet = data.GetDataPresent(typeof(BoxElementSet));

            if (drapDropTool) {
                ToolDataItem item = data.GetData(typeof(ToolDataItem)) as ToolDataItem;
                if (item != null && item.Item is MeasurementElement) {
                    return true;
                }

            }
            else if (boxElementSet) {
                BoxElementSet set = data.GetData(typeof(BoxElementSet)) as BoxElementSet;

                if (set != null) {
                    foreach (BoxElement be in set.Keys) {
                        if (be is IDragDropType || be is MeasurementPage) { // allow MeasurementPage even though this is not a IDragDropType. This happens to change the index of a MeasurementPage.
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This measurement sheet can be the target of an drag&drop operation.
        /// 
        /// Only measurement sheets are supported in this case. They may be
        /// moved up or down within the parent 
        /// 
        /// </summary>
        /// <param name="set">The elements to be dropped.</param>
        public override void dropFromGui(BoxElementSet set) {

            // Protected pages and a null set are ignored without a message.
            if (IsProtected(false) || set == null) {
                return;
            }
            // Only a set made of exactly one page is handled; any other drop does nothing here.
            if (set.contains<MeasurementPage>() && set.Count == 1) {
                MeasurementPage page = set.getElements<MeasurementPage>()[0];
                // The dropped page must share this page's parent and be a different page;
                // otherwise the drop is ignored.
                if (!ReferenceEquals(page.Parent, this.Parent) || ReferenceEquals(page, this)) {
                    return;
                }
                // Both indexes are taken among all BoxElement children of the parent, not only
                // pages, and the move is pushed as a command so it can be undone.
                CmdIndexChanged cmd = new CmdIndexChanged(page, page.getParentIndex<BoxElement>(), this.getParentIndex<BoxElement>());
                CmdStack.add(cmd, true);
            }
        }

        public override string getHTMLNameRepresentation() {
            // The HTML name is derived from the page's index among sibling pages.
            return getHTMLNameRepresentation(this.getParentIndex<MeasurementPage>());
        }

        /// <summary>
        /// Converts an old project into a project that is compatible with the actual program version.
        /// </summary>
        protected override bool checkProjectLoadState(Licensing.ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport) {
            // The base conversion runs first; its result is kept and set to true whenever a step
            // below changes the page.
            var base_requiresSave = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Runs for projects last written at or before mRCVersion1_6_1_5.
            if (versionLastWritten <= mRCVersion1_6_1_5) {
                // Walks backwards so that replacing or removing an entry leaves the lower indexes
                // still to be visited unchanged.
                for (int i = mChildElements.Count - 1; i >= 0; i--) {
                    MeasurementChannelElement me = mChildElements[i] as MeasurementChannelElement;
                    if (me == null || me == null) {
                        continue;
                    }
                    List<Characteristic> chars = me.getLinkedElements<Characteristic>();
                    if (chars.Count > 0) {
                        // A channel element linked to a characteristic is replaced by a numeric
                        // up/down element that takes over its bounds, fonts, colours, texts,
                        // parent and both identifiers.
                        MeasurementNumericUpDownElement numUpDown = new MeasurementNumericUpDownElement(me.Name, false);
                        numUpDown.BoundsPixel = me.BoundsPixel;
                        numUpDown.FontAutoSize = me.FontAutoSize;
                        numUpDown.ElementId = me.ElementId;
                        numUpDown.Description = me.Description;
                        // The step size comes from the first linked characteristic only.
                        numUpDown.Increment = chars[0].getIncrements();
                        numUpDown.Title = me.Title;
                        numUpDown.Unit = me.Unit;
                        numUpDown.DataFontName = me.DataFontName;
                        numUpDown.ForeColorArgb = me.ForeColorArgb;
                        numUpDown.BackColorArgb = me.BackColorArgb;
                        numUpDown.Parent = me.Parent;
                        // Copying Id keeps the identifier that links use, because links are built
                        // from element ids, as the Link constructors in this class show.
                        numUpDown.Id = me.Id;

                        // Replacing in place keeps the element's position in the child order.
                        mChildElements[i] = numUpDown;
                        MessageModel.AddLogMessage(LogLevel.Message, Resources.strChangingToCharacteristicElement, me, false);
                        base_requiresSave = true;
                        continue;
                    }
                    // Channel elements not linked to a characteristic only need work when they are
                    // linked to channel computations.
                    List<ChannelComputation> cmpChannel = me.getLinkedElements<ChannelComputation>();
                    if (cmpChannel.Count == 0) {
                        continue;
                    }
                    // Each computation link is removed separately, and one warning naming that
                    // computation channel is logged for the page.
                    for (int j = cmpChannel.Count - 1; j >= 0; j--) {
                        removeLink(me, cmpChannel[j]);
                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strRemovingWrongMeasChannel, cmpChannel[j].Name), this, false);
                        base_requiresSave = true;
                    }
                }
            }
            // Runs for projects last written at or before mRCVersion1_7_0_18; each diagnostic ECU
            // element is removed from the page.
            if (versionLastWritten <= mRCVersion1_7_0_18) {
                // Walks backwards so any removal from the child list leaves the lower indexes
                // unchanged.
                for (int i = mChildElements.Count - 1; i >= 0; i--) {
                    MeasurementDiagnosticEcuElement med = mChildElements[i] as MeasurementDiagnosticEcuElement;
                    if (med != null) {
                        removeBoxElement(med);
                        base_requiresSave = true;
                    }
                }
            }
            // True when the base or any step above changed something.
            return base_requiresSave;
        }

        #region MeasurementSheet Import Methods

        /// <summary>
        /// Determine if the measurement sheet can draw the specified measurement element in its center. 
        /// </summary>
        public bool canDrop(IDragDropType measurementSrc) {
            // Accepts every drag source unconditionally.
            return true;
        }

        /// <summary>
        /// Raw ARGB form of the sheet background, used for XML. The setter writes the field
        /// directly without SetValue, unlike the BackColor property, which wraps the same field.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(unchecked((int)0xFFC7CFDC))]
        public int BackColorArgb {
            get { return mBackColor; }
            set { mBackColor = value; }
        }

        [XmlIgnore]
        [Filter(FilterKind.Appearance)]
        [Category("Appearance ")]
        [DisplayName("Background")]
        [Description("The background color of the sheet.")]
        public Color BackColor {
            // Converts the stored ARGB integer to a Color on every read.
            get { return Color.FromArgb(mBackColor); }
            // Goes through SetValue, unlike the raw BackColorArgb setter.
            set { SetValue(ref mBackColor, value.ToArgb()); }
        }

        [XmlIgnore]
        public Shortcut Shortcut {
            get {
                // The index among sibling pages selects the keyboard shortcut.
                int index = this.getParentIndex<MeasurementPage>();
                // Relies on CtrlShiftF1 to CtrlShiftF12 having consecutive enum values: index 0
                // gives Ctrl+Shift+F1 and index 11 gives Ctrl+Shift+F12. Indexes of 12 and above
                // get no shortcut.
                return index < 12 ? ((Shortcut)((int)Shortcut.CtrlShiftF1 + this.getParentIndex<MeasurementPage>())) : Shortcut.None;
            }
        }

        [Category("Appearance ")]
        [DisplayName("Tab Background Color")]
        [DefaultValue(0)]
        public int TabBackgroundColor {
            get {
                return this.mTabBackgroundColor;
            }
            set {
                SetValue(ref this.mTabBackgroundColor, value, false);
            }
        }

        [Category("Appearance ")]
        [DisplayName("Tab Foreground Color")]
        [DefaultValue(0)]
        public int TabForegroundColor {
            get {
                return this.mTabForegroundColor;
            }
            set {
                SetValue(ref this.mTabForegroundColor, value, false);
            }
        }

        /// <summary>
        /// Comparator to compare to measurementsignals and return their order of insertion in the measurement page. 
        /// It sorts by type, Analog inputs first, analog outputs second ... and finally by name.
        /// </summary>
        private static int sortSensors(MeasurementSourceBase a, MeasurementSourceBase b) {
            // Orders by runtime type name first and then by sensor name.
            string typeA = a.GetType().Name;
            string typeB = b.GetType().Name;
            // We want to separate output channels from inputs
            // and output shoud come last

            int v = typeB.CompareTo(typeA);
            if (v == 0) {
                return a.Name.CompareTo(b.Name);
            }
            return v;
        }

        /// <summary>
        /// Creates all the container dedicated for sensors.
        /// </summary>
        /// <returns>The number of inserted elements.</returns>
        private static int createSensorsChannels(ref Point location, Size size, List<PinChannelMsi> channels, MeasurementContainerElement container, bool dontIncludeFiltered,string defUnitDefault,int[] cellWidth) {

            // Stacks one channel cell per row. Because location is passed by reference, the caller
            // sees the row below the last cell. Example: three channels with cell height 20
            // starting at y 0 leave y at 60 and return 3.
            int insertedElementCount = 0;
            for (int j = 0; j < channels.Count; j++) {
                PinChannelMsi ch = channels[j];
                switch (ch.Type) {
                    // Filtered raw and physical channels are skipped entirely when
                    // dontIncludeFiltered is set; they take no row and are not counted.
                    case ChannelType.RawFiltered:
                    case ChannelType.PhysicalFiltered:
                        if (dontIncludeFiltered) continue;
                        break;
                }
                string chName = ch.Name;

                // Typed channels are labelled with the description of their ChannelType. Only
                // ChannelType.Other keeps the channel's own name.
                if(ch.Type != ChannelType.Other) {
                    chName = EnumDesc.GetDescription(ch.Type);
                }

                string unit = ch.Unit;
                // A unit equal to the configured default unit text is shown as empty.
                if (defUnitDefault == unit) {
                    unit = string.Empty;
                }
                Rectangle rect = new Rectangle(location, size);
                MeasurementChannelElement ntouters = new MeasurementChannelElement(chName,ch.Description, rect, unit,cellWidth,ch.getFormatValueDecimalCount(),ch.Min,ch.Max);

                container.AddBoxElement(ntouters);

                // The link from the new cell to its channel is registered with the Added action.
                mBox.addLink(new Link(ntouters.Id, ch.Id), LinkAction.Added, false);
                location.Y += size.Height;
                // The returned count feeds the container height computed in createSensors.
                insertedElementCount += 1;
            }
            return insertedElementCount;
        }

        /// <summary>
        /// Builds one numeric up/down cell per characteristic in a column. When a calibration data
        /// array is given, it also adds an array cell below the calibration parameter. Location
        /// advances by reference just as in createSensorsChannels.
        /// </summary>
        private static int createSensorsCharacteristics(MeasurementSourceBase sensor, ref Point location, Size size, List<Characteristic> characteristics, MeasurementContainerElement container, int[] cellWidth, CharacteristicECU calibrationDataArray,int arrayIndexIntoDataArray) {

            int insertedElementCount = 0;

            string charName;
            bool isCalibPara = false;
            string unit;
            uint decimalCount;
            int currentArrayIndex = arrayIndexIntoDataArray;
            Rectangle rect;

            string defUnitDefault = RcSettings.Default.strDefUnitDefault;

            for (int j = 0; j < characteristics.Count; j++) {
                Characteristic chara = characteristics[j];

                charName = chara.Name;
                // Removes the sensor name plus one separator character from the front. For a
                // sensor "S1", a characteristic named "S1.ADJ_VAL" becomes "ADJ_VAL".
                charName = charName.Substring(sensor.Name.Length + 1, charName.Length - (sensor.Name.Length + 1));

                if (charName == "ADJ_VAL") {
                    isCalibPara = true;
                }

                // For the calibration parameter the sensor's unit is shown instead of the
                // characteristic's.
                unit = isCalibPara == true ? sensor.Unit : chara.Unit;
                if (defUnitDefault == unit) {
                    unit = string.Empty;
                }

                decimalCount = chara.getFormatValueDecimalCount();

                rect = new Rectangle(location, size);
                // Create the characteristic control
                MeasurementNumericUpDownElement mn = new MeasurementNumericUpDownElement(charName, chara.Description,unit, rect, cellWidth, decimalCount, chara.getIncrements(),chara.isVerbalConversion());
                container.AddBoxElement(mn);

                insertedElementCount += 1;

                mBox.addLink(new Link(mn.Id, chara.Id), LinkAction.Added, false);

                // The extra array cell is only created when a calibration data array was supplied.
                if(calibrationDataArray != null) {
                    if (isCalibPara == true) {
                        location.Y += size.Height;
                        rect = new Rectangle(location, size);
                        // The cell shows element currentArrayIndex of the array, and the index
                        // then advances, so further calibration cells in this call read the
                        // following array entries.
                        MeasurementSingleArrayCell mR = new MeasurementSingleArrayCell(App.Properties.Resources.strCalibValuMeasName, calibrationDataArray.Description,rect, unit, cellWidth, decimalCount, currentArrayIndex++);
                        container.AddBoxElement(mR);
                        insertedElementCount += 1;

                        // This array cell is linked to the array characteristic, not to the
                        // parameter.
                        mBox.addLink(new Link(mR.Id, calibrationDataArray.Id), LinkAction.Added, false);
                    }
                }

                // Every characteristic advances one row; the calibration cell adds a second row
                // before this one.
                location.Y += size.Height;
            }
            return insertedElementCount;
        }

        /// <summary>
        /// Creates the macros of the sensor channels
        /// </summary>
        /// <param name="sensor">the sensor the characteristic belongs to</param>
        /// <param name="location">where to draw them</param>
        /// <param name="size">the size of the control</param>
        /// <param name="characteristics">all the characteristics of the sensor</param>
        /// <param name="container">destination, where to add the control.</param>
        private static void createSensorsMacros(MeasurementSourceBase sensor, ref Point location, Size size, List<Characteristic> characteristics, MeasurementContainerElement container, bool addGapBetweenMacroButtons, ref bool macroAdded) {
            // With a gap requested, the first button starts one row lower.
            if (addGapBetweenMacroButtons) {
                location.Y += size.Height;
            }
            for (int j = 0; j < characteristics.Count; j++) {
                Characteristic chara = characteristics[j];
                // Only characteristics that have a macro characteristic produce a button.
                Characteristic macroChara = sensor.getMacroCharacteristic(chara);
                if (macroChara != null) {
                    string macroName = macroChara.Name;
                    // Only dynamic macro characteristics have the sensor prefix removed from their
                    // name.
                    if (macroChara is CharacteristicDynamic) {
                        macroName = macroName.Substring(sensor.Name.Length + 1, macroName.Length - (sensor.Name.Length + 1));
                    }
                    int macroNumber = -1;
                    // The macro number is the last character of the A2L name. For example, a name
                    // ending in "3" gives 3 and passes 2 to the button; a non-digit gives -1 and
                    // passes -2.
                    if (!int.TryParse(chara.A2LName.Substring(chara.A2LName.Length - 1, 1), out macroNumber)) {
                        macroNumber = -1;
                    }
                    Rectangle r = new Rectangle(location, size);
                    MeasurementLoggerMacro button = new MeasurementLoggerMacro(macroName, macroChara.Description, r, macroNumber - 1);
                    container.AddBoxElement(button);
                    if (addGapBetweenMacroButtons) {
                        location.Y += size.Height;
                    }

                    mBox.addLink(new Link(button.Id, macroChara.Id), LinkAction.Added, false);

                    // Only ever set to true here; it is never cleared.
                    macroAdded = true;
                }
                // The row advances for every characteristic, with or without a button, so buttons
                // stay level with their characteristic rows in the column to the left.
                location.Y += size.Height;
            }
        }

        /// <summary>
        /// Return the rects of the controls having the same parent as the MeasurementElements.
        /// </summary>
        private static List<Rectangle> getDirectChildRectangles(BoxElement parent) {
            // Collects the pixel bounds of the direct measurement children that getStartPosition
            // tests against.
            List<Rectangle> directChildRectangles = new List<Rectangle>();
            List<MeasurementElement> measurementElements = parent.getDirectBoxElementList<MeasurementElement>();

            for (int i = 0; i < measurementElements.Count; i++) {
                MeasurementElement me = measurementElements[i];
                // Skips the parent itself in case it appears in its own direct list.
                if (!ReferenceEquals(parent, me)) {
                    directChildRectangles.Add(me.BoundsPixel);
                }
            }
            return directChildRectangles;
        }

        /// <summary>
        /// Determines whether a rectangle intersects with the one followed in the list, starting at startIndex.
        /// </summary>
        /// <param name="rect">The rectangle to test</param>
        /// <param name="rects">the rectangles to test against.</param>
        /// <param name="startIndex">the start index of the rects array to perform the test.</param>
        /// <returns>The index of the first intersecting rectangle, or -1.</returns>
        private static int intersectsWith(Rectangle rect, List<Rectangle> rects, int startIndex) {
            // Linear scan starting at startIndex; it returns the first hit, not the largest
            // overlap.
            for (int i = startIndex; i < rects.Count; i++) {
                Rectangle item = rects[i];
                if (item.IntersectsWith(rect)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the start position for the provided size,so that the upper left corner of the control can be draw.
        /// To do this the collision detection is called. It adjusts the elements position depending on if the element collides with other,already added elements.
        /// </summary>
        /// <param name="size">the size of the control. </param>
        /// <param name="minimumLocation">the minimum start point. All elements are drawn right from it.</param>
        /// <returns>A point indicating the position of the control.</returns>
        internal static Point getStartPosition(BoxElement parent, Size parentSize, Size size, Point minimumLocation) {
            // Takes a fresh snapshot of the bounds of the direct children on each call.
            var existing = getDirectChildRectangles(parent);
            Rectangle r = new Rectangle(minimumLocation, size);
            int startIndex = 0;
            // Keeps moving the candidate until it intersects nothing. Rectangles that only touch
            // at an edge do not count as intersecting.
            while ((startIndex = intersectsWith(r, existing, startIndex)) != -1) {
                Rectangle existingRect = existing[startIndex];
                // If the parent is more than 25 pixels taller than the bottom of the blocking
                // rectangle, the candidate drops below it. Example: minimum (10,10), size 50x30,
                // blocker (0,0,100,40) and parent height 400 give (10,40), which only touches the
                // blocker, so (10,40) is returned.
                if (parentSize.Height > existingRect.Bottom + 25) {
                    r.Location = new Point(Math.Max(r.Left, minimumLocation.X), Math.Max(existingRect.Bottom, minimumLocation.Y));
                }
                else {
                    // Otherwise the candidate jumps right of the blocker and returns to the
                    // minimum Y.
                    r.Location = new Point(existingRect.Right, minimumLocation.Y);
                }
                // The scan restarts from the first rectangle, because the new position may hit one
                // that was already passed.
                startIndex = 0;
            }
            return r.Location;
        }
        #endregion

        #region Measurement element replacement

        /// <summary>
        /// Changes the type of an existing measurement element. Also tries to restore link configuration. 
        /// </summary>
        /// <param name="element">The existing element.</param>
        /// <param name="newType">The new element type</param>
        public void ChangeType(MeasurementElement element, Type newType) {
            //the element we have to remove in order to allow others to be added.
            BoxElement prev = BoxElement.GetParentsToRemove(new BoxElement[] { element }).FirstOrDefault() ?? element;

            //the commads that will be executed
            List<ICmd> cmds = new List<ICmd>() { new CmdRemoveNode(prev, prev.Parent) };

            //get safe links (all links for the first elem)
            var safe = BoxElement.enumerate(element).SelectMany(x => x.getLinkedElements());

            // All replacements are added to the page that contains the element, not to its old
            // container.
            var parent = element.getParent<MeasurementPage>();

            //switch type to chart? create one with all safe links
            if (newType == typeof(MeasurementZGChartElement)) {
                // safe is a deferred query over links of the element and its descendants. It is
                // evaluated here, while the command list is being built, before CmdStack runs the
                // removal.
                var lastSafe = safe.FirstOrDefault();
                var newElem = createReplacement(lastSafe);

                cmds.Add(new CmdAddNode(parent, newElem));

                //add first link, if chart is created from non-Chart
                if (lastSafe != null) {
                    // The chart gets one measurement holding the first link and keeping the
                    // element's measurement rate; further links are dropped.
                    var m = new MeasurementZGChartElement.ChartMeasurement(lastSafe as Channel, 0) { Parent = newElem, DesiredMeasurementRate = element.DesiredMeasurementRate };
                    newElem.ChildElements.Add(m);
                    cmds.Add(new CmdAddLink(m, lastSafe));
                }
            }
            else {
                //element is a chart element? add all safe links.
                if (element is MeasurementZGChartElement z) {
                    // Converting away from a chart creates one element per link, and idx shifts
                    // each copy diagonally by CtrlOffset. Example: three links give offsets of 0,
                    // 20 and 40 pixels.
                    int i = 0;
                    foreach (var item in safe) {
                        var newElem = createReplacement(item, i++);
                        cmds.Add(new CmdAddNode(parent, newElem));
                        cmds.Add(new CmdAddLink(newElem, item));
                    }
                }
                //create element and add first safe link.
                else {
                    var lastSafe = safe.FirstOrDefault();
                    var newElem = createReplacement(lastSafe);
                    cmds.Add(new CmdAddNode(parent, newElem));
                    if (lastSafe != null) {
                        cmds.Add(new CmdAddLink(newElem, lastSafe));
                    }
                }
            }            
            // Removal, additions and links run as one action list, so a single undo restores the
            // original element.
            CmdStack.add(new CmdActionList(cmds, "Changed the type of measurement element " + element.Name), true);

            // Create a new element of the requested type, copy the settings of the existing element and offset its position.
            // target is the source for the verbal display of characteristics.
            MeasurementElement createReplacement(BoxElement target, int idx = 0) {
                // Requires newType to be a MeasurementElement with a public parameterless
                // constructor.
                MeasurementElement newElem = (MeasurementElement)Activator.CreateInstance(newType);
                newElem.Location = element.Location;
                newElem.Name = element.Name;
                newElem.Description = element.Description;
                newElem.TitleFont = element.TitleFont;
                newElem.ForeColor = element.ForeColor;
                newElem.BackColor = element.BackColor;
                newElem.MissingDataSourceColor = element.MissingDataSourceColor;
                newElem.FontAutoSize = element.FontAutoSize;
                newElem.TextAlign = element.TextAlign;
                // Copies the rate silently.
                newElem.SetRateSilent(element.DesiredMeasurementRate);

                newElem.Location = new Point(newElem.Location.X + idx * CtrlOffset, newElem.Location.Y + idx * CtrlOffset);

                if (newElem is MeasurementZGChartElement) {
                    // Charts, channel and numeric elements get a fully opaque copy of the old
                    // background, while knobs and gauges below get a fully transparent one.
                    newElem.BackColor = Color.FromArgb(255, element.BackColor);
                }

                else if (newElem is MeasurementChannelElement) {
                    newElem.Title = element.Title;
                    newElem.BackColor = Color.FromArgb(255, element.BackColor);
                }
                else if (newElem is MeasurementNumericUpDownElement num) {
                    num.Title = element.Title;
                    newElem.BackColor = Color.FromArgb(255, element.BackColor);
                    if (target is Characteristic c) {
                        // A verbal characteristic switches the numeric element to combo display.
                        num.DisplayAsCombo = c.IsVerbal;
                    }
                }
                else if (newElem is MeasurementKnobElement || newElem is MeasurementGaugeElement) {
                    newElem.Title = element.Title;
                    newElem.BackColor = Color.FromArgb(0, element.BackColor);
                }
                else {
                    // Any other type keeps the old background exactly as copied above and only
                    // takes over the title.
                    newElem.Title = element.Title;
                }
                return newElem;
            }
        }
        #endregion
        #region Create Elements
        /// <summary>
        /// Creates multiple measurement elements at the position and sets them accordingly. 
        /// Also adds link from the created elements to the elementLabels
        /// </summary>
        internal static void createElements(BoxElement parent, Size parentSize, BoxElementSet elementLabels, Point preferredPosition, Type preferredContainer, MeasurementContainerListElement selectedControl, object groupTag, System.Collections.Generic.List<ICmd> cmds, bool executeCommands) {
            // Builds commands for each dragged item that implements IDragDropType and, when
            // executeCommands is set, pushes them as one undoable action. globalParent is the list
            // container currently being filled, elementCount counts containers and elements, and
            // globalIndex counts top-level controls to step their positions diagonally.
            MeasurementElement createdControl;
            MeasurementElement globalParent = null;
            int elementCount = 0, globalIndex = 0;
            int curMeasTableCntrCount = 0;
            // Starting from a selected list container continues filling it. Its children plus one
            // stand in for the count, and the first new top-level control starts one diagonal step
            // in.
            if (null != selectedControl) {
                globalParent = selectedControl;
                elementCount = selectedControl.ChildElements.Count + 1;
                globalIndex = 1;
            }

            MeasurementCharsContainer charCont = null;
            MeasurementZGChartElement chart = null;
            var existing = getDirectChildRectangles(parent);
            var dragDropItems = elementLabels.Keys.OfType<IDragDropType>();
            foreach (var item in dragDropItems) {
                createdControl = null;
                DragType dragType = item.getDragType();
                switch (dragType) {
                    case DragType.Channel:
                        if (null == preferredContainer || preferredContainer == typeof(MeasurementContainerListElement)) {
                            // only create a new table if the maximum number (MaxElemMeasurementList) of elements is reached in one measurement table.
                            if (!(globalParent is MeasurementContainerListElement) || (elementCount % MaxElemMeasurementList) == 0) {
                                globalParent = new MeasurementContainerListElement();
                                // Index 0 inserts new top-level controls at the start of the
                                // page's children.
                                cmds.Add(new CmdAddNode(parent, globalParent, 0));
                                // After a new list is created, later elements go straight into its
                                // child collection instead of through separate commands.
                                selectedControl = null;
                                elementCount++;
                                globalParent.setUserDefaults();
                                globalParent.Location = getOffsetPosition(preferredPosition, globalIndex);
                                existing.Add(globalParent.BoundsPixel);
                                globalIndex++;
                            }
                            createdControl = new MeasurementChannelElement(item.Name);
                            createdControl.setUserDefaults();
                            if (null != globalParent && null == selectedControl) {
                                createdControl.Parent = globalParent;
                                // Elements of a list created in this call are attached directly,
                                // because that list's own add command carries them in.
                                globalParent.ChildElements.Add(createdControl);
                            }
                            else {
                                // Elements added to an already existing selected list need their
                                // own add command.
                                cmds.Add(new CmdAddNode(globalParent, createdControl));
                            }
                            elementCount++;
                        }
                        else if (preferredContainer == typeof(MeasurementZGChartElement)) {
                            // At most one chart is created per call; every channel dropped with
                            // the chart preference goes into it.
                            if (chart == null) {
                                chart = new MeasurementZGChartElement();
                                cmds.Add(new CmdAddNode(parent, chart, 0));
                                chart.setUserDefaults();
                                // Unlike the other controls, the chart is placed by the collision
                                // search rather than by a diagonal offset.
                                chart.Location = getStartPosition(parent, parentSize, chart.Size, preferredPosition);
                            }

                            // The running element count serves as the index of each chart
                            // measurement, and its link is added here because createdControl stays
                            // null on this path.
                            var m = new MeasurementZGChartElement.ChartMeasurement(item as Channel, elementCount);
                            chart.AddBoxElement(m);
                            cmds.Add(new CmdAddLink(m, item as BoxElement));
                            elementCount++;
                        }
                        else {
                            // Any other preferred type gets one new top-level instance per
                            // channel.
                            cmds.Add(new CmdAddNode(parent, createdControl = (MeasurementElement)Activator.CreateInstance(preferredContainer), 0));
                            createdControl.setUserDefaults();
                            elementCount++;
                            createdControl.Location = getOffsetPosition(preferredPosition, globalIndex);
                            existing.Add(createdControl.BoundsPixel);
                            globalIndex++;
                        }
                        break;
                    case DragType.SingleValue:
                    case DragType.String:
                        if (null == preferredContainer || preferredContainer == typeof(MeasurementContainerListElement)) {
                            if (!(globalParent is MeasurementContainerListElement) || (elementCount % MaxElemMeasurementList) == 0) {
                                cmds.Add(new CmdAddNode(parent, globalParent = new MeasurementContainerListElement(), 0));
                                selectedControl = null;
                                elementCount++;
                                globalParent.setUserDefaults();
                                globalParent.Location = getOffsetPosition(preferredPosition, globalIndex);
                                existing.Add(globalParent.BoundsPixel);
                                globalIndex++;
                            }
                            Characteristic c = item as Characteristic;
                            // Single values become numeric elements, using the characteristic's
                            // verbal flag, and strings become string elements.
                            createdControl = dragType == DragType.SingleValue ? new MeasurementNumericUpDownElement(item.Name, c.IsVerbal) : new MeasurementStringElement(item.Name);
                            createdControl.setUserDefaults();
                            if (null != globalParent && null == selectedControl) {
                                createdControl.Parent = globalParent;
                                globalParent.ChildElements.Add(createdControl);
                            }
                            else {
                                cmds.Add(new CmdAddNode(globalParent, createdControl));
                            }
                            elementCount++;
                        }
                        else {
                            // A numeric preference needs the characteristic's name and verbal
                            // flag, so it is not built through Activator.
                            if (preferredContainer == typeof(MeasurementNumericUpDownElement)) {
                                Characteristic c = item as Characteristic;
                                createdControl = new MeasurementNumericUpDownElement(c.Name, c.IsVerbal);
                            }
                            else {
                                createdControl = (MeasurementElement)Activator.CreateInstance(preferredContainer);
                            }
                            cmds.Add(new CmdAddNode(parent, createdControl, 0));
                            elementCount++;
                            createdControl.setUserDefaults();
                            createdControl.Location = getOffsetPosition(preferredPosition, globalIndex);
                            existing.Add(createdControl.BoundsPixel);
                            globalIndex++;
                        }
                        break;
                    case DragType.Macro:
                        // Each macro becomes its own button at the next diagonal position.
                        cmds.Add(new CmdAddNode(parent, createdControl = new MeasurementButtonElement(item.Name), 0));
                        createdControl.setUserDefaults();
                        createdControl.Location = getOffsetPosition(preferredPosition, globalIndex);
                        globalIndex++;
                        elementCount++;
                        existing.Add(createdControl.BoundsPixel);
                        break;
                    case DragType.ValueBlock:
                    case DragType.Curve:
                    case DragType.Map:
                        // Value blocks, curves and maps share one characteristics container per
                        // call.
                        if (null == charCont) {
                            charCont = new MeasurementCharsContainer();
                            cmds.Add(new CmdAddNode(parent, charCont, 0));
                            charCont.setUserDefaults();
                            charCont.Location = getOffsetPosition(preferredPosition, globalIndex);
                        }
                        // Items beyond MaxElemMap are skipped without a message; they are not
                        // counted either.
                        if (curMeasTableCntrCount < MaxElemMap) {
                            // Only maps become map tables; value blocks and curves both become
                            // curve tables.
                            var cg = dragType == DragType.Map ? MeasurementCharsContainer.CharMap.FromCharacteristic(item as Characteristic) : MeasurementCharsContainer.CharCurve.FromCharacteristic(item as Characteristic);
                            charCont.AddBoxElement(cg);
                            cmds.Add(new CmdAddLink(cg, item as BoxElement));
                            elementCount++;
                            curMeasTableCntrCount++;
                        }
                        break;
                    default:
                        // Any other drag type aborts the call with an exception naming that type.
                        throw new NotSupportedException(item.getDragType().ToString());
                }

                // For list and standalone controls, the link goes from the created control to the
                // dragged item. Chart and table entries were linked above.
                if (null != createdControl) {
                    cmds.Add(new CmdAddLink(createdControl, item as BoxElement));
                }
            }
            // Nothing is pushed when no element was counted or the caller keeps the commands to
            // run them itself. The group tag is attached to the action list.
            if ((elementCount > 0) & executeCommands) {
                var c = new CmdActionList(cmds, "Added new measurement element(s).");
                c.Group = groupTag;
                CmdStack.add(c, true);
            }

            // Position of a new control, shifted diagonally by the number of controls added so far.
            Point getOffsetPosition(Point minimumLocation, int controlsAdded) {
                // Example: minimum (100,50) with two controls already placed gives (140,90).
                return new Point(minimumLocation.X + controlsAdded * CtrlOffset, minimumLocation.Y + controlsAdded * CtrlOffset);
            }
        }
        #endregion

        /// <summary>
        /// Creates the sensor and CAN channel containers for all elements assigned to this sheet.
        /// </summary>
        /// <param name="sheetElements">the elements that may be shown on a measurement sheet</param>
        public void createFromSheetElements(System.Collections.Generic.List<IMeasSheetDefinition> sheetElements) {
            // Collects the sensors and CAN channels whose MeasSheet equals this sheet's name.
            List<MeasurementSourceBase> pageSensors = new List<MeasurementSourceBase>();
            List<ChannelCan> pageCANChannels = new List<ChannelCan>();

            // The walk runs backwards, so the lists start in reverse order; the sensor list is
            // sorted afterwards.
            for (int i = sheetElements.Count - 1; i >= 0; i--) {
                IMeasSheetDefinition definition = sheetElements[i];
                if ((definition != null ? definition.MeasSheet : null) != mName) {
                    continue;
                }
                // A definition that is a sensor is never also considered as a CAN channel.
                MeasurementSourceBase sensor = definition as MeasurementSourceBase;
                if (sensor != null) {
                    pageSensors.Add(sensor);
                    continue;
                }
                ChannelCan canChannel = definition as ChannelCan;
                if (canChannel != null) {
                    pageCANChannels.Add(canChannel);
                }
            }

            Point containerLocation = Point.Empty;
            // Sensors are laid out first. containerLocation comes back below the last sensor row,
            // so the CAN container starts underneath.
            createSensors(pageSensors, ref containerLocation);
            // Without CAN channels, no CAN container is created at all.
            if (pageCANChannels.Count == 0) {
                return;
            }
            createCANChannels(pageCANChannels, ref containerLocation);
        }

        /// <summary>
        /// Create all the controls needed to be able to visualize the sensor information.
        /// </summary>
        /// <param name="pageSensors">all the sensors stored in the measurement sheet</param>
        /// <param name="containerLocation">where to place to the sensors controls</param>
        private void createSensors(System.Collections.Generic.List<MeasurementSourceBase> pageSensors, ref Point containerLocation) {

            // Sorts with sortSensors, which orders by type name and then by name.
            pageSensors.Sort(sortSensors);

            Point curContainerLocation = containerLocation;
            Size cellSize = RcSettings.Default.ShSensorCell;          

            // Label and unit column widths come from percentage settings. Example: a 200 pixel
            // cell with a 50% label setting gives a 100 pixel label column.
            int[] cellWidth = new int[]{
                (int)(cellSize.Width * RcSettings.Default.ShSensorsLabelWidth / 100.0),
                (int)(cellSize.Width * RcSettings.Default.ShSensorsUnitWidth / 100.0)};

            int numericBoxWidth = (int)(cellSize.Width*0.6);
            int cellWidthMacroNmb = (int)(cellSize.Width * 0.2);

            int[] cellWidthBtn = new int[]{
                (int)(cellSize.Width*RcSettings.Default.ShSensorsLabelWidth/100.0),
                (int)(cellSize.Width*RcSettings.Default.ShSensorsUnitWidth/100.0)};

            Size macroBtnSize = new Size(mMacroButtonSize, RcSettings.Default.ShSensorCell.Height);

            // Collects sensors marked active; they are handled after the layout.
            Dictionary<MeasurementSourceBase,bool> active = new Dictionary<MeasurementSourceBase,bool>();
            Point curSensorLoc = Point.Empty;
            int sensorsPerLine = RcSettings.Default.ShSensorsColumnCount;
            Rectangle meascontainerLocation = Rectangle.Empty;
            int maxSensorHeight = 0;

            var addFilterChan = !RcSettings.Default.ShIncludeFilteredChannels;
            var defUnitDefault = RcSettings.Default.strDefUnitDefault;

            for (int indexSensor = 0; indexSensor < pageSensors.Count; indexSensor++) {
                MeasurementSourceBase sensor = pageSensors[indexSensor];

                if (sensor.IsMarkedAsActive) {
                    active[sensor] = true;
                }

                AnalogInputSource ais = sensor as AnalogInputSource;
                meascontainerLocation = default(Rectangle);

                // The header shows "name - template" when a sensor template is set, and otherwise
                // just the name.
                string sensorTemplateText = string.IsNullOrEmpty(sensor.SensorTemplate) ? "{0}" : "{0} - {1}";
                sensorTemplateText = string.Format(sensorTemplateText, sensor.Name, sensor.SensorTemplate);

                // The container starts with maximal bounds and gets its real bounds once its
                // children are counted.
                MeasurementContainerElement container = new MeasurementContainerElement(sensorTemplateText, ais != null ? ais.SensorTemplateBNumber : string.Empty, new Rectangle(0, 0, int.MaxValue, int.MaxValue));

                //get the calibration data array
                CharacteristicECU calibrationDataArray = null;
                int calibrationParaIndex = -1; 
                
                //get the data from the sensor
                List<PinChannelMsi> chanList;
                List<Characteristic> charaList;
                // The sensor supplies its channels, its characteristics and, by reference, the
                // calibration array and start index.
                sensor.getItemsForMeasPage(out chanList,out charaList,ref calibrationDataArray,ref calibrationParaIndex);

                Point containerLocationNew = curSensorLoc;

                // Channels fill the first column, starting at curSensorLoc, which stays at the
                // origin throughout.
                int insertedElementCount = createSensorsChannels(ref containerLocationNew, cellSize,chanList, container, addFilterChan,defUnitDefault,cellWidth);

                // Characteristics fill the second column and restart at the top row.
                containerLocationNew.X += cellSize.Width;
                containerLocationNew.Y = curSensorLoc.Y;

                int insertedElementCount2 = createSensorsCharacteristics(sensor, ref containerLocationNew, cellSize, charaList, container, cellWidthBtn, calibrationDataArray, calibrationParaIndex);

                // Macro buttons fill the third column, again from the top row, and are not
                // gap-separated.
                containerLocationNew.X += cellSize.Width;
                containerLocationNew.Y = curSensorLoc.Y;

                bool macroAdded = true;
                createSensorsMacros(sensor, ref containerLocationNew, macroBtnSize, charaList, container, false, ref macroAdded);

                meascontainerLocation.Location = curContainerLocation;
                // Width is two cells plus the macro column and 4 pixels when macroAdded is set.
                meascontainerLocation.Width = (2*cellSize.Width) + (macroAdded ? macroBtnSize.Width+4 : 0);
                // Height is the longer of the channel and characteristic columns plus the header.
                // Example: 3 channels and 5 characteristic cells at height 20 give 5 * 20 + 20 =
                // 120.
                meascontainerLocation.Height = (Math.Max(insertedElementCount, insertedElementCount2) * cellSize.Height) + ContainerHeaderSize;
                container.BoundsPixel = meascontainerLocation;
                maxSensorHeight = Math.Max(maxSensorHeight, meascontainerLocation.Height);
                AddBoxElement(container);

                // After every sensorsPerLine containers, a new row starts at x 0, below the
                // tallest container of the finished row. Example: heights 100, 140 and 120 with
                // three per line start the next row 140 lower.
                if ((indexSensor + 1) % sensorsPerLine == 0) {
                    curContainerLocation = new Point(0, curContainerLocation.Y + maxSensorHeight);
                    maxSensorHeight = 0;
                    // new row, update the location of all following rows.
                    if (curContainerLocation.Y > containerLocation.Y) {
                        containerLocation.Y = curContainerLocation.Y;
                    }
                }
                else {
                    curContainerLocation.X += meascontainerLocation.Width;
                }
            }

            // Accounts for a last row that did not fill up; after a full row maxSensorHeight is
            // already 0.
            if (curContainerLocation.Y + maxSensorHeight > containerLocation.Y) {
                containerLocation.Y = curContainerLocation.Y + maxSensorHeight;
            }            

            // Without active sensors, no zero point calibration button is created.
            if (active.Count == 0) return;
            MeasurementLoggerMacro macro = null;
            foreach (MeasurementSourceBase sensor in active.Keys) {
                bool needsMacro = false;
                // An adjustment offset switch decides for its sensor; without one, only PL group
                // adjustment sources need the button.
                AdjustmentOffsetSwitch aos = sensor.getDirectBoxElement<AdjustmentOffsetSwitch>();
                if (aos != null) {
                    needsMacro = aos.AdjustmentOffset;
                }
                else if (sensor is PLGroupAdjustmentChannelSource) {
                    needsMacro = true;
                }

                if (macro == null && needsMacro) {
                    // One shared button is created for the first sensor that needs it. It sits in
                    // the top row, to the right of at most sensorsPerLine containers, using the
                    // width of the last container built.
                    Rectangle macroLoc = new Rectangle(new Point(meascontainerLocation.Width * Math.Min(sensorsPerLine, pageSensors.Count), 0), mZeroPointCalibButtonSize);
                    macro = new MeasurementLoggerMacro(Resources.strZeroPointCalibration, Resources.strZeroPointCalibrationDesc, macroLoc);
                    AddBoxElement(macro);
                }

                // Once the button exists, each active sensor visited afterwards is linked to it.
                if (macro != null) {
                    addLink(new Link(macro.Id, sensor.Id), LinkAction.Added, false);
                }
            }
        }

        /// <summary>
        /// Creates the containers for the CAN IN channels. This doen in a sperate MeasurementContainerElement. 
        /// </summary>
        /// <param name="pageCANChannels"></param>
        /// <param name="containerLocation"></param>
        private void createCANChannels(System.Collections.Generic.List<ChannelCan> pageCANChannels, ref Point containerLocation) {
            // Sort() uses the default comparer of ChannelCan.
            pageCANChannels.Sort();
            Size size = RcSettings.Default.ShCANChannelCell;
            // All CAN channels share one container, which also starts with maximal bounds.
            MeasurementContainerElement container = new MeasurementContainerElement(Resources.strCANInputsContainerName,string.Empty, new Rectangle(0, 0, int.MaxValue, int.MaxValue));

            int[] cellWidth = new int[]{ 
                (int)(size.Width*RcSettings.Default.ShCANChannelsLabelWidth/100.0),
                (int)(size.Width*RcSettings.Default.ShCANChannelsUnitWidth/100.0)};

            Point curSensorLoc = Point.Empty;

            int sensorPerLine = RcSettings.Default.ShCANChannelsColumnCount;

            // Channels fill a grid row by row, with sensorPerLine cells per row.
            for (int i = 0; i < pageCANChannels.Count; i++) {
                ChannelCan chn = pageCANChannels[i];
                string unit = chn.Unit;                
                if (RcSettings.Default.strDefUnitDefault == unit) {
                    unit = string.Empty;
                }

                Rectangle loc = new Rectangle(curSensorLoc, size);
                MeasurementChannelElement mv = new MeasurementChannelElement(chn.Name, chn.Description, loc,unit,cellWidth,chn.getFormatValueDecimalCount(),chn.Min,chn.Max);
                container.AddBoxElement(mv);

                // Linked through the page's addLink overload that takes the two elements.
                addLink(mv, chn);

                if ((i + 1) % sensorPerLine == 0) {
                    curSensorLoc = new Point(0, curSensorLoc.Y + size.Height);
                }
                else {
                    curSensorLoc.X += size.Width;
                }
            }
            Rectangle meascontainerLocation = default(Rectangle);
            meascontainerLocation.Location = containerLocation;
            // Width is one cell per column actually used, so fewer channels than columns give a
            // narrower container.
            meascontainerLocation.Width = Math.Min(sensorPerLine, pageCANChannels.Count) * size.Width;
            // Height is rounded up to whole rows plus the header. Example: 7 channels, 3 per line
            // and cell height 20 give 3 rows, so 3 * 20 + 20 = 80.
            meascontainerLocation.Height = (pageCANChannels.Count / sensorPerLine + ((pageCANChannels.Count % sensorPerLine) > 0 ? 1 : 0)) * size.Height + ContainerHeaderSize;
            container.BoundsPixel = meascontainerLocation;

            // The container is added at the location createSensors left, below the sensor rows.
            AddBoxElement(container);
        }

        /// <summary>
        /// Creates multiple measurement elements at the position and sets them accordingly. 
        /// Also adds link from the created elements to the elementLabels
        /// </summary>
        public void createElements(Size size, BoxElementSet elements, Point preferredPosition, Type preferredContainer, MeasurementContainerListElement selectedControl = null, object groupTag = null) {
            // Uses a fresh command list and lets the static overload push it, so the whole drop is
            // one undo step.
            createElements(this, size, elements, preferredPosition, preferredContainer, selectedControl, groupTag, new System.Collections.Generic.List<ICmd>(), true);
        }

        /// <summary>
        /// Creates a measurement element from the specified type on the requested position.
        /// </summary>
        /// <param name="size">the size of the measurement page</param>
        /// <param name="type">the type of element.</param>
        /// <param name="position">the position.</param>
        public void createElements(Size size, Type type, Point position) {
            // Passing true allows a non-public parameterless constructor. Types that are not
            // measurement elements are silently ignored.
            var elem = Activator.CreateInstance(type, true) as MeasurementElement;
            if (elem != null) {
                elem.setUserDefaults();
                elem.Location = position;
                // The element is inserted as the first child through one undoable command.
                CmdStack.add(new CmdAddNode(this, elem, 0), true);
            }
        }

        #region IImportElement Members

        /// <summary>
        /// Pages can always be exported.
        /// </summary>
        public override bool canExport() {
            return true;
        }

        /// <summary>
        /// Dispatches to the visitor's Visit overload for a MeasurementPage and returns its result.
        /// </summary>
        public T Accept<T>(IImportVisitor<T> visitor) {
            return visitor.Visit(this);
        }
        #endregion
    }
}
