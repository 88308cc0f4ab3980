/*
 * A tree node that groups calibration items. It has a fixed name and sort level, cannot be
 * renamed, opens no document, prints as a container and is kept out of the import GUI, yet it
 * still accepts import visitors. Its context menu offers Properties and, with a master license,
 * the parent device's dynamic A2L menu.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    public sealed class CalibrationItemsContainer : BoxElement,
        IImportElement
    {
        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel
        {
            get { return 3090; }
        }

        [XmlIgnore]
        [Category("Calibration Items properties")]
        [ReadOnly(true)]
        [Filter]
        public override string Name
        {
            get { return "Calibration Items"; }
            // The setter ignores every assignment, so the name always reads "Calibration Items",
            // whether it is set by callers or through the property grid.
            set { }
        }

        public override bool CanChangeProtectionState
        {
            get { return true; }
        }

        public override bool CanChangeVisibility
        {
            get { return true; }
        }

        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Properties, items);
            if (LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                getParent<Device>().addDynamicA2LMenu(items, this);
            }
            return items;
        }

        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.calibration_items;
        }

        public override bool isNameEditable()
        {
            return false;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // A None result from the base is passed through. Any other visibility collapses to
            // ProjectView.
            var coreProps = base.getVisibilityType(testHidden);
            if (coreProps == VisibilityType.None)
            {
                return VisibilityType.None;
            }
            return VisibilityType.ProjectView;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override bool hasDocument()
        {
            return false;
        }

        public override PrintType getPrintType()
        {
            return PrintType.Container;
        }


        public override bool showInImportGui()
        {
            return false;
        }

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for this type produces the result.
        /// </summary>
        public T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
