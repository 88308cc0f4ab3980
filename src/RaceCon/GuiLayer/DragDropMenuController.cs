/*
 * Offers a context menu of toolbox elements that can take the dragged box elements, then reports
 * which dragged elements suit the chosen one. The constructor splits the dragged set into groups
 * keyed by drag type. ShowDragDropMenu takes the first remaining group, gathers the toolbox items
 * that support its type and shows a fresh menu at the cursor. A click passes every group whose
 * type the chosen element supports to DragDropMenuHandler and removes those groups. A later
 * ShowDragDropMenu call therefore works on what is left, and returns at once when no groups
 * remain.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObmeTor.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
  internal sealed class DragDropMenuController : IDisposable
  {
    /// <summary>
    /// Dragged box elements grouped by drag type; groups are removed as menu choices use them up.
    /// </summary>
    private readonly Dictionary<DragType, BoxElementSet> mDragTypeGroups;

    private readonly Toolbox mToolbox;

    /// <summary>
    /// The menu currently shown; it is replaced on each show and torn down in Dispose.
    /// </summary>
    private ContextMenuStrip mnuOptions;


    internal DragDropMenuController(BoxElementSet elements, Toolbox toolbox)
    {
      mToolbox = toolbox;
      mDragTypeGroups = GroupByDragType(elements);
    }

    ~DragDropMenuController()
    {
      Dispose(false);
    }

    public DragDropMenu DragDropMenuHandler { get; set; }

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Only an explicit Dispose touches the menu; a finalizer call only suppresses finalization.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing && mnuOptions != null)
      {
        // Teardown is posted to the menu's UI thread. The menu is not touched during finalization.
        mnuOptions.BeginInvoke((Action) delegate
        {
          mnuOptions.ItemClicked -= MnuItemsItemClicked;
          mnuOptions.Dispose();
          mnuOptions = null;
        });
      }

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Elements that are not both IDragDropType and BoxElement are skipped. The first element of a
    /// type seeds a new set, and later ones of that type are added with their value from the source
    /// set. For example, A and B of type X and C of type Y give two groups, {A, B} and {C}.
    /// </summary>
    private Dictionary<DragType, BoxElementSet> GroupByDragType(BoxElementSet elements)
    {
      var dragTypesGroups = new Dictionary<DragType, BoxElementSet>();

      foreach (BoxElement element in elements.Keys)
      {
        var dragDropTypeElement = element as IDragDropType;
        if (dragDropTypeElement != null)
        {
          DragType dragType = dragDropTypeElement.getDragType();
          var item = dragDropTypeElement as BoxElement;
          if (item != null)
          {
            if (!dragTypesGroups.ContainsKey(dragType))
            {
              dragTypesGroups.Add(dragType, new BoxElementSet(item));
            }
            else
            {
              dragTypesGroups[dragType].Add(item, elements[item]);
            }
          }
        }
      }
      return dragTypesGroups;
    }

    /// <summary>
    /// Walks each toolbox category and keeps the items whose measurement element reports support
    /// for dragType.
    /// </summary>
    private List<ToolDataItem> DetectToolboxElements(DragType dragType)
    {
      var toolboxItems = new List<ToolDataItem>();

      foreach (ToolDataCategory category in mToolbox.listBox.ToolDataRoot.ToolDataCategories)
      {
        ToolDataItem item = mToolbox.GetFirstItem4Category(category.Name);
        while (item != null)
        {
          MeasurementElement element = (MeasurementElement) item.Item;
          if ((element != null) && element.IsSupportedType(dragType))
          {
            toolboxItems.Add(item);
          }
          item = mToolbox.GetFirstItem4Category(category.Name);
        }
      }

      return toolboxItems;
    }

    private ContextMenuStrip CreateOptionsMenu(IList<ToolDataItem> toolboxElements)
    {
      var contextMenu = new ContextMenuStrip();

      foreach (ToolDataItem element in toolboxElements)
      {
        ToolStripItem item = new ToolStripMenuItem(element.Name);
        item.Name = string.Format("mnuAlert_{0}", element.Name);
        item.Tag = element;
        // The image at offset ImageIndex + 2 is used only when the list holds that index; for
        // example, ImageIndex 3 needs at least 6 images.
        if (mToolbox.listBox.ToolImages != null && mToolbox.listBox.ToolImages.Images.Count > element.ImageIndex + 2)
        {
          item.Image = mToolbox.listBox.ToolImages.Images[element.ImageIndex + 2];
        }
        contextMenu.Items.Add(item);
      }
      return contextMenu;
    }


    /// <summary>
    /// Unhooks itself first, so one menu acts on at most one click.
    /// </summary>
    private void MnuItemsItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      ((ToolStrip) sender).ItemClicked -= MnuItemsItemClicked;

      var item = ((ToolDataItem) e.ClickedItem.Tag);
      var element = item.Item as MeasurementElement;
      if (element == null)
      {
        return; 
      }
      //retrieve all grouped by drag type box elements, that are supported by selected element
      if (DragDropMenuHandler != null)
      {
        var supportedElements = new BoxElementSet();
        DragType[] supportedDragTypes = element.getSupportedDragDropTypes();

        var dragTypesToDelete = new List<DragType>();

        // Matching types are only collected here and removed afterwards, because removing from
        // mDragTypeGroups inside its own foreach would invalidate the enumerator.
        for (int i = 0; i < supportedDragTypes.Length; i++)
        {
          foreach (var type in mDragTypeGroups)
          {
            if (type.Key == supportedDragTypes[i])
            {
              supportedElements.add(type.Value);
              dragTypesToDelete.Add(type.Key);
            }
          }
        }

        for (int i = 0; i < dragTypesToDelete.Count; i++)
        {
          mDragTypeGroups.Remove(dragTypesToDelete[i]);
        }
        // The handler receives the merged matching groups and the chosen measurement element.
        DragDropMenuHandler(this, supportedElements, element);
      }
    }

    internal void ShowDragDropMenu()
    {
      if (mDragTypeGroups.Count == 0)
      {
        return; //nothing to show
      }

      // Only the first group in dictionary enumeration order decides the menu contents; the other
      // groups wait for later calls.
      var enumerator = mDragTypeGroups.GetEnumerator();
      enumerator.MoveNext();
      List<ToolDataItem> toolboxElements = DetectToolboxElements(enumerator.Current.Key);
      // The previous menu is unhooked and disposed before it is replaced, so stale menus cannot
      // raise clicks.
      if (mnuOptions != null)
      {
        mnuOptions.ItemClicked -= MnuItemsItemClicked;
        mnuOptions.Dispose();
      }
      mnuOptions = CreateOptionsMenu(toolboxElements);
      mnuOptions.ItemClicked += MnuItemsItemClicked;
      mnuOptions.Show(Cursor.Position);
    }

    internal delegate void DragDropMenu(DragDropMenuController controller, BoxElementSet elements,
                                        MeasurementElement measElement);

  }
}
