// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// The navigation bar stacks its groups: each shows a header button and, while expanded, the control
// container that holds its controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, LargeIconsText, SmallIconsText, LargeIconsList, SmallIconsList, ControlContainer }

    /// <summary>The panel that holds the controls of a group.</summary>
    [ToolboxItem(false)]
    public class NavBarGroupControlContainer : Panel { }

    public class NavBarItem : Component
    {
        public string Caption { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A group of the bar: a header button and its control container.</summary>
    public class NavBarGroup : Component
    {
        private bool expanded;
        internal NavBarControl owner;
        internal readonly Button header = new Button { Dock = DockStyle.Top, Height = 24, FlatStyle = FlatStyle.Flat };

        public NavBarGroup() { header.Click += (s, e) => { if (owner != null) owner.ActiveGroup = this; else Expanded = !Expanded; }; }

        public string Caption { get => header.Text; set => header.Text = value; }
        public string Name { get; set; }
        public NavBarGroupStyle GroupStyle { get; set; }
        public int GroupClientHeight { get; set; } = 80;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public NavBarGroupControlContainer ControlContainer { get; set; }

        public bool Expanded
        {
            get => expanded;
            set { expanded = value; if (ControlContainer != null) ControlContainer.Visible = value; }
        }
    }

    public class NavBarGroupCollection : IEnumerable<NavBarGroup>, IEnumerable
    {
        private readonly List<NavBarGroup> list = new List<NavBarGroup>();
        private readonly NavBarControl owner;
        internal NavBarGroupCollection(NavBarControl owner) { this.owner = owner; }
        public int Count => list.Count;
        public NavBarGroup this[int index] => list[index];
        public NavBarGroup Add(NavBarGroup group) { group.owner = owner; list.Add(group); owner.Arrange(); return group; }
        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }
        public IEnumerator<NavBarGroup> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
    }

    /// <summary>Stacks its groups; activating a group expands it.</summary>
    public class NavBarControl : Panel, ISupportInitialize
    {
        private NavBarGroup activeGroup;
        private int initCount;
        public NavBarControl() { Groups = new NavBarGroupCollection(this); }

        public NavBarGroupCollection Groups { get; }
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        public DevExpress.XtraNavBar.ViewInfo.BaseViewInfoRegistrator View { get; set; }

        public NavBarGroup ActiveGroup
        {
            get => activeGroup;
            set
            {
                activeGroup = value;
                foreach (var g in Groups) g.Expanded = ReferenceEquals(g, value) || (g.Expanded && g.GroupStyle != NavBarGroupStyle.ControlContainer);
                Arrange();
            }
        }


        public void BeginInit() => initCount++;
        public void EndInit() { if (--initCount <= 0) { initCount = 0; Arrange(); } }

        /// <summary>Stacks the headers and the containers, the active group's container filling the rest.</summary>
        internal void Arrange()
        {
            if (initCount > 0) return;
            SuspendLayout();
            foreach (var g in Groups.Reverse())
            {
                if (g.ControlContainer != null)
                {
                    if (g.ControlContainer.Parent != this) Controls.Add(g.ControlContainer);
                    g.ControlContainer.Dock = ReferenceEquals(g, activeGroup) ? DockStyle.Fill : DockStyle.Top;
                    g.ControlContainer.Height = g.GroupClientHeight;
                    g.ControlContainer.Visible = g.Expanded;
                }
                if (g.header.Parent != this) Controls.Add(g.header);
            }
            // the z-order docks the headers in order from the top
            foreach (var g in Groups) { g.header.SendToBack(); g.ControlContainer?.SendToBack(); }
            if (activeGroup?.ControlContainer != null) activeGroup.ControlContainer.BringToFront();
            ResumeLayout(true);
        }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>Picks how the bar is drawn; it holds what is set.</summary>
    public class BaseViewInfoRegistrator { }
    public class XP2ViewInfoRegistrator : BaseViewInfoRegistrator { }
}

namespace DevExpress.XtraTabbedMdi
{
    /// <summary>Shows the MDI children of a form as tabs; only named by an alias of RaceCon.</summary>
    public class XtraTabbedMdiManager : Component
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>A grid view; only named by an alias of RaceCon.</summary>
    public class GridView : Component { }
}
