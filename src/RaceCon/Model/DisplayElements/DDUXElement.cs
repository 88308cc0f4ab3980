/*
 * Represents one control placed on a display page in the editor. It keeps the control's settings
 * in a property dictionary, writes them out as a Control XML element, and draws itself with a
 * selection frame and resize handles. It also offers context-menu commands for visibility and
 * stacking order, and these edits are wrapped in commands pushed on CmdStack rather than applied
 * directly. Changes inside the property dictionary come back through PropertiesPropertyChanged as
 * model change notifications, except during deserialization. On load, checkProjectLoadState
 * rebinds and renames properties, and SynchronizeWithToolbox aligns the property set with the
 * toolbox definition of the control type.
 */
namespace RaceCon.Model.DisplayElements
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using App.Properties;
    using Common;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
    using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
    using Licensing;
    using Model.Devices;
    using Model.Signals.Transformations;
    using DraroTorRaceCon.DDUXEditor;
    using DraroTorRaceCon.DDUXEditor.Interfaces;
    using DraroTorRaceCon.DDUXEditor.Model;
    using DraroTorRaceCon.DDUXEditor.Model.Types;
    using IMainView = RaceCon.GuiLayer.IMainView;
    using XmlWriter=System.Xml.XmlWriter;
    using System.Data;
    using static RaceCon.Common.MS6DeviceDescription;

    public class DDUXElement : SingleChannelReference, IDisplayXmlWriter, IImportElement
    {
        /// <summary>
        /// Side length in pixels of each square resize handle. It is also the distance by which
        /// corner handles sit outside the element's bounds.
        /// </summary>
        public const int GRAB_EDGE = 8;

        private static readonly Size GRAB_SIZE = new Size(GRAB_EDGE, GRAB_EDGE);

        /// <summary>
        /// Property names left out of the per-property XML in SerializeTo. SerializeTo already
        /// writes the template and the bounds as attributes of the Control element.
        /// </summary>
        protected static string[] TypesToIgnoreOnSerializing = new [] { "TypeOfDisplayElement", "TemplateOfCtrl", "bounds" };

        /// <summary>
        /// Backing store for Properties. Replace it only through the setter, so that the change
        /// handler moves with it.
        /// </summary>
        private PropertyDictionary mProperties;

        public override bool canExport()
        {
            return true;
        }

        /// <summary>
        /// Empty until the two-argument constructor or setNewName assigns a valid name.
        /// </summary>
        private string mName = string.Empty;

        bool mVisible = true;

        public DDUXElement() {}

        /// <summary>
        /// NamePrefix is virtual, so a subclass's prefix is used when the first unique name is
        /// built. The properties go through the setter, which subscribes this element to their
        /// change events.
        /// </summary>
        public DDUXElement(PropertyDictionary properties, BoxElement parentUsedForValidName) 
        {
            mName = GetValidName(NamePrefix, parentUsedForValidName);
            Properties = properties;
        }

        /// <summary>
        /// Writes the template, the caller's index and the name as attributes, then the bounds
        /// split into x, y, w and h, then every other property as its own XML. Example: bounds
        /// 10,20,100,40 give x="10" y="20" w="100" h="40". Properties must hold TemplateOfCtrl and
        /// bounds for this to work.
        /// </summary>
        public virtual void SerializeTo(XmlWriter tw, int index)
        {
            tw.WriteStartElement("Control");
            tw.WriteAttributeString("template", ((ElementProperty<string>) Properties["TemplateOfCtrl"]).Value);
            tw.WriteAttributeString("idx", index.ToString());
            tw.WriteAttributeString("name", mName);

            Rectangle rect = Bounds;
            tw.WriteAttributeString("x", rect.X.ToString());
            tw.WriteAttributeString("y", rect.Y.ToString());
            tw.WriteAttributeString("w", rect.Width.ToString());
            tw.WriteAttributeString("h", rect.Height.ToString());

            foreach (var keyValuePair in Properties)
                if (!TypesToIgnoreOnSerializing.Contains(keyValuePair.Key))
                    keyValuePair.Value.ToXml(tw);

            tw.WriteEndElement();
        }

        public override string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                // For protected elements the assignment is silently ignored and their visibility
                // stays as it is.
                if (IsProtected(false))
                    return;

                this.SetValue(ref mVisible, value, false);
            }
        }

        /// <summary>
        /// Browsable(false) keeps this out of the property grid. BeforeCopySingleExecute sets it.
        /// </summary>
        [Browsable(false)]
        public string CopyDisplayDirectoryPath { get; set; }
    
        protected override RaceCon.FunctionLayer.BoxModel.NameUniqueType NameUniqueType
        {
            get
            {
                return RaceCon.FunctionLayer.BoxModel.NameUniqueType.TypeGroupDDUXElement;
            }
        }

        /// <summary>
        /// The requested name is passed through GetValidName against the parent, so the stored name
        /// can differ from newName. Success is reported in every case.
        /// </summary>
        public sealed override bool setNewName(string newName)
        {
            mName = GetValidName(newName, Parent);
            return true;
        }

        /// <summary>
        /// Pasting onto a display element is handed to its parent container. With no parent,
        /// nothing happens.
        /// </summary>
        public override void paste(List<BoxElement> elements)
        {
            if (Parent != null)
                Parent.paste(elements);
        }

        /// <summary>
        /// After the base linking, a property whose key equals the linked element's name resends
        /// its data without value validation.
        /// </summary>
        public override void setPropsToLinkedElement(BoxElement element)
        {
            base.setPropsToLinkedElement(element);

            if (Properties.ContainsKey(element.Name))
                Properties[element.Name].SendDataWithoutValueValidation();
        }

        /// <summary>
        /// Picks the label in this order: the name when there are no properties, the template for
        /// controls without a channel input, the display type when the channel has no name, and
        /// otherwise "type (channel)".
        /// </summary>
        public override string GetDeleteMessageName()
        {
            if (Properties == null)
                return Name;

            if (!Properties.ContainsKey("ChInput"))
                return Properties["TemplateOfCtrl"].GetValue.ToString();

            ElementProperty<ChannelType> channelProperty = Properties["ChInput"] as ElementProperty<ChannelType>;
            if (string.IsNullOrEmpty(channelProperty?.Value.Name))
                return Properties["TypeOfDisplayElement"].GetValue.ToString();

            return string.Format("{0} ({1})", Properties["TypeOfDisplayElement"].GetValue, channelProperty.Value.Name);
        }

        public override RaceCon.Model.VisibilityType getVisibilityType(bool testHidden = true)
        {
            // Any visibility other than None is reported as DataView.
            VisibilityType visibilityType = base.getVisibilityType(testHidden);

            return ((visibilityType == VisibilityType.None) ? VisibilityType.None : VisibilityType.DataView);
        }

        public override Image getImageSmall2D()
        {
            return Resources.numeric_16;
        }

        public override DeviceConfigurationPart getDeviceConfigurationPart()
        {
            return DeviceConfigurationPart.Display;
        }

        public sealed override LinkType getLinkType()
        {
            return LinkType.Destination;
        }

        /// <summary>
        /// Protected elements can be neither deleted nor copied.
        /// </summary>
        public sealed override bool canDelete()
        {
            return !IsProtected(false);
        }

        public sealed override bool canCopy()
        {
            return !IsProtected(false);
        }

        public sealed override bool isNameEditable()
        {
            return false;
        }

        /// <summary>
        /// Starts from the base items plus delete, cut/copy, paste and properties. Display-specific
        /// items are added only for unprotected elements while the main view shows the display
        /// ribbon page.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> toolStrips = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, toolStrips);

            // The main form is looked up by name among the open forms. If it is absent, no
            // display-specific items are added.
            IMainView mainView = Application.OpenForms["MainView"] as IMainView;
            if (!IsProtected(false) && (mainView != null) && mainView.CurrentPageType == RibbonPageType.DisplayView)
            {
                PlatformLoggerPPM2 platformLogger = this.getParent<PlatformLoggerPPM2>();
                DISPLAY displayFeatures = (platformLogger != null) ? platformLogger.DLP.Features.Display : null;
                List<DDUXElement> selectedDisplayElements = SelectionController.SelectedElements.getElements<DDUXElement>();

                // The visibility commands need a display feature set whose Version is at least 2
                // and whose Subversion is at least 1. Every item is inserted at index 0, so the
                // result reads Invisible, Visible, separator, above the earlier items.
                if ((displayFeatures != null) && (displayFeatures.Version >= 2) && (displayFeatures.Subversion >= 1))
                {
                    toolStrips.Insert(0, new ToolStripSeparator());
                    // Show is enabled when at least one selected element is hidden. Hide is
                    // enabled when at least one is visible.
                    toolStrips.Insert(0, new ToolStripMenuItem(Resources.strCmsVisible, Resources.ddux_visible, OnVisibleClicked) {Enabled = selectedDisplayElements.FirstOrDefault(x => x != null && !x.Visible) != null});
                    toolStrips.Insert(0, new ToolStripMenuItem(Resources.strCmsInvisible, Resources.ddux_visibility_off, OnInvisibleClicked) {Enabled = selectedDisplayElements.FirstOrDefault(x => x != null && x.Visible) != null});
                }

                ToolStripMenuItem arrangement = new ToolStripMenuItem(Resources.strCmsArrangement);

                // The page's direct display children in stacking order: index 0 is the backmost
                // element and the last index the frontmost.
                List<DDUXElement> childElements = this.getParent<DisplayPageBase>().getDirectBoxElementList<DDUXElement>();

                toolStrips.Insert(0, new ToolStripSeparator());
                arrangement.DropDownItems.Insert(0, new ToolStripMenuItem(Resources.strCmsSendToBack, Resources.SendToBack, OnSendToBackClicked) { Enabled = selectedDisplayElements.Count > 0 && selectedDisplayElements.Where((t, i) => !selectedDisplayElements.Contains(childElements[i])).Any() });
                // Send Backward is disabled when the backmost child is selected, so
                // OnSendBackwardClicked is never asked to move an element from index 0 to -1.
                // Bring Forward is likewise disabled when the frontmost child is selected.
                arrangement.DropDownItems.Insert(0, new ToolStripMenuItem(Resources.strCmsSendBackward, Resources.ddux_forward, OnSendBackwardClicked) { Enabled = selectedDisplayElements.Count > 0 && !selectedDisplayElements.Contains(childElements.First()) });
                arrangement.DropDownItems.Insert(0, new ToolStripMenuItem(Resources.strCmsBringForward, Resources.ddux_backward, OnBringForwardClicked) { Enabled = selectedDisplayElements.Count > 0 && !selectedDisplayElements.Contains(childElements.Last()) });
                // Inserted last at index 0, this item appears first. The submenu therefore reads
                // Bring to Front, Bring Forward, Send Backward, Send to Back, and the submenu sits
                // above a separator at the top of the menu.
                arrangement.DropDownItems.Insert(0, new ToolStripMenuItem(Resources.strCmsBringToFront, Resources.BringToFront, OnBringToFrontClicked) { Enabled = selectedDisplayElements.Count > 0 &&  selectedDisplayElements.Where((t, i) => !selectedDisplayElements.Contains(childElements[childElements.Count - 1 - i])).Any() });

                toolStrips.Insert(0, arrangement);
            }

            return toolStrips;
        }

        public void OnVisibleClicked(object sender, EventArgs e)
        {
            // Gathers the unprotected display elements in the whole current selection, which may
            // include elements other than this one.
            List<DDUXElement> selectedElements = new List<DDUXElement>();

            foreach (var element in SelectionController.SelectedElements)
            {
                DDUXElement ddux = (element.Key as DDUXElement);

                if ((ddux != null) && !ddux.IsProtected(false))
                    selectedElements.Add(ddux);
            }

            SetVisibility(selectedElements, true);
        }

        public void OnInvisibleClicked(object sender, EventArgs e)
        {
            List<DDUXElement> selectedElements = new List<DDUXElement>();

            foreach (var element in SelectionController.SelectedElements)
            {
                DDUXElement ddux = (element.Key as DDUXElement);

                if ((ddux != null) && !ddux.IsProtected(false))
                    selectedElements.Add(ddux);
            }

            SetVisibility(selectedElements, false);
        }

        /// <summary>
        /// Builds one CmdValueChanged on Visible for each element whose visibility differs from the
        /// target, and pushes them all as a single CmdActionList on CmdStack. Only differing
        /// elements are kept, so !element.Visible equals visible here. Example: hiding three
        /// selected elements, one already hidden, gives two commands and a description formatted
        /// with 2. Nothing is pushed when nothing would change.
        /// </summary>
        private void SetVisibility(IEnumerable<DDUXElement> elements, bool visible)
        {
            List<ICmd> cmdActions = new List<ICmd>();

            foreach (DDUXElement element in elements)
            {
                if (element.Visible != visible)
                    cmdActions.Add(new CmdValueChanged(element, "Visible", element.Visible, !element.Visible));
            }

            if (cmdActions.Count > 0)
                CmdStack.add(new CmdActionList(cmdActions, string.Format(Resources.strToggleVisibilityCmd, cmdActions.Count)));
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public sealed override FilterElementType getFilterType()
        {
            return FilterElementType.DisplayElement;
        }

        // benötigt für Analyze Bundle
        public override List<string> getReferencedFiles(string expandedFilesPath)
        {
            // Only file-typed properties name image files. With none of them, or without a gapp
            // directory, the method returns null rather than an empty list.
            var imageProps = Properties.Values.Where(x => x is ElementProperty<FileType>).Select(x => x).ToList();
            if (imageProps.Count == 0)
                return null;

            List<string> referenceImagesPathList = new List<string>(imageProps.Count);

            String gappDir = ((IDeviceGappSource) getDevice()).GappDirectorySource;
            if (string.IsNullOrEmpty(gappDir))
                return null;

            foreach (var image in imageProps)
            {
                var value = image as ElementProperty<FileType>;

                if (!string.IsNullOrEmpty(value.Value.Filename))
                {
                    // subfolder "Images" in .gapp ist wichtig!
                    string referenceImageDirectory =
                        gappDir.Substring(gappDir.IndexOf("DLP", StringComparison.Ordinal));
                    // The relative path starts at the first "DLP" in the gapp directory and
                    // continues with Images, the style folder and the file name. Example: gapp
                    // directory base\DLP\proj, style S and file a.png give
                    // DLP\proj\Images\S\a.png, which is returned as \DLP\proj\Images\S\a.png.
                    string imageStylePartialDir = Path.Combine(referenceImageDirectory, "Images",
                        value.Value.GetStyleDirectoryName(), value.Value.Filename);

                    // filter, nur Images die auf der Festplatte liegen (Stylesheet images)
                    string imageAbsolutePath = Path.Combine(expandedFilesPath, imageStylePartialDir);
                    // Only images that exist below expandedFilesPath are kept, each returned with
                    // a leading backslash.
                    if (File.Exists(imageAbsolutePath))
                        referenceImagesPathList.Add("\\" + imageStylePartialDir);
                }
            }

            return referenceImagesPathList;
        }

        /// <summary>
        /// Name uniqueness is checked across a whole device: the parent's device when a parent is
        /// given, otherwise this element's own device.
        /// </summary>
        protected override BoxElement GetNameUniqueRegion(BoxElement parent)
        {
            return parent?.getDevice() ?? getDevice();
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten,
            BoxElement parentElement, bool calledFromImport)
        {
            // Every loaded property is first pointed back to this element as its associated owner.
            bool returnValue = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            foreach (var value in Properties.Values)
                value.AssociatedElement = this;

            // Projects last written before rCVersion2_6_0_4 store tables under ticks_table and
            // enums_table. Each one is renamed to ticks or enums and replaces any property already
            // under the new key. The method then returns true to report the change.
            if (versionLastWritten < rCVersion2_6_0_4)
            {
                if (Properties.ContainsKey("ticks_table"))
                {
                    var ticksProp = Properties["ticks_table"];
                    Properties.Remove("ticks_table");
                    ticksProp.MigratePropertyName("ticks");
                    if (Properties.ContainsKey("ticks"))
                        Properties.Remove("ticks");
                    Properties.Add("ticks", ticksProp);

                    returnValue = true;
                }
                if (Properties.ContainsKey("enums_table"))
                {
                    var enumsProp = Properties["enums_table"];
                    Properties.Remove("enums_table");
                    enumsProp.MigratePropertyName("enums");
                    if (Properties.ContainsKey("enums"))
                        Properties.Remove("enums");
                    Properties.Add("enums", enumsProp);

                    returnValue = true;
                }
            }

            return returnValue;
        }

        public override void BeforeCopySingleExecute()
        {
            // Stores the Images style folder of the first file-typed property under the gapp
            // directory, for use by the copy, and null when there is no such property. Without a
            // gapp directory the previous value stays.
            string gappDirectory = (getDevice() as IDeviceGappSource)?.GappDirectorySource;
            if (gappDirectory == null)
                return;

            CopyDisplayDirectoryPath =
                    this.Properties.Values.OfType<ElementProperty<FileType>>() // return only images
                        .Select(p => System.IO.Path.Combine(gappDirectory, "Images", p.Value.GetStyleDirectoryName()))
                        .FirstOrDefault();
        }

        public sealed override string DisplayName
        {
            // Labels by case. No channel input gives "(type)". A text equal to the channel
            // placeholder alone gives "channel (type)". Any other text is quoted with the
            // placeholder replaced by <channel>. A channel without text gives "channel (type)".
            get
            {
                ElementPropertyBase value;
                Properties.TryGetValue("TypeOfDisplayElement", out value);
                string displayElementName = value?.GetValue.ToString();

                if (!Properties.TryGetValue("ChInput", out _))
                    return $"({displayElementName})";

                if (Properties.TryGetValue("text", out ElementPropertyBase textProperty))
                {
                    string channelName = GetLinkedChannelName();
                    string displayValue = textProperty.GetValue.ToString();
                    // Trim lets a placeholder with surrounding spaces count as the bare
                    // placeholder.
                    if (displayValue.Trim() == XmlDisplayAlphaNumericElement.CHANNEL_VAL_PLACEHOLDER)
                        return $"{channelName} ({displayElementName})";
                    else
                        return
                            $"\"{displayValue.Replace(XmlDisplayAlphaNumericElement.CHANNEL_VAL_PLACEHOLDER, "<" + channelName + ">")}\" ({displayElementName})";

                }

                return $"{GetLinkedChannelName()} ({displayElementName})";
            }
        }

        /// <summary>
        /// Read by DrawElement, which draws a heavy frame when the value is LinkPossible.
        /// </summary>
        public ElementLinkState LinkState { get; set; }

        /// <summary>
        /// Prefix for generated names; subclasses can override it.
        /// </summary>
        public virtual string NamePrefix { get { return "c"; } }

        // damit zugeordnete View verbogene Elemente zeichnen kann
        public virtual Rectangle Bounds
        {
            get { return ((ElementProperty<RectangleType>)Properties["bounds"]).Value.ToRectangle(); }
        }

        public PropertyDictionary Properties
        {
            get { return mProperties; }
            // Swapping dictionaries moves the change subscription from the old dictionary to the
            // new one. Assigning the same instance again is skipped, so the handler is never
            // subscribed twice.
            set
            {
                if (mProperties != value)
                {
                    if (mProperties != null)
                        mProperties.PropertyChanged -= PropertiesPropertyChanged;
                    mProperties = value;
                    mProperties.PropertyChanged += PropertiesPropertyChanged;
                }
            }
        }

        // Serialisierungsbedingte Handler ausbauen
        public void RemoveInternalEventHandler()
        {
            // Must be paired with AddInternalEventHandler. Until that call, property changes no
            // longer reach this element.
            mProperties.PropertyChanged -= PropertiesPropertyChanged;
            mProperties.RemoveInternalEventHandler();
        }

        //Serialisierungsbedingte Handler wieder einbauen
        public void AddInternalEventHandler()
        {
            // Each call should follow one removal. An extra subscription makes every change run
            // the handler once more.
            mProperties.PropertyChanged += PropertiesPropertyChanged;
            mProperties.AddInternalEventHandler();
        }

        public DDUXGrabRectangle[] GrabRectangles
        {
            get
            {
                // Builds eight 8×8 handles: four at the corners just outside the bounds and four
                // centred on the edges. The centring term parses as (Width - GRAB_EDGE) >> 1,
                // since subtraction binds tighter than shift. Example: bounds 10,20,100,40 put the
                // top-left handle at 2,12, the top-centre one at 56,12 and the right-centre one at
                // 110,36.
                Rectangle bounds = Bounds;

                DDUXGrabRectangle BuildRect(Point p, Cursor cursor, SizeMoveMode mode)
                { return new DDUXGrabRectangle(new Rectangle(p, GRAB_SIZE), cursor, mode); }

                DDUXGrabRectangle[] res = new DDUXGrabRectangle[GRAB_EDGE];
                int i = 0;

                res[i++] = BuildRect(new Point(bounds.Left - GRAB_EDGE, bounds.Top - GRAB_EDGE), Cursors.SizeNWSE, SizeMoveMode.SizeTopLeft);
                res[i++] = BuildRect(new Point(bounds.Right, bounds.Top - GRAB_EDGE), Cursors.SizeNESW, SizeMoveMode.SizeTopRight);
                res[i++] = BuildRect(new Point(bounds.Left - GRAB_EDGE, bounds.Bottom), Cursors.SizeNESW, SizeMoveMode.SizeBottomLeft);
                res[i++] = BuildRect(new Point(bounds.Right, bounds.Bottom), Cursors.SizeNWSE, SizeMoveMode.SizeBottomRight);
                res[i++] = BuildRect(new Point(bounds.Left + (bounds.Width - GRAB_EDGE >> 1), bounds.Top - GRAB_EDGE), Cursors.SizeNS, SizeMoveMode.SizeTop);
                res[i++] = BuildRect(new Point(bounds.Left + (bounds.Width - GRAB_EDGE >> 1), bounds.Bottom), Cursors.SizeNS, SizeMoveMode.SizeBottom);
                res[i++] = BuildRect(new Point(bounds.Left - GRAB_EDGE, bounds.Top + (bounds.Height - GRAB_EDGE >> 1)), Cursors.SizeWE, SizeMoveMode.SizeLeft);
                res[i++] = BuildRect(new Point(bounds.Right, bounds.Top + (bounds.Height - GRAB_EDGE >> 1)), Cursors.SizeWE, SizeMoveMode.SizeRight);

                return res;
            }
        }

        /// <summary>
        /// Size limits come from the minimum and maximum rectangles stored with the bounds
        /// property.
        /// </summary>
        public virtual Size MinSize
        {
            get { return ((ElementProperty<RectangleType>)mProperties["bounds"]).Value.Minimum.Size; }
        }

        public virtual Size MaxSize
        {
            get { return ((ElementProperty<RectangleType>)mProperties["bounds"]).Value.Maximum.Size; }
        }

        public override void BeforeCorrespondingDocumentOpen()
        {
            // Makes the style page that contains this element the active page set of its
            // GroupDisplayDDU10. An element outside any DisplayStyle leaves the active page set
            // unchanged.
            var toDisplay = this.getParent<DisplayStyle>();
            if (toDisplay != null)
            {
                toDisplay.getParent<GroupDisplayDDU10>().ActivePageSet = toDisplay;
            }
        }

        // bringt die ausgewählten Elemente in der Anzeigeelemente-Hierarchie ganz nach hinten relativ zu den anderen im selben Container
        public void OnSendToBackClicked(object sender, EventArgs e)
        {
            List<ICmd> commands = new List<ICmd>();

            var elementChildList = this.getParent<DisplayPageBase>().getDirectBoxElementList<DDUXElement>();
            // Selected direct children in their current stacking order. Ascending order keeps
            // their relative order as they take targets 0, 1, 2 and so on.
            List<DDUXElement> sourceElements = elementChildList
                .Where(element => SelectionController.SelectedElements.ContainsKey(element))
                .OrderBy(x => elementChildList.IndexOf(x)).ToList();

            var commonParent = this.getParent<DisplayPageBase>();
            // Example: children A,B,C,D with B and D selected give B 1→0 and D 3→1, so the page
            // reads B,D,A,C. Each old index is read when its command is built.
            int newIndex = 0;
            for (int i = 0; i < sourceElements.Count; i++)
            {
                var element = sourceElements[i];
                // Protected elements and elements not directly on this page are skipped and take
                // no target slot.
                if (element != null &&
                    !element.IsProtected(false) &&
                    Equals(element.Parent, commonParent))
                {
                    commands.Add(new CmdIndexChanged(element, element.getParentIndex<DDUXElement>(), newIndex));
                    newIndex++;
                }
            }
            if (commands.Count > 0)
            {
                CmdStack.add(new CmdActionList(commands, string.Format(Resources.strSendToBackCmd, commands.Count)));
            }
        }

        public void OnSendBackwardClicked(object sender, EventArgs e)
        {
            List<ICmd> commands = new List<ICmd>();

            var elementChildList = this.getParent<DisplayPageBase>().getDirectBoxElementList<DDUXElement>();
            List<DDUXElement> sourceElements = elementChildList
                .Where(element => SelectionController.SelectedElements.ContainsKey(element))
                .OrderBy(x => elementChildList.IndexOf(x)).ToList();

            var commonParent = this.getParent<DisplayPageBase>();
            // Each selected element moves one slot back. Example: B at index 1 goes to 0, swapping
            // with the element behind it.
            for (int i = 0; i < sourceElements.Count; i++)
            {
                var element = sourceElements[i];
                if (element != null &&
                    !element.IsProtected(false) &&
                    Equals(element.Parent, commonParent))

                {
                    int index = element.getParentIndex<DDUXElement>();
                    commands.Add(new CmdIndexChanged(element, index, index - 1));
                }
            }
            if (commands.Count > 0)
            {
                CmdStack.add(new CmdActionList(commands, string.Format(Resources.strSendBackwardCmd, commands.Count)));
            }
        }

        public void OnBringForwardClicked(object sender, EventArgs e)
        {
            List<ICmd> commands = new List<ICmd>();

            var elementChildList = this.getParent<DisplayPageBase>().getDirectBoxElementList<DDUXElement>();
            List<DDUXElement> sourceElements = elementChildList
                .Where(element => SelectionController.SelectedElements.ContainsKey(element))
                .OrderBy(x => elementChildList.IndexOf(x)).ToList();

            var commonParent = this.getParent<DisplayPageBase>();
            // Walking from the front keeps adjacent selections in order. Example: children A,B,C
            // with A and B selected; applied in turn, B 1→2 gives A,C,B, then A 0→1 gives C,A,B.
            for (int i = sourceElements.Count - 1; i >= 0; i--) //(edge-case: vertauschen zweier Elemente)
            {
                var element = sourceElements[i];
                if (element != null &&
                    !element.IsProtected(false) &&
                    Equals(element.Parent, commonParent))
                {
                    int index = element.getParentIndex<DDUXElement>();
                    commands.Add(new CmdIndexChanged(element, index, index + 1));
                }
            }
            if (commands.Count > 0)
            {
                CmdStack.add(new CmdActionList(commands, string.Format(Resources.strBringForwardCmd, commands.Count)));
            }
        }

        // bringt die ausgewählten Elemente in der Anzeigeelemente-Hierarchie ganz nach vorne relativ zu den anderen im selben Container
        public void OnBringToFrontClicked(object sender, EventArgs e)
        {
            List<ICmd> commands = new List<ICmd>();

            var elementChildList = this.getParent<DisplayPageBase>().getDirectBoxElementList<DDUXElement>();
            List<DDUXElement> sourceElements = elementChildList
                .Where(element => SelectionController.SelectedElements.ContainsKey(element))
                .OrderBy(x => elementChildList.IndexOf(x)).ToList();

            var commonParent = this.getParent<DisplayPageBase>();

            // Targets count down from the last slot, frontmost selection first. Example: children
            // A,B,C,D with A and C selected: C 2→3, then A 0→2, giving B,D,A,C.
            int newIndex = commonParent.ChildElements.Count - 1;
            for (int i = sourceElements.Count - 1; i >= 0; i--)
            {
                var element = sourceElements[i];
                if (element != null &&
                    !element.IsProtected(false) &&
                    Equals(element.Parent, commonParent))
                {
                    commands.Add(new CmdIndexChanged(element, element.getParentIndex<DDUXElement>(), newIndex));
                    newIndex--;
                }
            }
            if (commands.Count > 0)
            {
                CmdStack.add(new CmdActionList(commands, string.Format(Resources.strBringToFrontCmd, commands.Count)));
            }
        }

        private void PropertiesPropertyChanged(object sender, ExPropertyChangedEventArgs e)
        {
            // Sends no model events while a project is being deserialized or when the change asks
            // for none. Otherwise it reports a changed value and a configuration change.
            if (BoxElement.IsDeserializing || !e.CreateModelEvents)
                return;

            changedBoxElementValue(this);
            configurationChanged();
        }

        /// <summary>
        /// sucht im Element nach einer Verbaltabelle
        /// </summary>
        public ChannelType.VTabData GetReferencedVerbalTable()
        {
            // Returns an empty table when there is no channel input or the channel link Id is 0.
            // Otherwise it returns the channel's own verbal table.
            if (!Properties.ContainsKey("ChInput"))
                return new ChannelType.VTabData();

            ElementProperty<ChannelType> ch = (ElementProperty<ChannelType>)Properties["ChInput"];
            if (ch.Value.LinkId.Id != 0)
                return ch.Value.VTab;

            return new ChannelType.VTabData();
        }

        /// <summary>
        /// Passes the caller's chosen task set straight to getBasicCMItems, adding to the given
        /// list.
        /// </summary>
        public void getCMItems(BasicBoxElementTasks taskSet, List<ToolStripItem> toolStrips)
        {
            getBasicCMItems(taskSet, toolStrips);
        }

        public void DrawElement(Graphics grfx, bool selected, Point offset)
        {
            // Hidden elements draw nothing, not even their selection handles.
            if (!Visible)
                return;

            Rectangle r = Bounds;

            if (LinkState == ElementLinkState.LinkPossible)
            {
                using (Pen p = new Pen(Color.White, 3))
                {
                    // A 3-pixel white frame marks the element as a possible link target.
                    grfx.DrawRectangle(p, offset.X + r.X, offset.Y + r.Y, r.Width - 1, r.Height - 1);
                }
            }

            if (selected)
            {
                using (Pen p = new Pen(Color.White))
                {
                    p.DashStyle = DashStyle.Dot;
                    // The dotted frame reaches offAllSides = 4 pixels past each side, half of
                    // GRAB_EDGE. Example: bounds 10,20,100,40 with zero offset give a frame at
                    // 6,16 of size 107×47.
                    const int offAllSides = 4;
                    grfx.DrawRectangle(p, offset.X + r.X - offAllSides, offset.Y + r.Y - offAllSides, r.Width + GRAB_EDGE - 1, r.Height + GRAB_EDGE - 1);
                    // Markierungsrahmen für selbige Grösse wie GrabRects

                    foreach (DDUXGrabRectangle grab in GrabRectangles)
                    {
                        // Each handle is shifted by the same offset as the element, filled light
                        // gray and outlined in white.
                        Rectangle r3 = grab.Bounds;
                        r3.Offset(offset);

                        grfx.FillRectangle(Brushes.LightGray, r3);

                        grfx.DrawRectangle(Pens.White, r3);
                    }
                }
            }
        }

        public void SynchronizeWithToolbox(IDeviceGappSource device, string type, MxeElement displayElement,
            IDictionary<string, PropertyDictionary> propertyDict)
        {
            // Flattens every entry of every section, group and row of the toolbox element. The
            // query is deferred, so each later use walks it again.
            IEnumerable<MxeEntry> entryList = from section in displayElement.MxeSections
                from @group in section.Value.Groups
                from row in @group.Value.Rows
                from entry in row.Entries
                select entry;

            PropertyDictionary newPropertyDictionary;

            // propertyDict caches one template dictionary per control type. It is built only for
            // the first element of that type and later supplies the key names.
            if (!propertyDict.TryGetValue(type, out newPropertyDictionary))
            {
                newPropertyDictionary = new PropertyDictionary();

                foreach (MxeEntry mxeEntry in entryList)
                    PropertyDictionaryConstruction.CreateProperty(newPropertyDictionary, mxeEntry, device);

                propertyDict[type] = newPropertyDictionary;
            }

            var toolboxPropertyNames = new [] { "TypeOfDisplayElement", "TemplateOfCtrl" }.Concat(newPropertyDictionary.Keys);
            // Properties whose names are neither toolbox names nor TypeOfDisplayElement or
            // TemplateOfCtrl count as obsolete.
            List<string> obsoletePropertyNames = Properties.Keys.Except(toolboxPropertyNames).ToList();
            // Missing entries are taken from a freshly built set, so they are not shared with the
            // cache dictionary or with other elements.
            List<KeyValuePair<string, ElementPropertyBase>> missingProperties = newPropertyDictionary.Where(kvp => !Properties.ContainsKey(kvp.Key)).ToList();
            if (missingProperties.Count > 0)
            {
                PropertyDictionary freshPropertyDictionary = new PropertyDictionary();

                foreach (MxeEntry mxeEntry in entryList)
                    PropertyDictionaryConstruction.CreateProperty(freshPropertyDictionary, mxeEntry, device);

                missingProperties = freshPropertyDictionary.Where(kvp => !Properties.ContainsKey(kvp.Key)).ToList();
            }
            string displayElementType = Properties["TypeOfDisplayElement"].GetValue.ToString();

            // Obsolete properties are removed first and missing ones added afterwards, each change
            // logged with type, Id and property name.
            foreach (string propertyName in obsoletePropertyNames)
            {
                Properties.Remove(propertyName);
                RcLogger.InfoFormat(this, "DDUXElement-Type: {0}, Id: {1}, property name: - {2} - was removed,because not exists in the toolbox.xml.", displayElementType, Id, propertyName);
            }

            foreach (var kvp in missingProperties)
            {
                Properties.Add(kvp);
                RcLogger.InfoFormat(this, "DDUXElement-Type: {0}, Id: {1}, property name: - {2} - was added, because not exists in DDUXElement.Properties.", displayElementType, Id, kvp.Key);
            }

            // The bounds property takes its rectangle settings from the toolbox entry whose
            // MxaParam is bounds. If the element has no bounds property, only a log entry is
            // written.
            if (Properties.ContainsKey("bounds"))
            {
                MxeEntry boundsEntry = entryList.FirstOrDefault(e => Equals(e.MxaParam, "bounds"));

                if ((Properties["bounds"] != null) && (boundsEntry != null))
                    PropertyDictionaryConstruction.UpdatePropertyAssignedToRectangleControl(Properties, boundsEntry);
            }
            else
                RcLogger.InfoFormat(this, "DDUXElement-Type: {0}, Id: {1}, property name: - {2} - is not supported.", displayElementType, Id, "bounds");
        }

        /// <summary>
        /// Double dispatch: the visitor's overload for DDUXElement is the one called.
        /// </summary>
        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        private string GetLinkedChannelName()
        {
            // Uses the linked channel's name, then the first missing link's name, and finally the
            // text NO LINK.
            return this.GetByName<NamedChannelRef>("ChInput")?.Element?.Name ?? this.GetByName<NamedChannelRef>("ChInput")?.MissingLinks?.FirstOrDefault().Name ?? "NO LINK";
        }
    }
}
