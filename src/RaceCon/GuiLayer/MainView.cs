/*
 * Builds the fault-memory status menu for a list of control units. Each unit gets a clear entry
 * and an open entry, and the control unit is stored in each entry's Tag. With several units the
 * entries are grouped into two submenus plus a clear-all entry. With one unit they are added
 * directly to the menu. The status item is then enabled and given the caption and fault glyph.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using GardeVik.Dialogs;
using RaceCon;
using RaceCon.Api;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using App.Properties;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Timers;

namespace RaceCon.GuiLayer {
  internal sealed partial class MainView : ApplicationForm, IToolBoxObserver, IPropertyGrid, IExportAsSDF, IToolboxControlSwitch, IBoxElementObserver, GardeVik.Dialogs.TaskDialog.ITaskDialogOwner, INotificationHandler {
    #region Users->UI
    /// <summary>
    /// Rebuilds the fault-memory status menu with a clear and an open entry per control unit, then
    /// lights the fault indicator and shows the given caption.
    /// </summary>
    private void CreateFaultStateMenu(IList<Ecu> ecus, string caption) {
      // The Tag must hold a boxed bool for this cast to succeed; when it is true, the current menu
      // is left unchanged.
      if ((bool)bsiFaultMemoryStatus.Tag) {
        return;
      }
      // A missing or empty list returns before the old entries are disposed, so the previous
      // menu and caption stay visible.
      if (ecus == null || ecus.Count == 0) {
        return;
      }
      // Runs only once the input passed both checks, so the old entries are replaced rather than
      // added to.
      DisposeFaultStateItems();

      IList<BarButtonItem> clearItems = new List<BarButtonItem>();
      IList<BarButtonItem> openItems = new List<BarButtonItem>();
      // Storing the unit in Tag lets the shared click handlers see which unit the clicked entry
      // belongs to.
      foreach (Ecu ecu in ecus) {
        var clearItem = new BarButtonItem {
          Caption = $"{ecu} - {App.Properties.Resources.strClearFaultMem}",
          Glyph = ecu.getImageSmall2D(),
          Tag = ecu
        };
        clearItem.ItemClick += OnClearFaultMemory;
        clearItems.Add(clearItem);
        var openItem = new BarButtonItem {
          Caption = $"{ecu} - {App.Properties.Resources.strOpenFaultMem}",
          Glyph = ecu.getImageSmall2D(),
          Tag = ecu
        };
        openItem.ItemClick += OnOpenFaultMemorySheet;
        openItems.Add(openItem);
      }
      // For example, three units give two submenus of three entries each plus one clear-all entry,
      // while one unit gives two entries directly in the menu.
      if (ecus.Count > 1) {
        var barSubItem = new BarSubItem(bsiFaultMemoryStatus.Manager, App.Properties.Resources.strClearFaultMem);
        barSubItem.AddItems(clearItems.ToArray());
        bsiFaultMemoryStatus.ItemLinks.Add(barSubItem);
        barSubItem = new BarSubItem(bsiFaultMemoryStatus.Manager, App.Properties.Resources.strOpenFaultMem);
        barSubItem.AddItems(openItems.ToArray());
        bsiFaultMemoryStatus.ItemLinks.Add(barSubItem);

        // This entry sets no Tag, unlike the per-unit entries, but uses the same click handler.
        var clearAllItem = new BarButtonItem(bsiFaultMemoryStatus.Manager, App.Properties.Resources.strClearAllFaults);
        clearAllItem.ItemClick += OnClearFaultMemory;
        // Passing true starts a new group, so a separator sits above the clear-all entry.
        bsiFaultMemoryStatus.ItemLinks.Add(clearAllItem, true);
      } else {
        bsiFaultMemoryStatus.ItemLinks.AddRange(clearItems);
        bsiFaultMemoryStatus.ItemLinks.AddRange(openItems);
      }
      bsiFaultMemoryStatus.Enabled = true;
      bsiFaultMemoryStatus.Caption = caption;
      bsiFaultMemoryStatus.Glyph = App.Properties.Resources.mil_on;
    }
    #endregion
  }
}
