// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// A repository item keeps the settings of an editor and raises the editor's events for those who
// listen on the settings; it also makes the editor for places that show one (bar edit items).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public enum EditValueChangedFiringMode { Default, Buffered }

    /// <summary>The repository items of a control.</summary>
    public class RepositoryItemCollection : CollectionBase
    {
        public RepositoryItem this[int index] => (RepositoryItem)List[index];
        public int Add(RepositoryItem item) => List.Contains(item) ? List.IndexOf(item) : List.Add(item);
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(RepositoryItem item) => List.Remove(item);
        public bool Contains(RepositoryItem item) => List.Contains(item);
    }

    /// <summary>The settings of an editor.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int lockEvents;
        public RepositoryItem() { }

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool ReadOnly { get; set; }
        public bool AutoHeight { get; set; } = true;
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public bool UseParentBackground { get; set; }

        internal bool EventsLocked => lockEvents > 0;

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);
        internal void RaiseEditValueChanging(object editor, ChangingEventArgs e) => EditValueChanging?.Invoke(editor, e);

        /// <summary>Holds back the editor's events until ReleaseEventsCore.</summary>
        public void LockEventsCore() => lockEvents++;
        public void ReleaseEventsCore(bool fire = false) { if (lockEvents > 0) lockEvents--; }

        /// <summary>Makes an editor with these settings.</summary>
        internal virtual BaseEdit CreateEditor() => new TextEdit();

        internal BaseEdit CreateEditorFor()
        {
            var editor = CreateEditor();
            editor.properties = this;
            return editor;
        }

        /// <summary>
        /// Both do nothing in this stub; in DevExpress they hold back change notifications while
        /// properties are set during initialization.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public int MaxLength { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        internal override BaseEdit CreateEditor() => new TextEdit { properties = this };
    }

    /// <summary>A display or edit format.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
    }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public BorderStyles ButtonsStyle { get; set; }

        public event ButtonPressedEventHandler ButtonClick;

        internal void RaiseButtonClick(object editor, ButtonPressedEventArgs e)
        {
            ButtonClick?.Invoke(editor, e);
        }

        internal override BaseEdit CreateEditor() => new ButtonEdit { properties = this };
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public bool ShowPopupShadow { get; set; } = true;
        public ShowDropDown ShowDropDown { get; set; }
        public bool ShowPopupCloseButton { get; set; }
        public Size PopupFormMinSize { get; set; }
        public bool CloseOnOuterMouseClick { get; set; } = true;

        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event ClosedEventHandler Closed;

        internal void RaiseBeforePopup(object editor, CancelEventArgs e) => BeforePopup?.Invoke(editor, e);
        internal void RaisePopup(object editor) => Popup?.Invoke(editor, EventArgs.Empty);
        internal void RaiseClosed(object editor, ClosedEventArgs e) => Closed?.Invoke(editor, e);

        internal override BaseEdit CreateEditor() => new PopupBaseEdit { properties = this };
    }

    /// <summary>Colours the user picked last.</summary>
    public class RecentColorCollection
    {
        private readonly List<Color> colors = new List<Color>();
        public int Count => colors.Count;
        public Color this[int index] => colors[index];
        public void InsertColor(Color color, int index)
        {
            colors.Remove(color);
            colors.Insert(Math.Min(index, colors.Count), color);
        }
    }

    public class ColorDialogOptions
    {
        public bool ShowMakeWebSafeButton { get; set; } = true;
        public bool AllowTransparency { get; set; } = true;
        public bool ShowPreview { get; set; }
        public DevExpress.XtraEditors.ColorPick.Picker.ShowTabs ShowTabs { get; set; }
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        public RepositoryItemColorEdit() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public bool ShowColorDialog { get; set; } = true;
        public bool ShowCustomColors { get; set; } = true;
        public bool ShowSystemColors { get; set; } = true;
        public bool ShowWebColors { get; set; } = true;
        public ColorDialogOptions ColorDialogOptions { get; } = new ColorDialogOptions();
        public RecentColorCollection RecentColors { get; } = new RecentColorCollection();
        internal override BaseEdit CreateEditor() => new ColorEdit { properties = this };
    }

    public class RepositoryItemColorPickEdit : RepositoryItemColorEdit
    {
        public RepositoryItemColorPickEdit() { }
        internal RepositoryItemColorPickEdit(ColorPickEdit owner) { OwnerEdit = owner; }
        /// <summary>The editor these settings belong to.</summary>
        public ColorPickEdit OwnerEdit { get; }
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object editor) => SelectedIndexChanged?.Invoke(editor, EventArgs.Empty);

        internal override BaseEdit CreateEditor() => new ComboBoxEditor(this);
    }

    /// <summary>The items of a combo box.</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        public object this[int index] { get => List[index]; set => List[index] = value; }
        public int Add(object item) => List.Add(item);
        public void AddRange(object[] items) { foreach (var i in items) List.Add(i); }
        public void Insert(int index, object item) => List.Insert(index, item);
        public void Remove(object item) => List.Remove(item);
        public bool Contains(object item) => List.Contains(item);
        public int IndexOf(object item) => List.IndexOf(item);
        /// <summary>
        /// Both do nothing here; in DevExpress they batch changes so the editor refreshes once at
        /// EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    /// <summary>The editor a RepositoryItemComboBox makes: a drop-down list that holds the chosen item.</summary>
    internal sealed class ComboBoxEditor : BaseEdit
    {
        private readonly ComboBox box = new ComboBox { Dock = DockStyle.Fill };
        private readonly RepositoryItemComboBox settings;
        internal ComboBoxEditor(RepositoryItemComboBox settings)
        {
            this.settings = settings;
            properties = settings;
            box.DropDownStyle = settings.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            box.DropDown += (s, e) =>
            {
                var args = new CancelEventArgs();
                // A handler that sets Cancel does not stop the list from dropping down in this
                // stub, and Popup is never raised; in DevExpress Cancel keeps the popup shut.
                settings.RaiseBeforePopup(this, args);
                box.Items.Clear();
                foreach (var i in settings.Items) box.Items.Add(i);
                box.SelectedItem = EditValue;
            };
            box.SelectedIndexChanged += (s, e) => { SetValueFromView(box.SelectedItem); settings.RaiseSelectedIndexChanged(this); };
            box.TextChanged += (s, e) => { if (box.DropDownStyle == ComboBoxStyle.DropDown && box.SelectedIndex < 0) SetValueFromView(box.Text); };
            foreach (var i in settings.Items) box.Items.Add(i);
            Controls.Add(box);
            Height = box.PreferredHeight;
        }
        internal override void UpdateView()
        {
            if (box.Items.Contains(EditValue ?? string.Empty)) box.SelectedItem = EditValue;
            else if (box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = Convert.ToString(EditValue);
        }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public RepositoryItemPopupContainerEdit() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public PopupContainerControl PopupControl { get; set; }

        public event QueryResultValueEventHandler QueryResultValue;
        internal void RaiseQueryResultValue(object editor, QueryResultValueEventArgs e) => QueryResultValue?.Invoke(editor, e);

        internal override BaseEdit CreateEditor() => new PopupContainerEdit { properties = this };
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1;
        internal override BaseEdit CreateEditor() => new SpinEdit { properties = this };
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; }
        public CheckStyles CheckStyle { get; set; }
        public bool AllowFocused { get; set; } = true;

        public event EventHandler CheckedChanged;
        internal void RaiseCheckedChanged(object editor) => CheckedChanged?.Invoke(editor, EventArgs.Empty);

        internal override BaseEdit CreateEditor() => new CheckEdit { properties = this };
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        internal override BaseEdit CreateEditor() => new PictureEdit { properties = this };
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        internal override BaseEdit CreateEditor() => new ProgressEditor(this);
    }

    /// <summary>The editor a RepositoryItemProgressBar makes: a progress bar showing EditValue.</summary>
    internal sealed class ProgressEditor : BaseEdit
    {
        private readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Fill };
        private readonly RepositoryItemProgressBar settings;
        internal ProgressEditor(RepositoryItemProgressBar settings) { this.settings = settings; properties = settings; Controls.Add(bar); }
        internal override void UpdateView()
        {
            bar.Minimum = settings.Minimum;
            bar.Maximum = Math.Max(settings.Minimum, settings.Maximum);
            var v = EditValue == null ? bar.Minimum : Convert.ToInt32(EditValue);
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, v));
        }
    }

    /// <summary>The settings of a track bar.</summary>
    public class RepositoryItemTrackBar : RepositoryItem
    {
        private readonly TrackBar owner;
        public RepositoryItemTrackBar() { }
        internal RepositoryItemTrackBar(TrackBar owner) { this.owner = owner; }
        /// <summary>
        /// Without an owner track bar the setters drop the value and the getters give fixed
        /// defaults in this stub; DevExpress keeps the values on the settings.
        /// </summary>
        public int Minimum { get => owner?.Minimum ?? 0; set { if (owner != null) owner.Minimum = value; } }
        public int Maximum { get => owner?.Maximum ?? 10; set { if (owner != null) owner.Maximum = value; } }
        public int TickFrequency { get => owner?.TickFrequency ?? 1; set { if (owner != null) owner.TickFrequency = value; } }
        public int LargeChange { get => owner?.LargeChange ?? 5; set { if (owner != null) owner.LargeChange = value; } }
        public Orientation Orientation { get => owner?.Orientation ?? Orientation.Horizontal; set { if (owner != null) owner.Orientation = value; } }
        public AppearanceObject LabelAppearance { get; } = new AppearanceObject();
    }
}
