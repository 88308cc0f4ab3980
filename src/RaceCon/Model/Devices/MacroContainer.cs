/*
 * Represents the fixed project-tree node that groups macros. It has a constant display name, a
 * restricted context menu and project-view-only visibility, and it never accepts drag-and-drop
 * from the GUI. It takes part in import through the visitor pattern.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer;
using static RaceCon.GuiLayer.TaskDialog;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    public sealed class MacroContainer : BoxElement, IImportElement
    {
        public override bool canExport() => true;

        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel => 3110;

        [XmlIgnore]  // never save
        [Category("Macro container properties")]
        [ReadOnly(true)]
        [Filter]
        public override string Name
        {
            get => "Macros";
            // Assignments are discarded, so property-grid edits or deserialization cannot rename
            // the node.
            set { }
        }

        public override bool CanChangeProtectionState => true;

        public override bool CanChangeVisibility => true;

        public override Image getImageSmall2D() => Resources.macro_container;

        public override bool isNameEditable() => false;

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            var toolStripItems = new List<ToolStripItem>();
            // The context menu is built from the shared basic items, limited to Paste and
            // Properties.
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, toolStripItems);
            return toolStripItems;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // Any visibility other than None from the base class is narrowed to ProjectView, so
            // the node only shows in the project view.
            return (base.getVisibilityType(testHidden) == VisibilityType.None) ? VisibilityType.None : VisibilityType.ProjectView;
        }

        public override DocumentType getDocumentType() => DocumentType.Sheet;

        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            return false;
        }

        public override PrintType getPrintType() => PrintType.Container;
        /// <summary>
        /// Double dispatch lets the visitor pick its MacroContainer-specific overload.
        /// </summary>
        public T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
    }
}
