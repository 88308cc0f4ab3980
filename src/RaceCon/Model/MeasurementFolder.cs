/*
 * Models a measurement folder, a box element that holds measurement pages (sheets) and supplies
 * its context menu, tree visibility, icon, sort order and an HTML print table. For printing,
 * getHTMLTableRepresentation sorts the given pages, writes one header row and hands each printable
 * page to getHTMLRowRepresentations. That method flattens the page's elements by one container
 * level and writes one row per printable element, listing its linked elements, their devices and
 * their desired measurement rates. Delete is offered, and canDelete returns true, only while the
 * parent has more than one direct MeasurementFolder child. Name, tab colors and race-mode
 * visibility are all written through SetValue.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.Text;
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.Extensions;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;

using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model {
    /// <summary>
    /// Measurement folder is a container that holds MeasurementPage objects.
    /// </summary>
    public class MeasurementFolder : BoxElement, IRacemodeVisible, IImportElement {

        /// <summary>
        /// Explicit IRacemodeVisible implementation that reports Name as the folder name; XmlIgnore
        /// keeps it out of the XML, and Browsable(false) hides it from the property grid.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        string IRacemodeVisible.FolderName => Name;

        #region Get Methods

        #region Get Methods (empty)
        #endregion

        #region Get Methods (General)

        public override bool canExport() {
            return true;
        }

        /// <summary>
        /// Flattens a MeasurementContainerElement to a list of all directly NON-containter-containted measurement elements.
        /// No elements that are in a container that is inside a container is taken into account.
        /// Avoids endless recursion by not allowing containers containing containers...
        /// </summary>
        /// <param name="containerElement"></param>
        /// <returns>measurement element list</returns>
        private static List<MeasurementElement> flattenMeasurementContainerElement(MeasurementContainerElement containerElement) {
            // The list starts with every MeasurementElement that getBoxElementList returns for the
            // container, and containers are then filtered out of it.
            List<MeasurementElement> measurementElementList = containerElement.getBoxElementList<MeasurementElement>();
            // Walks backwards so RemoveAt does not shift entries that are still to be visited; for
            // [A, C, B] with C a container, B at index 2 stays, C at index 1 is removed, then A is
            // checked.
            for (int index = measurementElementList.Count - 1; index >= 0; index--) {
                if (measurementElementList[index] is MeasurementContainerElement) {
                    measurementElementList.RemoveAt(index);
                }
            }
            return measurementElementList;
        }
        #endregion

        #region Get Methods (For View)

        /// <summary>
        /// Builds the folder's context menu on top of the base items; the permitted tasks are
        /// combined as flags and handed to getBasicCMItems in a single call.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView) {
            List<ToolStripItem> result = base.getCMItems(ribbonView);
            // Cut, copy and properties are always offered, even on a protected folder.
            BasicBoxElementTasks tasks = BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Properties;
            // Delete is added only when the parent has at least two direct folders, e.g. one
            // folder gives no Delete entry and two folders give one on each.
            if (Parent != null) {
                List<MeasurementFolder> mfList = Parent.getDirectBoxElementList<MeasurementFolder>();
                if (mfList.Count > 1) {
                    tasks |= BasicBoxElementTasks.Delete;
                }
            }
            // Paste and "add folder" need both an unprotected folder and a license that allows
            // adding measurement folders; otherwise only the tasks gathered so far are added.
            if (!IsProtected(false) && LicenseVerifier.LicenseProperties.AddMeasurementFolders) {
                tasks |= BasicBoxElementTasks.Paste;
                // The basic items are added first, and the later inserts at index 0 put the add
                // entry at the very top, followed by the separator and then the basic items.
                getBasicCMItems(tasks, result);
                result.Insert(0, new ToolStripSeparator());
                // The add entry calls the onAddMeasFolder handler of the nearest
                // MeasurementFolderContainer ancestor; without such an ancestor, the separator is
                // still inserted but no add entry is.
                MeasurementFolderContainer parent = getParent<MeasurementFolderContainer>();
                if (parent != null) {
                    result.Insert(0, new ToolStripMenuItem(Resources.strAddMeasFolder, Resources.NewFolder,
                        new EventHandler(parent.onAddMeasFolder)));
                }
            } else {
                getBasicCMItems(tasks, result);
            }
            return result;
        }
        #endregion

        #region Get Methods (Check Functions)

        public override bool canCopy() {
            return !IsProtected(false);
        }

        /// <summary>
        /// A protected folder can never be deleted; otherwise the answer depends on how many
        /// sibling folders there are.
        /// </summary>
        public override bool canDelete() {
            if (IsProtected(false)) {
                return false;
            }
            // With no Parent, folderList is null, so folderList?.Count is a null int? and "null >
            // 1" evaluates to false.
            List<MeasurementFolder> folderList = Parent?.getDirectBoxElementList<MeasurementFolder>();
            return folderList?.Count > 1;
        }
        #endregion

        #region Get Methods (Properties)
        #endregion
        #endregion
        /// <summary>
        /// Keeps None from the base result and maps every other visibility to ProjectView.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true) {
            VisibilityType visibilityType = base.getVisibilityType(testHidden);
            return visibilityType == VisibilityType.None ? VisibilityType.None : VisibilityType.ProjectView;
        }

        public override DocumentType getDocumentType() {
            return DocumentType.TabbedDocument;
        }

        public override Image getImageSmall2D() {
            return Resources.can_folder_16;
        }

        #region Print

        public override PrintType getPrintType() {
            return PrintType.TableContainer;
        }

        /// <summary>
        /// The caller's list is sorted in place with boxElementCompare, so the rows come out in
        /// that order; an empty list writes nothing at all, not even the table frame.
        /// </summary>
        public override void getHTMLTableRepresentation(List<BoxElement> elements, StringBuilder htmlRepresentation) {
            if (elements.Count == 0) {
                return;
            }
            elements.Sort(boxElementCompare);
            htmlRepresentation.Append(Resources.strHTMLTableStart);
            htmlRepresentation.Append(buildHTMLTableHeader(new string[] {
                "Sheet", "Container", "Name", "Linked to", "Device", "Desired measurement rate"
                }));
            foreach (BoxElement element in elements) {
                // Each element is treated as a MeasurementPage, and pages with Print turned off
                // contribute no rows.
                MeasurementPage measPage = element as MeasurementPage;
                if (measPage.Print) {
                    getHTMLRowRepresentations(measPage, htmlRepresentation);
                }
            }
            htmlRepresentation.Append(Resources.strHTMLCloseTable);
        }
        #endregion

        #region Sort
        /// <summary>
        /// Folders are ordered among themselves by OrderIndex; comparison with any other type falls
        /// back to the base rule.
        /// </summary>
        public override int SortByElement(BoxElement element) {
            if (element is MeasurementFolder)
                return (OrderIndex.CompareTo(element.OrderIndex));
            return base.SortByElement(element);
        }
        #endregion

        #region Construction/Destruction
        public MeasurementFolder() {
        }
        /// <summary>
        /// Creates a folder with the given name and no pages, passing doNotCreateID on to the base
        /// constructor.
        /// </summary>
        public MeasurementFolder(string name, bool doNotCreateID)
            : base(doNotCreateID) {
            mName = name;
        }
        /// <summary>
        /// Build a measurementFolder configuration container with a sub measurement page.
        /// </summary>
        /// <param name="name"></param>
        public MeasurementFolder(string name) {
            mName = name;
            // Adds two pages named "Sheet 1" and "Sheet 2"; index + 1 makes the numbering start at
            // 1.
            for (int index = 0; index < 2; index++) {
                MeasurementPage page = new MeasurementPage(string.Format("Sheet {0}", index + 1));
                AddBoxElement(new BoxElement[] { page }, false, -1);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Writes the table rows for one page, at most one row per element after flattening.
        /// </summary>
        private void getHTMLRowRepresentations(MeasurementPage measPage, StringBuilder htmlRepresentation) {
            List<MeasurementElement> flatList = new List<MeasurementElement>();
            // Takes only the page's direct children, sorted the same way as the pages.
            List<MeasurementElement> measurementElemList = measPage.getDirectBoxElementList<MeasurementElement>();
            measurementElemList.Sort(boxElementCompare);
            // Plain elements are kept as they are; a container is replaced by its flattened
            // non-container elements, so the container itself never gets its own row.
            foreach (MeasurementElement measEl in measurementElemList) {
                if (!(measEl is MeasurementContainerElement)) {
                    flatList.Add(measEl);
                    continue;
                }
                flatList.AddRange(flattenMeasurementContainerElement(measEl as MeasurementContainerElement));
            }
            // A page with no elements after flattening writes no rows.
            if (flatList.Count == 0) {
                return;
            }
            foreach (MeasurementElement measurementElem in flatList) {
                if (!measurementElem.Print) {
                    continue;
                }
                List<BoxElement> linkedElements = new List<BoxElement>();
                if (measurementElem is MeasurementContainerElement) {
                    List<MeasurementElement> innerMeasurementElementList = measurementElem.getDirectBoxElementList<MeasurementElement>();
                    foreach (MeasurementElement innerMeasurementElement in innerMeasurementElementList) {
                        if (innerMeasurementElement.Print && !(innerMeasurementElement is MeasurementContainerElement)) {
                            linkedElements.AddRange(
                                innerMeasurementElement.getLinkedElements<BoxElement>());
                        }
                    }
                } else {
                    linkedElements.AddRange(measurementElem.getLinkedElements<BoxElement>());
                }
                htmlRepresentation.Append("<tr>");
                htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18,
                    measPage.getHTMLNameRepresentation());
                // The Container column shows the element's parent name only when that parent is
                // not the page itself, i.e. when the element was lifted out of a container.
                htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18,
                    measurementElem.Parent != measPage
                    ? measurementElem.Parent.getHTMLNameRepresentation()
                    : string.Empty);
                htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18,
                    measurementElem.getHTMLNameRepresentation());

                // linked to
                htmlRepresentation.Append("<td style=\"height:18px\" valign=\"top\">");
                // All linked element names are written one after another into a single cell, with
                // no separator added here.
                foreach (BoxElement linkedElement in linkedElements) {
                    htmlRepresentation.Append(linkedElement.getHTMLNameRepresentation());
                }
                htmlRepresentation.Append("</td>");

                // device
                htmlRepresentation.Append("<td style=\"height:18px\" valign=\"top\"><table>");
                // The device and rate columns use nested tables with one row per linked element,
                // so the nth device and the nth rate belong to the same link.
                foreach (BoxElement linkedElement in linkedElements) {
                    htmlRepresentation.Append("<tr>");
                    htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18,
                        linkedElement.getDevice().Name);
                    htmlRepresentation.Append("</tr>");
                }
                htmlRepresentation.Append("</table></td>");

                // rate
                htmlRepresentation.Append("<td style=\"height:18px\" valign=\"top\"><table>");
                foreach (BoxElement linkedElement in linkedElements) {
                    // A linked element that is not a MeasuredSource still gets a row, with an
                    // empty rate cell so that the nested rows stay aligned.
                    MeasuredSource linkedSource = linkedElement as MeasuredSource;
                    htmlRepresentation.Append("<tr>");
                    htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18,
                        linkedSource != null ? linkedSource.DesiredMeasurementRateStr : string.Empty);
                    htmlRepresentation.Append("</tr>");
                }
                htmlRepresentation.Append("</table></td>");

                htmlRepresentation.Append("</tr>");
            }
        }
        #endregion

        #region Properties

        #region Properties (Data)
        private string mName = string.Empty;

        /// <summary>
        /// Defaults to true, matching DefaultValue(true) on RacemodeVisible.
        /// </summary>
        bool mRacemodeVisible = true;
        #endregion

        #region Properties (Display)

        [Category("Appearance ")]
        [DisplayName("Tab Background Color")]
        [DefaultValue(0)]
        public int TabBackgroundColor {
            get {
                return mTabBackgroundColor;
            }
            set {
                // The false flag is the same one that the container's Name setter sets to true in
                // order to update OrderIndex.
                SetValue(ref mTabBackgroundColor, value, false);
            }
        }
        int mTabBackgroundColor = 0;

        [Category("Appearance ")]
        [DisplayName("Tab Foreground Color")]
        [DefaultValue(0)]
        public int TabForegroundColor {
            get {
                return mTabForegroundColor;
            }
            set {
                SetValue(ref mTabForegroundColor, value, false);
            }
        }
        int mTabForegroundColor = 0;

        [Filter]
        [Print]
        [DefaultValue(true)]
        [Category("Measurement folder properties")]
        [DisplayName("Race mode visible")]
        [Description("Indicates if folder is visible in race mode.")]
        public bool RacemodeVisible {
            get {
                return mRacemodeVisible;
            }
            set {
                SetValue(ref mRacemodeVisible, value, false);
            }
        }
        #endregion

        #region Properties (Logic)
        #endregion

        #region Properties (Overload)

        /// <summary>
        /// The name is stored with the OrderIndex flag set to false, so renaming does not change
        /// the OrderIndex that SortByElement uses to order folders.
        /// </summary>
        [Filter]
        [Category("Measurement folder properties")]
        public override string Name {
            get {
                return mName;
            }
            set {
                SetValue(ref mName, value, false);
            }
        }
        #endregion

        #region Properties (Override)

        /// <summary>
        /// Sealed, so subclasses cannot withdraw the ability to change protection or visibility.
        /// </summary>
        public sealed override bool CanChangeProtectionState {
            get {
                return true;
            }
        }

        public sealed override bool CanChangeVisibility {
            get {
                return true;
            }
        }

        protected override NameUniqueType NameUniqueType {
            get {
                return NameUniqueType.OwnChildLevelThisType;
            }
        }

        protected override char NameDelimiter {
            get {
                return ' ';
            }
        }
        #endregion
        #endregion

        #region IImportElement Members

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for MeasurementFolder produces the result.
        /// </summary>
        public T Accept<T>(IImportVisitor<T> visitor) {
            return visitor.Visit(this);
        }

        #endregion
    }
}
