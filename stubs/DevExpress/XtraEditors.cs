// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// Each editor holds its value in EditValue, shows it in a Windows Forms control it hosts (a text box,
// a check box, a numeric box, a track bar, a picture box) and raises EditValueChanging and
// EditValueChanged when it changes. The settings are kept by the repository item (Properties).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    /// <summary>A form of the suite.</summary>
    public class XtraForm : Form, ISupportLookAndFeel
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>The factor the form is scaled by for the screen's DPI.</summary>
        public SizeF GetScaleFactor()
        {
            using (var g = CreateGraphics()) return new SizeF(g.DpiX / 96f, g.DpiY / 96f);
        }
    }

    /// <summary>A label with the suite's appearance settings.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;
        public LabelControl()
        {
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); Invalidate(); };
            base.AutoSize = true;
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowHtmlString { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public new BorderStyles BorderStyle { get; set; }

        /// <summary>Horizontal or Default size the label to its text; Vertical keeps the width and wraps; None keeps the size.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set
            {
                autoSizeMode = value;
                base.AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
                if (value == LabelAutoSizeMode.Vertical) AdjustHeight();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (autoSizeMode == LabelAutoSizeMode.Vertical) AdjustHeight();
        }

        private void AdjustHeight()
        {
            if (Width <= 0) return;
            Height = TextRenderer.MeasureText(Text ?? string.Empty, Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical;
        }
    }

    public enum LineOrientation { Default, Horizontal, Vertical }

    /// <summary>A panel with the suite's appearance settings.</summary>
    public class PanelControl : Panel, ISupportLookAndFeel, ISupportInitialize
    {
        public PanelControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public void BeginInit() { }
        public void EndInit() { }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public new BorderStyles BorderStyle
        {
            get => borderStyle;
            set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        private BorderStyles borderStyle;
    }

    /// <summary>A button.</summary>
    public class SimpleButton : Button, ISupportLookAndFeel
    {
        public SimpleButton() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public SuperToolTip SuperTip { get; set; }
        public bool AllowFocus { get; set; } = true;

        /// <summary>Whether the button may animate its states.</summary>
        protected virtual bool CanAnimateCore => true;
    }

    public class SimpleButtonImageOptions
    {
        public Image Image { get; set; }
        public ImageLocation Location { get; set; }
    }

    /// <summary>A list box.</summary>
    public enum HighlightStyle { Default, Standard, Skinned }

    public class ListBoxControl : ListBox
    {
        public HighlightStyle HighlightedItemStyle { get; set; }
        public void UnSelectAll() => ClearSelected();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>A track bar whose position is its EditValue.</summary>
    public class TrackBarControl : TrackBar
    {
        public TrackBarControl()
        {
            Properties = new RepositoryItemTrackBar(this);
            ValueChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
        public RepositoryItemTrackBar Properties { get; }
        public object EditValue { get => Value; set => Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToInt32(value, CultureInfo.InvariantCulture))); }
        public event EventHandler EditValueChanged;
    }

    /// <summary>Base of the editors: holds EditValue and raises its events.</summary>
    public class BaseEdit : Control
    {
        private object editValue;
        private int lockValue;
        internal RepositoryItem properties;

        public BaseEdit() { Size = new Size(100, 20); }

        public RepositoryItem Properties => properties ?? (properties = CreateRepositoryItem());

        internal virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                var e = new ChangingEventArgs(editValue, value);
                if (!Properties.EventsLocked) OnEditValueChanging(e);
                if (e.Cancel) { ShowValue(); return; }
                editValue = e.NewValue;
                ShowValue();
                if (!Properties.EventsLocked) OnEditValueChanged();
            }
        }

        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public BorderStyles BorderStyle { get => Properties.BorderStyle; set => Properties.BorderStyle = value; }
        private static readonly ToolTip toolTips = new ToolTip();
        /// <summary>The text shown when the mouse rests on the editor.</summary>
        public string ToolTip { get => toolTips.GetToolTip(this); set => toolTips.SetToolTip(this, value); }

        public event ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;

        protected virtual void OnEditValueChanging(ChangingEventArgs e)
        {
            EditValueChanging?.Invoke(this, e);
            Properties.RaiseEditValueChanging(this, e);
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        /// <summary>Sets the value from the hosted control, as the user typed it.</summary>
        internal void SetValueFromView(object value)
        {
            if (lockValue > 0) return;
            EditValue = value;
        }

        /// <summary>Shows EditValue in the hosted control.</summary>
        internal void ShowValue()
        {
            lockValue++;
            try { UpdateView(); } finally { lockValue--; }
        }

        internal virtual void UpdateView() { }

        public virtual void SelectAll() { }
        public virtual void Reset() => EditValue = null;
        /// <summary>
        /// DoValidate always returns true in this stub and raises no event, unlike DevExpress,
        /// where it checks the edit value, raises Validating and returns false when the value is
        /// rejected.
        /// </summary>
        public bool DoValidate() => true;
    }

    /// <summary>An editor of text, hosting a TextBox.</summary>
    public class TextEdit : BaseEdit
    {
        private readonly TextBoxMaskBox box;

        public TextEdit()
        {
            box = new TextBoxMaskBox { Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            box.TextChanged += (s, e) => { SetValueFromView(ParseText(box.Text)); base.Text = box.Text; };
            box.KeyDown += (s, e) => OnKeyDown(e);
            box.KeyPress += (s, e) => OnKeyPress(e);
            box.KeyUp += (s, e) => OnKeyUp(e);
            box.Enter += (s, e) => OnEnter(e);
            box.Leave += (s, e) => OnLeave(e);
            Controls.Add(box);
            Height = box.PreferredHeight;
        }

        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        /// <summary>The text box the text is typed in.</summary>
        public TextBoxMaskBox MaskBox => box;

        public override string Text
        {
            get => box?.Text ?? base.Text;
            set { if (box != null) box.Text = value; else base.Text = value; }
        }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value;
        }

        internal override void UpdateView()
        {
            box.Text = FormatValue(EditValue);
            // A MaxLength of 0 gives the TextBox limit of 32767 characters in this stub, while in
            // DevExpress 0 means the length is not limited.
            box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            box.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
        }

        internal virtual string FormatValue(object value) => Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;

        /// <summary>The value the typed text stands for.</summary>
        internal virtual object ParseText(string text) => text;

        public override void SelectAll() => box.SelectAll();
        public void Select(int start, int length) => box.Select(start, length);
        public int SelectionStart { get => box.SelectionStart; set => box.SelectionStart = value; }
        public int SelectionLength { get => box.SelectionLength; set => box.SelectionLength = value; }
        public string SelectedText { get => box.SelectedText; set => box.SelectedText = value; }
        public new bool Focus() => box.Focus();
        public override bool Focused => box.Focused;

        internal void ApplyProperties()
        {
            box.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
            box.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            if (Properties.MaxLength > 0) box.MaxLength = Properties.MaxLength;
            box.BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            if (string.IsNullOrEmpty(box.Text) && Properties.NullValuePromptShowForEmptyValue) toolTip.SetToolTip(box, Properties.NullValuePrompt);
        }
        private readonly ToolTip toolTip = new ToolTip();

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); ApplyProperties(); }
    }

    /// <summary>The text box inside a text editor.</summary>
    public class TextBoxMaskBox : TextBox
    {
        public string MaskBoxText { get => Text; set => Text = value; }
    }

    /// <summary>A text editor with buttons beside the text.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            Properties.Buttons.CollectionChanged += (s, e) => BuildButtons();
            BuildButtons();
        }

        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>Raised for a click on one of the buttons.</summary>
        protected virtual void OnClickButton(EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, e);
        }

        /// <summary>Clicks the button as the user would.</summary>
        public void PerformClick(EditorButton button) => OnClickButton(button);

        private void BuildButtons()
        {
            foreach (Control c in buttonPanel.Controls.Cast<Control>().ToArray()) c.Dispose();
            foreach (EditorButton b in Properties.Buttons)
            {
                if (!b.Visible) continue;
                var button = new Button
                {
                    Text = b.Caption ?? (b.Kind == ButtonPredefines.Combo ? "\u25BE" : b.Kind == ButtonPredefines.Delete ? "\u2715" : "\u2026"),
                    Width = b.Width > 0 ? b.Width : 20, Height = Height, Margin = Padding.Empty, Enabled = b.Enabled, Tag = b,
                    Image = b.Image
                };
                button.Click += (s, e) => OnClickButton((EditorButton)((Control)s).Tag);
                buttonPanel.Controls.Add(button);
            }
        }
    }

    /// <summary>A button editor that shows a popup under the text.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private bool popupOpen;
        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        public bool IsPopupOpen => popupOpen;

        public event EventHandler Popup;
        public event ClosedEventHandler Closed;

        protected override void OnClickButton(EditorButton button)
        {
            base.OnClickButton(button);
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown) ShowPopup();
        }

        public void ShowPopup()
        {
            if (popupOpen || Properties.ReadOnly) return;
            var e = new CancelEventArgs();
            Properties.RaiseBeforePopup(this, e);
            if (e.Cancel) return;
            popupOpen = true;
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this);
            ShowPopupCore();
        }

        public void ClosePopup() => ClosePopup(PopupCloseMode.Normal);

        internal void ClosePopup(PopupCloseMode mode)
        {
            if (!popupOpen) return;
            popupOpen = false;
            ClosePopupCore(mode);
            var e = new ClosedEventArgs(mode);
            Closed?.Invoke(this, e);
            Properties.RaiseClosed(this, e);
        }

        public void CancelPopup() => ClosePopup(PopupCloseMode.Cancel);

        internal virtual void ShowPopupCore() { }
        internal virtual void ClosePopupCore(PopupCloseMode mode) { }
    }

    /// <summary>An editor whose popup holds a PopupContainerControl.</summary>
    public class PopupContainerEdit : PopupBaseEdit
    {
        private DevExpress.XtraEditors.Popup.PopupContainerForm popupForm;
        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupContainerEdit();
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

        /// <summary>Asks for the value the closed popup leaves in the editor.</summary>
        public event QueryResultValueEventHandler QueryResultValue;

        internal override void ShowPopupCore()
        {
            var control = Properties.PopupControl;
            if (control == null) return;
            control.SetOwner(this);
            popupForm?.Dispose();
            popupForm = new DevExpress.XtraEditors.Popup.PopupContainerForm(this, control, Properties.PopupFormMinSize);
            popupForm.Show(FindForm());
            popupForm.Location = PointToScreen(new Point(0, Height));
        }

        internal override void ClosePopupCore(PopupCloseMode mode)
        {
            var form = popupForm;
            popupForm = null;
            form?.Release();
            if (mode == PopupCloseMode.Cancel) return;
            var e = new QueryResultValueEventArgs(EditValue);
            QueryResultValue?.Invoke(this, e);
            Properties.RaiseQueryResultValue(this, e);
            EditValue = e.Value;
        }
    }

    /// <summary>The control a PopupContainerEdit shows as its popup.</summary>
    [ToolboxItem(false)]
    public class PopupContainerControl : Panel
    {
        public PopupContainerControl() { Visible = false; }

        /// <summary>The editor whose popup shows this control.</summary>
        public PopupContainerEdit OwnerEdit { get; private set; }

        internal void SetOwner(PopupContainerEdit edit) { if (!ReferenceEquals(OwnerEdit, edit)) SetOwnerEdit(edit); }

        protected virtual void SetOwnerEdit(PopupContainerEdit ownerEdit) => OwnerEdit = ownerEdit;
    }

    /// <summary>An editor of a colour: EditValue is a Color; its button opens a colour dialog.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        public ColorEdit()
        {
            Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            base.EditValue = Color.Empty;
        }

        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorEdit();
        public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;

        public Color Color
        {
            get => EditValue is Color c ? c : Color.Empty;
            set => EditValue = value;
        }

        public event EventHandler ColorChanged;

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            ColorChanged?.Invoke(this, EventArgs.Empty);
        }

        internal override string FormatValue(object value)
        {
            if (!(value is Color c) || c.IsEmpty) return string.Empty;
            return c.IsNamedColor ? c.Name : $"{c.R}, {c.G}, {c.B}";
        }

        /// <summary>A colour name or "R, G, B"; other text keeps the colour.</summary>
        internal override object ParseText(string text)
        {
            var parts = text.Split(',');
            if (parts.Length == 3 && parts.All(p => byte.TryParse(p.Trim(), out _)))
                return Color.FromArgb(byte.Parse(parts[0].Trim()), byte.Parse(parts[1].Trim()), byte.Parse(parts[2].Trim()));
            var named = Color.FromName(text.Trim());
            return named.IsKnownColor ? named : EditValue;
        }

        internal override void UpdateView()
        {
            base.UpdateView();
            MaskBox.BackColor = EditValue is Color c && !c.IsEmpty ? Color.FromArgb(255, c) : SystemColors.Window;
            MaskBox.ForeColor = MaskBox.BackColor.GetBrightness() < 0.5f ? Color.White : Color.Black;
        }

        internal override void ShowPopupCore()
        {
            if (Properties.ShowDropDown == ShowDropDown.Never) { ClosePopup(PopupCloseMode.Cancel); return; }
            // In this stub the button opens the Windows ColorDialog, unlike DevExpress, whose
            // ColorEdit drops down its own colour palette under the text.
            using (var dialog = new ColorDialog { Color = Color, FullOpen = Properties.ShowCustomColors })
            {
                var ok = dialog.ShowDialog(FindForm()) == DialogResult.OK;
                if (ok) Color = dialog.Color;
                ClosePopup(ok ? PopupCloseMode.Normal : PopupCloseMode.Cancel);
            }
        }
    }

    /// <summary>A colour editor that lets the user pick any colour.</summary>
    public class ColorPickEdit : ColorEdit
    {
        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorPickEdit(this);
        public new RepositoryItemColorPickEdit Properties => (RepositoryItemColorPickEdit)base.Properties;
    }

    /// <summary>An editor of a number, hosting a NumericUpDown.</summary>
    public class SpinEdit : BaseEdit
    {
        private readonly NumericUpDown box = new NumericUpDown { Dock = DockStyle.Fill, Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
        public SpinEdit()
        {
            box.ValueChanged += (s, e) => SetValueFromView(box.Value);
            Controls.Add(box);
            Height = box.PreferredHeight;
            base.EditValue = 0m;
        }
        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        public decimal Value { get => Convert.ToDecimal(EditValue ?? 0m, CultureInfo.InvariantCulture); set => EditValue = value; }
        internal override void UpdateView()
        {
            if (Properties.MaxValue != 0 || Properties.MinValue != 0) { box.Minimum = Properties.MinValue; box.Maximum = Properties.MaxValue; }
            var mask = Properties.Mask.EditMask;
            if (mask != null && mask.Length > 1 && (mask[0] == 'F' || mask[0] == 'f') && int.TryParse(mask.Substring(1), out var places)) box.DecimalPlaces = places;
            box.Increment = Properties.Increment;
            box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, Value));
        }
    }

    /// <summary>A combo box editor: EditValue is the chosen item of Properties.Items, or the typed text when the style allows typing.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        private readonly ComboBox box = new ComboBox { Dock = DockStyle.Fill };
        public ComboBoxEdit()
        {
            box.DropDown += (s, e) => UpdateView();
            box.SelectedIndexChanged += (s, e) => SetValueFromView(box.SelectedItem);
            box.TextChanged += (s, e) => { if (box.DropDownStyle == ComboBoxStyle.DropDown && box.SelectedIndex < 0) SetValueFromView(box.Text); };
            Controls.Add(box);
            Height = box.PreferredHeight;
        }
        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        public object SelectedItem { get => EditValue; set => EditValue = value; }
        public int SelectedIndex { get => Properties.Items.IndexOf(EditValue); set => EditValue = value < 0 ? null : Properties.Items[value]; }
        public event EventHandler SelectedIndexChanged;
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
        }
        internal override void UpdateView()
        {
            box.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            box.Items.Clear();
            foreach (var i in Properties.Items) box.Items.Add(i);
            if (EditValue != null && box.Items.Contains(EditValue)) box.SelectedItem = EditValue;
            else if (box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = Convert.ToString(EditValue, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A check box editor: EditValue is a bool.</summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };
        public CheckEdit()
        {
            box.CheckedChanged += (s, e) => SetValueFromView(box.Checked);
            Controls.Add(box);
            base.EditValue = false;
        }
        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        public bool Checked { get => EditValue is bool b && b; set => EditValue = value; }
        public CheckState CheckState { get => box.CheckState; set => box.CheckState = value; }
        public override string Text { get => box.Text; set => box.Text = value; }
        public event EventHandler CheckedChanged;

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this);
        }

        internal override void UpdateView()
        {
            box.Checked = Checked;
            box.Text = Properties.Caption ?? box.Text;
            box.Appearance = Appearance.Normal;
        }
    }

    /// <summary>An editor of an image, hosting a PictureBox.</summary>
    public class PictureEdit : BaseEdit
    {
        private readonly PictureBox box = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        public PictureEdit() { Controls.Add(box); box.Click += (s, e) => OnClick(e); box.DoubleClick += (s, e) => OnDoubleClick(e); }
        internal override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
        public Image Image { get => EditValue as Image; set => EditValue = value; }
        internal override void UpdateView()
        {
            box.Image = EditValue as Image;
            box.SizeMode = Properties.SizeMode == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal
                : Properties.SizeMode == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage : PictureBoxSizeMode.Zoom;
        }
    }

    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey }
}

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The borderless form that shows the popup control of a PopupContainerEdit.</summary>
    public class PopupContainerForm : Form
    {
        private readonly PopupContainerEdit owner;
        private readonly PopupContainerControl control;
        private bool closing;

        public PopupContainerForm(PopupContainerEdit owner, PopupContainerControl control, Size minSize)
        {
            this.owner = owner;
            this.control = control;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(Math.Max(control.Width, minSize.Width), Math.Max(control.Height, minSize.Height));
            control.Dock = DockStyle.Fill;
            control.Visible = true;
            Controls.Add(control);
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) { owner.CancelPopup(); e.Handled = true; } };
        }

        public PopupContainerEdit OwnerEdit => owner;

        /// <summary>Closes the popup; the editor takes the result value.</summary>
        public void ClosePopup() => owner.ClosePopup();

        /// <summary>Gives the popup control back and closes the form.</summary>
        internal void Release()
        {
            if (closing) return;
            closing = true;
            Controls.Remove(control);
            control.Visible = false;
            Close();
            Dispose();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!closing) BeginInvoke((Action)(() => { if (!closing) owner.ClosePopup(PopupCloseMode.Immediate); }));
        }
    }
}
