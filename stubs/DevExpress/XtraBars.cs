// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// Bar items are plain components; each link shows its item as a ToolStrip item (a toolbar button,
// a menu entry, a label or a hosted editor) and a click on it raises the item's ItemClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    public delegate void HighlightedLinkChangedEventHandler(object sender, HighlightedLinkChangedEventArgs e);

    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public class HighlightedLinkChangedEventArgs : EventArgs
    {
        public HighlightedLinkChangedEventArgs(BarItemLink link, BarItemLink prevLink) { Link = link; PrevLink = prevLink; }
        public BarItemLink Link { get; }
        public BarItemLink PrevLink { get; }
    }

    /// <summary>A key combination of a bar item.</summary>
    public class BarShortcut
    {
        public static readonly BarShortcut Empty = new BarShortcut(Keys.None);
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public bool IsExist => Key != Keys.None;
        public string DisplayString => Key == Keys.None ? string.Empty : new KeysConverter().ConvertToString(Key);
        public override string ToString() => DisplayString;
    }

    /// <summary>The images of a bar item.</summary>
    public class BarItemImageOptions
    {
        internal event EventHandler Changed;
        private Image image, largeImage;
        public Image Image { get => image; set { image = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Image LargeImage { get => largeImage; set { largeImage = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Image DisabledLargeImage { get; set; }
        /// <summary>
        /// This stub never takes an image by this index. In DevExpress the index picks the item's
        /// image from the manager's Images collection.
        /// </summary>
        public int ImageIndex { get; set; } = -1;
    }

    /// <summary>The appearance of an item in each of its states.</summary>
    public class BarItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
    }

    /// <summary>Collection of the bar items a manager owns.</summary>
    public class BarItems : CollectionBase
    {
        private readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public BarItem this[int index] => (BarItem)List[index];
        public BarItem this[string name] => List.Cast<BarItem>().FirstOrDefault(i => i.Name == name);
        public int Add(BarItem item) { if (List.Contains(item)) return List.IndexOf(item); item.Manager = manager; return List.Add(item); }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(BarItem item) { if (List.Contains(item)) List.Remove(item); }
        public bool Contains(BarItem item) => List.Contains(item);
        public int IndexOf(BarItem item) => List.IndexOf(item);
        public IEnumerable<BarItem> Items => List.Cast<BarItem>();
    }

    /// <summary>Keeps the bar items and makes the links that show them.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private BarManagerHelpers helpers;
        private BarItemLink highlighted;

        public BarManager() { Items = new BarItems(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public BarItems Items { get; }
        public Control Form { get; set; }
        public bool AllowItemAnimatedHighlighting { get; set; }
        public int MaxItemId { get; set; }

        public BarManagerHelpers Helpers => helpers ?? (helpers = CreateHelpers());

        protected virtual BarManagerHelpers CreateHelpers() => new BarManagerHelpers(this);

        public event HighlightedLinkChangedEventHandler HighlightedLinkChanged;
        public event ItemClickEventHandler ItemClick;

        internal void OnItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

        internal void SetHighlighted(BarItemLink link)
        {
            if (ReferenceEquals(link, highlighted)) return;
            var prev = highlighted;
            highlighted = link;
            HighlightedLinkChanged?.Invoke(this, new HighlightedLinkChangedEventArgs(link, prev));
        }

        /// <summary>
        /// These four do nothing in this stub. In DevExpress, BeginUpdate and EndUpdate hold back
        /// layout and repainting of the bars until the last EndUpdate.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    /// <summary>Base of every bar item: a caption, images and state that each of its links shows.</summary>
    [ToolboxItem(false)]
    public class BarItem : Component
    {
        private string caption = string.Empty;
        private bool enabled = true;
        private BarItemVisibility visibility = BarItemVisibility.Always;
        internal readonly List<BarItemLink> links = new List<BarItemLink>();

        public BarItem() { ImageOptions.Changed += (s, e) => OnChanged(); }
        public BarItem(BarManager manager, string caption) : this()
        {
            this.caption = caption ?? string.Empty;
            manager?.Items.Add(this);
        }

        /// <summary>Raised when anything a link shows has changed.</summary>
        internal event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public BarManager Manager { get; internal set; }
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public int MergeOrder { get; set; }
        public string Description { get; set; }
        public string Hint { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public string ShortcutKeyDisplayString { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }
        public int LargeWidth { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();
        public BarItemLinkAlignment Alignment { get; set; }

        public string Caption { get => caption; set { caption = value ?? string.Empty; OnChanged(); } }
        public virtual bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; OnChanged(); } }
        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public Image LargeGlyph { get => ImageOptions.LargeImage; set => ImageOptions.LargeImage = value; }

        /// <summary>The links that show this item.</summary>
        public IList<BarItemLink> Links => links.AsReadOnly();

        public event ItemClickEventHandler ItemClick;

        /// <summary>Raises ItemClick as a click on the first link would.</summary>
        public void PerformClick() => OnClick(links.FirstOrDefault());

        internal protected virtual void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            var e = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, e);
            Manager?.OnItemClick(e);
        }

        /// <summary>Shows the changed state in every link.</summary>
        public void Refresh() => OnChanged();

        /// <summary>Makes the link of this item, as the helpers of the manager would for it.</summary>
        internal protected virtual BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, object linkedObject)
            => new BarItemLink(links, this, linkedObject);

        internal virtual ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
            => inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();

        internal virtual void UpdateToolStripItem(ToolStripItem ti, BarItemLink link, bool inMenu)
        {
            // a hosted editor shows its value, not the caption
            if (!(ti is ToolStripControlHost)) ti.Text = link.Caption;
            ti.Name = Name;
            ti.Enabled = Enabled;
            ti.Visible = link.Visible && Visibility != BarItemVisibility.Never && Visibility != BarItemVisibility.OnlyInCustomizing;
            ti.Image = inMenu || (RibbonStyle & RibbonItemStyles.Large) == 0 ? (Glyph ?? LargeGlyph) : (LargeGlyph ?? Glyph);
            ti.ToolTipText = SuperTip?.ToString() ?? Hint;
            if (ti is ToolStripMenuItem mi && ItemShortcut != null && ItemShortcut.IsExist)
            {
                mi.ShortcutKeys = ItemShortcut.Key;
                mi.ShortcutKeyDisplayString = ShortcutKeyDisplayString;
            }
            ti.Alignment = link.Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var l in links.ToArray()) l.Links?.RemoveLink(l);
                Manager?.Items.Remove(this);
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A push button; as a check button (ButtonStyle Check) a click toggles Down.</summary>
    public class BarButtonItem : BarItem
    {
        private bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption) { ImageOptions.ImageIndex = imageIndex; }

        public BarButtonStyle ButtonStyle { get; set; }
        public int GroupIndex { get; set; }
        public bool ActAsDropDown { get; set; }
        /// <summary>The popup menu or control shown by a drop-down button.</summary>
        public Component DropDownControl { get; set; }

        public bool Down
        {
            get => down;
            set
            {
                if (down == value) return;
                down = value;
                // a down button of an exclusive group raises the others
                if (down && GroupIndex != 0 && Manager != null)
                    foreach (var other in Manager.Items.Items.OfType<BarButtonItem>().Where(b => b != this && b.GroupIndex == GroupIndex))
                        other.Down = false;
                OnChanged();
            }
        }


        internal protected override void OnClick(BarItemLink link)
        {
            if (Enabled && (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown))
                Down = GroupIndex == 0 ? !Down : true;
            base.OnClick(link);
        }

        internal protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, object linkedObject)
            => new BarButtonItemLink(links, this, linkedObject);

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            if (!inMenu && (ButtonStyle == BarButtonStyle.DropDown || ButtonStyle == BarButtonStyle.CheckDropDown))
            {
                var split = new ToolStripSplitButton();
                split.DropDownOpening += (s, e) => FillDropDown(split.DropDownItems);
                split.ButtonClick += (s, e) => link.Click();
                return split;
            }
            return base.CreateToolStripItem(link, inMenu);
        }

        private void FillDropDown(ToolStripItemCollection target)
        {
            var old = target.Cast<ToolStripItem>().ToArray();
            target.Clear();
            foreach (var o in old) o.Dispose();
            if (DropDownControl is PopupMenu menu)
                foreach (BarItemLink l in menu.ItemLinks) target.Add(l.CreateView(true));
        }

        internal override void UpdateToolStripItem(ToolStripItem ti, BarItemLink link, bool inMenu)
        {
            base.UpdateToolStripItem(ti, link, inMenu);
            if (ti is ToolStripButton b) b.Checked = down;
            if (ti is ToolStripMenuItem m) m.Checked = down;
        }
    }

    /// <summary>A check item; a click toggles Checked.</summary>
    public class BarCheckItem : BarItem
    {
        private bool isChecked;
        public BarCheckItem() { }
        public BarCheckItem(BarManager manager, bool check) : base(manager, string.Empty) { isChecked = check; }
        public BarCheckItem(BarManager manager, string caption) : base(manager, caption) { }

        public int GroupIndex { get; set; }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (isChecked && GroupIndex != 0 && Manager != null)
                    foreach (var other in Manager.Items.Items.OfType<BarCheckItem>().Where(b => b != this && b.GroupIndex == GroupIndex))
                        other.Checked = false;
                OnChanged();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, links.FirstOrDefault()));
            }
        }

        /// <summary>The same state as Checked, for data binding.</summary>
        public bool BindableChecked { get => Checked; set => Checked = value; }

        /// <summary>The same state as Checked.</summary>
        public bool Down { get => Checked; set => Checked = value; }

        public event ItemClickEventHandler CheckedChanged;

        internal protected override BarItemLink CreateLinkCore(BarItemLinkReadOnlyCollection links, object linkedObject)
            => new BarCheckItemLink(links, this, linkedObject);

        internal protected override void OnClick(BarItemLink link)
        {
            if (Enabled) Checked = GroupIndex == 0 ? !Checked : true;
            base.OnClick(link);
        }

        internal override void UpdateToolStripItem(ToolStripItem ti, BarItemLink link, bool inMenu)
        {
            base.UpdateToolStripItem(ti, link, inMenu);
            if (ti is ToolStripButton b) b.Checked = isChecked;
            if (ti is ToolStripMenuItem m) m.Checked = isChecked;
        }
    }

    public enum CheckBoxVisibility { None, BeforeText, AfterText }

    public class BarCheckItemLink : BarItemLink
    {
        public BarCheckItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject) { }
        public new BarCheckItem Item => (BarCheckItem)base.Item;
    }

    /// <summary>A menu: shows its links as a drop-down.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(this); }
        public BarSubItem(BarManager manager, string caption) : base(manager, caption) { ItemLinks = new BarItemLinkCollection(this); }
        public BarSubItem(BarManager manager, string caption, BarItem[] items) : this(manager, caption) { AddItems(items); }

        public BarItemLinkCollection ItemLinks { get; }
        public BarItemLinkCollection LinksPersistInfo => ItemLinks;
        public MenuDrawMode MenuDrawMode { get; set; }

        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public bool ContainsItem(BarItem item) => ItemLinks.Cast<BarItemLink>().Any(l => l.Item == item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem ti = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            ti.DropDownOpening += (s, e) =>
            {
                Popup?.Invoke(this, EventArgs.Empty);
                var old = ti.DropDownItems.Cast<ToolStripItem>().ToArray();
                ti.DropDownItems.Clear();
                foreach (var o in old) o.Dispose();
                foreach (BarItemLink l in ItemLinks) ti.DropDownItems.Add(l.CreateView(true));
            };
            ti.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            // an empty drop-down still opens, so that Popup can fill it
            ti.DropDownItems.Add(new ToolStripMenuItem(string.Empty) { Visible = false });
            return ti;
        }
    }

    public enum MenuDrawMode { Default, LargeImagesText, SmallImagesText, LargeImagesTextDescription }

    /// <summary>A label in a bar.</summary>
    public class BarStaticItem : BarItem
    {
        public BarStaticItem() { }
        public bool AutoSize { get; set; }
        public int Width { get; set; }
        public StringAlignment TextAlignment { get; set; }
        /// <summary>
        /// This stub ignores AllowHtmlText, as it does AutoSize, Width and TextAlignment. In
        /// DevExpress, setting it makes HTML tags in the caption render as formatting.
        /// </summary>
        public bool AllowHtmlText { get; set; }
        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu) => new ToolStripLabel();
    }

    /// <summary>An editor in a bar: holds EditValue and shows the editor its repository item makes.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;
        public BarEditItem() { }
        public BarEditItem(BarManager manager, RepositoryItem edit) : base(manager, string.Empty) { Edit = edit; }

        public RepositoryItem Edit { get; set; }
        public int Width { get; set; } = 100;
        public int EditWidth { get => Width; set => Width = value; }
        public int EditHeight { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public bool CausesValidation { get; set; }

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                foreach (var l in links) l.SyncEditor();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            var editor = Edit?.CreateEditor() ?? new DevExpress.XtraEditors.TextEdit();
            editor.Width = Width;
            editor.EditValue = editValue;
            editor.EditValueChanged += (s, e) => { if (!link.syncing) EditValue = editor.EditValue; };
            link.editor = editor;
            return new ToolStripControlHost(editor) { AutoSize = false, Width = Width };
        }

        internal override void UpdateToolStripItem(ToolStripItem ti, BarItemLink link, bool inMenu)
        {
            base.UpdateToolStripItem(ti, link, inMenu);
            ti.ToolTipText = Caption;
        }
    }

    /// <summary>Describes a link the designer adds to a link collection.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        /// <summary>
        /// This stub keeps only the item, beginGroup and caption. DevExpress also keeps the other
        /// arguments, such as visible, width, glyph and paint style, for the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool mostRecentlyUsed,
            int width, Image glyph, BarItemPaintStyle paintStyle) : this(item, beginGroup) { Caption = caption; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public string Caption { get; }
    }

    [Flags] public enum BarLinkUserDefines { None = 0, Caption = 1, PaintStyle = 2, Width = 4 }

    /// <summary>A link shows its item in one place: a ribbon group, a menu or a toolbar.</summary>
    public class BarItemLink : DevExpress.XtraBars.Ribbon.ViewInfo.IRibbonItem
    {
        internal DevExpress.XtraEditors.BaseEdit editor;
        internal bool syncing;
        private readonly List<ToolStripItem> views = new List<ToolStripItem>();
        private bool visible = true;
        private string caption;

        public BarItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
        {
            Links = links;
            Item = item;
            LinkedObject = linkedObject;
            item.links.Add(this);
            item.Changed += (s, e) => UpdateViews();
        }

        public BarItem Item { get; }
        public BarItemLinkReadOnlyCollection Links { get; internal set; }
        public object LinkedObject { get; }
        public bool BeginGroup { get; set; }
        private BarItemLinkAlignment alignment;
        public BarItemLinkAlignment Alignment { get => alignment == BarItemLinkAlignment.Default ? Item.Alignment : alignment; set => alignment = value; }

        /// <summary>Where the link is shown on the screen; empty while it is not shown.</summary>
        public Rectangle ScreenBounds
        {
            get
            {
                var view = views.FirstOrDefault(v => v.Owner != null && v.Owner.IsHandleCreated && v.Visible);
                return view == null ? Rectangle.Empty : view.Owner.RectangleToScreen(view.Bounds);
            }
        }

        internal bool Shows(ToolStripItem item) => views.Contains(item);

        public string Caption { get => caption ?? Item.Caption; set { caption = value; UpdateViews(); } }
        public bool Visible { get => visible; set { visible = value; UpdateViews(); } }
        public bool Enabled => Item.Enabled;
        public object Data { get; set; }
        public BarManager Manager => Item.Manager;

        /// <summary>Reacts to a click on the link: the item raises ItemClick.</summary>
        protected virtual void OnLinkClick() => Item.OnClick(this);

        internal void Click() => OnLinkClick();

        /// <summary>Makes a ToolStrip item that shows this link.</summary>
        internal ToolStripItem CreateView(bool inMenu)
        {
            var ti = Item.CreateToolStripItem(this, inMenu);
            ti.Tag = this;
            if (!(ti is ToolStripSplitButton) && !(Item is BarSubItem) && !(ti is ToolStripControlHost))
                ti.Click += (s, e) => OnLinkClick();
            ti.MouseEnter += (s, e) => Item.Manager?.SetHighlighted(this);
            ti.MouseLeave += (s, e) => Item.Manager?.SetHighlighted(null);
            Item.UpdateToolStripItem(ti, this, inMenu);
            views.Add(ti);
            ti.Disposed += (s, e) => views.Remove(ti);
            return ti;
        }

        internal void UpdateViews()
        {
            foreach (var v in views.ToArray()) Item.UpdateToolStripItem(v, this, v.Owner is ToolStripDropDown);
        }

        internal void SyncEditor()
        {
            if (editor == null || !(Item is BarEditItem be)) return;
            syncing = true;
            try { editor.EditValue = be.EditValue; } finally { syncing = false; }
        }

        public void Focus() => editor?.Focus();
        public void ShowEditor() => editor?.Focus();
        public void Dispose() => Links?.RemoveLink(this);
    }

    public class BarButtonItemLink : BarItemLink
    {
        public BarButtonItemLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject) : base(links, item, linkedObject) { }
        public new BarButtonItem Item => (BarButtonItem)base.Item;
    }

    /// <summary>A collection of links.</summary>
    public class BarItemLinkReadOnlyCollection : IEnumerable<BarItemLink>, IEnumerable
    {
        internal readonly List<BarItemLink> list = new List<BarItemLink>();
        internal event EventHandler CollectionChanged;
        protected void OnCollectionChanged() => CollectionChanged?.Invoke(this, EventArgs.Empty);

        public BarItemLinkReadOnlyCollection() { }
        public BarItemLinkReadOnlyCollection(object owner) { Owner = owner; }
        public object Owner { get; }
        public int Count => list.Count;
        public BarItemLink this[int index] => list[index];
        public int IndexOf(BarItemLink link) => list.IndexOf(link);
        public bool Contains(BarItemLink link) => list.Contains(link);
        public IEnumerator<BarItemLink> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();

        internal void RemoveLink(BarItemLink link)
        {
            if (!list.Remove(link)) return;
            link.Item.links.Remove(link);
            OnCollectionChanged();
        }
    }

    /// <summary>The links of a group, a menu or a toolbar; adding an item links it here.</summary>
    public class BarItemLinkCollection : BarItemLinkReadOnlyCollection
    {
        public void AddRange(IEnumerable<BarItem> items) { foreach (var i in items) Add(i); }
        public BarItemLinkCollection(object owner) : base(owner) { }

        public BarItemLink Add(BarItem item) => Insert(list.Count, item);
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = Add(item); l.BeginGroup = beginGroup; return l; }
        public BarItemLink Add(BarItem item, string keyTip) => Add(item);

        public BarItemLink Insert(int index, BarItem item)
        {
            if (item == null) return null;
            var link = item.Manager != null
                ? item.Manager.Helpers.CreateLink(this, item, Owner)
                : item.CreateLinkCore(this, Owner);
            list.Insert(Math.Min(Math.Max(index, 0), list.Count), link);
            OnCollectionChanged();
            return link;
        }

        public BarItemLink Insert(BarItemLink before, BarItem item) => Insert(before == null ? list.Count : list.IndexOf(before), item);

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (var info in infos)
            {
                var l = Add(info.Item);
                if (l == null) continue;
                l.BeginGroup = info.BeginGroup;
                if (info.Caption != null) l.Caption = info.Caption;
            }
        }

        public void Remove(BarItemLink link) => RemoveLink(link);
        public void Remove(BarItem item) { foreach (var l in list.Where(l => l.Item == item).ToArray()) RemoveLink(l); }
        public void RemoveAt(int index) => RemoveLink(list[index]);

        public void Clear()
        {
            foreach (var l in list) l.Item.links.Remove(l);
            list.Clear();
            OnCollectionChanged();
        }
    }

    /// <summary>Closes a drop-down button's popup, whichever kind it is.</summary>
    public static class DropDownControlExtensions
    {
        public static void HidePopup(this Component dropDown)
        {
            switch (dropDown)
            {
                case PopupMenu menu: menu.HidePopup(); break;
                case PopupControlContainer container: container.HidePopup(); break;
            }
        }
    }

    /// <summary>A context menu of bar items, shown as a ContextMenuStrip.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private ContextMenuStrip strip;
        public void BeginInit() { }
        public void EndInit() { }
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(this); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }

        public BarItemLinkCollection ItemLinks { get; }
        public BarItemLinkCollection LinksPersistInfo => ItemLinks;
        public BarManager Manager { get; set; }
        public RibbonControl Ribbon { get; set; }
        public string Name { get; set; }
        public MenuDrawMode MenuDrawMode { get; set; }
        public bool Visible => strip != null && strip.Visible;

        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);
        public void ClearLinks() => ItemLinks.Clear();

        public void ShowPopup(Point screenPoint)
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            if (e.Cancel) return;
            strip?.Dispose();
            strip = new ContextMenuStrip();
            foreach (BarItemLink l in ItemLinks)
            {
                if (l.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(l.CreateView(true));
            }
            AddPanes(strip);
            strip.Closed += (s, a) => CloseUp?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
            strip.Show(screenPoint);
        }

        public void ShowPopup(BarManager manager, Point screenPoint) { Manager = manager; ShowPopup(screenPoint); }
        public void HidePopup() => strip?.Close();

        /// <summary>Adds what the menu shows beside its items; a plain menu has nothing more.</summary>
        protected virtual void AddPanes(ContextMenuStrip strip) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) strip?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A panel shown as a popup beside a bar item.</summary>
    [ToolboxItem(false)]
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        private ToolStripDropDown dropDown;
        public PopupControlContainer() { Visible = false; }
        public PopupControlContainer(IContainer container) : this() { container?.Add(this); }

        public RibbonControl Ribbon { get; set; }
        public BarManager Manager { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ShowCloseButton { get; set; }
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }

        public event EventHandler Popup;
        public event EventHandler CloseUp;

        /// <summary>Called when the container is shown.</summary>
        protected virtual void OnPopup() => Popup?.Invoke(this, EventArgs.Empty);
        protected virtual void OnCloseUp() => CloseUp?.Invoke(this, EventArgs.Empty);

        public void ShowPopup(Point screenPoint)
        {
            if (dropDown == null)
            {
                dropDown = new ToolStripDropDown { Padding = Padding.Empty };
                dropDown.Closed += (s, e) => OnCloseUp();
            }
            Visible = true;
            dropDown.Items.Clear();
            dropDown.Items.Add(new ToolStripControlHost(this) { AutoSize = false, Size = Size, Margin = Padding.Empty, Padding = Padding.Empty });
            OnPopup();
            dropDown.Show(screenPoint);
        }

        public void ShowPopup(BarManager manager, Point screenPoint) { Manager = manager; ShowPopup(screenPoint); }
        public void HidePopup() => dropDown?.Close();
    }

    /// <summary>The place a bar docks in.</summary>
    [ToolboxItem(false)]
    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }

    /// <summary>A panel that hosts a bar outside the form's edges.</summary>
    [ToolboxItem(false)]
    public class StandaloneBarDockControl : Panel
    {
        public BarManager Manager { get; set; }
    }

    /// <summary>Shared look settings of bars and dock panels; holds what is set.</summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Utils
{
    /// <summary>Makes the links of a manager's items; a derived helper may make other links.</summary>
    public class BarManagerHelpers
    {
        public BarManagerHelpers(BarManager manager) { Manager = manager; }
        public BarManager Manager { get; }
        public virtual BarItemLink CreateLink(BarItemLinkReadOnlyCollection links, BarItem item, object linkedObject)
            => item.CreateLinkCore(links, linkedObject);
    }
}
