// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// A layout control lays out the items of its groups in rows: each item (a caption and a control)
// starts a row unless it was moved to the right of another item. The accordion stacks elements whose
// header opens and closes their content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.Utils
{
    public enum Locations { Default, Top, Bottom, Left, Right }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum InsertType { Left, Right, Top, Bottom }
}

namespace DevExpress.XtraLayout
{
    public enum TextAlignModeItem { UseParentOptions, AlignInGroups, AlignInLayoutControl, AlignLocal, AutoSize, CustomSize }
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class BaseLayoutItemOptionsToolTip
    {
        public string ToolTip { get; set; }
    }

    public class OptionsView
    {
        public bool ShareLookAndFeelWithChildren { get; set; } = true;
    }

    /// <summary>Base of layout items and groups.</summary>
    public class BaseLayoutItem : Component
    {
        private string text;
        private bool textVisible = true;
        internal LayoutControlGroup parent;

        public string Name { get; set; }
        public object Tag { get; set; }
        public string Text { get => text ?? Name; set { text = value; Changed(); } }
        public bool TextVisible { get => textVisible; set { textVisible = value; Changed(); } }
        /// <summary>
        /// Only Top changes the layout in this stub, putting the caption above the control. Left,
        /// Right, Bottom and Default all put the caption on the left, while DevExpress places it on
        /// the side named.
        /// </summary>
        public Locations TextLocation { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Size MinSize { get; set; }
        /// <summary>
        /// This stub never reads MaxSize, and it applies MinSize only under Custom constraints,
        /// once, as the control's size. DevExpress keeps the item within both bounds.
        /// </summary>
        public Size MaxSize { get; set; }
        public BaseLayoutItemOptionsToolTip OptionsToolTip { get; } = new BaseLayoutItemOptionsToolTip();
        public LayoutControlGroup Parent => parent;

        internal virtual void Changed() => parent?.Changed();
    }

    /// <summary>An item: a caption beside or above a control.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        private Control control;
        internal LayoutControlItem rowHead;

        public Control Control { get => control; set { control = value; Changed(); } }
        public ContentAlignment ControlAlignment { get; set; }

        /// <summary>Moves the item beside another; Right and Left keep them in one row.</summary>
        public void Move(BaseLayoutItem target, InsertType insertType)
        {
            if (!(target is LayoutControlItem other) || parent == null) return;
            parent.items.Remove(this);
            var index = parent.items.IndexOf(other);
            if (insertType == InsertType.Right || insertType == InsertType.Bottom) index++;
            parent.items.Insert(index, this);
            rowHead = insertType == InsertType.Right || insertType == InsertType.Left ? (other.rowHead ?? other) : null;
            if (insertType == InsertType.Left) { other.rowHead = this; rowHead = null; }
            parent.Changed();
        }

        /// <summary>A panel that shows the caption and the control.</summary>
        internal Control BuildView()
        {
            var panel = new LayoutShell
            {
                AutoSize = true, WrapContents = false, Margin = new Padding(2),
                FlowDirection = TextLocation == Locations.Top ? FlowDirection.TopDown : FlowDirection.LeftToRight
            };
            if (TextVisible && !string.IsNullOrEmpty(Text))
            {
                var label = new ShellLabel { Text = Text, AutoSize = true, Margin = new Padding(0, 3, 3, 0) };
                if (!string.IsNullOrEmpty(OptionsToolTip.ToolTip)) new ToolTip().SetToolTip(label, OptionsToolTip.ToolTip);
                panel.Controls.Add(label);
            }
            if (control != null)
            {
                control.Parent?.Controls.Remove(control);
                if (SizeConstraintsType == SizeConstraintsType.Custom && !MinSize.IsEmpty) control.Size = MinSize;
                panel.Controls.Add(control);
            }
            return panel;
        }
    }

    /// <summary>A group of items, laid out in rows.</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        internal readonly List<BaseLayoutItem> items = new List<BaseLayoutItem>();
        internal LayoutControl owner;

        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        public IList<BaseLayoutItem> Items => items.AsReadOnly();

