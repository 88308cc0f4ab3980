using RaceCon.Model;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Implementation of an toolbox item for a hardware devive.
    /// </summary>
    public sealed class ToolBoxDevice : IToolboxItem
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="type">Type of the device.</param>
        /// <param name="importElementStub">import element wich is associated with the toolbox item.</param>
        /// <param name="name">Display name of the hardware device</param>
        /// <param name="description">Description of the hardware device</param>
        /// <param name="image">Image of the hardware device</param>
        public ToolBoxDevice(BoxElements type, IImportElement importElementStub, String name, String description,Image image = null)
        {
            this.Type = type;
            this.Stub = importElementStub;
            this.Name = name;
            this.Description = description;
            // The image is optional and defaults to null, so ImageBrochure can be null.
            this.ImageBrochure = image;
        }

        /// <summary>
        /// The Name of the hardware device
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Set the category index for the hardware device.
        /// </summary>
        /// <param name="index">new category index</param>
        void IToolboxItem.setCategoryIndex(int index)
        {
            
        }

        /// <summary>
        /// Returns the category index for this hardware device.
        /// </summary>
        /// <returns></returns>
        int IToolboxItem.getCategoryIndex()
        {
            // Every hardware device reports category 0, whatever index was passed to
            // setCategoryIndex.
            return 0;
        }

        /// <summary>
        /// Get the tooltip text
        /// </summary>
        /// <returns>description or name</returns>
        string IToolboxItem.getToolTipText()
        {
            // When the description is null or empty the name becomes the tooltip body, so the text
            // is never blank if a name is set.
            return !string.IsNullOrEmpty(Description)
                ? Description
                : Name;
        }

        /// <summary>
        /// Get the tooltip title
        /// </summary>
        /// <returns>name or empty string</returns>
        string IToolboxItem.getToolTipTitle()
        {
            // The title pairs with the text above: with no description the name is already the
            // body, so the title is left empty to avoid showing it twice.
            return !string.IsNullOrEmpty(Description)
                ? Name
                : string.Empty;
        }

        /// <summary>
        /// Get the context menu items
        /// </summary>
        /// <returns>only null by now</returns>
        ToolStripMenuItem[] IToolboxItem.getContextMenuItems()
        {
            // Callers get null here, not an empty array, so they must check for null before
            // listing menu items.
            return null;
        }

        /// <summary>
        /// Gets the icon of the tooltip
        /// </summary>
        /// <returns>info icon</returns>
        ToolTipIcon IToolboxItem.getToolTipIcon()
        {
            return ToolTipIcon.Info;
        }

        /// <summary>
        /// Change the hardware device name
        /// </summary>
        /// <param name="newName">new hardware device name</param>
        void IToolboxItem.setToolboxItemName(string newName)
        {
            // Name is the only property that can change after construction; Type, Stub,
            // Description and ImageBrochure keep their constructor values.
            this.Name = newName;
        }

        /// <summary>
        /// The type of the hardware device.
        /// </summary>
        public BoxElements Type { get; }

        /// <summary>
        /// The associated import element.
        /// </summary>
        public IImportElement Stub { get; }

        /// <summary>
        /// Description of the hardware device.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Image of the hardware device.
        /// </summary>
        public Image ImageBrochure { get; }
    }
}
