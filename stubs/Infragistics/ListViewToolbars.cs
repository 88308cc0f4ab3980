// Stand-ins for Infragistics.Win.UltraWinListView (UltraListView on the Windows Forms ListView) and
// Infragistics.Win.UltraWinToolbars (the toolbars manager's tools turned into ToolStrip menus).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { Details, List, Icons, Tiles, Thumbnails }

    public enum AutoFitColumns { None, ResizeAllColumns, ResizeLastColumn }

    public class UltraListViewItem : ListViewItem
    {
        public UltraListViewItem() { }

        public UltraListViewItem(object value) { Value = value; }

        private object value;

        public object Value
        {
            get => value;
            set
            {
                this.value = value;
                Text = value?.ToString() ?? string.Empty;
            }
        }

        /// <summary>Its image goes into the list's image list when the item is added.</summary>
        public Appearance Appearance { get; } = new Appearance();
    }

    public class UltraListViewMainColumn
    {
        private readonly UltraListView owner;

        internal UltraListViewMainColumn(UltraListView owner) { this.owner = owner; }

        public string Text { get => owner.Columns[0].Text; set => owner.Columns[0].Text = value; }

        public Sorting Sorting
        {
            get => owner.Sorting == SortOrder.Ascending ? Sorting.Ascending : owner.Sorting == SortOrder.Descending ? Sorting.Descending : Sorting.None;
            set => owner.Sorting = value == Sorting.Ascending ? SortOrder.Ascending : value == Sorting.Descending ? SortOrder.Descending : SortOrder.None;
        }
    }

    public enum Sorting { None, Ascending, Descending }

    public class UltraListViewDetailsSettings
    {
        private readonly UltraListView owner;

        internal UltraListViewDetailsSettings(UltraListView owner) { this.owner = owner; }

        public AutoFitColumns AutoFitColumns { get; set; }
    }

    public class UltraListViewItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView owner;

        internal UltraListViewItemsCollection(UltraListView owner) { this.owner = owner; }

        public int Count => owner.BaseItems.Count;
        public UltraListViewItem this[int index] => (UltraListViewItem)owner.BaseItems[index];

        public void Add(UltraListViewItem item)
        {
            if (item.Appearance.Image is Image image)
            {
                owner.SmallImageList = owner.SmallImageList ?? new ImageList { ColorDepth = ColorDepth.Depth32Bit };
                owner.SmallImageList.Images.Add(image);
                item.ImageIndex = owner.SmallImageList.Images.Count - 1;
            }
            owner.BaseItems.Add(item);
        }

        public UltraListViewItem Add(string key, object value)
        {
            var item = new UltraListViewItem(value) { Name = key ?? string.Empty };
            Add(item);
            return item;
        }

        public void Remove(UltraListViewItem item) => owner.BaseItems.Remove(item);

        public void Clear()
        {
            owner.BaseItems.Clear();
            owner.SmallImageList?.Images.Clear();
        }

        public IEnumerator<UltraListViewItem> GetEnumerator() => owner.BaseItems.Cast<UltraListViewItem>().GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<UltraListViewItem> selectedItems) { SelectedItems = selectedItems; }
        public IList<UltraListViewItem> SelectedItems { get; }
    }

    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class UltraListView : ListView, ISupportInitialize
    {
        private UltraListViewStyle view;

        public UltraListView()
        {
            Columns.Add(string.Empty, 200);
            base.View = System.Windows.Forms.View.Details;
            FullRowSelect = true;
            HideSelection = false;
            MainColumn = new UltraListViewMainColumn(this);
            ViewSettingsDetails = new UltraListViewDetailsSettings(this);
            Items = new UltraListViewItemsCollection(this);
        }

        internal ListViewItemCollection BaseItems => base.Items;

        public new UltraListViewItemsCollection Items { get; }
        public new IList<UltraListViewItem> SelectedItems => base.SelectedItems.Cast<UltraListViewItem>().ToList();
        public UltraListViewMainColumn MainColumn { get; }
        public UltraListViewDetailsSettings ViewSettingsDetails { get; }

        public new UltraListViewStyle View
        {
            get => view;
            set
            {
                view = value;
                // Icons and Thumbnails both show as large icons in this stub, unlike
                // UltraListView, which has its own thumbnails view.
                base.View = value == UltraListViewStyle.Details ? System.Windows.Forms.View.Details
                    : value == UltraListViewStyle.List ? System.Windows.Forms.View.List
                    : value == UltraListViewStyle.Tiles ? System.Windows.Forms.View.Tile : System.Windows.Forms.View.LargeIcon;
            }
        }

        public new event ItemSelectionChangedEventHandler ItemSelectionChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(SelectedItems));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Any setting but None resizes only the last column, to fill the client width with at
            // least 50 pixels; in UltraListView, ResizeAllColumns fits every column.
            if (ViewSettingsDetails != null && ViewSettingsDetails.AutoFitColumns != AutoFitColumns.None && Columns.Count > 0)
                Columns[Columns.Count - 1].Width = Math.Max(50, ClientSize.Width - Columns.Cast<ColumnHeader>().Take(Columns.Count - 1).Sum(c => c.Width));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }

    public class SharedProps
    {
        public string Caption { get; set; }
        public Shortcut Shortcut { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ToolTipText { get; set; }
        public Appearance AppearancesSmall { get; } = new Appearance();
    }

    public abstract class ToolBase
    {
        protected ToolBase(string key) { Key = key; }

        public string Key { get; }
        public SharedProps SharedProps => SharedPropsInternal;
        public SharedProps SharedPropsInternal { get; } = new SharedProps();
        public UltraToolbarsManager ToolbarsManager { get; internal set; }
        public object Tag { get; set; }

        /// <summary>The menu item that shows this tool.</summary>
        internal virtual ToolStripItem CreateItem(UltraToolbarsManager manager)
        {
            var item = new ToolStripMenuItem(SharedProps.Caption ?? Key) { Enabled = SharedProps.Enabled, Visible = SharedProps.Visible, ShortcutKeys = (Keys)SharedProps.Shortcut };
            item.Click += (s, e) => manager.RaiseToolClick(manager.Tools[Key] ?? this);
            return item;
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class ToolsCollection : List<ToolBase>
    {
        public ToolBase this[string key] => this.FirstOrDefault(t => t.Key == key);

        public bool Exists(string key) => this[key] != null;
    }

    public class BeforeToolDropdownEventArgs : CancelEventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }

    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    /// <summary>A menu of tools; shown as a context menu.</summary>
    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key) { }

        public ToolsCollection Tools { get; } = new ToolsCollection();

        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        internal bool RaiseBeforeToolDropdown()
        {
            var e = new BeforeToolDropdownEventArgs(this);
            BeforeToolDropdown?.Invoke(this, e);
            return !e.Cancel;
        }

        public void ShowPopup(Point screenPoint) => ToolbarsManager?.ShowPopup(this, screenPoint);

        internal ContextMenuStrip CreateMenu(UltraToolbarsManager manager)
        {
            var menu = new ContextMenuStrip();
            // A PopupMenuTool nested here becomes a plain menu item with no submenu, unlike the
            // toolbars manager, which opens it as a cascading menu.
            foreach (ToolBase tool in Tools)
                menu.Items.Add(tool.CreateItem(manager));
            return menu;
        }
    }

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool, ListToolItem listToolItem)
        {
            Tool = tool;
            ListToolItem = listToolItem;
        }

        public ToolBase Tool { get; }
        public ListToolItem ListToolItem { get; }
    }

    public class ListToolItem
    {
        public string Key { get; set; }
        public string Text { get; set; }
    }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, string> contextMenus = new Dictionary<Control, string>();

        public UltraToolbarsManager() { }
        public UltraToolbarsManager(IContainer container) { container?.Add(this); }

        public ToolsCollection Tools { get; } = new ToolsCollection();
        public Control DockWithinContainer { get; set; }
        public int ShowFullMenusDelay { get; set; }
        public int DesignerFlags { get; set; }

        public event ToolClickEventHandler ToolClick;

        internal void RaiseToolClick(ToolBase tool) => ToolClick?.Invoke(this, new ToolClickEventArgs(tool, null));

        /// <summary>A right click on the control shows the popup menu tool with that key.</summary>
        public void SetContextMenuUltra(Control control, string key)
        {
            if (!contextMenus.ContainsKey(control))
                control.MouseUp += (s, e) =>
                {
                    if (e.Button == MouseButtons.Right && Tools[contextMenus[control]] is PopupMenuTool popup)
                        ShowPopup(popup, control.PointToScreen(e.Location));
                };
            contextMenus[control] = key;
        }

        public string GetContextMenuUltra(Control control) => contextMenus.TryGetValue(control, out string key) ? key : null;

        internal void ShowPopup(PopupMenuTool popup, Point screenPoint)
        {
            if (!popup.RaiseBeforeToolDropdown())
                return;
            ContextMenuStrip menu = popup.CreateMenu(this);
            menu.Closed += (s, e) => BeginDispose(menu);
            menu.Show(screenPoint);
        }

        private static void BeginDispose(ContextMenuStrip menu)
        {
            var timer = new Timer { Interval = 1 };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                menu.Dispose();
            };
            timer.Start();
        }

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (ToolBase tool in Tools)
                tool.ToolbarsManager = this;
        }
    }

    /// <summary>The area a docked toolbar sits in; no toolbars are docked here, so it takes no room.</summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition dockedPosition;

        public UltraToolbarsManager ToolbarsManager { get; set; }

        public DockedPosition DockedPosition
        {
            get => dockedPosition;
            set
            {
                dockedPosition = value;
                Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right : DockStyle.None;
            }
        }
    }
}