        public LayoutControlItem AddItem()
        {
            var item = new LayoutControlItem();
            Add(item);
            return item;
        }

        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Text = text, Control = control };
            Add(item);
            return item;
        }

        public void Add(BaseLayoutItem item)
        {
            item.parent?.items.Remove(item);
            item.parent = this;
            items.Add(item);
            Changed();
        }

        public LayoutControlGroup AddGroup() { var g = new LayoutControlGroup(); Add(g); return g; }
        public void Remove(BaseLayoutItem item) { if (items.Remove(item)) { item.parent = null; Changed(); } }
        public void Clear() { foreach (var i in items) i.parent = null; items.Clear(); Changed(); }

        internal override void Changed()
        {
            if (owner != null) owner.Rebuild();
            else parent?.Changed();
        }

        /// <summary>A panel with the caption and one row per row of items.</summary>
        internal Control BuildView(bool isRoot)
        {
            var panel = new LayoutShell { AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, Margin = new Padding(isRoot ? 0 : 2) };
            if (!AppearanceGroup.BackColor.IsEmpty) panel.BackColor = AppearanceGroup.BackColor;
            if (!isRoot && TextVisible && !string.IsNullOrEmpty(Text))
                panel.Controls.Add(new ShellLabel { Text = Text, AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) });
            FlowLayoutPanel row = null;
            foreach (var item in items)
            {
                if (item is LayoutControlGroup group) { panel.Controls.Add(group.BuildView(false)); row = null; continue; }
                var lci = (LayoutControlItem)item;
                if (row == null || lci.rowHead == null)
                {
                    row = new LayoutShell { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, WrapContents = false, Margin = Padding.Empty };
                    panel.Controls.Add(row);
                }
                row.Controls.Add(lci.BuildView());
            }
            return panel;
        }
    }

    /// <summary>The panels and captions the layout makes around the items' controls.</summary>
    internal sealed class LayoutShell : FlowLayoutPanel { }
    internal sealed class ShellLabel : Label { }

    /// <summary>A control that lays out the items of its root group.</summary>
    public class LayoutControl : Panel, ISupportInitialize, ISupportLookAndFeel
    {
        private int updateCount;
        public LayoutControl()
        {
            Root = new LayoutControlGroup { TextVisible = false };
            Root.owner = this;
            AutoScroll = true;
        }

        public LayoutControlGroup Root { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public OptionsView OptionsView { get; } = new OptionsView();
        /// <summary>
        /// This stub stores the flag and never reads it. In DevExpress, true lets the user
        /// rearrange the layout at run time.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;

        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) Rebuild(); }
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();

        internal void Rebuild()
        {
            if (updateCount > 0) return;
            SuspendLayout();
            var old = Controls.Cast<Control>().ToArray();
            Controls.Clear();
            Controls.Add(Root.BuildView(true));
            foreach (var c in old) DisposeShell(c);
            ResumeLayout(true);
        }

        /// <summary>Disposes the panels the layout made, but not the items' own controls.</summary>
        private static void DisposeShell(Control shell)
        {
            foreach (var child in shell.Controls.Cast<Control>().ToArray())
            {
                if (child is LayoutShell || child is ShellLabel) DisposeShell(child);
                else shell.Controls.Remove(child);
            }
            shell.Dispose();
        }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    public enum ExpandElementMode { Default, Single, Multiple }
    public enum ScrollBarMode { Default, Auto, Hide, Fluent, Touch }
    public enum AnimationType { Default, None, Office2016, Simple }
    public enum ElementStyle { Group, Item }
    public enum HeaderElementAlignment { Left, Right }

    public delegate void ExpandStateChangedEventHandler(object sender, ExpandStateChangedEventArgs e);

    public class ExpandStateChangedEventArgs : EventArgs
    {
        public ExpandStateChangedEventArgs(AccordionControlElement element) { Element = element; }
        public AccordionControlElement Element { get; }
    }

    /// <summary>Where the parts of an element's header go; it holds what is set.</summary>
    public class HeaderTemplate
    {
        /// <summary>
        /// This stub only records the positions, and the header stays a button showing Text.
        /// DevExpress arranges the image, text, context buttons and header control as set here.
        /// </summary>
        public Dictionary<string, (int Index, HeaderElementAlignment Alignment)> Positions { get; } = new Dictionary<string, (int, HeaderElementAlignment)>();
        public void SetHeaderControlPosition(int index, HeaderElementAlignment alignment) => Positions["HeaderControl"] = (index, alignment);
        public void SetContextButtonsPosition(int index, HeaderElementAlignment alignment) => Positions["ContextButtons"] = (index, alignment);
        public void SetTextPosition(int index, HeaderElementAlignment alignment) => Positions["Text"] = (index, alignment);
        public void SetImagePosition(int index, HeaderElementAlignment alignment) => Positions["Image"] = (index, alignment);
    }

    /// <summary>The panel that holds the content of an accordion element.</summary>
    [ToolboxItem(false)]
    public class AccordionContentContainer : Panel { }

    /// <summary>An element of an accordion: a header button and its content.</summary>
    public class AccordionControlElement : Component
    {
        private bool expanded;
        private string text;
        private AccordionContentContainer contentContainer;
        internal AccordionControl owner;
        internal readonly Button header = new Button { Dock = DockStyle.Top, TextAlign = ContentAlignment.MiddleLeft, FlatStyle = FlatStyle.Flat, Height = 24 };

        public AccordionControlElement() { header.Click += (s, e) => owner?.Toggle(this); }

        public string Name { get; set; }
        public object Tag { get; set; }
        public ElementStyle Style { get; set; }
        public HeaderTemplate HeaderTemplate { get; } = new HeaderTemplate();
        public string Text { get => text; set { text = value; header.Text = value; } }

        public AccordionContentContainer ContentContainer
        {
            get => contentContainer;
            set { contentContainer = value; if (value != null) { value.Dock = DockStyle.Top; value.Visible = expanded; } owner?.Rebuild(); }
        }

        public bool Expanded
        {
            get => expanded;
            set
            {
                if (expanded == value) return;
                expanded = value;
                if (contentContainer != null)
                {
                    contentContainer.Visible = value;
                    if (value) contentContainer.Height = Math.Max(60, contentContainer.Controls.Cast<Control>().Select(c => c.GetPreferredSize(new Size(owner?.Width ?? 200, 0)).Height).DefaultIfEmpty(0).Max());
                }
                owner?.OnExpandStateChanged(this);
            }
        }
    }

    public class AccordionControlElementCollection : IEnumerable<AccordionControlElement>, IEnumerable
    {
        private readonly List<AccordionControlElement> list = new List<AccordionControlElement>();
        private readonly AccordionControl owner;
        internal AccordionControlElementCollection(AccordionControl owner) { this.owner = owner; }
        public int Count => list.Count;
        public AccordionControlElement this[int index] => list[index];
        public AccordionControlElement Add() { var e = new AccordionControlElement(); Add(e); return e; }
        public void Add(AccordionControlElement element) { element.owner = owner; list.Add(element); owner.Rebuild(); }
        public void Remove(AccordionControlElement element) { list.Remove(element); owner.Rebuild(); }
        public IEnumerator<AccordionControlElement> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    /// <summary>Stacks elements whose header opens and closes their content.</summary>
    public class AccordionControl : Panel
    {
        private int updateCount;
        public AccordionControl() { Elements = new AccordionControlElementCollection(this); AutoScroll = true; }

        public AccordionControlElementCollection Elements { get; }
        public ExpandElementMode ExpandElementMode { get; set; }
        /// <summary>
        /// This stub stores this and AnimationType and ignores both. DevExpress changes its scroll
        /// bars and animates expanding by them.
        /// </summary>
        public ScrollBarMode ScrollBarMode { get; set; }
        public AnimationType AnimationType { get; set; }

        public event ExpandStateChangedEventHandler ExpandStateChanged;

        internal void OnExpandStateChanged(AccordionControlElement element) => ExpandStateChanged?.Invoke(this, new ExpandStateChangedEventArgs(element));

        public void ExpandElement(AccordionControlElement element)
        {
            if (ExpandElementMode == ExpandElementMode.Single)
                foreach (var other in Elements.Where(e => e != element)) other.Expanded = false;
            element.Expanded = true;
        }

        public void CollapseElement(AccordionControlElement element) => element.Expanded = false;

        internal void Toggle(AccordionControlElement element)
        {
            if (element.Expanded) element.Expanded = false;
            else ExpandElement(element);
        }

        public void BeginUpdate() { updateCount++; SuspendLayout(); }
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) { ResumeLayout(true); Rebuild(); } }

        internal void Rebuild()
        {
            if (updateCount > 0) return;
            SuspendLayout();
            Controls.Clear();
            // docked at the top in reverse, so that the first element is at the top
            foreach (var e in Elements.Reverse())
            {
                if (e.ContentContainer != null) Controls.Add(e.ContentContainer);
                Controls.Add(e.header);
            }
            ResumeLayout(true);
        }
    }
}
