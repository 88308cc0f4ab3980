// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// The tab control is a Windows Forms TabControl whose pages are XtraTabPages; selecting a page raises
// SelectedPageChanging (which may cancel it) and SelectedPageChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public enum ClosePageButtonShowMode { Default, InAllTabPageHeaders, InActiveTabPageHeader, InAllTabPagesAndTabControlHeader, InActiveTabPageAndTabControlHeader, InTabControlHeader, InActiveTabPageHeaderAndOnMouseHover }
    public enum TabHeaderLocation { Top, Bottom, Left, Right }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    /// <summary>A click on the close button of a page.</summary>
    public class ClosePageButtonEventArgs : EventArgs
    {
        public ClosePageButtonEventArgs(IXtraTabPage page) { Page = page; }
        public IXtraTabPage Page { get; }
    }

    public class TabPageChangingEventArgs : CancelEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    /// <summary>A tab control as its pages see it.</summary>
    public interface IXtraTab
    {
        BaseTabControlViewInfo ViewInfo { get; }
    }

    /// <summary>A page as its tab control sees it.</summary>
    public interface IXtraTabPage
    {
        IXtraTab TabControl { get; }
    }

    /// <summary>The pages of an XtraTabControl.</summary>
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>, IEnumerable
    {
        private readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        private TabControl.TabPageCollection Pages => ((TabControl)owner).TabPages;

        public int Count => Pages.Count;
        public XtraTabPage this[int index] => (XtraTabPage)Pages[index];
        public XtraTabPage Add() { var p = new XtraTabPage(); Add(p); return p; }
        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void Add(XtraTabPage page) => Pages.Add(page);
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public void Insert(int index, XtraTabPage page) => Pages.Insert(index, page);
        public void Remove(XtraTabPage page) => Pages.Remove(page);
        public void RemoveAt(int index) => Pages.RemoveAt(index);
        public void Clear() => Pages.Clear();
        public bool Contains(XtraTabPage page) => Pages.Contains(page);
        public int IndexOf(XtraTabPage page) => Pages.IndexOf(page);

        /// <summary>Moves a page to another index.</summary>
        public void Move(int newIndex, XtraTabPage page)
        {
            var selected = owner.SelectedTabPage;
            owner.SuspendLayout();
            Pages.Remove(page);
            Pages.Insert(Math.Min(newIndex, Pages.Count), page);
            owner.ResumeLayout();
            if (selected != null) owner.SelectedTabPage = selected;
        }

        public IEnumerator<XtraTabPage> GetEnumerator() => Pages.Cast<XtraTabPage>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A tab control whose pages are XtraTabPages.</summary>
    public class XtraTabControl : TabControl, IXtraTab, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly ImageList headerImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private XtraTabPage lastPage;
        private ClosePageButtonShowMode closeMode;
        private BorderStyles borderStyle;
        private TabHeaderLocation headerLocation;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            ImageList = headerImages;
        }

        public new XtraTabPageCollection TabPages { get; }
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

        public XtraTabPage SelectedTabPage
        {
            // Mono keeps the old index while the last page is removed
            get => SelectedIndex >= 0 && SelectedIndex < base.TabPages.Count ? SelectedTab as XtraTabPage : null;
            set { if (value == null || base.TabPages.Contains(value)) SelectedTab = value; }
        }

        public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }

        /// <summary>
        /// This stub draws no close buttons, and the mode only gates the middle-click request in
        /// OnMouseUp. DevExpress shows close buttons in the headers that this mode names.
        /// </summary>
        public virtual ClosePageButtonShowMode ClosePageButtonShowMode { get => closeMode; set => closeMode = value; }
        /// <summary>
        /// This stub stores the style and ignores it, while DevExpress draws the control's border
        /// in it.
        /// </summary>
        public virtual BorderStyles BorderStyle { get => borderStyle; set => borderStyle = value; }

        public virtual TabHeaderLocation HeaderLocation
        {
            get => headerLocation;
            set
            {
                headerLocation = value;
                Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left
                    : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top;
            }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public event EventHandler CloseButtonClick;

        /// <summary>Raised when the close button of a page is clicked; sender is the page.</summary>
        protected virtual void OnCloseButtonClick(object sender, EventArgs e) => CloseButtonClick?.Invoke(sender, e);

        protected virtual void OnSelectedPageChanging(object sender, ViewInfoTabPageChangingEventArgs e) => SelectedPageChanging?.Invoke(this, e);

        protected virtual void OnSelectedPageChanged(object sender, ViewInfoTabPageChangedEventArgs e) => SelectedPageChanged?.Invoke(this, e);

        protected virtual void OnTabPageAdded(XtraTabPage page) { }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (e.Cancel || e.Action != TabControlAction.Selecting) return;
            var args = new ViewInfoTabPageChangingEventArgs(lastPage, e.TabPage as XtraTabPage);
            OnSelectedPageChanging(this, args);
            if (args.Cancel || (e.TabPage is XtraTabPage p && !p.PageEnabled)) e.Cancel = true;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var prev = lastPage;
            lastPage = SelectedTabPage;
            if (!ReferenceEquals(prev, lastPage)) OnSelectedPageChanged(this, new ViewInfoTabPageChangedEventArgs(prev, lastPage));
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is XtraTabPage page)
            {
                page.ShowImage();
                OnTabPageAdded(page);
                // the first page added is the selected one (Mono selects it only after this call)
                if (lastPage == null)
                {
                    lastPage = SelectedTabPage ?? page;
                    OnSelectedPageChanged(this, new ViewInfoTabPageChangedEventArgs(null, lastPage));
                }
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (ReferenceEquals(e.Control, lastPage) && !base.TabPages.Contains(lastPage))
            {
                var prev = lastPage;
                lastPage = SelectedTabPage;
                if (!ReferenceEquals(prev, lastPage)) OnSelectedPageChanged(this, new ViewInfoTabPageChangedEventArgs(prev, lastPage));
            }
        }

        /// <summary>A middle click on a header asks to close that page, as its close button would.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Middle && hit.Page != null && hit.Page.ShowCloseButton != DefaultBoolean.False && ClosePageButtonShowMode != ClosePageButtonShowMode.Default)
                OnCloseButtonClick(this, new ClosePageButtonEventArgs(hit.Page));
        }

        /// <summary>Tells what lies at a point of the control.</summary>
        public XtraTabHitInfo CalcHitInfo(Point point)
        {
            var hit = new XtraTabHitInfo { HitPoint = point };
            for (int i = 0; i < base.TabPages.Count; i++)
            {
                if (GetTabRect(i).Contains(point))
                {
                    hit.HitTest = XtraTabHitTest.PageHeader;
                    hit.Page = (XtraTabPage)base.TabPages[i];
                    return hit;
                }
            }
            if (DisplayRectangle.Contains(point)) { hit.HitTest = XtraTabHitTest.PageClient; hit.Page = SelectedTabPage; }
            return hit;
        }

        /// <summary>How the headers are laid out now.</summary>
        public BaseTabControlViewInfo ViewInfo => new BaseTabControlViewInfo(this);
        BaseTabControlViewInfo IXtraTab.ViewInfo => ViewInfo;

        internal int ImageIndexOf(Image image)
        {
            if (image == null) return -1;
            var key = image.GetHashCode().ToString();
            if (!headerImages.Images.ContainsKey(key)) headerImages.Images.Add(key, image);
            return headerImages.Images.IndexOfKey(key);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) headerImages.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The appearance of the page headers.</summary>
    public class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
    }

    /// <summary>A page of an XtraTabControl.</summary>
    [ToolboxItem(false)]
    public class XtraTabPage : TabPage, IXtraTabPage
    {
        private Image image;
        private DefaultBoolean showCloseButton = DefaultBoolean.Default;
        private bool pageVisible = true;

        public XtraTabPage() { UseVisualStyleBackColor = true; }

        public bool AlwaysScrollActiveControlIntoView { get; set; } = true;

        public XtraTabControl TabControl => Parent as XtraTabControl;
        public PageAppearance Appearance { get; } = new PageAppearance();
        public string Tooltip { get => ToolTipText; set => ToolTipText = value; }
        /// <summary>
        /// This stub never shows the title, while DevExpress shows it above the header's tooltip.
        /// </summary>
        public string TooltipTitle { get; set; }

        public virtual Image Image { get => image; set { image = value; ShowImage(); } }
        public virtual DefaultBoolean ShowCloseButton { get => showCloseButton; set => showCloseButton = value; }
        public virtual bool PageEnabled { get => Enabled; set => Enabled = value; }
        /// <summary>
        /// In this stub the value only filters ViewInfo.VisiblePages and the tab stays shown.
        /// DevExpress hides the page and its header when it is false.
        /// </summary>
        public virtual bool PageVisible { get => pageVisible; set => pageVisible = value; }

        internal void ShowImage()
        {
            if (TabControl != null) ImageIndex = TabControl.ImageIndexOf(image);
        }

        IXtraTab IXtraTabPage.TabControl => TabControl;
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>
    /// CalcHitInfo in this stub never reports PageHeaderButtons, since it draws no header buttons.
    /// </summary>
    public enum XtraTabHitTest { None, PageHeader, PageClient, PageHeaderButtons }

    public class ViewInfoTabPageChangedEventArgs : TabPageChangedEventArgs
    {
        public ViewInfoTabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
    }

    public class ViewInfoTabPageChangingEventArgs : TabPageChangingEventArgs
    {
        public ViewInfoTabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
    }

    /// <summary>What lies at a point of a tab control.</summary>
    public class XtraTabHitInfo
    {
        public XtraTabHitTest HitTest { get; set; }
        public XtraTabPage Page { get; set; }
        public Point HitPoint { get; set; }
    }

    /// <summary>How a page header is laid out.</summary>
    public class BaseTabPageViewInfo
    {
        internal BaseTabPageViewInfo(XtraTabPage page, Rectangle bounds, bool active) { Page = page; Bounds = bounds; IsActiveState = active; }
        public XtraTabPage Page { get; }
        public Rectangle Bounds { get; }
        /// <summary>
        /// This stub always gives the whole header, while DevExpress gives the bounds of the
        /// caption text within it.
        /// </summary>
        public Rectangle Text => Bounds;
        public bool IsActiveState { get; }
    }

    public class PageViewInfoCollection : IEnumerable<BaseTabPageViewInfo>, IEnumerable
    {
        private readonly List<BaseTabPageViewInfo> items;
        internal PageViewInfoCollection(IEnumerable<BaseTabPageViewInfo> items) { this.items = items.ToList(); }
        public int Count => items.Count;
        public BaseTabPageViewInfo this[int index] => items[index];
        public BaseTabPageViewInfo this[XtraTabPage page] => items.FirstOrDefault(i => ReferenceEquals(i.Page, page));
        public IEnumerator<BaseTabPageViewInfo> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The headers of a tab control.</summary>
    public class BaseTabHeaderViewInfo
    {
        internal BaseTabHeaderViewInfo(XtraTabControl control)
        {
            var all = new List<BaseTabPageViewInfo>();
            for (int i = 0; i < control.TabPages.Count; i++)
            {
                var page = control.TabPages[i];
                all.Add(new BaseTabPageViewInfo(page, control.IsHandleCreated ? control.GetTabRect(i) : Rectangle.Empty, ReferenceEquals(page, control.SelectedTabPage)));
            }
            AllPages = new PageViewInfoCollection(all);
            VisiblePages = new PageViewInfoCollection(all.Where(p => p.Page.PageVisible));
        }
        public PageViewInfoCollection AllPages { get; }
        public PageViewInfoCollection VisiblePages { get; }
    }

    /// <summary>How a tab control is laid out.</summary>
    public class BaseTabControlViewInfo
    {
        internal BaseTabControlViewInfo(XtraTabControl control) { HeaderInfo = new BaseTabHeaderViewInfo(control); }
        public BaseTabHeaderViewInfo HeaderInfo { get; }
    }
}
