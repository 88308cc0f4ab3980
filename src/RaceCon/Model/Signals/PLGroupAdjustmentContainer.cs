using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Defines a group for group adjust sources
    /// </summary>
    public sealed class PLGroupAdjustmentContainer : BoxElement, IImportElement
    {
        /// <summary>
        /// Flag, if the box element can be exported.
        /// </summary>
        /// <returns>Returns always true.</returns>
        public override bool canExport() { return true; }

        /// <summary>
        /// Gets the sort level for elements of this type.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel
        {
            // Elements are ordered by this level, so it must stay distinct from the levels used by
            // sibling element types.
            get { return 3140; }
        }

        /// <summary>
        /// Gets the default name of the object used within the config structure.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            // The display name always comes from resources and the setter ignores assignments, so
            // the container cannot be renamed from the property grid or by deserialization.
            get { return Resources.strGroupAdjustmentContainer; }
            set { }
        }

        /// <summary>
        /// Flag, if the visibility can be changed
        /// </summary>
        /// <value><c>true</c> if this instance can change visibility; otherwise, <c>false</c>.</value>
        public override bool CanChangeVisibility { get { return true; } }

        /// <summary>
        /// Defines which elements (e.g. pseudo channel groups) the element has to be visible for.
        /// E.g. an alias is only visible in a pl group not in a view
        /// </summary>
        /// <param name="testHidden"></param>
        /// <returns></returns>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // A hidden container stays hidden; otherwise it is shown only in the project view,
            // whatever the base type would report.
            if (base.getVisibilityType(testHidden) == VisibilityType.None) return VisibilityType.None;
            return VisibilityType.ProjectView;
        }

        /// <summary>
        /// Gets the small 2D image that the tree need for navigation
        /// </summary>
        public override Image getImageSmall2D()
        {
            return Resources.rcfl_cs_adjustch_16px;
        }

        /// <summary>
        /// Gets the document type
        /// </summary>
        public override DocumentType getDocumentType()
        {
            return DocumentType.TabbedDocument;
        }

        /// <summary>
        /// Returns the print type
        /// </summary>
        /// <returns>The print type of the element</returns>
        public override PrintType getPrintType()
        {
            return PrintType.TableContainer;
        }

        /// <summary>
        /// Creates the print content
        /// </summary>
        /// <param name="elements">The navigation elements</param>
        /// <param name="htmlRepresentation">the content of the print page</param>
        public override void getHTMLTableRepresentation(List<BoxElement> elements, StringBuilder htmlRepresentation)
        {
            // Only groups visible in the data view are printed; if none are left, nothing is
            // appended at all, not even an empty table.
            List<PLGroupAdjustmentSource> adjustmentSources =
                removeInvisibleObjectsForGUI<PLGroupAdjustmentSource>(VisibilityType.DataView, getBoxElementList<PLGroupAdjustmentSource>());
            if (adjustmentSources.Count == 0) return;
            adjustmentSources.Sort(boxElementCompare);

            htmlRepresentation.Append(Resources.strHTMLTableStart);
            htmlRepresentation.Append(buildHTMLTableHeader("Group", "Trigger channel", "Trigger edge", "Adjusted channels"));
            foreach (PLGroupAdjustmentSource adj in adjustmentSources)
            {
                // The trigger reference is added by the source's constructor; a group whose
                // reference has no channel is printed as "not triggered" with an empty edge cell.
                Channel triggerChannel = adj.getDirectBoxElement<InputChannelRef>().Channel;
                htmlRepresentation.Append("<tr>");
                htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18, adj.getHTMLNameRepresentation());
                htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18, triggerChannel != null ? triggerChannel.getHTMLNameRepresentation() : "not triggered");
                htmlRepresentation.AppendFormat(Resources.strHTMLCellTop18, triggerChannel != null ? EnumDesc.GetDescription(adj.Edge) : string.Empty);
                htmlRepresentation.Append("<td>");
                List<MeasurementSourceBase> sensors = adj.GetActiveSensors();
                if (sensors.Count > 0)
                {
                    // Sensors are sorted so the printed list has a stable order. Their name
                    // representations are appended back to back with no separator.
                    sensors.Sort(boxElementCompare);
                    for (int i = 0; i < sensors.Count; i++)
                    {
                        MeasurementSourceBase currentCycleCalculation = sensors[i];
                        htmlRepresentation.Append(currentCycleCalculation.getHTMLNameRepresentation());
                    }
                }
                htmlRepresentation.Append("</td>");
                htmlRepresentation.Append("</tr>");
            }
            htmlRepresentation.Append(Resources.strHTMLCloseTable);
        }

        /// <summary>
        /// Flag, if the name can be edited
        /// </summary>
        /// <returns>Returns always false.</returns>
        public override bool isNameEditable() { return false; }

        /// <summary>
        /// Gets the context menu items
        /// </summary>
        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> toolStripItems = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, toolStripItems);

            // Adding groups is offered only when the container is not protected; the entry and its
            // separator are inserted at the top, above the base items.
            if (!IsProtected(false))
            {
                toolStripItems.Insert(0, new ToolStripSeparator());
                toolStripItems.Insert(0, new ToolStripMenuItem(Resources.strAddGroupAdjustmentSource, Resources.rcfl_cs_adjustch_16px, onAddGroupAdjustment));
            }

            return toolStripItems;
        }

        /// <summary>
        /// Updates the sensor cache after removing the elements
        /// </summary>
        public override void removeBoxElement(BoxElement[] elements)
        {
            // when project is initialized
            if (Parent == null)
            {
                // Without a parent the project is still loading, so there is no platform to clean
                // up and no configuration change is signalled.
                base.removeBoxElement(elements);
                return;
            }

            // ELSE normal processing
            Platform platform = (Platform)Parent;
            // Each removed group's name is stripped from every configured sensor before the base
            // removal, so no sensor is left pointing at a group that no longer exists.
            List<MeasurementSourceBase> cachedSensors = platform.getConfiguredSensors(false, true);
            foreach (BoxElement boxElement in elements)
            {
                for (int i = cachedSensors.Count - 1; i >= 0; i--)
                {
                    cachedSensors[i].removeFromAdjustmentGroup(boxElement.Name);
                }
            }
            base.removeBoxElement(elements);
            // The cache and the device configuration are refreshed only after the base removal, so
            // they reflect the final set of groups.
            platform.UpdateSensorsCache(false);
            deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Updates the sensor cache after adding the element
        /// </summary>
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            // when project is initialized
            if (Parent == null)
            {
                // During project loading, adding elements must not refresh the cache or mark the
                // sensor configuration as changed.
                base.AddBoxElement(elements, isFromImport, index);
                return;
            }

            // ELSE normal processing
            base.AddBoxElement(elements, isFromImport, index);
            (Parent as Platform)?.UpdateSensorsCache(false);
            // Adding a group changes the written sensor configuration, so that part is flagged as
            // changed.
            deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Adds the pl group adjustment source
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        internal void onAddGroupAdjustment(object sender, EventArgs e)
        {
            // The device is cast to Platform; a new group always starts with the default name from
            // resources.
            PLGroupAdjustmentSource newSource = new PLGroupAdjustmentSource((Platform)getDevice(), Resources.strNewPLGroupAdjustmentGroupName);
            // Adding through the command stack makes the addition undoable.
            CmdStack.add(new CmdAddNode(this, newSource, -1), true);

            // The view is opened only if a main window with this name is open.
            IMainView mainView = Application.OpenForms["MainView"] as IMainView;
            if (mainView != null)
            {
                mainView.CreateOrOpenView<MeasurementSourceBase>(newSource); // need this because the view opens and inits the composite connector, could not find another way so far
            }
        }

        #region Implementation of IImportElement

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <typeparam name="T">The visitor result type.</typeparam>
        /// <param name="visitor">The visitor.</param>
        /// <returns></returns>
        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion Implementation of IImportElement
    }
}
