// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// A dock panel is a panel with a caption bar and a close button that docks at an edge of the form of
// its dock manager and holds its controls in a ControlContainer; panels docked together in a tabbed
// panel show as tabs. The manager saves and restores the panels' dock, size and visibility as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars.Docking.Helpers;

namespace DevExpress.XtraBars.Docking
{
    public enum DockVisibility { Visible, Hidden, AutoHide }
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);
    public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);

    public class DockPanelEventArgs : EventArgs
    {
        public DockPanelEventArgs(DockPanel panel) { Panel = panel; }
        public DockPanel Panel { get; }
    }

    public class DockPanelCancelEventArgs : CancelEventArgs
    {
        public DockPanelCancelEventArgs(DockPanel panel) { Panel = panel; }
        public DockPanel Panel { get; }
    }

    /// <summary>The options of a dock panel; those of the manager are the defaults.</summary>
    public class DockPanelOptions
    {
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
        public bool AllowFloating { get; set; } = true;
        public bool AllowDockAsTabbedDocument { get; set; } = true;
        public bool FloatOnDblClick { get; set; } = true;
        public bool ShowCaptionImage { get; set; }
    }

    public class DockPanelCollection : CollectionBase
    {
        private readonly Action<DockPanel> added;
        internal DockPanelCollection(Action<DockPanel> added) { this.added = added; }
        public DockPanel this[int index] => (DockPanel)List[index];
        public DockPanel this[Guid id] => List.Cast<DockPanel>().FirstOrDefault(p => p.ID == id);
        public int Add(DockPanel panel) { if (List.Contains(panel)) return List.IndexOf(panel); var i = List.Add(panel); added?.Invoke(panel); return i; }
        public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
        public void Remove(DockPanel panel) => List.Remove(panel);
        public bool Contains(DockPanel panel) => List.Contains(panel);
        internal IEnumerable<DockPanel> Items => List.Cast<DockPanel>();
    }

    /// <summary>Docks panels at the edges of its form.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        private ContainerControl form;
        private int updateCount;

        public DockManager()
        {
            Panels = new DockPanelCollection(null);
            RootPanels = new DockPanelCollection(p => { Attach(p); Panels.Add(p); });
            HiddenPanels = new DockPanelCollection(p => { Attach(p); Panels.Add(p); p.Visibility = DockVisibility.Hidden; });
        }

        public DockManager(IContainer container) : this() { container?.Add(this); }

        public DockPanelCollection Panels { get; }
        public DockPanelCollection RootPanels { get; }
        public DockPanelCollection HiddenPanels { get; }
        public DockPanelOptions DockingOptions { get; } = new DockPanelOptions();
        public List<string> TopZIndexControls { get; } = new List<string>();

        public ContainerControl Form
        {
            get => form;
            set { form = value; foreach (var p in RootPanels.Items.Concat(HiddenPanels.Items)) Attach(p); }
        }

        public event DockPanelEventHandler ClosedPanel;
        public event DockPanelCancelEventHandler StartDocking;

        internal void OnClosed(DockPanel panel) => ClosedPanel?.Invoke(this, new DockPanelEventArgs(panel));

        /// <summary>Asks before a panel is dragged to another place.</summary>
        internal bool OnStartDocking(DockPanel panel)
        {
            var e = new DockPanelCancelEventArgs(panel);
            StartDocking?.Invoke(this, e);
            return !e.Cancel;
        }


        private void Attach(DockPanel panel)
        {
            panel.DockManager = this;
            if (form != null && panel.Parent == null)
            {
                form.Controls.Add(panel);
                panel.BringToFront();
                // a control that fills the form is laid out last, inside the docked panels
                foreach (var fill in form.Controls.Cast<Control>().Where(c => c != panel && c.Dock == DockStyle.Fill).ToList()) fill.BringToFront();
            }
        }

        /// <summary>Adds a new panel docked at the given edge.</summary>
        public DockPanel AddPanel(DockingStyle dock)
        {
            var panel = new DockPanel(true, dock, null);
            RootPanels.Add(panel);
            return panel;
        }

        /// <summary>Writes each panel's ID, dock, size and visibility as XML.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var doc = new XElement("DockLayout",
                Panels.Items.Select(p => new XElement("Panel",
                    new XAttribute("ID", p.ID), new XAttribute("Name", p.Name ?? string.Empty), new XAttribute("Dock", p.Dock),
                    new XAttribute("Width", p.Width), new XAttribute("Height", p.Height), new XAttribute("Visibility", p.Visibility),
                    (p.Parent as DockPanel ?? p.SavedParent as DockPanel) is DockPanel parent ? new XAttribute("Parent", parent.ID) : null)));
            doc.Save(stream);
        }

        /// <summary>Gives the panels the layout SaveLayoutToStream wrote.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var doc = XElement.Load(stream);
            BeginUpdate();
            try
            {
                foreach (var e in doc.Elements("Panel"))
                {
                    var id = Guid.Parse((string)e.Attribute("ID"));
                    var panel = Panels[id] ?? Panels.Items.FirstOrDefault(p => p.Name == (string)e.Attribute("Name") && !string.IsNullOrEmpty(p.Name));
                    if (panel == null) continue;
                    panel.Dock = (DockingStyle)Enum.Parse(typeof(DockingStyle), (string)e.Attribute("Dock"));
                    panel.Size = new Size((int)e.Attribute("Width"), (int)e.Attribute("Height"));
                    // a panel docked inside another panel names it; any other docks at the form's edge
                    var parent = (string)e.Attribute("Parent");
                    panel.SavedParent = parent == null ? null : Panels[Guid.Parse(parent)];
                    panel.DockInPlace();
                    panel.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), (string)e.Attribute("Visibility"));
                }
            }
            finally { EndUpdate(); }
        }

        public void BeginUpdate() { if (updateCount++ == 0) form?.SuspendLayout(); }
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) form?.ResumeLayout(true); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The panel that holds the controls of a dock panel.</summary>
    [ToolboxItem(false)]
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
        public DockPanel Panel => Parent as DockPanel;
    }

    /// <summary>A panel docked at an edge of a form, with a caption bar and a close button.</summary>
    [ToolboxItem(false)]
    public class DockPanel : Panel
    {
        private readonly Panel captionBar = new Panel { Dock = DockStyle.Top, Height = 20 };
        private readonly Label caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        private readonly Button closeButton = new Button { Dock = DockStyle.Right, Width = 20, Text = "\u2715", FlatStyle = FlatStyle.Flat, TabStop = false };
        private DockingStyle dock = DockingStyle.Float;
        private DockVisibility visibility = DockVisibility.Visible;
        private string tabText;

        /// <summary>A panel without a control container: the designer adds its own.</summary>
        public DockPanel() : this(false, DockingStyle.Float, null) { }

        public DockPanel(bool createControlContainer, DockingStyle dock, DockManager dockManager)
        {
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.Click += (s, e) => Close();
            captionBar.Controls.Add(caption);
            captionBar.Controls.Add(closeButton);
            base.Controls.Add(captionBar);
            if (createControlContainer) base.Controls.Add(new ControlContainer());
            DockLayout = new DockLayout(dock, this);
            Dock = dock;
            DockManager = dockManager;
            dockManager?.RootPanels.Add(this);
        }

        public DockManager DockManager { get; internal set; }
        public Guid ID { get; set; } = Guid.NewGuid();
        public Size OriginalSize { get; set; }
        public bool FloatVertical { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public Control SavedParent { get; set; }
        public int SavedIndex { get; set; }
        public DockingStyle SavedDock { get; set; }

        /// <summary>Whether the child panels show as tabs (a tab strip at the bottom); ActiveChild is the one in front.</summary>
        public bool Tabbed
        {
            get => tabStrip != null;
            set
            {
                if (value == Tabbed) return;
                if (value) base.Controls.Add(tabStrip = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden });
                else { tabStrip.Dispose(); tabStrip = null; }
                captionBar.Visible = !value;
                UpdateTabs();
            }
        }
        private ToolStrip tabStrip;
        private readonly List<DockPanel> children = new List<DockPanel>();

        public DockPanel ActiveChild
        {
            get => activeChild;
            set { activeChild = value; if (value != null && Tabbed) value.BringToFront(); UpdateTabs(); }
        }
        private DockPanel activeChild;

        /// <summary>One tab per shown child panel, the active one checked; a click brings its panel to the front.</summary>
        private void UpdateTabs()
        {
            if (tabStrip == null) return;
            var shown = children.Where(p => p.Visibility != DockVisibility.Hidden).ToList();
            if (activeChild == null || !shown.Contains(activeChild))
            {
                activeChild = shown.FirstOrDefault();
                activeChild?.BringToFront();
            }
            foreach (var old in tabStrip.Items.Cast<ToolStripItem>().ToList()) old.Dispose();
            foreach (var child in shown)
            {
                var tab = new ToolStripButton(child.TabText) { Checked = child == activeChild };
                tab.Click += (s, e) => ActiveChild = child;
                tabStrip.Items.Add(tab);
            }
        }

        /// <summary>How the panel lays itself out when it is resized.</summary>
        public DockLayout DockLayout { get; set; }

        public ControlContainer ControlContainer => base.Controls.OfType<ControlContainer>().FirstOrDefault();

        public override string Text
        {
            get => base.Text;
            set { base.Text = value; if (caption != null) caption.Text = value; (Parent as DockPanel)?.UpdateTabs(); }
        }

        public string TabText { get => tabText ?? Text; set { tabText = value; (Parent as DockPanel)?.UpdateTabs(); } }

        public new DockingStyle Dock
        {
            get => dock;
            set
            {
                dock = value;
                base.Dock = value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom
                    : value == DockingStyle.Left ? DockStyle.Left : value == DockingStyle.Right ? DockStyle.Right
                    : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None;
            }
        }

        public DockVisibility Visibility
        {
            get => visibility;
            set
            {
                if (visibility == value) return;
                visibility = value;
                if (value != DockVisibility.Hidden && SavedParent != null) DockInPlace();
                Visible = value != DockVisibility.Hidden;
                (Parent as DockPanel)?.UpdateTabs();
            }
        }

        /// <summary>
        /// Puts the panel where it docks: inside its saved parent panel, above (saved index 0) or
        /// below the parent's own controls, or else at the edge of its manager's form.
        /// </summary>
        internal void DockInPlace()
        {
            Control host = SavedParent as DockPanel ?? (Control)DockManager?.Form;
            if (host == null) return;
            if (Parent != host) host.Controls.Add(this);
            if (host is DockPanel) base.Dock = SavedIndex > 0 ? DockStyle.Bottom : DockStyle.Top;
            else Dock = dock;
        }

        public event DockPanelEventHandler ClosedPanel;

        /// <summary>Hides the panel, as its close button does.</summary>
        public void Close()
        {
            Visibility = DockVisibility.Hidden;
            ClosedPanel?.Invoke(this, new DockPanelEventArgs(this));
            DockManager?.OnClosed(this);
        }

        public new void Show() => Visibility = DockVisibility.Visible;
        public void Restore() => Visibility = DockVisibility.Visible;

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (captionBar != null) closeButton.Visible = Options.ShowCloseButton && (DockManager?.DockingOptions.ShowCloseButton ?? true);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            DockLayout?.OnPanelResized();
        }

        /// <summary>Controls added to the panel go into its control container, as the designer expects of Controls.Add.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is ControlContainer) e.Control.BringToFront();
            if (e.Control is DockPanel panel) { children.Add(panel); UpdateTabs(); }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is DockPanel panel) { children.Remove(panel); UpdateTabs(); }
        }
    }
}

namespace DevExpress.XtraBars.Docking.Helpers
{
    /// <summary>How a dock panel lays itself out at its dock and size.</summary>
    public class DockLayout
    {
        public DockLayout(DockingStyle dock, DevExpress.XtraBars.Docking.DockPanel panel) : this(dock, panel?.Size ?? Size.Empty, panel) { }
        public DockLayout(DockingStyle dock, Size size, DevExpress.XtraBars.Docking.DockPanel panel) { Dock = dock; Size = size; Panel = panel; }

        public DockingStyle Dock { get; }
        public Size Size { get; private set; }
        public DevExpress.XtraBars.Docking.DockPanel Panel { get; }

        internal void OnPanelResized() => UpdateLayoutOnResize();

        /// <summary>Keeps the size the panel has been given.</summary>
        protected virtual void UpdateLayoutOnResize()
        {
            if (Panel == null) return;
            Size = Panel.Size;
            if (Panel.Visibility != DockVisibility.Hidden) Panel.OriginalSize = Panel.Size;
        }
    }
}
