/*
 * Represents the fixed-name folder that holds ChannelVariable elements. It cannot be cut, copied
 * or dropped onto. Pastes go through only when every element is a ChannelVariable. Adding or
 * removing children reports a SensorConfig change, and the folder opens as a Sheet document.
 * Import visitors reach this type through Accept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using App.Properties;


namespace RaceCon.Model.Signals
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read ChannelVariable children through their
    /// BoxElement base type.
    /// </summary>
    [XmlInclude(typeof(ChannelVariable))]
    public sealed class VariableContainer : BoxElement, IImportElement
    {
        #region Initializers

        public override bool canExport()
        {
            return true;
        }

        #endregion


        #region Private Members
        #endregion


        #region Public Properties
        public override bool CanChangeProtectionState
        {
            get
            {
                return true;
            }
        }
        public override bool CanChangeVisibility
        {
            get
            {
                return true;
            }
        }
        #endregion


        #region Public Methods
        public VariableContainer()
        {

        }
        public override Image getImageSmall2D()
        {
            return Resources.FunctionHS;
        }

        public override Image getImageSmall3D()
        {
            return Resources.FunctionHH;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Sheet;
        }

        #region Reserve Area Handling

        [Browsable(false)]
        public override int SortLevel
        {
            get { return 0x0C3F;}
        }
        #endregion

        [XmlIgnore]
        [Category("Variable properties")]
        [ReadOnly(true)]
        [Filter]
        public override string Name
        {
            // The name comes from Resources, and the setter discards values, so the user cannot
            // rename the folder.
            get { return Resources.strVariables; }

            set { }
        }

        public override bool canCut()
        {
            return false;
        }

        public override bool canCopy()
        {
            return false;
        }

        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            return false;
        }

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Starts from an empty list instead of base.getCMItems, so the menu holds only Paste
            // and Properties.
            List<ToolStripItem> items = new List<ToolStripItem>();

            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);

            return items;
        }
        #region visibility

        /// <summary>
        /// A container that the base reports as hidden stays hidden. Otherwise it appears only in
        /// the project view.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            if (base.getVisibilityType(testHidden) == VisibilityType.None)
                return VisibilityType.None;

            return VisibilityType.ProjectView;
        }
        #endregion visibility
        public override bool isNameEditable()
        {
            return false;
        }

        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            base.AddBoxElement(elements, isFromImport, index);
            // Reported after the base has added the elements, tagged as a sensor configuration
            // change.
            deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }

        public override void removeBoxElement(BoxElement[] elements)
        {
            base.removeBoxElement(elements);
            deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// A mixed list is rejected as a whole. All returns true for an empty list, so an empty
        /// paste is still passed to the base.
        /// </summary>
        public override void paste(List<BoxElement> elements)
        {
            // check if all elements are of type variable
            if (elements.All(x => x is ChannelVariable))
                base.paste(elements);
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
        #endregion
    }
}
