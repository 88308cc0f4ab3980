using eu.torvirix.DraroTorRaceCon.Repository;
using XmlFile = eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using RaceCon.Common;
using RaceCon.FileWriter;
using RaceCon.GuiLayer;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Base implementation for single DisplayPages
    /// In CASM3 and DDUX there are always only one page available while for DDU8 we can have
    /// up to eight pages on the display.
    /// </summary>
    public abstract class DisplayPageBase : BoxElement, IDisplayXmlWriter, IImportElement
    {
        protected string mName;

        /// <summary>
        /// Container that a description how the page type of the display page is created
        /// </summary>
        public enum DisplayPageType
        {
            Unknown, // irgendwas schiefgegangen
            DDU10,
            CASM3,
            Classic
        }

        /// <summary>
        /// Inner Part of the Accept Method for Visitor Pattern for Import of Sections
        /// </summary>
        public abstract T Accept<T>(IImportVisitor<T> visitor);

        public override bool canExport()
        {
            return true;
        }

        /// <summary>
        /// This method is called to write an object and its properties to an XML file
        /// </summary>
        /// <param name="tw">XML writer being used</param>
        public virtual void SerializeTo(XmlWriter tw, int index)
        {
            // Pages are written as Page elements whose idx is the 1-based position among
            // DisplayPage siblings, so the third page writes idx 3.
            tw.WriteStartElement("Page"); // name of tag
            // idx of DisplayPage must be 1-8 for DDU8 (even when only 3 Pages present: Page 3 will be idx 3)
            tw.WriteAttributeString("idx", (this.getParentIndex<DisplayPage>() + 1).ToString()); // write Attribute: index

            // The background color is written as uppercase hex of the ARGB int, so opaque black
            // (-16777216) becomes FF000000.
            tw.WriteAttributeString("bg_color", GetBackgroundColor().ToString("X"));

            // Children that do not implement IDisplayXmlWriter are skipped and do not use up an
            // index, so written elements are numbered 0, 1, 2 with no gaps.
            int idx2 = 0;
            foreach (BoxElement be in ChildElements)
            {
                IDisplayXmlWriter elem = be as IDisplayXmlWriter;
                if (elem != null)
                {
                    elem.SerializeTo(tw, idx2);
                    idx2++;
                }
            }
            tw.WriteEndElement();
        }

        [CategoryAttribute("Display page properties")]
        public override string Name
        {
            get { return mName; }
            set { SetValue(ref mName, value, true); }
        }

        public sealed override void BeforeCorrespondingDocumentOpen()
        {
            // Opening a page that sits below a DisplayStyle makes that style the active page set
            // of its DDU10 group display first.
            var rootPage = this.getParent<DisplayStyle>();
            if (rootPage != null)
            {
                rootPage.getParent<GroupDisplayDDU10>().ActivePageSet = rootPage;
            }
        }

        public override bool CanChangeProtectionState
        {
            get
            {
                return true;
            }
        }

        #region BoxelementassetimplementationDispl

        public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            VisibilityType visibility = base.getVisibilityType(testHidden);
            if (visibility == VisibilityType.None)
                return VisibilityType.None;
            return VisibilityType.ProjectView;
        }

        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        public override bool CanDropToProjectView(System.Windows.Forms.DragDropEffects effect,
                                                  System.Windows.Forms.IDataObject data)
        {
            return false;
        }

        public override bool canDropFromGui(System.Windows.Forms.DragDropEffects effect,
                                            System.Windows.Forms.IDataObject data)
        {
            // checks if the currently to-be-dropped object may be dropped at
            // the current tree node -> if this returns false the cursor shows
            // invalid
            if (!isEffectAllowed(effect, data))
                return false;
            // if the current element is within the cluster use the clusters style
            // since the page forgets its style if it has been removed from this cluster type
            BoxElement parent = Parent;
            // A page below a DisplayStyle reads the display type from the style's parent, because
            // the page itself only knows its style.
            if (parent is DisplayStyle)
                parent = parent.Parent;
            // The cast assumes the resolved parent implements IDisplay; a page without such a
            // parent throws here.
            DisplayTypes displayType = ((IDisplay)parent).DisplayType;

            bool visual = data.GetDataPresent(typeof(ToolDataItem));
            bool setOfElement = data.GetDataPresent(typeof(BoxElementSet));

            if (visual)
            {
                ToolDataItem item = data.GetData(typeof(ToolDataItem)) as ToolDataItem;
                // Toolbox items are accepted when they are DisplayVisibleElement, and XML display
                // elements only on display types from DDU10 upward.
                if (item != null && (item.Item is DisplayVisibleElement ||
                                     item.Item is XmlDisplayElementBase && displayType >= DisplayTypes.DDU10))
                    return true;
            }
            else if (setOfElement)
            {
                BoxElementSet set = data.GetData(typeof(BoxElementSet)) as BoxElementSet;
                if (set != null)
                {
                    // A dragged set is accepted as soon as it holds at least one Channel, whatever
                    // else it holds.
                    foreach (BoxElement elem in set.Keys)
                    {
                        if (elem is Channel) // a channel to drag/drop?
                            return true;
                    }
                }
            }
            return false;
        }

        public sealed override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            // Imported DDUX elements are moved and sized to fit the toolbox limits before they are
            // added.
            if (isFromImport)
            {
                // Resize the elements from toolbox if the toolbox contains an entry for the current device
                XmlFile.XmlDomToolBox toolbox = getParent<DDU10>()?.GetToolbox();
                if (toolbox != null)
                {
                    IEnumerable<DDUXElement> dduxElements = elements.Where(x => x is DDUXElement).Cast<DDUXElement>();
                    LocateAndSizeElements(toolbox, dduxElements);
                }
            }

            // Elements must be added first, because the reordering below looks them up in
            // mChildElements.
            base.AddBoxElement(elements, isFromImport, index);

            // rebuild pictures
            string certPath = Path.Combine(((Box)mBox).ExpandedFilesPath, Path.Combine("Images"));
            // Pictures are loaded from the Images folder of the expanded project files, and only
            // when that file exists.
            foreach (BoxElement elem in elements)
            {
                // (re)loade image after 
                XmlDisplayPictureElement picture = elem as XmlDisplayPictureElement;
                if (picture != null)
                {
                    string path = Path.Combine(certPath, picture.FileName);
                    if (File.Exists(path))
                        picture.Image = Image.FromFile(path);
                }

                // Each XML display element goes to index 0 so it is drawn behind the existing
                // ones; with several elements the last one processed ends up at the very back.
                if (elem is XmlDisplayElementBase)
                {
                    int curIndex = mChildElements.IndexOf(elem);
                    // move each elem at first position to result in drawing in the background
                    if (curIndex != -1)
                    {
                        mChildElements.RemoveAt(curIndex);
                        mChildElements.Insert(0, elem);
                        changedBoxElementIndex(new BoxElement[] { elem });
                    }
                }
            }
            configurationChanged();
        }

        public sealed override void removeBoxElement(BoxElement[] elements)
        {
            base.removeBoxElement(elements);
            configurationChanged();
        }

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            // Add page is offered only on unprotected pages whose parent manages pages, and it is
            // disabled once the parent holds its maximum page count.
            if (!IsProtected(false) && Parent is IDisplayPageHandler)
            {
                int pageCount = Parent.getDirectBoxElementList<DisplayPage>().Count;
                IDisplayPageHandler p = (IDisplayPageHandler)Parent;
                int maxPageCount = p.GetMaxPages();
                items.Insert(0, new ToolStripSeparator());
                items.Insert(0, new ToolStripMenuItem(App.Properties.Resources.strAddDisplayPage,
                                                      App.Properties.Resources.add_page,
                                                      p.OnAddPage)
                {
                    Enabled = pageCount < maxPageCount
                });
            }
            return items;
        }

        #endregion Boxelementassetimplementation

        /// <summary>
        /// Uses the toolbox entry whose alias matches the element's TypeOfDisplayElement; without a
        /// match the limits passed in stay as they are.
        /// </summary>
        private static void UpdateLimitsFromToolbox(XmlFile.XmlDomToolBox toolbox, DDUXElement elem, ref Size minSize, ref Size maxSize)
        {
            string type = elem.Properties["TypeOfDisplayElement"].GetValue.ToString();

            var toolBoxElement = toolbox.MxeCategories.Values.SelectMany(x => x.Where(y => y.MxaAlias == type)).FirstOrDefault()?.MxeSize;
            if (toolBoxElement != null)
            {
                minSize = new Size(Convert.ToInt32(toolBoxElement.MxeWidth.MxaMin),
                                   Convert.ToInt32(toolBoxElement.MxeHeight.MxaMin));
                maxSize = new Size(Convert.ToInt32(toolBoxElement.MxeWidth.MxaMax),
                                   Convert.ToInt32(toolBoxElement.MxeHeight.MxaMax));
            }
        }

        /// <summary>
        /// Moves and sizes DDUX elements to fit the toolbox display size. When useOffset is set, as
        /// it is when pasting, the elements shift by one grid step from an existing element of the
        /// same base name.
        /// </summary>
        internal void LocateAndSizeElements(XmlFile.XmlDomToolBox toolbox, IEnumerable<DDUXElement> dduxElements, bool useOffset = false)
        {
            // The base name is the part before the first underscore, so TitleText_2 becomes
            // TitleText; a leading underscore or no underscore keeps the whole name.
            string GetUniqueName(string name)
            {
                int index = name.IndexOf('_');
                return index > 0 ? name.Substring(0, index) : name;
            }

            // An empty sequence returns before the toolbox display size is read.
            if (!dduxElements.Any())
                return;
            // Get permitted size after toolbox
            Size displaySize = new Size(Convert.ToInt32(toolbox.MxeDisplay.MxaWidth),
                                        Convert.ToInt32(toolbox.MxeDisplay.MxaHeight));
            Point offset = Point.Empty;
            // Pass 1: Evaluation of the global area of the element(s) and reevaluation of the offset
            Rectangle elementsArea = Rectangle.Empty;
            foreach (DDUXElement dduxElement in dduxElements)
            {
                Rectangle elementBounds = dduxElement.Bounds;
                // The first element's bounds start the union; a zero-size element's bounds replace
                // the area gathered so far.
                elementsArea = elementsArea.Size == Size.Empty ? elementBounds : Rectangle.Union(elementsArea, elementBounds);
                // If useOffset is set take the offset of the element with identical type, e.g. TitleText
                for (int i = ChildElements.Count - 1; useOffset && offset == Point.Empty && i >= 0; i--)
                {
                    DDUXElement existingElement = (DDUXElement)ChildElements[i];
                    if (GetUniqueName(existingElement.Name) == GetUniqueName(dduxElement.Name))
                    {
                        Rectangle existingBounds = existingElement.Bounds;
                        // Example: an existing element at (10,20), a pasted one at (10,20) and a
                        // grid of 5x5 give an offset of (5,5).
                        offset = new Point(existingBounds.X - elementBounds.X, existingBounds.Y - elementBounds.Y);
                        Point gridOffset = new Point(Convert.ToInt32(toolbox.MxeDisplay.MxaGridWidth),
                                                     Convert.ToInt32(toolbox.MxeDisplay.MxaGridHeight));
                        offset.Offset(gridOffset);
                    }
                }
            }
            // Pass 2: Check collision with displays margins and correct offset if required
            elementsArea.Offset(offset);
            // If the shifted group would cross the right or bottom edge, that axis moves to
            // coordinate 0 instead. This drops both the paste offset and the original position.
            if (elementsArea.Right > displaySize.Width)
                offset.X -= elementsArea.X;
            if (elementsArea.Bottom > displaySize.Height)
                offset.Y -= elementsArea.Y;
            // Pass 3: Set the offset to all dropped elements and correct the sizes
            foreach (DDUXElement dduxElement in dduxElements)
            {
                var prop = (ElementProperty<DraroTorRaceCon.DDUXEditor.Model.Types.RectangleType>)dduxElement.Properties["bounds"];
                var elementType = prop.Value;
                Rectangle bounds = elementType.ToRectangle();
                bounds.Offset(offset);
                Size minSize = elementType.Minimum.Size;
                Size maxSize = elementType.Maximum.Size;
                UpdateLimitsFromToolbox(toolbox, dduxElement, ref minSize, ref maxSize);
                // Size is clamped between the minimum and the display size, so the minimum wins
                // when it exceeds the display. Example: width 900, min 50, display 800 gives 800.
                bounds.Width = Math.Max(minSize.Width, Math.Min(displaySize.Width, bounds.Width));
                bounds.Height = Math.Max(minSize.Height, Math.Min(displaySize.Height, bounds.Height));
                // The position is pulled back so the element ends inside the display. Example: X
                // 700 and width 200 on an 800-wide display become X 600.
                bounds.X = Math.Min(bounds.X, displaySize.Width - bounds.Width);
                bounds.Y = Math.Min(bounds.Y, displaySize.Height - bounds.Height);
                // The stored maximum becomes the display size, not the toolbox maximum.
                prop.Value = new DraroTorRaceCon.DDUXEditor.Model.Types.RectangleType(bounds, minSize, displaySize);
            }
        }

        public sealed override void paste(List<BoxElement> elements)
        {
            // Pasted elements are fitted with the grid offset so a copy does not land exactly on
            // its source. Elements are cast to DDUXElement only when a DDU10 toolbox exists.
            XmlFile.XmlDomToolBox toolbox = getParent<DDU10>()?.GetToolbox();
            if (toolbox != null)
                LocateAndSizeElements(toolbox, elements.Cast<DDUXElement>(), true);

            base.paste(elements);
        }

        /// <summary>
        /// returns the int representation of the display page's backgroundcolor
        /// </summary>
        /// <returns>int representation of the color</returns>
        public virtual int GetBackgroundColor()
        {
            throw new System.NotSupportedException();
        }
        #region Manage DisplayElement
        /// <summary>
        /// This method adjusts the display element index in the DisplayPage's ChildElements list
        /// Display are always written in the order they are present in teh ChildElements, so they are implemented the 1st element will be drawn
        /// at the background of the display.
        /// Before this method writes a command to change the index all other unnecessary paramter are checked.
        /// </summary>
        /// <param name="element">Element that shall be moved to the 'other' side</param>
        /// <param name="sendToBack">if true send to back else bring to front</param>
        public void AdjustDisplayElementIndex(BoxElement element, bool sendToBack)
        {
            // -1 marks an element that is not a child of this page, and no command is created for
            // it.
            int curIndex = mChildElements.Contains(element) ? mChildElements.IndexOf(element) : -1;
            // The last index is the top of the drawing order, because children are drawn in list
            // order.
            int newIndex = sendToBack ? mChildElements.Count - 1 : 0;
            // already ok nothing to do?
            if (curIndex != -1 && !object.Equals(curIndex, newIndex))
            {
                ICmd cmd = new CmdIndexChanged(element, curIndex, newIndex, string.Format((sendToBack ?
                    App.Properties.Resources.strSendToBackCmd : App.Properties.Resources.strBringToFrontCmd),
                    element.Name ?? App.Properties.Resources.strUnknown));

                // The change goes through the command stack so it can be undone.
                CmdStack.add(cmd, true);
            }
        }

        /// <summary>
        /// This method is was written to set a display element's index in DisplayPage's ChildElements to 0 which means this
        /// item is drawn at the end of the DisplayPage => it will be displayed as 1st element
        /// If you want to have this effect in RaceCon either right click on the display element and select this method from the
        /// context menu or switch current workspace to Classic and use the context menu "Visual Element" => "Bring to front
        /// </summary>
        /// <param name="element">Element that shall be drawn later on display</param>
        internal void BringToFront(BoxElement element)
        {
            AdjustDisplayElementIndex(element, false);
        }

        /// <summary>
        /// This method is was written to set a display element's index in DisplayPage's ChildElements to the highest number
        /// which means this item is drawn at the beginning of the DisplayPage.
        /// If you want to have this effect in RaceCon either right click on the display element and select this method from the
        /// context menu or switch current workspace to Classic and use the context menu "Visual Element" => "Send to back"
        /// </summary>
        /// <param name="element">Element that shall be drawn earlier on display</param>
        internal void SendToBack(BoxElement element)
        {
            AdjustDisplayElementIndex(element, true);
        }

        #endregion // Manage DisplayElement
        /// <summary>
        /// Get <see cref="DisplayPageBase.DisplayPageType"/> for this DisplayPage
        /// </summary>
        /// <returns>DisplayPageType</returns>
        public virtual DisplayPageType GetDisplayPageType()
        {
            if (Parent != null)
            {
                var io = this.getParent<IDisplay>();
                if (io != null)
                {
                    // CASM3 is checked before DDU10, and any other IDisplay counts as Classic.
                    if (io is GroupDisplayCASM3) return DisplayPageType.CASM3;
                    if (io is GroupDisplayDDU10) return DisplayPageType.DDU10;
                    return DisplayPageType.Classic;
                }
            }

            // Without a display parent the type is derived from the contained elements

            // Check if page contains DDU10 / DDUX10 element
            if (enumerate(this).FirstOrDefault(c => c is DDUXElement) != null)
                return DisplayPageType.DDU10;

            // Check if page contains classic display element
            if (enumerate(this).FirstOrDefault(c => c is XmlDisplayElementBase) != null)
                return DisplayPageType.Classic;

            return DisplayPageType.Unknown;
        }
    }
}
