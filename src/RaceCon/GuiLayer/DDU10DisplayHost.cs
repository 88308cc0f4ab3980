/*
 * Hosts the editor surface for a DDU10-family display device. The constructor picks LED rectangles
 * by device model, sizes a renderer from the device toolbox, hands that renderer to the device for
 * communication, and builds a property and toolbox manager over the docking panels. CreateTabCtrl
 * must follow construction: it adds the sheet tab control, applies the global display settings,
 * starts painting and subscribes to settings and page-change events. Selection and element changes
 * flow through ElementSelect and ElementUpdate into the element-order panel and the property
 * manager. Dock layouts are saved per sheet kind into application settings when a page is left and
 * restored when one is entered.
 */
namespace RaceCon.GuiLayer
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using DevExpress.XtraBars.Docking;
  using DevExpress.XtraTab;
  using DisplayCtrl.GuiLayer;
  using DisplayCtrl.GuiLayer.SBEngine;
  using global::RaceCon.GuiLayer.DocView;

  using DraroTorRaceCon.DDUXEditor;
  using DraroTorRaceCon.DDUXEditor.Communication;
  using DraroTorRaceCon.DDUXEditor.Interfaces;
  using DraroTorRaceCon.DDUXEditor.Utilities;
  using DraroTorRaceCon.DDUXEditor.Views;

  using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;

  using GardeVik;

  using RaceCon.Common;
  using RaceCon.Model;
  using RaceCon.Model.DisplayElements;
  using RaceCon.Model.Devices;
  using RaceCon.Model.Signals;

  using Size = System.Drawing.Size;
  using Image = System.Drawing.Image;
  using Point = System.Drawing.Point;


  public sealed class DDU10DisplayHost : ContainerControl
  {
    internal readonly DDU10 Device;
    internal readonly Size RenderSize;
    /// <summary>
    /// Fixed rectangles, each paired with the LED strip position it stands for; filled once in the
    /// constructor according to the device model.
    /// </summary>
    internal readonly List<Tuple<Rectangle, LedPosition>> LedRects = new List<Tuple<Rectangle, LedPosition>>();
    internal IRenderer Renderer;
    /// <summary>
    /// Screen indexes handed out by CreateScreenIdx and returned by RemoveScreenIdx; cleared
    /// whenever a new tab control is attached.
    /// </summary>
    internal HashSet<ushort> ScreenIdxCache = new HashSet<ushort>();
    internal Image BackImg => this.Device.GetDisplayBackground();
    internal Point PageOffset => this.Device.GetDisplayBackgroundOffset();
    internal DisplayDefaultSettings DefaultSettings => this.AppManager.DefaultSettings;
    internal XmlDomToolBox ToolBox => this.Device.GetToolbox();
    internal RootDataManagerController AppManager { get; private set; }
    private readonly ElementOrderControl ElementOrder;
    /// <summary>
    /// Keeps SetLayout from running again while it is already applying a layout; its finally block
    /// resets the flag.
    /// </summary>
    private bool IsDockChanging;

    private DDU10DisplayHost()
    {
      InitializeComponent();
    }

    public DDU10DisplayHost(IDeviceGappSource ddu10, string gappsourceFile)
      : this()
    {
      Dock = DockStyle.Fill;
      Device = (DDU10)ddu10;

      // The DDU10 cast above has already succeeded, so a DDU11 here is a DDU10 subtype that gets
      // its own, wider rectangle set.
      if (ddu10 is DDU11)
      {
        LedRects.Add(Tuple.Create(new Rectangle(237, 54, 752, 32), LedPosition.Top));
        LedRects.Add(Tuple.Create(new Rectangle(77, 248, 55, 324), LedPosition.Left));
        LedRects.Add(Tuple.Create(new Rectangle(1092, 248, 55, 324), LedPosition.Right));
      }
      else
      { // -if (ddu10 is DDU11)
        LedRects.Add(Tuple.Create(new Rectangle(250, 46, 520, 46), LedPosition.Top));
        LedRects.Add(Tuple.Create(new Rectangle(24, 136, 50, 210), LedPosition.Left));
        LedRects.Add(Tuple.Create(new Rectangle(940, 136, 50, 210), LedPosition.Right));
      } // -if (ddu10 is DDU11) .. else

      // Int32.Parse throws if the toolbox width or height attribute is missing or not an integer,
      // so the host cannot be built without them.
      RenderSize = new Size(
        Int32.Parse(this.ToolBox.MxeDisplay.MxaWidth),
        Int32.Parse(this.ToolBox.MxeDisplay.MxaHeight));

      Renderer = new SbEngineRenderer(ddu10, gappsourceFile, new Rectangle(Point.Empty, RenderSize));
      // The device reaches the renderer through this reference; Dispose sets it back to null.
      ddu10.CommunicationRenderer = (IRendererCommunication)this.Renderer;

      this.AppManager = new RootDataManagerController(dpToolBox, dpProps, ToolBox, ddu10);

      // Assigning inside the Add call is allowed for the readonly field because it happens in the
      // constructor.
      this.dPOrder.Controls.Add(this.ElementOrder = new ElementOrderControl());
    } // DDU10DisplayHost(IDeviceGappSource, string)

    public void CreateTabCtrl(DragableTabControl tabCtrl)
    {
      this.ScreenIdxCache.Clear();
      this.SuspendLayout();

      this.Controls.Add(tabCtrl);
      // Index 0 puts the tab control at the top of the z-order, so WinForms docking lays it out
      // after the dock panels have taken their space.
      this.Controls.SetChildIndex(tabCtrl, 0);

      this.ResumeLayout();

      // Current settings are pushed to the renderer before painting is switched on, so the first
      // redraw already reflects them.
      this.SetGlobalDisplayProperty("ShowLimits");
      this.SetGlobalDisplayProperty("ShowAllPageElements");
      this.SetGlobalDisplayProperty("DisplayShowGrid");
      this.Renderer.PaintOn();
      this.Renderer.Redraw(Rectangle.Empty);

      RcSettings.Default.PropertyChanged += this.Default_PropertyChanged;
      tabCtrl.SelectedPageChanged += this.tabCtrl_SelectedPageChanged;
      // Calls the handler by hand with no previous page, so the initial layout is applied and no
      // layout is saved.
      this.tabCtrl_SelectedPageChanged(this, new TabPageChangedEventArgs(null, tabCtrl.SelectedTabPage));
    } // CreateTabCtrl(DragableTabControl)

    public void Reset()
    {
      this.Renderer.PaintOff();
      this.Renderer.Reset();
    }

    public void ElementUpdate(BoxElement element, BoxElementAction action)
    {
      // The order panel sees every update, including Set, before the early return below.
      this.ElementOrder?.ElementUpdate(element, action);
      if (action == BoxElementAction.Set)
      {
        return;
      } // -if (action == BoxElementAction.Set)

      // Only the first selected display element belonging to this device counts; selections on
      // other devices are ignored.
      var selected = SelectionController
        .SelectedElements
        .Keys
        .OfType<DDUXElement>()
        .FirstOrDefault(x => x.isChild(this.Device));
      if (selected == null)
      {
        return;
      } // -if (selected == null)

      switch (element)
      {
        case Channel channel:
          // A channel change matters only if the channel is linked to the selected element or to a
          // direct child of it.
          if (!channel.LinkedElements.Any(x => x == selected || x.Parent == selected))
          {
            return;
          }

          break;
        case DDUXElement de:
          // A changed display element refreshes the properties only when it is the selected
          // element.
          if (de != selected)
          {
            return;
          }

          break;
      }

      // Element types other than Channel and DDUXElement fall through the switch and always
      // refresh the selected element's properties.
      this.AppManager?.UpdateProperties(new List<PropertyDictionary> { selected.Properties });
    }

    public void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
    {
      var elements = SelectionController.SelectedElements.Keys.ToList();
      this.ElementOrder?.Reselect(sender, this.Device, elements);

      var selectedSheet = GetSelectedSheet();
      if (selectedSheet == null)
      {
        return;
      } // -if (selectedSheet == null)

      this.AppManager?.Reselect(selectedSheet.BoxElement, elements);
      // The panels are enabled only when IsProtected(false) returns false; a null BoxElement gives
      // null, which is not equal to false, so the panels are disabled.
      this.dPOrder.Enabled = this.dpProps.Enabled = this.dpToolBox.Enabled = selectedSheet.BoxElement?.IsProtected(false) == false;
    } // ElementSelect(object, BoxElementSet, SelectionChangeMode)

    internal ushort CreateScreenIdx(DisplayPage page)
    {
      // Linear search for the lowest free index from 1 upward; for example, with {1, 2, 4} in the
      // cache it returns 3 and records it. When 1 to 65534 are all taken, ushort.MaxValue is
      // returned without being recorded.
      for (ushort i = 1; i < ushort.MaxValue; i++)
      {
        if (this.ScreenIdxCache.Contains(i))
        {
          continue;
        } // -if (this.ScreenIdxCache.Contains(i))

        this.ScreenIdxCache.Add(i);
        return i;
      } // -for (ushort i = 1; i < ushort.MaxValue; i++)

      return ushort.MaxValue;
    } // CreateScreenIdx(DisplayPage)

    internal void RemoveScreenIdx(ushort idx)
    {
      // Index 0 is never handed out, so it is not looked up.
      if (idx > 0)
      {
        this.ScreenIdxCache.Remove(idx);
      } // -if (idx > 0)
    }

    private void SetGlobalDisplayProperty(string propertyName)
    {
      // Unknown property names match no case and do nothing; a null Renderer also leaves the call
      // without effect.
      switch (propertyName)
      {
        case "ShowLimits":
          _ = RcSettings.Default.ShowLimits ? this.Renderer?.ShowAlarms() : this.Renderer?.HideAlarms();
          break;
        case "ShowAllPageElements":
          _ = RcSettings.Default.ShowAllPageElements ? this.Renderer?.ShowAllPage() : this.Renderer?.HideAllPage();
          break;
        case "DisplayShowGrid":
          _ = RcSettings.Default.DisplayShowGrid ? this.Renderer?.ShowGrid() : this.Renderer?.HideGrid();
          break;
      }
    } // SetGlobalDisplayProperty(string)

    private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Every RcSettings change comes through here; only the three names handled by
      // SetGlobalDisplayProperty have any effect.
      this.SetGlobalDisplayProperty(e.PropertyName);
    } // Default_PropertyChanged(object, PropertyChangedEventArgs)

    private BaseSheet GetSelectedSheet() 
      => this.GetSheet(this.getChild<BaseTabControl>(true)?.SelectedTabPage);

    /// <summary>
    /// Yields null when the page is not a BaseTabPage or its sheet is not a BaseSheet.
    /// </summary>
    private BaseSheet GetSheet(XtraTabPage page) 
      => (page as BaseTabPage)?.GetSheet() as BaseSheet;

    private void tabCtrl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
    {
      var sheet = this.GetSheet(e.Page);
      var prevSheet = this.GetSheet(e.PrevPage);

      // Two editor sheets share one stored layout, so moving between them needs neither saving nor
      // restoring.
      if ((sheet is DisplayCtrlSheetDDU10) && (prevSheet is DisplayCtrlSheetDDU10))
      {
        return;
      }

      if (e.PrevPage != null)
      {
        // The layout of the page being left is stored before the new page's layout is applied.
        this.SafeLayout(this.GetSheet(e.PrevPage));
      } // -if (e.PrevPage != null)

      this.SetLayout(sheet);
    } // tabCtrl_SelectedPageChanged(object, TabPageChangedEventArgs)

    private void DockManager_StartDocking(object sender, DockPanelCancelEventArgs e)
    {
      // Runs at the start of every docking drag, so no panel can be torn off into a floating
      // window.
      e.Panel.Options.AllowFloating = false;
    }

    public void SetLayout(BaseSheet sheet = null)
    {
      if (this.IsDockChanging)
      {
        return;
      } // -if (this.IsDockChanging)

      try
      {
        this.IsDockChanging = true;
        string layout = null;

        var sel = sheet ?? this.GetSelectedSheet();
        switch (sel)
        {
          case DisplayCtrlSheetDDU10 _:
            layout = RcSettings.Default.DDULayout;
            // With no stored editor layout, all three panels are shown; the return still runs the
            // outer finally that clears the guard.
            if (String.IsNullOrEmpty(layout))
            {
              this.dPOrder.Visibility = this.dpToolBox.Visibility = this.dpProps.Visibility = DockVisibility.Visible;
              return;
            } // -if (String.IsNullOrEmpty(layout))

            break;
          case DisplayDDU10AlarmSheet _:
            layout = RcSettings.Default.DDUAlarmLayout;
            if (String.IsNullOrEmpty(layout))
            {
              this.dpProps.Visibility = DockVisibility.Visible;
              this.dPOrder.Visibility = this.dpToolBox.Visibility = DockVisibility.Hidden;
              return;
            } // -if (String.IsNullOrEmpty(layout))

            break;
          default:
            // Any other sheet, or none, hides all panels.
            this.dPOrder.Visibility = this.dpToolBox.Visibility = this.dpProps.Visibility = DockVisibility.Hidden;
            return;
        } // -switch (sel)

        if (!String.IsNullOrEmpty(layout))
        {
          try
          {
            // Drawing and dock updates are batched; the finally block ends both even when
            // deserialization throws, and the swallowed exception leaves the current layout in
            // place.
            this.SuspendDrawing();
            this.dockManager.BeginUpdate();
            this.dockManager.DeserializeFromString(layout);
            return;
          }
          catch
          {
            return;
          }
          finally
          {
            this.dockManager.EndUpdate();
            this.ResumeDrawing(true);
          }
        } // -if (!String.IsNullOrEmpty(layout))
      }
      finally
      {
        this.IsDockChanging = false;
      }
    } // SetLayout(BaseSheet)

    public void SafeLayout(BaseSheet sheet = null)
    {
      var sel = sheet ?? this.GetSelectedSheet();
      switch (sel)
      {
        case DisplayCtrlSheetDDU10 _:
          // Editor sheets save to DDULayout and alarm sheets to DDUAlarmLayout; other sheets save
          // nothing.
          RcSettings.Default.DDULayout = this.dockManager.SerializeToString();
          return;
        case DisplayDDU10AlarmSheet _:
          break;
        default:
          return;
      }

      RcSettings.Default.DDUAlarmLayout = this.dockManager.SerializeToString();
    } // SafeLayout(BaseSheet)

    protected override void Dispose(bool disposing)
    {
      // Painting stops before any component or the renderer is torn down.
      this.Renderer?.PaintOff();

      RcSettings.Default.PropertyChanged -= this.Default_PropertyChanged;

      if (disposing && this.components != null) this.components.Dispose();

      base.Dispose(disposing);

      // The device drops its renderer reference before the renderer is disposed.
      if (this.Device != null)
      {
        ((IDeviceGappSource)this.Device).CommunicationRenderer = null;
      } // -if (this.Device != null)

      this.Renderer?.Dispose();
      this.Renderer = null;

      this.AppManager?.Dispose();
      this.AppManager = null;
    } // Dispose(bool)

    #region Windows Form Designer generated code

    /// <summary>
    /// Properties and Element Order share the right-docked parent panel, with the Display Elements
    /// toolbox docked right beside it; floating, closing and maximizing are turned off on every
    /// panel.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.dpParent = new DockPanel();
      this.dpProps = new DockPanel();
      this.dPOrder = new DockPanel();
      this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
      this.dpToolBox = new DockPanel();

      var ccProps = new ControlContainer();
      var ccOrder = new ControlContainer();
      var ccToolbox = new ControlContainer();

      this.dpParent.SuspendLayout();
      this.dpProps.SuspendLayout();
      this.dPOrder.SuspendLayout();

      ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();

      this.dpToolBox.SuspendLayout();
      this.SuspendLayout();

      // 
      // ccProps
      // 
      ccProps.Location = new Point(5, 23);
      ccProps.Margin = new Padding(0);
      ccProps.Name = "ccProperties";
      ccProps.Size = new Size(291, 272);
      ccProps.TabIndex = 0;

      // 
      // ccOrder
      // 
      ccOrder.Location = new Point(5, 23);
      ccOrder.Margin = new Padding(0);
      ccOrder.Name = "ccOrder";
      ccOrder.Size = new Size(291, 273);
      ccOrder.TabIndex = 0;

      // 
      // ccToolbox
      // 
      ccToolbox.Location = new Point(5, 23);
      ccToolbox.Margin = new Padding(0);
      ccToolbox.Name = "ccToolbox";
      ccToolbox.Size = new Size(141, 573);
      ccToolbox.TabIndex = 0;

      // 
      // dpParent
      // 
      this.dpParent.Controls.Add(this.dpProps);
      this.dpParent.Controls.Add(this.dPOrder);
      this.dpParent.Dock = DockingStyle.Right;
      this.dpParent.ID = new Guid("90535d6d-f433-4330-8ca7-8cdaee606e8c");
      this.dpParent.Location = new Point(350, 0);
      this.dpParent.Margin = new Padding(0);
      this.dpParent.Name = "dpParent";
      this.dpParent.Options.AllowDockAsTabbedDocument = false;
      this.dpParent.Options.AllowFloating = false;
      this.dpParent.Options.FloatOnDblClick = false;
      this.dpParent.Options.ShowCloseButton = false;
      this.dpParent.Options.ShowMaximizeButton = false;
      this.dpParent.OriginalSize = new Size(300, 200);
      this.dpParent.Size = new Size(300, 600);

      // 
      // dpProps
      // 
      this.dpProps.Controls.Add(ccProps);
      this.dpProps.Dock = DockingStyle.Fill;
      this.dpProps.ID = Guid.Parse("07a9c8f3-3055-485d-b6f3-47b2c3f74ad5");
      this.dpProps.Location = new Point(0, 0);
      this.dpProps.Margin = new Padding(0);
      this.dpProps.Name = "dpProps";
      this.dpProps.Options.AllowDockAsTabbedDocument = false;
      this.dpProps.Options.AllowFloating = false;
      this.dpProps.Options.FloatOnDblClick = false;
      this.dpProps.Options.ShowCloseButton = false;
      this.dpProps.Options.ShowMaximizeButton = false;
      this.dpProps.OriginalSize = new Size(300, 369);
      this.dpProps.Size = new Size(300, 300);
      this.dpProps.Text = "Properties";

      // 
      // dPOrder
      // 
      this.dPOrder.Controls.Add(ccOrder);
      this.dPOrder.Dock = DockingStyle.Fill;
      this.dPOrder.FloatVertical = true;
      this.dPOrder.ID = new Guid("7f6f7ab8-610c-4d30-bb4f-12f181c6ae88");
      this.dPOrder.Location = new Point(0, 300);
      this.dPOrder.Margin = new Padding(0);
      this.dPOrder.Name = "dPOrder";
      this.dPOrder.Options.AllowDockAsTabbedDocument = false;
      this.dPOrder.Options.AllowFloating = false;
      this.dPOrder.Options.FloatOnDblClick = false;
      this.dPOrder.Options.ShowCloseButton = false;
      this.dPOrder.Options.ShowMaximizeButton = false;
      this.dPOrder.OriginalSize = new Size(300, 369);
      this.dPOrder.Size = new Size(300, 300);
      this.dPOrder.Text = "Element Order";

      // 
      // dockManager
      // 
      this.dockManager.Form = this;
      this.dockManager.RootPanels.AddRange(new DockPanel[] { this.dpParent, this.dpToolBox });
      this.dockManager.DockingOptions.FloatOnDblClick = false;
      this.dockManager.DockingOptions.ShowCloseButton = false;
      this.dockManager.DockingOptions.ShowMaximizeButton = false;
      this.dockManager.StartDocking += this.DockManager_StartDocking;

      // 
      // dpToolBox
      // 
      this.dpToolBox.Controls.Add(ccToolbox);
      this.dpToolBox.Dock = DockingStyle.Right;
      this.dpToolBox.ID = Guid.Parse("bd4d17ee-9578-433a-8c47-4f14ddec54bb");
      this.dpToolBox.Location = new Point(650, 0);
      this.dpToolBox.Margin = new Padding(0);
      this.dpToolBox.Name = "dpToolBox";
      this.dpToolBox.Options.AllowDockAsTabbedDocument = false;
      this.dpToolBox.Options.AllowFloating = false;
      this.dpToolBox.Options.FloatOnDblClick = false;
      this.dpToolBox.Options.ShowCloseButton = false;
      this.dpToolBox.Options.ShowMaximizeButton = false;
      this.dpToolBox.OriginalSize = new Size(150, 500);
      this.dpToolBox.Size = new Size(150, 600);
      this.dpToolBox.Text = "Display Elements";

      // 
      // DDU10DisplayHost
      // 
      this.AutoScroll = true;
      this.Controls.Add(this.dpParent);
      this.Controls.Add(this.dpToolBox);
      this.Size = new Size(800, 600);

      this.dpParent.ResumeLayout(false);
      this.dpProps.ResumeLayout(false);
      this.dPOrder.ResumeLayout(false);

      ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();

      this.dpToolBox.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    #region Docking
    private IContainer components;
    private DevExpress.XtraBars.Docking.DockManager dockManager;
    private DockPanel dpToolBox;
    private DockPanel dpProps;
    private DockPanel dPOrder;
    private DockPanel dpParent;
    #endregion
  }
}
