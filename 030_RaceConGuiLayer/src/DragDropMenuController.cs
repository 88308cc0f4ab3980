/*
 * Builds a context menu after box elements are dropped and turns the user's pick into a callback.
 * The constructor groups the dropped elements by the drag type each one reports. ShowDragDropMenu
 * takes the first group's type, collects the toolbox entries whose measurement element supports
 * that type, and shows them at the cursor. Clicking an entry passes every group the chosen element
 * supports, together with that element, to DragDropMenuHandler, and then empties all groups. The
 * controller owns the menu it shows and disposes it on Dispose or when a new menu replaces it.
 */
#region Using directives

using RaceCon.Model;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace RaceCon.GuiLayer
{
    internal sealed class DragDropMenuController : IDisposable
    {
        #region Internal Fields

        /// <summary>
        /// Callback raised on a menu click. It receives the controller, the dropped elements whose
        /// drag types the chosen element supports, and the chosen element itself.
        /// </summary>
        internal delegate void DragDropMenu(
            DragDropMenuController controller,
            BoxElementSet elements,
            Model.MeasurementElements.MeasurementElement measElement);

        #endregion Internal Fields

        #region Private Fields

        /// <summary>
        /// Dropped elements keyed by drag type. The constructor fills this once, and the first menu
        /// click empties it.
        /// </summary>
        private readonly Dictionary<DragType, BoxElementSet> mDragTypeGroups;

        private readonly Toolbox mToolbox;

        private ContextMenuStrip mnuOptions;

        #endregion Private Fields

        #region Internal Constructors

        internal DragDropMenuController(BoxElementSet elements, Toolbox toolbox)
        {
            mToolbox = toolbox;
            mDragTypeGroups = GroupByDragType(elements);
        }

        #endregion Internal Constructors

        #region Public Properties

        /// <summary>
        /// Optional. When it is null, a click still consumes the groups but nothing is notified.
        /// </summary>
        public DragDropMenu DragDropMenuHandler { get; set; }

        #endregion Public Properties

        #region Public Methods

        public void Dispose()
        {
            mnuOptions?.Dispose();
            mnuOptions = null;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Elements that don't implement IDragDropType are left out. Example: elements with types
        /// A, B and A give two entries, with A holding two elements and B holding one.
        /// </summary>
        private Dictionary<DragType, BoxElementSet> GroupByDragType(BoxElementSet elements)
        {
            Dictionary<DragType, BoxElementSet> dict = new Dictionary<DragType, BoxElementSet>();
            foreach (BoxElement curElem in elements.Keys)
            {
                if (curElem is RaceCon.Model.Signals.IDragDropType ddt)
                {
                    DragType dType = ddt.getDragType();
                    if (!dict.TryGetValue(dType, out BoxElementSet tuple))
                    {
                        tuple = new BoxElementSet();
                        dict.Add(dType, tuple);
                    }
                    tuple.Add(curElem, null);
                }
            }
            return dict;
        }

        /// <summary>
        /// Returns toolbox items whose measurement element supports the given drag type, looking
        /// through each category of the toolbox's data root.
        /// </summary>
        private List<ToolDataItem> DetectToolboxElements(DragType dragType)
        {
            List<ToolDataItem> toolboxElements = new List<ToolDataItem>();

            foreach (ToolDataCategory tdc in mToolbox.listBox.ToolDataRoot.ToolDataCategories)
            {
                var tdi = mToolbox.GetFirstItem4Category(tdc.Name);

                while (tdi != null)
                {
                    var me = (Model.MeasurementElements.MeasurementElement)tdi.Item;
                    if (me != null
                        && me.IsSupportedType(dragType))
                        toolboxElements.Add(tdi);

                    tdi = mToolbox.GetFirstItem4Category(tdc.Name);
                }
            }
            return toolboxElements;
        }

        private ContextMenuStrip CreateOptionsMenu(IList<ToolDataItem> toolboxElements)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            foreach (ToolDataItem tdi in toolboxElements)
            {
                // Uses the image two places after the item's ImageIndex when the image list exists
                // and is long enough; otherwise the entry has no image. Example: ImageIndex 3
                // needs at least six images and uses index 5.
                Image img = mToolbox.listBox.ToolImages?.Images.Count > tdi.ImageIndex + 2
                    ? mToolbox.listBox.ToolImages.Images[tdi.ImageIndex + 2]
                    : null;
                items.Add(new ToolStripMenuItem(tdi.Name, img, MnuItem_Click) { Tag = tdi });
            }
            ContextMenuStrip contextMenu = new ContextMenuStrip();
            contextMenu.Items.AddRange(items.ToArray());
            return contextMenu;
        }

        private void MnuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            // Detaches the handler from the clicked entry, so clicking that entry again does
            // nothing.
            menuItem.Click -= MnuItem_Click;

            Model.MeasurementElements.MeasurementElement element = ((ToolDataItem)menuItem.Tag).Item as Model.MeasurementElements.MeasurementElement;

            BoxElementSet elements = new BoxElementSet();
            DragType[] drags = element.getSupportedDragDropTypes();
            List<DragType> usedKeys = new List<DragType>();
            // Collects every group whose drag type the chosen element supports, not only the group
            // whose type built the menu.
            for (int i = 0; i < drags.Length; i++)
            {
                foreach (var d in mDragTypeGroups)
                {
                    if (d.Key == drags[i])
                    {
                        elements.add(d.Value);
                        usedKeys.Add(d.Key);
                    }
                }
            }
            for (int i = 0; i < usedKeys.Count; i++)
                mDragTypeGroups.Remove(usedKeys[i]);
            DragDropMenuHandler?.Invoke(this, elements, element);
            // Groups the element didn't support are discarded as well, so a later ShowDragDropMenu
            // call returns without showing a menu.
            mDragTypeGroups.Clear();
        }

        #endregion Private Methods

        #region Internal Methods

        internal void ShowDragDropMenu()
        {
            // There is nothing to offer when no dropped element reported a drag type, or after a
            // click has consumed the groups.
            if (mDragTypeGroups.Count == 0)
                return;

            // Only the first key the dictionary enumerates decides which entries appear.
            DragType dType = mDragTypeGroups.Keys.First();
            List<ToolDataItem> toolboxElements = DetectToolboxElements(dType);
            // The previous menu is disposed before a new one is built, so repeated calls don't
            // accumulate menus.
            mnuOptions?.Dispose();
            mnuOptions = CreateOptionsMenu(toolboxElements);
            mnuOptions.Show(Cursor.Position);
        }

        #endregion Internal Methods
    }
}
