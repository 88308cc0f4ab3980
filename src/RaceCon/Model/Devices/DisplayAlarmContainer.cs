/*
 * Provides a fixed tree node named Alarms that groups alarm content. It ignores writes to Name and
 * IsExport, accepts no drops and offers only a Properties menu entry. It is hidden from the import
 * GUI and shows in the project view whenever the base visibility is not None.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    public class DisplayAlarmContainer : BoxElement, IImportElement
    {
        #region Overrides of BoxElement
        [XmlIgnore, Browsable(false)]
        public override int SortLevel
        {
            // Fixed sort position; DisplayAlarmPage uses 3250.
            get { return 3210; }
        }

        [XmlIgnore, ReadOnly(true), Category("Alarm properties"), Filter, GuiAccessor(GuiActivationReason.PropertyGrid)]
        public override string Name
        {
            // The empty setter discards any value, so the name always reads Alarms; XmlIgnore
            // keeps it out of XML serialization.
            get { return "Alarms"; } set { }
        }

        /// <summary>
        /// Always reads false, whatever is assigned.
        /// </summary>
        public override bool IsExport
        {
            get { return false; }
            set { } // ignore setting IsExport
        }
        public override Image getImageSmall2D()
        {
            return Resources.alert_16;
        }

        public override Image getImageSmall3D()
        {
            return Resources.alert_48;
        }


        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }
        [CoverageExclude, GuiActivation]
        public override bool canDropFromGui(DragDropEffects effect, System.Windows.Forms.IDataObject data)
        {
            // Rejects every drop regardless of effect or data.
            return false;
        }

        [CoverageExclude, GuiAccessor(GuiActivationReason.ContextMenu)]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Starts from an empty list rather than the base items, so the menu holds only what
            // getBasicCMItems adds for Properties.
            List<ToolStripItem> items = new List<ToolStripItem>();
            getBasicCMItems(BasicBoxElementTasks.Properties, items);
            return items;
        }
        public sealed override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // from now on the alarm pages are always visible... but only as long as whole setup tree is accessible
            var type = base.getVisibilityType(testHidden);
            // Maps every non-None base result to ProjectView, so DataView becomes ProjectView;
            // None is kept, so a hidden tree stays hidden.
            if (type == VisibilityType.None)
                return VisibilityType.None;
            return VisibilityType.ProjectView;
        }
        public override bool isNameEditable()
        {
            return false;
        }

        public override PrintType getPrintType()
        {
            return PrintType.TableContainer;
        }

        public override bool showInImportGui()
        {
            return false;
        }
        #endregion

        
        #region Implementation of IImportElement

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion Implementation of IImportElement

    }
}
