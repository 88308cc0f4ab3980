// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// The ribbon is a control with two tool strips: the page headers (with the application button, the
// quick access links and the page header links) and the groups of the selected page, whose links
// show as toolbar buttons. Selecting a page header selects the page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, Small = 6, All = 7 }
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice, Office2019, OfficeUniversal }
    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }

    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);
    public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);

    /// <summary>Asks the handlers whether the ribbon's customization menu may show.</summary>
    public class RibbonCustomizationMenuEventArgs : EventArgs
    {
        public bool ShowCustomizationMenu { get; set; } = true;
    }

    public class RibbonPageChangingEventArgs : CancelEventArgs
    {
        public RibbonPageChangingEventArgs(RibbonPage page) { Page = page; }
        public RibbonPage Page { get; }
    }

    /// <summary>The ribbon's own bar manager: it asks the control for the view info of its items.</summary>
    public class RibbonBarManager : BarManager
    {
        public RibbonBarManager(RibbonControl ribbon) { Ribbon = ribbon; }
        public RibbonControl Ribbon { get; }

        protected override BarManagerHelpers CreateHelpers() => new RibbonBarManagerHelpers(this);

        /// <summary>Makes the view info that tells how a ribbon item is drawn.</summary>
        protected virtual RibbonItemViewInfo CreateItemViewInfo(BaseRibbonViewInfo viewInfo, IRibbonItem item)
            => new RibbonItemViewInfo(viewInfo, item);

        internal RibbonItemViewInfo GetItemViewInfo(BaseRibbonViewInfo viewInfo, IRibbonItem item) => CreateItemViewInfo(viewInfo, item);
    }

    public class RibbonBarManagerHelpers : BarManagerHelpers
    {
        public RibbonBarManagerHelpers(RibbonBarManager manager) : base(manager) { }
    }

    public class RibbonPageCollection : CollectionBase
    {
        private readonly Action<RibbonPage, bool> changed;
        internal RibbonPageCollection(Action<RibbonPage, bool> changed) { this.changed = changed; }
        public RibbonPage this[int index] => (RibbonPage)List[index];
        public RibbonPage this[string text] => List.Cast<RibbonPage>().FirstOrDefault(p => p.Text == text);
        public int Add(RibbonPage page) { var i = List.Add(page); changed?.Invoke(page, true); return i; }
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        public void Insert(int index, RibbonPage page) { List.Insert(index, page); changed?.Invoke(page, true); }
        public void Remove(RibbonPage page) { if (!List.Contains(page)) return; List.Remove(page); changed?.Invoke(page, false); }
        public bool Contains(RibbonPage page) => List.Contains(page);
        public int IndexOf(RibbonPage page) => List.IndexOf(page);
        internal IEnumerable<RibbonPage> Items => List.Cast<RibbonPage>();
    }

    public class RibbonPageCategoryCollection : CollectionBase
    {
        private readonly RibbonControl ribbon;
        internal RibbonPageCategoryCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public RibbonPageCategory this[int index] => (RibbonPageCategory)List[index];
        public int Add(RibbonPageCategory category) { category.Ribbon = ribbon; var i = List.Add(category); ribbon.Rebuild(); return i; }
        public void AddRange(RibbonPageCategory[] categories) { foreach (var c in categories) Add(c); }
        public void Remove(RibbonPageCategory category) { List.Remove(category); ribbon.Rebuild(); }
        public bool Contains(RibbonPageCategory category) => List.Contains(category);
        public int IndexOf(RibbonPageCategory category) => List.IndexOf(category);
        internal IEnumerable<RibbonPageCategory> Items => List.Cast<RibbonPageCategory>();
    }

    public class RibbonPageGroupCollection : CollectionBase
    {
        private readonly RibbonPage page;
        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }
        public RibbonPageGroup this[int index] => (RibbonPageGroup)List[index];
        public RibbonPageGroup this[string text] => List.Cast<RibbonPageGroup>().FirstOrDefault(g => g.Text == text);
        public int Add(RibbonPageGroup group) { group.Page = page; var i = List.Add(group); page.OnChanged(); return i; }
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        public void Insert(int index, RibbonPageGroup group) { group.Page = page; List.Insert(index, group); page.OnChanged(); }
        public void Remove(RibbonPageGroup group) { List.Remove(group); page.OnChanged(); }
        public bool Contains(RibbonPageGroup group) => List.Contains(group);
        public int IndexOf(RibbonPageGroup group) => List.IndexOf(group);
        internal IEnumerable<RibbonPageGroup> Items => List.Cast<RibbonPageGroup>();
    }

    /// <summary>A set of contextual pages.</summary>
    [ToolboxItem(false)]
    public class RibbonPageCategory : Component
    {
        private bool visible = true;
        public RibbonPageCategory() { Pages = new RibbonPageCollection((p, added) => { if (added) p.Category = this; Ribbon?.Rebuild(); }); }
        public RibbonPageCategory(string text, Color color) : this() { Text = text; Color = color; }
        public RibbonPageCategory(string text, Color color, bool visible) : this(text, color) { this.visible = visible; }

        public RibbonControl Ribbon { get; internal set; }
        public RibbonPageCollection Pages { get; }
        public string Text { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        public int MergeOrder { get; set; }
        public object Tag { get; set; }
        public bool Visible { get => visible; set { visible = value; Ribbon?.Rebuild(); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>A page of the ribbon: its groups hold the links shown while it is selected.</summary>
    [ToolboxItem(false)]
    public class RibbonPage : Component
    {
        private string text = string.Empty;
        private bool visible = true;
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { this.text = text ?? string.Empty; }

        public RibbonPageGroupCollection Groups { get; }
        public RibbonPageCategory Category { get; internal set; }
        public RibbonControl Ribbon { get; internal set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public int MergeOrder { get; set; }
        public Image Image { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string Text { get => text; set { text = value ?? string.Empty; OnChanged(); } }
        public bool Visible { get => visible; set { visible = value; OnChanged(); } }

        internal void OnChanged() => (Ribbon ?? Category?.Ribbon)?.Rebuild();
    }

    /// <summary>A group of links on a page.</summary>
    [ToolboxItem(false)]
    public class RibbonPageGroup : Component
    {
        private string text = string.Empty;
        private bool visible = true, enabled = true;
        public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(this); ItemLinks.CollectionChanged += (s, e) => Page?.OnChanged(); }
        public RibbonPageGroup(string text) : this() { this.text = text ?? string.Empty; }

        public BarItemLinkCollection ItemLinks { get; }
        public BarItemLinkCollection LinksPersistInfo => ItemLinks;
        public RibbonPage Page { get; internal set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public int MergeOrder { get; set; }
        public bool ShowCaptionButton { get; set; } = true;
        public bool AllowTextClipping { get; set; } = true;
        public bool AllowMinimize { get; set; } = true;
        public Image Glyph { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public string Text { get => text; set { text = value ?? string.Empty; Page?.OnChanged(); } }
        public bool Visible { get => visible; set { visible = value; Page?.OnChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; Page?.OnChanged(); } }

    }

    public enum RibbonPageGroupItemsLayout { Default, OneRow, TwoRows, ThreeRows }

    /// <summary>The quick access toolbar of the ribbon.</summary>
    public class RibbonQuickAccessToolbar
    {
        internal RibbonQuickAccessToolbar(RibbonControl ribbon)
        {
            ItemLinks = new BarItemLinkCollection(this);
            ItemLinks.CollectionChanged += (s, e) => ribbon.Rebuild();
        }
        public BarItemLinkCollection ItemLinks { get; }
    }

    /// <summary>The ribbon control.</summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private RibbonBarManager manager;
        private RibbonPage selectedPage;
        private readonly ToolStrip headerStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Stretch = true };
        private readonly ToolStrip pageStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Stretch = true, ImageScalingSize = new Size(32, 32) };
        private readonly BaseRibbonViewInfo viewInfo;
        private int initCount, drawLock;
        private bool minimized;

        public RibbonControl()
        {
            viewInfo = new BaseRibbonViewInfo(this);
            Pages = new RibbonPageCollection((p, added) => { if (added) p.Ribbon = this; Rebuild(); });
            Categories = new RibbonPageCategoryCollection(this);
            Toolbar = new RibbonQuickAccessToolbar(this);
            PageHeaderItemLinks = new BarItemLinkCollection(this);
            PageHeaderItemLinks.CollectionChanged += (s, e) => Rebuild();
            ExpandCollapseItem = new BarButtonItem();
            Dock = DockStyle.Top;
            Controls.Add(pageStrip);
            Controls.Add(headerStrip);
            headerStrip.MouseUp += OnStripMouseUp;
            pageStrip.MouseUp += OnStripMouseUp;
            Height = 120;
        }

        private void OnStripMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            var args = new RibbonCustomizationMenuEventArgs();
            ShowCustomizationMenu?.Invoke(this, args);
            // This stub shows the control's own ContextMenuStrip on a right click, while
            // DevExpress shows the ribbon's built-in customization menu.
            if (args.ShowCustomizationMenu) ContextMenuStrip?.Show((Control)sender, e.Location);
        }

        /// <summary>Makes the manager of the ribbon's items.</summary>
        protected virtual RibbonBarManager CreateBarManager() => new RibbonBarManager(this);

        public RibbonBarManager Manager => manager ?? (manager = CreateBarManager());
        public BarItems Items => Manager.Items;
        public RibbonPageCollection Pages { get; }
        public RibbonPageCategoryCollection Categories { get; }
        public RibbonQuickAccessToolbar Toolbar { get; }
        public BarItemLinkCollection QuickToolbarItemLinks => Toolbar.ItemLinks;
        public BarItemLinkCollection PageHeaderItemLinks { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        /// <summary>
        /// This stub never shows or handles this item, while in DevExpress it minimizes or expands
        /// the ribbon.
        /// </summary>
        public BarButtonItem ExpandCollapseItem { get; }
        public RibbonStatusBar StatusBar { get; set; }
        public Component ApplicationButtonDropDownControl { get; set; }
        public Image ApplicationIcon { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        /// <summary>Raised on a right click on the ribbon; the menu (this control's ContextMenuStrip) shows unless a handler says no.</summary>
        public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
        public bool AutoSizeItems { get; set; }
        public BarAndDockingController Controller { get; set; }
        /// <summary>
        /// This stub only stores the style and always draws the same two tool strips, while
        /// DevExpress changes the ribbon's look by it.
        /// </summary>
        public RibbonControlStyle RibbonStyle { get; set; }
        /// <summary>
        /// This stub only stores the location and always puts the quick access links on the header
        /// strip, while DevExpress places the toolbar above or below the ribbon, or hides it, by
        /// this value.
        /// </summary>
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public int MaxItemId { get => Manager.MaxItemId; set => Manager.MaxItemId = value; }
        /// <summary>
        /// This stub only stores these animation lengths and animates nothing, while DevExpress
        /// times its page, item, group, gallery and application button animations by them.
        /// </summary>
        public int PageAnimationLength { get; set; }
        public int ItemAnimationLength { get; set; }
        public int GroupAnimationLength { get; set; }
        public int GalleryAnimationLength { get; set; }
        public int ApplicationButtonAnimationLength { get; set; }

        public bool Minimized
        {
            get => minimized;
            set { minimized = value; pageStrip.Visible = !value; Height = headerStrip.Height + (value ? 0 : pageStrip.Height); }
        }

        /// <summary>The pages of the ribbon, those of its categories included, in order.</summary>
        public IEnumerable<RibbonPage> TotalPages => Pages.Items.Concat(Categories.Items.Where(c => c.Visible).SelectMany(c => c.Pages.Items));

        public RibbonPage SelectedPage
        {
            get => selectedPage;
            set
            {
                if (ReferenceEquals(value, selectedPage)) return;
                var e = new RibbonPageChangingEventArgs(value);
                SelectedPageChanging?.Invoke(this, e);
                if (e.Cancel) return;
                selectedPage = value;
                Rebuild();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event RibbonPageChangingEventHandler SelectedPageChanging;
        public event EventHandler SelectedPageChanged;
        public event ItemClickEventHandler ItemClick { add => Manager.ItemClick += value; remove => Manager.ItemClick -= value; }

        public BarAndDockingController GetController() => Controller ?? (Controller = new BarAndDockingController());

        public void BeginInit() => initCount++;
        public void EndInit() { if (--initCount <= 0) { initCount = 0; Rebuild(); } }
        public void SuspendDrawing() => drawLock++;
        public void ResumeDrawing() { if (--drawLock <= 0) { drawLock = 0; Rebuild(); } }
        public void BeginUpdate() => SuspendDrawing();
        public void EndUpdate() => ResumeDrawing();

        /// <summary>Shows the page headers and the links of the selected page anew.</summary>
        internal void Rebuild()
        {
            if (initCount > 0 || drawLock > 0) return;
            var visiblePages = TotalPages.Where(p => p.Visible).ToList();
            if (selectedPage != null && !visiblePages.Contains(selectedPage)) selectedPage = null;
            if (selectedPage == null && visiblePages.Count > 0 && initCount == 0) selectedPage = visiblePages[0];

            DisposeItems(headerStrip);
            if (ShowApplicationButton != DefaultBoolean.False && ApplicationButtonDropDownControl != null)
            {
                var app = new ToolStripButton("\u2630", ApplicationIcon);
                app.Click += (s, e) => ShowApplicationMenu(app);
                headerStrip.Items.Add(app);
            }
            foreach (BarItemLink l in Toolbar.ItemLinks) headerStrip.Items.Add(l.CreateView(false));
            foreach (var page in visiblePages)
            {
                var header = new ToolStripButton(page.Text) { Name = page.Name, Tag = page, Checked = page == selectedPage, CheckOnClick = false };
                header.Click += (s, e) => SelectedPage = (RibbonPage)((ToolStripItem)s).Tag;
                headerStrip.Items.Add(header);
            }
            foreach (BarItemLink l in PageHeaderItemLinks)
            {
                var ti = l.CreateView(false);
                ti.Alignment = ToolStripItemAlignment.Right;
                headerStrip.Items.Add(ti);
            }
            // The items' shortcuts work with their menus closed: each item that has one and a link is an entry
            // of a hidden menu of the header strip, whose keys Windows Forms takes while the ribbon's form has them.
            var keys = new ToolStripMenuItem { Visible = false };
            foreach (var item in Items.Items.Where(i => i.ItemShortcut != null && i.ItemShortcut.IsExist && i.Links.Count > 0))
                keys.DropDownItems.Add(item.Links[0].CreateView(true));
            keys.Disposed += (s, e) => DisposeItems(keys.DropDown);
            headerStrip.Items.Add(keys);

            DisposeItems(pageStrip);
            if (selectedPage != null)
            {
                foreach (var group in selectedPage.Groups.Items.Where(g => g.Visible))
                {
                    if (pageStrip.Items.Count > 0) pageStrip.Items.Add(new ToolStripSeparator());
                    foreach (BarItemLink l in group.ItemLinks)
                    {
                        if (l.BeginGroup) pageStrip.Items.Add(new ToolStripSeparator());
                        var ti = l.CreateView(false);
                        var vi = Manager.GetItemViewInfo(viewInfo, l);
                        ti.Tag = l;
                        if (ti is ToolStripButton b && vi?.GetItemInfo() is DevExpress.Skins.SkinElementInfo info && info.ImageIndex == 3) b.Checked = true;
                        if (!group.Enabled) ti.Enabled = false;
                        pageStrip.Items.Add(ti);
                    }
                }
            }
            Height = headerStrip.Height + (minimized ? 0 : pageStrip.Height);
            Invalidate();
        }

        private static void DisposeItems(ToolStrip strip)
        {
            var old = strip.Items.Cast<ToolStripItem>().ToArray();
            strip.Items.Clear();
            foreach (var i in old) i.Dispose();
        }

        private void ShowApplicationMenu(ToolStripItem button)
        {
            var at = headerStrip.PointToScreen(new Point(button.Bounds.Left, button.Bounds.Bottom));
            switch (ApplicationButtonDropDownControl)
            {
                case PopupMenu menu: menu.ShowPopup(at); break;
                case PopupControlContainer container: container.ShowPopup(at); break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) manager?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>What lies at a point of a ribbon or status bar.</summary>
    public class RibbonHitInfo
    {
        public BarItemLink Item { get; internal set; }
        public bool InItem => Item != null;
        public Point HitPoint { get; internal set; }
    }

    /// <summary>The status bar under a ribbon form.</summary>
    public class RibbonStatusBar : Control
    {
        private readonly StatusStrip strip = new StatusStrip { Dock = DockStyle.Fill, SizingGrip = false };
        public RibbonStatusBar()
        {
            ItemLinks = new BarItemLinkCollection(this);
            ItemLinks.CollectionChanged += (s, e) => Rebuild();
            Dock = DockStyle.Bottom;
            Height = 24;
            Controls.Add(strip);
        }

        public BarItemLinkCollection ItemLinks { get; }
        public RibbonControl Ribbon { get; set; }

        /// <summary>Tells which link lies at a point of the status bar.</summary>
        public RibbonHitInfo CalcHitInfo(Point point)
        {
            var ti = strip.GetItemAt(strip.PointToClient(PointToScreen(point)));
            var link = ti == null ? null : ItemLinks.FirstOrDefault(l => l.Shows(ti));
            return new RibbonHitInfo { Item = link, HitPoint = point };
        }

        private void Rebuild()
        {
            var old = strip.Items.Cast<ToolStripItem>().ToArray();
            strip.Items.Clear();
            foreach (var i in old) i.Dispose();
            foreach (BarItemLink l in ItemLinks) strip.Items.Add(l.CreateView(false));
        }
    }

    /// <summary>A form that hosts a ribbon.</summary>
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public DefaultBoolean AllowFormGlass { get; set; }
    }

    /// <summary>The menu of the application button, with its side and bottom panes.</summary>
    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) : base(container) { }
        public PopupControlContainer RightPaneControlContainer { get; set; }
        public PopupControlContainer BottomPaneControlContainer { get; set; }
        public bool ShowRightPane { get; set; }

        /// <summary>
        /// The right pane (shown when ShowRightPane is set) and the bottom pane follow the items, each as tall as
        /// its docked content; they are lent to the menu while it is open.
        /// </summary>
        protected override void AddPanes(ContextMenuStrip strip)
        {
            foreach (var pane in new[] { ShowRightPane ? RightPaneControlContainer : null, BottomPaneControlContainer })
            {
                if (pane == null) continue;
                var size = new Size(pane.Width, Math.Max(pane.Height, ContentHeight(pane)));
                var holder = new Panel { Size = size, MinimumSize = size };
                pane.Dock = DockStyle.Fill;
                pane.Visible = true;
                holder.Controls.Add(pane);
                strip.Closed += (s, e) => holder.Controls.Remove(pane);
                strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(new ToolStripControlHost(holder) { AutoSize = false, Size = holder.Size, Margin = Padding.Empty, Padding = Padding.Empty });
            }
        }

        private static int ContentHeight(Control control) =>
            control.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom).Sum(c => c.Height) +
            control.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill).Select(ContentHeight).DefaultIfEmpty(0).Max();
    }

    /// <summary>A gallery in the ribbon, shown as a plain item.</summary>
    public class RibbonGalleryBarItem : BarItem
    {
        public RibbonGalleryBarItem() { }
        public RibbonGalleryBarItem(BarManager manager) : base(manager, string.Empty) { }
    }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    /// <summary>An item the ribbon draws; links take part through it.</summary>
    public interface IRibbonItem { }

    /// <summary>What the ribbon knows when it draws its items.</summary>
    public class BaseRibbonViewInfo
    {
        public BaseRibbonViewInfo(RibbonControl ribbon) { Ribbon = ribbon; }
        public RibbonControl Ribbon { get; }
        public object Provider => Ribbon;
    }

    /// <summary>Tells how one ribbon item is drawn.</summary>
    public class RibbonItemViewInfo
    {
        public RibbonItemViewInfo(BaseRibbonViewInfo viewInfo, IRibbonItem item) { ViewInfo = viewInfo; Item = item; }
        public BaseRibbonViewInfo ViewInfo { get; }
        public IRibbonItem Item { get; }
        public Rectangle Bounds { get; set; }

        /// <summary>The skin element the item is drawn with; null for the default look.</summary>
        public virtual DevExpress.Skins.SkinElementInfo GetItemInfo() => null;
    }

    public class RibbonSplitButtonItemViewInfo : RibbonItemViewInfo
    {
        public RibbonSplitButtonItemViewInfo(BaseRibbonViewInfo viewInfo, IRibbonItem item) : base(viewInfo, item) { }
    }
}
