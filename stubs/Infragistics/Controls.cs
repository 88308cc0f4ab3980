// Stand-ins for the smaller Infragistics WinForms controls (Infragistics.Win.Misc, UltraWinEditors,
// UltraWinForm, UltraWinTabControl, UltraWinTabs, UltraWinToolTip, UltraActivityIndicator), each on the
// nearest Windows Forms control. Designer-set appearance properties only hold their value.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public enum GroupBoxViewStyle { Default, Office2007, Office2003, XP, VisualStudio2005 }

    public enum GroupBoxHeaderPosition { Default, TopInsideBorder, TopOutsideBorder, TopOnBorder }

    public class UltraGroupBox : GroupBox
    {
        public GroupBoxViewStyle ViewStyle { get; set; }
        public GroupBoxHeaderPosition HeaderPosition { get; set; }
        public Color BackColorInternal { get => BackColor; set => BackColor = value; }
        public Appearance ContentAreaAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
    }

    public class UltraLabel : Label
    {
        public Appearance Appearance { get; set; } = new Appearance();
    }

    public class UltraButton : Button
    {
        public Appearance Appearance { get; set; } = new Appearance();
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>A button showing its colour; a click opens the colour dialog.</summary>
    public class UltraColorPicker : Button
    {
        private Color color = Color.Black;

        public UltraColorPicker()
        {
            TextAlign = ContentAlignment.MiddleRight;
        }

        public Color Color
        {
            get => color;
            set
            {
                if (color == value)
                    return;
                color = value;
                Invalidate();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object Value { get => Color; set => Color = value is Color c ? c : Color.Empty; }

        public event EventHandler ColorChanged;

        /// <summary>
        /// A click here opens the Windows colour dialog. The Infragistics picker is an editor that
        /// offers its colours in a drop-down.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var dialog = new ColorDialog { Color = Color, FullOpen = true })
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    Color = dialog.Color;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            using (var brush = new SolidBrush(color))
                pevent.Graphics.FillRectangle(brush, 4, 4, Math.Max(0, Width - 24), Math.Max(0, Height - 8));
        }
    }

    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public override string ToString() => DisplayText;
    }

    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        public new DropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? Infragistics.Win.DropDownStyle.DropDownList : Infragistics.Win.DropDownStyle.DropDown;
            set => base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        public object Value
        {
            get => (SelectedItem as ValueListItem)?.DataValue ?? SelectedItem;
            set
            {
                foreach (object item in Items)
                    if (Equals((item as ValueListItem)?.DataValue ?? item, value))
                    {
                        SelectedItem = item;
                        return;
                    }
                SelectedIndex = -1;
            }
        }

        public event EventHandler ValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ValueChanged?.Invoke(this, e);
        }
    }
}

namespace Infragistics.Win.UltraWinForm
{
    public enum DockedPosition { Top, Bottom, Left, Right }

    /// <summary>Styles a form's frame; the form keeps its own Windows frame here.</summary>
    public class UltraFormManager : Component, ISupportInitialize
    {
        public UltraFormManager() { }
        public UltraFormManager(IContainer container) { container?.Add(this); }

