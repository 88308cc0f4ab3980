// Stand-in for Infragistics.Win.UltraWinDock: the dock manager keeps its areas and panes and their
// closed and pinned state; the designer's docking areas and windows are panels that hold the controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>
    /// The stub never reads this value; floating and docked panes are placed the same way, unlike
    /// Infragistics, where it sets the pane's position.
    /// </summary>
    public enum DockedLocation { Floating, DockedLeft, DockedRight, DockedTop, DockedBottom }

    public enum DragWindowStyle { Default, Outline, OutlineWithIndicators, LayeredWindow, LayeredWindowWithIndicators }

    public enum PaneButton { Close, Pin, Maximize, Minimize, Menu }

    public class DockablePaneSettings
    {
        public DefaultableBoolean AllowClose { get; set; }
        public DefaultableBoolean AllowMaximize { get; set; }
        public DefaultableBoolean AllowMinimize { get; set; }
        public DefaultableBoolean AllowPin { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance TabAppearance { get; set; } = new Appearance();
        public Appearance ActiveTabAppearance { get; set; } = new Appearance();
    }

    public abstract class DockablePaneBase
    {
        private bool closed;
        private bool pinned = true;

        protected DockablePaneBase(Guid id) { Id = id; Key = id.ToString(); }

        public Guid Id { get; }
        public string Key { get; set; }
        public string Text { get; set; }
        public Size Size { get; set; }
        public UltraDockManager Manager { get; internal set; }
        public DockablePaneSettings Settings { get; } = new DockablePaneSettings();

        public bool Closed
        {
            get => closed;
            set
            {
                closed = value;
                Apply();
            }
        }

        public bool Pinned
        {
            get => pinned;
            set
            {
                pinned = value;
                Apply();
            }
        }

        public void Close() => Closed = true;

        internal virtual void Apply() { }
    }

    public class DockableControlPane : DockablePaneBase
    {
        public DockableControlPane() : this(Guid.NewGuid(), Guid.Empty, -1, Guid.Empty, -1) { }

        /// <summary>
        /// floatingParentId, floatingIndex, dockedParentId and dockedIndex are ignored in this
        /// stub; Infragistics uses them to place the pane under its parent groups.
        /// </summary>
        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { }

        public DockableControlPane(string key, string text, Control control) : this()
        {
            Key = key;
            Text = text;
            Control = control;
        }

        public Control Control { get; set; }
        public Rectangle OriginalControlBounds { get; set; }

        /// <summary>A closed or unpinned pane hides the window that holds its control.</summary>
        internal override void Apply()
        {
            // Infragistics keeps an unpinned pane as a tab that slides out; this stub hides its
            // window instead.
            Control host = Control?.Parent is DockableWindow window ? (Control)(window.Parent as WindowDockingArea) ?? window : Control;
            if (host != null)
                host.Visible = !Closed && Pinned;
        }
    }

    public class DockablePanesCollection : List<DockablePaneBase>
    {
        public DockablePaneBase this[string key] => this.FirstOrDefault(p => p.Key == key);
    }

    public class DockAreaPane : DockablePaneBase
    {
        public DockAreaPane(DockedLocation location) : this(location, Guid.NewGuid()) { }

        public DockAreaPane(DockedLocation location, Guid id) : base(id) { DockedLocation = location; }

        public DockedLocation DockedLocation { get; set; }
        public Guid DockedBefore { get; set; }
        public Point FloatingLocation { get; set; }
        public DockablePanesCollection Panes { get; } = new DockablePanesCollection();
        public DockablePaneSettings DefaultPaneSettings { get; } = new DockablePaneSettings();
    }

    public class DockAreasCollection : List<DockAreaPane> { }

    public class PaneButtonEventArgs : EventArgs
    {
        public PaneButtonEventArgs(DockablePaneBase pane, PaneButton button)
        {
            Pane = pane;
            Button = button;
        }

        public DockablePaneBase Pane { get; }
        public PaneButton Button { get; }
    }

    public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);

    public class UltraDockManager : Component, ISupportInitialize
    {
        public UltraDockManager() { }
        public UltraDockManager(IContainer container) { container?.Add(this); }

        public Control HostControl { get; set; }
        public int AutoHideDelay { get; set; }
        public bool CompressUnpinnedTabs { get; set; }
        public DragWindowStyle DragWindowStyle { get; set; }
        public DockAreasCollection DockAreas { get; } = new DockAreasCollection();

        public List<DockableControlPane> ControlPanes => DockAreas.SelectMany(a => a.Panes.OfType<DockableControlPane>()).ToList();

        public event PaneButtonEventHandler AfterPaneButtonClick;

        public DockableControlPane PaneFromControl(Control control) => ControlPanes.FirstOrDefault(p => p.Control == control);

        public DockableControlPane PaneFromKey(string key) => ControlPanes.FirstOrDefault(p => p.Key == key);

        /// <summary>Raised when a pane's close button (the window's close) is used.</summary>
        public void PerformPaneButtonClick(DockablePaneBase pane, PaneButton button)
        {
            if (button == PaneButton.Close)
                pane.Closed = true;
            if (button == PaneButton.Pin)
                pane.Pinned = !pane.Pinned;
            AfterPaneButtonClick?.Invoke(this, new PaneButtonEventArgs(pane, button));
        }

        public DockAreaPane DockControls(Control[] controls, DockedLocation location)
        {
            var area = new DockAreaPane(location) { Manager = this };
            foreach (Control c in controls)
                area.Panes.Add(new DockableControlPane(c.Name, c.Text, c) { Manager = this });
            DockAreas.Add(area);
            return area;
        }

        /// <summary>Writes each pane's key with its closed and pinned state.</summary>
        public void SaveAsXML(Stream stream)
        {
            // Only key, closed and pinned are written; Infragistics also saves the areas,
            // positions and sizes.
            new XElement("DockManager", ControlPanes.Select(p => new XElement("Pane",
                new XAttribute("Key", p.Key ?? string.Empty), new XAttribute("Closed", p.Closed), new XAttribute("Pinned", p.Pinned))))
                .Save(new StreamWriter(stream, new System.Text.UTF8Encoding(false)) { AutoFlush = true }); // no BOM: callers read the layout back as ASCII text
        }

        public void LoadFromXML(Stream stream)
        {
            foreach (XElement e in XElement.Load(stream).Elements("Pane"))
            {
                DockableControlPane pane = PaneFromKey((string)e.Attribute("Key"));
                if (pane == null)
                    continue;
                pane.Closed = (bool)e.Attribute("Closed");
                pane.Pinned = (bool)e.Attribute("Pinned");
            }
        }

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (DockAreaPane area in DockAreas)
            {
                area.Manager = this;
                foreach (DockablePaneBase pane in area.Panes)
                    pane.Manager = this;
            }
        }
    }

    /// <summary>The strip where unpinned panes show their tabs; empty here, so it takes no room.</summary>
    public class UnpinnedTabArea : Control
    {
        public UltraDockManager Owner { get; set; }
    }

    public class AutoHideControl : Control
    {
        public AutoHideControl()
        {
            Visible = false;
        }

        public UltraDockManager Owner { get; set; }
    }

    public class WindowDockingArea : Panel
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>The window of one pane: its control fills it.</summary>
    public class DockableWindow : Panel
    {
        public UltraDockManager Owner { get; set; }

        public DockableControlPane Pane => Controls.Count > 0 ? Owner?.PaneFromControl(Controls[0]) : null;

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Dock = DockStyle.Fill;
        }
    }
}
