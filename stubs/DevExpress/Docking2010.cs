// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// The document manager shows the documents of its tabbed view as the pages of a tab control that
// fills its container. A document without a control asks for one with QueryControl when it is shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>What lies at a point of the document manager's container.</summary>
    public class DocumentManagerHitInfo
    {
        public BaseDocument Document { get; internal set; }
        public Point HitPoint { get; internal set; }
    }

    /// <summary>Shows the documents of its view in its container control.</summary>
    public class DocumentManager : Component, ISupportInitialize
    {
        private ContainerControl containerControl;
        private BaseView view;

        public DocumentManager() { }
        public DocumentManager(IContainer container) { container?.Add(this); }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public ContainerControl ContainerControl
        {
            get => containerControl;
            set { containerControl = value; view?.AttachTo(this); }
        }

        public BaseView View
        {
            get => view;
            set
            {
                view = value;
                if (value == null) return;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                value.AttachTo(this);
            }
        }

        public Point ScreenToClient(Point point) => containerControl?.PointToClient(point) ?? point;

        /// <summary>Tells which document's tab lies at a point of the container.</summary>
        public DocumentManagerHitInfo CalcHitInfo(Point point) => new DocumentManagerHitInfo { HitPoint = point, Document = view?.DocumentAt(point) };

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);
    public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);
    public delegate void QueryControlEventHandler(object sender, QueryControlEventArgs e);
    public delegate void ShowingDockGuidesEventHandler(object sender, ShowingDockGuidesEventArgs e);
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(BaseDocument document) { Document = document; }
        public BaseDocument Document { get; }
    }

    public class DocumentCancelEventArgs : CancelEventArgs
    {
        public DocumentCancelEventArgs(BaseDocument document) { Document = document; }
        public BaseDocument Document { get; }
    }

    /// <summary>Asks for the control a document shows.</summary>
    public class QueryControlEventArgs : EventArgs
    {
        public QueryControlEventArgs(BaseDocument document) { Document = document; }
        public BaseDocument Document { get; }
        public Control Control { get; set; }
    }

    /// <summary>Which dock guides are offered while a document is dragged.</summary>
    public class DockGuidesConfiguration
    {
        public bool GuidesDisabled { get; private set; }
        public void DisableAllGuides() => GuidesDisabled = true;
    }

    public class ShowingDockGuidesEventArgs : EventArgs
    {
        public ShowingDockGuidesEventArgs(BaseDocument document) { Document = document; }
        public BaseDocument Document { get; }
        public DockGuidesConfiguration Configuration { get; } = new DockGuidesConfiguration();
    }

    public class PopupMenuShowingEventArgs : CancelEventArgs
    {
        public PopupMenuShowingEventArgs(ContextMenuStrip menu, BaseDocument document) { Menu = menu; Document = document; }
        public ContextMenuStrip Menu { get; }
        public BaseDocument Document { get; }
    }

    /// <summary>The settings the documents of a view share.</summary>
    public class DocumentProperties
    {
        public bool AllowAnimation { get; set; } = true;
        public bool AllowFloat { get; set; } = true;
        public bool AllowFloatOnDoubleClick { get; set; } = true;
        public bool ShowInDocumentSelector { get; set; } = true;
        public bool ShowPinButton { get; set; } = true;
        public bool AllowClose { get; set; } = true;
    }

    public interface IBaseDocumentDefaultProperties
    {
        DevExpress.Utils.DefaultBoolean AllowClose { get; set; }
    }

    /// <summary>The settings of one document; Default takes those of the view.</summary>
    public class BaseDocumentProperties : IBaseDocumentDefaultProperties
    {
        public DevExpress.Utils.DefaultBoolean AllowClose { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public DevExpress.Utils.DefaultBoolean AllowFloat { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
    }

    public class DocumentGroupProperties
    {
        public bool ShowDocumentSelectorButton { get; set; } = true;
    }

    public class LoadingIndicatorProperties
    {
        public string Caption { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The documents of a view, in tab order.</summary>
    public class BaseDocumentCollection : IEnumerable<BaseDocument>, IEnumerable
    {
        private readonly List<BaseDocument> list = new List<BaseDocument>();
        private readonly BaseView view;
        internal BaseDocumentCollection(BaseView view) { this.view = view; }

        public int Count => list.Count;
        public BaseDocument this[int index] => list[index];
        public int IndexOf(BaseDocument document) => list.IndexOf(document);
        public bool Contains(BaseDocument document) => list.Contains(document);
        public void Add(BaseDocument document) { if (document == null || list.Contains(document)) return; list.Add(document); document.View = view; view.OnDocumentsChanged(); }
        public void AddRange(IEnumerable<BaseDocument> documents) { foreach (var d in documents.Where(d => d != null && !list.Contains(d))) { list.Add(d); d.View = view; } view.OnDocumentsChanged(); }
        public bool Remove(BaseDocument document) { var r = list.Remove(document); if (r) view.OnDocumentsChanged(); return r; }
        public void Clear() { list.Clear(); view.OnDocumentsChanged(); }
        public BaseDocument[] ToArray() => list.ToArray();
        public IEnumerator<BaseDocument> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    /// <summary>Activates the documents of its view.</summary>
    public class BaseViewController
    {
        private readonly BaseView view;
        internal BaseViewController(BaseView view) { this.view = view; }
        public bool Activate(BaseDocument document) => view.Activate(document);
        public bool Close(BaseDocument document) { var r = view.Documents.Remove(document); if (r) document.Dispose(); return r; }
    }

    /// <summary>A view of documents: here the documents are tab pages of one tab control.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        private readonly XtraTabControl tabs = new XtraTabControl { Dock = DockStyle.Fill };
        private readonly Dictionary<BaseDocument, XtraTabPage> pages = new Dictionary<BaseDocument, XtraTabPage>();
        private DocumentManager manager;
        private BaseDocument active;
        private int updateCount;
        private bool syncing;

        public BaseView()
        {
            Documents = new BaseDocumentCollection(this);
            Controller = new BaseViewController(this);
            tabs.SelectedPageChanging += (s, e) =>
            {
                if (syncing || e.Page == null) return;
                var doc = DocumentOf(e.Page);
                if (doc == null) return;
                var args = new DocumentCancelEventArgs(doc);
                TabMouseActivating?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            tabs.SelectedPageChanged += (s, e) => { if (!syncing) SetActive(DocumentOf(e.Page)); };
            tabs.MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Right) return;
                var doc = DocumentAt(tabs.PointToScreen(e.Location), true);
                using (var menu = new ContextMenuStrip())
                {
                    var args = new PopupMenuShowingEventArgs(menu, doc);
                    PopupMenuShowing?.Invoke(this, args);
                    if (!args.Cancel && menu.Items.Count > 0) menu.Show(tabs, e.Location);
                }
            };
        }

        public BaseView(IContainer container) : this() { container?.Add(this); }

        public BaseDocumentCollection Documents { get; }
        public BaseViewController Controller { get; }
        public DocumentManager Manager => manager;
        public BaseDocument ActiveDocument => active;
        public DocumentProperties DocumentProperties { get; } = new DocumentProperties();
        public DocumentGroupProperties DocumentGroupProperties { get; } = new DocumentGroupProperties();
        public LoadingIndicatorProperties LoadingIndicatorProperties { get; } = new LoadingIndicatorProperties();

        public event DocumentEventHandler DocumentActivated;
        public event DocumentEventHandler DocumentDeactivated;
        /// <summary>
        /// In this stub EndDocking, BeginFloating and ShowingDockGuides are never raised, because
        /// the stub has no dragging, floating or docking. DevExpress raises them when a document is
        /// dragged, floated or docked.
        /// </summary>
        public event DocumentEventHandler EndDocking;
        public event DocumentCancelEventHandler BeginFloating;
        public event DocumentCancelEventHandler TabMouseActivating;
        public event QueryControlEventHandler QueryControl;
        public event ShowingDockGuidesEventHandler ShowingDockGuides;
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        internal void AttachTo(DocumentManager documentManager)
        {
            manager = documentManager;
            var container = documentManager.ContainerControl;
            if (container != null && tabs.Parent != container)
            {
                container.Controls.Add(tabs);
                tabs.BringToFront();
            }
            Sync();
        }

        /// <summary>Adds a document that shows the control and returns it.</summary>
        public BaseDocument AddDocument(Control control)
        {
            var doc = CreateDocument(control);
            Documents.Add(doc);
            return doc;
        }

        internal virtual BaseDocument CreateDocument(Control control) => new Document { Control = control, Caption = control?.Text };

        public void RemoveDocument(Control control)
        {
            var doc = Documents.FirstOrDefault(d => ReferenceEquals(d.Control, control));
            if (doc != null) Documents.Remove(doc);
        }

        public bool ActivateDocument(Control control)
        {
            var doc = Documents.FirstOrDefault(d => ReferenceEquals(d.Control, control));
            return doc != null && Activate(doc);
        }

        internal bool Activate(BaseDocument document)
        {
            if (document == null || !Documents.Contains(document)) return false;
            Sync();
            if (pages.TryGetValue(document, out var page)) tabs.SelectedTabPage = page;
            SetActive(document);
            return true;
        }

        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) Sync(); }
        public void BeginInit() { }
        public void EndInit() { }

        internal void OnDocumentsChanged() { if (updateCount == 0) Sync(); }

        private BaseDocument DocumentOf(XtraTabPage page) => page == null ? null : pages.FirstOrDefault(p => ReferenceEquals(p.Value, page)).Key;

        internal BaseDocument DocumentAt(Point clientPoint) => DocumentAt(manager?.ContainerControl?.PointToScreen(clientPoint) ?? clientPoint, true);

        private BaseDocument DocumentAt(Point screenPoint, bool screen)
        {
            var hit = tabs.CalcHitInfo(tabs.PointToClient(screenPoint));
            return hit.HitTest == XtraTabHitTest.PageHeader ? DocumentOf(hit.Page) : null;
        }

        internal XtraTabPage PageOf(BaseDocument document) => document != null && pages.TryGetValue(document, out var p) ? p : null;

        /// <summary>Makes the tab pages follow the documents.</summary>
        private void Sync()
        {
            if (updateCount > 0) return;
            syncing = true;
            try
            {
                foreach (var gone in pages.Keys.Where(d => !Documents.Contains(d)).ToList())
                {
                    var page = pages[gone];
                    pages.Remove(gone);
                    page.Controls.Clear();
                    tabs.TabPages.Remove(page);
                    page.Dispose();
                    if (ReferenceEquals(active, gone)) active = null;
                }
                for (int i = 0; i < Documents.Count; i++)
                {
                    var doc = Documents[i];
                    if (!pages.TryGetValue(doc, out var page))
                    {
                        page = new XtraTabPage { Text = doc.Caption, Image = doc.Image };
                        pages[doc] = page;
                        doc.Page = page;
                        page.Resize += (s, a) => doc.SetBounds(((Control)s).ClientRectangle);
                        if (doc.Control == null)
                        {
                            var e = new QueryControlEventArgs(doc);
                            QueryControl?.Invoke(this, e);
                            doc.Control = e.Control;
                        }
                        if (doc.Control != null) { doc.Control.Dock = DockStyle.Fill; page.Controls.Add(doc.Control); }
                    }
                    if (tabs.TabPages.IndexOf(page) != i)
                    {
                        if (tabs.TabPages.Contains(page)) tabs.TabPages.Remove(page);
                        tabs.TabPages.Insert(Math.Min(i, tabs.TabPages.Count), page);
                    }
                }
            }
            finally { syncing = false; }
            if (active == null || !Documents.Contains(active)) SetActive(DocumentOf(tabs.SelectedTabPage));
            else if (pages.TryGetValue(active, out var p) && tabs.SelectedTabPage != p) { syncing = true; tabs.SelectedTabPage = p; syncing = false; }
        }

        private void SetActive(BaseDocument document)
        {
            if (ReferenceEquals(active, document)) return;
            var prev = active;
            active = document;
            if (prev != null)
            {
                prev.SetIsActive(false);
                DocumentDeactivated?.Invoke(this, new DocumentEventArgs(prev));
            }
            if (document != null)
            {
                document.SetIsActive(true);
                DocumentActivated?.Invoke(this, new DocumentEventArgs(document));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tabs.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A document: a control shown as a page of its view.</summary>
    public class BaseDocument : Component
    {
        private string caption;
        private Image image;
        private bool isActive;
        private bool disposed;

        public BaseDocument() { }

        public Control Control { get; set; }
        public bool IsActive => isActive;
        public bool IsDisposing { get; private set; }
        public bool IsDockPanel => false;
        public BaseDocumentProperties Properties { get; } = new BaseDocumentProperties();
        public BaseView View { get; internal set; }
        public DocumentManager Manager => View?.Manager;
        internal XtraTabPage Page { get; set; }

        /// <summary>The page that shows the document.</summary>
        protected XtraTabPage Info => Page;

        public string Caption
        {
            get => caption;
            set { caption = value; if (Page != null) Page.Text = value; OnLayoutChanged(); }
        }

        public Image Image
        {
            get => image;
            set { image = value; if (Page != null) Page.Image = value; OnLayoutChanged(); }
        }

        internal void SetIsActive(bool value)
        {
            if (isActive == value) return;
            isActive = value;
            OnIsActiveChanged();
        }

        /// <summary>Called when the document becomes active or inactive.</summary>
        protected virtual void OnIsActiveChanged() { }

        /// <summary>Called when the caption, the image or the bounds have changed.</summary>
        protected virtual void OnLayoutChanged() { }

        /// <summary>Called when the bounds of the document's control are set.</summary>
        protected virtual void SetBoundsCore(Rectangle bounds) => OnLayoutChanged();

        internal void SetBounds(Rectangle bounds) => SetBoundsCore(bounds);

        /// <summary>Called once when the document is disposed.</summary>
        protected virtual void OnDispose() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                disposed = true;
                IsDisposing = true;
                View?.Documents.Remove(this);
                OnDispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    /// <summary>The tabbed view of a document manager.</summary>
    public class TabbedView : BaseView
    {
        public TabbedView() { }
        public TabbedView(IContainer container) : base(container) { }

        /// <summary>The container of the document groups; it holds what is set.</summary>
        public DocumentGroupContainer RootContainer { get; } = new DocumentGroupContainer();
    }

    public class DocumentGroupContainer
    {
        public object Element { get; set; }
    }

    /// <summary>A document of a tabbed view.</summary>
    public class Document : BaseDocument
    {
        public Document() { }

        /// <summary>The look of the document's tab header (a PageAppearance); it holds what is set.</summary>
        public object Appearance { get; } = new DevExpress.XtraTab.PageAppearance();
    }
}