        public Form Form { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The frame strip the form manager draws; it takes no room since the form keeps its frame.</summary>
    public class UltraFormDockArea : Control
    {
        private DockedPosition dockedPosition;

        public UltraFormManager FormManager { get; set; }
        public int InitialResizeAreaExtent { get; set; }

        public DockedPosition DockedPosition
        {
            get => dockedPosition;
            set
            {
                dockedPosition = value;
                Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
                Size = Size.Empty;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            => base.SetBoundsCore(x, y, Dock == DockStyle.Left || Dock == DockStyle.Right ? 0 : width, Dock == DockStyle.Top || Dock == DockStyle.Bottom ? 0 : height, specified);
    }
}

namespace Infragistics.Win.UltraWinTabs
{
    public enum TextOrientation { Default, Horizontal, Vertical, VerticalFlow }

    public enum TabOrientation { Default, TopLeft, TopRight, BottomLeft, BottomRight, LeftTop, LeftBottom, RightTop, RightBottom }
}

namespace Infragistics.Win.UltraWinTabControl
{
    using Infragistics.Win.UltraWinTabs;

    /// <summary>A tab of an UltraTabControl; it stands for one TabPage.</summary>
    public class UltraTab : IDisposable
    {
        private UltraTabPageControl tabPage;

        public UltraTab() : this(null, null) { }

        public UltraTab(string key, string text)
        {
            Key = key;
            TabPage = new UltraTabPageControl();
            Text = text;
        }

        public string Key { get; set; }
        public UltraTabControl TabControl { get; internal set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ActiveAppearance { get; set; } = new Appearance();
        public Appearance SelectedAppearance { get; set; } = new Appearance();
        public object Tag { get; set; }
        public string ToolTipText { get => tabPage.ToolTipText; set => tabPage.ToolTipText = value; }

        public UltraTabPageControl TabPage
        {
            get => tabPage;
            set
            {
                UltraTabPageControl old = tabPage;
                string text = old?.Text;
                tabPage = value;
                tabPage.Tab = this;
                if (text != null)
                    tabPage.Text = text;
                // A tab already shown swaps its page in place.
                if (TabControl != null && old != null && old != value && TabControl.TabPages.Contains(old))
                {
                    int index = TabControl.TabPages.IndexOf(old);
                    TabControl.TabPages.Remove(old);
                    if (!TabControl.TabPages.Contains(value))
                        TabControl.TabPages.Insert(index, value);
                }
            }
        }

        public string Text { get => tabPage.Text; set => tabPage.Text = value; }
        public bool Enabled { get => tabPage.Enabled; set => tabPage.Enabled = value; }

        public bool Visible
        {
            get => TabControl != null && TabControl.TabPages.Contains(tabPage);
            set
            {
                if (TabControl == null || value == Visible)
                    return;
                if (value)
                    TabControl.TabPages.Insert(Math.Min(Index, TabControl.TabPages.Count), tabPage);
                else
                    TabControl.TabPages.Remove(tabPage);
            }
        }

        public int Index => TabControl?.Tabs.IndexOf(this) ?? -1;
        public int VisibleIndex => TabControl?.TabPages.IndexOf(tabPage) ?? -1;
        public bool Selected => TabControl?.SelectedTab == this;

        public void Dispose()
        {
            TabControl?.Tabs.Remove(this);
            tabPage.Dispose();
        }
    }

    public class UltraTabPageControl : TabPage
    {
        public UltraTab Tab { get; internal set; }
    }

    public class UltraTabSharedControlsPage : Panel { }

    public class UltraTabsCollection : System.Collections.ObjectModel.Collection<UltraTab>
    {
        private readonly UltraTabControl owner;

        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public UltraTab this[string key]
        {
            get
            {
                foreach (UltraTab t in this)
                    if (t.Key == key)
                        return t;
                return null;
            }
        }

        public UltraTab Add(string key, string text)
        {
            var tab = new UltraTab(key, text);
            Add(tab);
            return tab;
        }

        public UltraTab Add(string key) => Add(key, key);

        public UltraTab Add() => Add(null, string.Empty);

        public UltraTab Insert(int index) => Insert(index, null, string.Empty);

        public UltraTab Insert(int index, string key, string text)
        {
            var tab = new UltraTab(key, text);
            Insert(index, tab);
            return tab;
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab t in tabs)
                Add(t);
        }

        public bool Exists(string key) => this[key] != null;

        protected override void InsertItem(int index, UltraTab item)
        {
            base.InsertItem(index, item);
            item.TabControl = owner;
            if (!owner.TabPages.Contains(item.TabPage))
                owner.TabPages.Insert(Math.Min(index, owner.TabPages.Count), item.TabPage);
        }

        protected override void RemoveItem(int index)
        {
            UltraTab tab = this[index];
            base.RemoveItem(index);
            owner.TabPages.Remove(tab.TabPage);
            tab.TabControl = null;
        }

        protected override void ClearItems()
        {
            foreach (UltraTab t in this)
                t.TabControl = null;
            base.ClearItems();
            owner.TabPages.Clear();
        }
    }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previous, UltraTab tab)
        {
            PreviousSelectedTab = previous;
            Tab = tab;
        }

        public UltraTab PreviousSelectedTab { get; }
        public UltraTab Tab { get; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    /// <summary>A TabControl whose tabs are UltraTabs, each holding one UltraTabPageControl.</summary>
    public class UltraTabControl : TabControl, ISupportInitialize
    {
        private UltraTab previous;

        /// <summary>
        /// This stub is a Windows Forms TabControl, so each UltraTab is backed by a TabPage, and a
        /// hidden tab is a removed page. The Infragistics tab control is not a TabControl.
        /// </summary>
        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
        }

        public UltraTabsCollection Tabs { get; }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }
        public Control[] SharedControls { get; set; }
        public TabOrientation TabOrientation { get; set; }
        public TextOrientation TextOrientation { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ClientAreaAppearance { get; set; } = new Appearance();
        /// <summary>
        /// Here ActiveTab is always the selected tab. In Infragistics the active tab is a separate
        /// property and can differ from the selected one.
        /// </summary>
        public UltraTab ActiveTab => SelectedTab;

        public new UltraTab SelectedTab
        {
            get => (base.SelectedTab as UltraTabPageControl)?.Tab;
            set
            {
                if (value != null && TabPages.Contains(value.TabPage))
                    base.SelectedTab = value.TabPage;
            }
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        protected override Control.ControlCollection CreateControlsInstance() => new UltraTabControlCollection(this);

        /// <summary>Holds the tab pages; the shared controls page is kept aside, not shown as a tab.</summary>
        private sealed class UltraTabControlCollection : TabControl.ControlCollection
        {
            private readonly UltraTabControl owner;

            public UltraTabControlCollection(UltraTabControl owner) : base(owner) { this.owner = owner; }

            public override void Add(Control value)
            {
                if (value is UltraTabSharedControlsPage shared)
                {
                    // The shared controls page is never added as a child, so its controls never
                    // show. Infragistics shows the shared controls on every tab.
                    owner.SharedControlsPage = shared;
                    return;
                }
                if (value is TabPage page && Contains(page))
                    return;
                base.Add(value);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            UltraTab tab = SelectedTab;
            SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(previous, tab));
            previous = tab;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }

        public UltraToolTipInfo(string text, ToolTipImage image, string title, DefaultableBoolean enabled)
        {
            ToolTipText = text;
            ToolTipImage = image;
            ToolTipTitle = title;
            Enabled = enabled;
        }

        public string ToolTipText { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
        public DefaultableBoolean Enabled { get; set; }
    }

    /// <summary>Shows tool tips for controls and for the elements that supply them.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly System.Collections.Generic.Dictionary<Control, UltraToolTipInfo> infos = new System.Collections.Generic.Dictionary<Control, UltraToolTipInfo>();

        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container?.Add(this); }

        public Control ContainingControl { get; set; }
        public int AutoPopDelay { get => toolTip.AutoPopDelay; set => toolTip.AutoPopDelay = value < 0 ? 32767 : value; }
        public int InitialDelay { get => toolTip.InitialDelay; set => toolTip.InitialDelay = value; }
        public bool Enabled { get => toolTip.Active; set => toolTip.Active = value; }

        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            if (!infos.TryGetValue(control, out UltraToolTipInfo info))
                infos[control] = info = new UltraToolTipInfo();
            return info;
        }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            infos[control] = info;
            toolTip.SetToolTip(control, info?.Enabled == DefaultableBoolean.False ? null : info?.ToolTipText);
        }

        public void ShowToolTip(Control control)
        {
            UltraToolTipInfo info = GetUltraToolTip(control);
            toolTip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
            Point at = control.PointToClient(Cursor.Position);
            toolTip.Show(info.ToolTipText ?? string.Empty, control, at.X, at.Y + 20);
        }

        public void ShowToolTip(Control control, string text, Point location)
        {
            toolTip.Show(text ?? string.Empty, control, control.PointToClient(location));
        }

        public void HideToolTip()
        {
            foreach (Control c in infos.Keys)
                toolTip.Hide(c);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace Infragistics.Win.UltraActivityIndicator
{
    /// <summary>A running progress bar in marquee style.</summary>
    public class UltraActivityIndicator : ProgressBar
    {
        public UltraActivityIndicator()
        {
            Style = ProgressBarStyle.Marquee;
        }

        public bool AnimationEnabled
        {
            get => Style == ProgressBarStyle.Marquee && MarqueeAnimationSpeed > 0;
            set => MarqueeAnimationSpeed = value ? Math.Max(1, MarqueeAnimationSpeed) : 0;
        }

        public int AnimationSpeed { get => MarqueeAnimationSpeed; set => MarqueeAnimationSpeed = value; }

        public void Start() => AnimationEnabled = true;
        public void Stop() => AnimationEnabled = false;
    }
}

namespace Infragistics.Shared
{
    /// <summary>Base of the Infragistics objects that carry a key and a tag.</summary>
    public abstract class KeyedSubObjectBase
    {
        public string Key { get; set; }
        public object Tag { get; set; }
    }
}
