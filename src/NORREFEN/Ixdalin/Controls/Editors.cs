// The value boxes of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls): a
// description, a value and a unit side by side. The value is shown, or edited and checked against
// the limits before it is handed on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Designer;

namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>Description, value and unit in three cells.</summary>
    public class DescribedEditableBase : DesignerUserControl, IRaceConControl, IEditingControl
    {
        protected readonly System.Windows.Forms.Label description = new System.Windows.Forms.Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
        protected readonly TextBox box = new TextBox { BorderStyle = BorderStyle.FixedSingle };
        protected readonly System.Windows.Forms.Label unit = new System.Windows.Forms.Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
        private double descriptionRatio = 0.4, unitRatio = 0.2;
        private int descriptionWidth = -1, unitWidth = -1;
        private bool unitVisible = true;
        private Color? highlight;
        private bool fontAutoSize;

        public DescribedEditableBase()
        {
            Controls.AddRange(new Control[] { description, box, unit });
            box.KeyDown += (s, e) =>
            {
                // SuppressKeyPress keeps the key from reaching the box as input.
                if (e.KeyCode == Keys.Enter) { CommitText(box.Text); e.SuppressKeyPress = true; }
                else if (e.KeyCode == Keys.Escape) { ShowValue(); e.SuppressKeyPress = true; }
            };
            // Leaving the box drops an unconfirmed edit. Only Enter commits the text, and Escape
            // restores the shown value.
            box.Leave += (s, e) => ShowValue();
            description.DoubleClick += (s, e) => { if (!DescriptionReadOnly) EditDescription(); };
            Size = new Size(240, 24);
        }

        public string Description { get => description.Text; set => description.Text = value ?? string.Empty; }
        public bool DescriptionReadOnly { get; set; } = true;
        public ContentAlignment DescriptionTextAlignment { get => description.TextAlign; set => description.TextAlign = value; }
        public int DescriptionWidth { get => description.Width; set { descriptionWidth = value; DoLayout(); } }
        public double DescriptionWidthRatio { get => descriptionRatio; set { descriptionRatio = value; descriptionWidth = -1; DoLayout(); } }
        public string Unit { get => unit.Text; set => unit.Text = value ?? string.Empty; }
        public bool UnitVisible { get => unitVisible; set { unitVisible = value; DoLayout(); } }
        public ContentAlignment UnitTextAlignment { get => unit.TextAlign; set => unit.TextAlign = value; }
        public int UnitWidth { get => unit.Width; set { unitWidth = value; DoLayout(); } }
        public double UnitWidthRatio { get => unitRatio; set { unitRatio = value; unitWidth = -1; DoLayout(); } }
        public HorizontalAlignment TextAlignment { get => box.TextAlign; set => box.TextAlign = value; }
        public bool ReadOnly { get => box.ReadOnly; set => box.ReadOnly = value; }
        public bool FontAutoSize { get => fontAutoSize; set { fontAutoSize = value; DoLayout(); } }
        public bool Selected { get; set; }

        public event EventHandler<MessageBoxEventArgs> MessageBoxEvent;
        public event EventHandler<ResetValueEventArgs> ResetValue;
        public event EventHandler<EditTextEventArgs> EditTextValidating;

        public void ShowHighlightLayer(Color color) { highlight = color; Invalidate(true); }
        public void HideHighlightLayer() { highlight = null; Invalidate(true); }
        public new bool IsInputKey(Keys keyData) => box.Focused;

        /// <summary>Asks the owner to show a message and gives its answer.</summary>
        protected DialogResult AskOwner(string mainInstruction, string content, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var e = new MessageBoxEventArgs(mainInstruction, content, buttons, icon);
            MessageBoxEvent?.Invoke(this, e);
            // Stays DialogResult.None when no owner is attached or none answers.
            return e.Result;
        }

        /// <summary>The user asks to reset the value to its reference.</summary>
        public void RequestReset() => ResetValue?.Invoke(this, new ResetValueEventArgs());

        /// <summary>Has the owner parse an edited text; without an owner it is read as a number.</summary>
        protected EditTextEventArgs Parse(string text, ValueObjectTypes format)
        {
            var e = new EditTextEventArgs(text, format, format);
            // With a handler attached, the built-in number parse is skipped. The result then
            // counts as failed unless a handler sets ParseSuccessful.
            if (EditTextValidating != null) EditTextValidating(this, e);
            else if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var d))
            {
                e.ParsedValue = e.ParsedPhysicalValue = e.ParsedRawValue = d;
                e.ParsedTargetStringValue = d.ToString(CultureInfo.CurrentCulture);
                e.ParseSuccessful = true;
            }
            return e;
        }

        /// <summary>The user confirmed an edited text.</summary>
        protected virtual void CommitText(string text) { }

        /// <summary>Shows the current value in the box.</summary>
        protected virtual void ShowValue() { }

        private void EditDescription()
        {
            // This box overlays the description label. When it loses focus, its text becomes the
            // description, and then it is removed and disposed.
            var edit = new TextBox { Text = Description, Bounds = description.Bounds };
            Controls.Add(edit);
            edit.BringToFront();
            edit.Focus();
            edit.Leave += (s, e) => { Description = edit.Text; Controls.Remove(edit); edit.Dispose(); };
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); DoLayout(); }

        private void DoLayout()
        {
            int w = ClientSize.Width, h = ClientSize.Height;
            // A fixed width of 0 or more wins over the ratio. The value -1 means the ratio
            // applies, which is why setting a ratio clears the fixed width.
            int dw = descriptionWidth >= 0 ? descriptionWidth : (int)(w * descriptionRatio);
            // A hidden unit takes no width, whatever its fixed width or ratio.
            int uw = !unitVisible ? 0 : unitWidth >= 0 ? unitWidth : (int)(w * unitRatio);
            description.SetBounds(0, 0, dw, h);
            unit.Visible = unitVisible;
            unit.SetBounds(w - uw, 0, uw, h);
            // The box keeps its own height and is centred vertically. Its width is what the two
            // cells leave, held at 0 when they take more than the control is wide. At 240 pixels
            // with the default ratios, the description gets 96, the unit 48 and the box 96.
            box.SetBounds(dw, Math.Max(0, (h - box.Height) / 2), Math.Max(0, w - dw - uw), box.Height);
            // The font follows the height: 24 pixels gives 10.8 points, and it never drops below
            // 6. At heights of 6 or less the fonts are left as they are.
            if (fontAutoSize && h > 6) box.Font = description.Font = unit.Font = new Font(Font.FontFamily, Math.Max(6f, h * 0.45f));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The highlight is filled over the control's own surface after the base paint.
            if (highlight.HasValue) using (var b = new SolidBrush(highlight.Value)) e.Graphics.FillRectangle(b, ClientRectangle);
            if (Selected) ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
        }
    }

    /// <summary>A number with limits: the hard limits Minimum/Maximum and the optional alarm limits.</summary>
    public class DescribedNumericBase : DescribedEditableBase
    {
        private double value;
        private string displayValue;

        public double Minimum { get; set; } = double.MinValue;
        public double Maximum { get; set; } = double.MaxValue;
        public int DecimalPlaces { get; set; } = 2;
        public ValueObjectTypes Format { get; set; } = ValueObjectTypes.PHYS;
        public bool AlarmLowEnabled { get; set; }
        public bool AlarmHighEnabled { get; set; }
        public double AlarmLow { get; set; }
        public double AlarmHigh { get; set; }
        public Color AlarmLowColor { get; set; } = Color.LightBlue;
        public Color AlarmHighColor { get; set; } = Color.LightCoral;
        public bool AlarmBlinking { get; set; }
        public bool HardLimitBlinking { get; set; }
        public ReferenceIndicator ReferenceIndicator { get; set; }

        public event EventHandler<ObjectValueChangedEventArgs> ValueChanged;
        public event EventHandler<LimitEventArgs> ConstrainLimitViolation;

        /// <summary>The value; setting it shows it, it is not an edit.</summary>
        public double Value
        {
            get => value;
            set { this.value = value; displayValue = null; ShowValue(); }
        }

        /// <summary>The text shown instead of the formatted value, as the owner formatted it.</summary>
        public string DisplayValue
        {
            // The owner's text wins until Value is set again. Otherwise the value is formatted
            // with DecimalPlaces, held at 0 or more, so 3.14159 with 2 places shows as 3.14 where
            // the culture uses a point.
            get => displayValue ?? value.ToString("F" + Math.Max(0, DecimalPlaces), CultureInfo.CurrentCulture);
            set { displayValue = value; ShowValue(); }
        }

        protected override void ShowValue()
        {
            box.Text = DisplayValue;
            // Both alarm limits are inclusive, and if both are crossed the high colour wins.
            bool high = AlarmHighEnabled && value >= AlarmHigh, low = AlarmLowEnabled && value <= AlarmLow;
            box.BackColor = high ? AlarmHighColor : low ? AlarmLowColor : SystemColors.Window;
        }

        protected override void CommitText(string text)
        {
            if (ReadOnly) return;
            var e = Parse(text, Format);
            if (!e.ParseSuccessful) { ShowValue(); return; }
            SetValueByUser(e.ParsedValue);
        }

        /// <summary>
        /// A value the user enters: one beyond the hard limits is held to them, and the owner is asked
        /// first; a cancelled one is dropped. The value that is kept is handed on in ValueChanged.
        /// </summary>
        public bool SetValueByUser(double newValue)
        {
            if (newValue < Minimum || newValue > Maximum)
            {
                // The value is clamped into the hard limits: with limits 0 and 100, an entry of
                // 120 becomes 100. NaN fails both comparisons above and is kept as entered.
                double constrained = Math.Max(Minimum, Math.Min(Maximum, newValue));
                var limit = new LimitEventArgs(ViolationType.HardLimit, constrained);
                ConstrainLimitViolation?.Invoke(this, limit);
                // A cancelled value leaves Value untouched and restores the box text.
                if (limit.Cancel) { ShowValue(); return false; }
                newValue = constrained;
            }
            double old = value;
            // Value is set before ValueChanged is raised, so handlers read the new value from the
            // control.
            Value = newValue;
            ValueChanged?.Invoke(this, new ObjectValueChangedEventArgs(old, newValue, Format));
            return true;
        }
    }

    /// <summary>Shows a measured value with description and unit.</summary>
    public class DescribedNumericBox : DescribedNumericBase
    {
        public DescribedNumericBox() { ReadOnly = true; }
    }

    /// <summary>Edits a value with up and down buttons that step by Increment.</summary>
    public class DescribedNumericUpDown : DescribedNumericBase
    {
        /// <summary>
        /// Only the two arrows are used. The bar sits in the middle of 0 to 2, so either arrow can
        /// always move it.
        /// </summary>
        private readonly VScrollBar spin = new VScrollBar { Width = 16, Minimum = 0, Maximum = 2, Value = 1, LargeChange = 1 };

        public DescribedNumericUpDown()
        {
            Controls.Add(spin);
            spin.BringToFront();
            spin.Scroll += (s, e) =>
            {
                // The upper arrow sends SmallDecrement, so it maps to up.
                if (e.Type == ScrollEventType.SmallDecrement) OnUp();
                else if (e.Type == ScrollEventType.SmallIncrement) OnDown();
                // The bar goes back to the middle after each step, so it never rests at an end
                // where one arrow would stop firing.
                spin.Value = 1;
            };
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Up) { OnUp(); e.Handled = true; }
                else if (e.KeyCode == Keys.Down) { OnDown(); e.Handled = true; }
            };
        }

        public double Increment { get; set; } = 1;
        public event EventHandler UpButtonClick;
        public event EventHandler DownButtonClick;
        public event EventHandler<ResetIncrementEventArgs> ResetIncrement;

        /// <summary>The user asks to reset the increment to its default.</summary>
        public void RequestResetIncrement() => ResetIncrement?.Invoke(this, new ResetIncrementEventArgs());

        /// <summary>
        /// The buttons only raise events; Value is not changed here.
        /// </summary>
        private void OnUp() { if (!ReadOnly) UpButtonClick?.Invoke(this, EventArgs.Empty); }
        private void OnDown() { if (!ReadOnly) DownButtonClick?.Invoke(this, EventArgs.Empty); }

        protected override void OnResize(EventArgs e)
        {
            // The base lays out the box first, so the buttons sit on its new right edge.
            base.OnResize(e);
            spin.SetBounds(box.Right - spin.Width, box.Top, spin.Width, box.Height);
        }
    }

    /// <summary>Picks a value out of a list of texts (the verbal values of a characteristic).</summary>
    public class DescribedComboBox : DescribedNumericBase
    {
        private readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private object[] items;

        public DescribedComboBox()
        {
            Controls.Add(combo);
            combo.BringToFront();
            combo.SelectionChangeCommitted += (s, e) =>
            {
                var args = new CancelEventArgs();
                SelectedIndexChanged?.Invoke(this, args);
                // A cancelled selection puts the value back in the box text.
                if (args.Cancel) ShowValue();
            };
        }

        public object[] Items
        {
            get => items;
            set
            {
                items = value;
                combo.Items.Clear();
                if (value != null) combo.Items.AddRange(value);
                // Without items the combo box is hidden, and the text box under it shows.
                combo.Visible = value != null;
            }
        }

        /// <summary>The value each text stands for.</summary>
        public Dictionary<long, string> ItemsMap { get; set; }

        public int SelectedIndex { get => combo.SelectedIndex; set => combo.SelectedIndex = value; }
        public event EventHandler<CancelEventArgs> SelectedIndexChanged;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            combo.Bounds = box.Bounds;
        }
    }

    /// <summary>Shows or edits a text.</summary>
    public class DescribedTextBox : DescribedEditableBase
    {
        private string value = string.Empty;

        public string Value { get => value; set { this.value = value ?? string.Empty; ShowValue(); } }
        public int MaxLength { get => box.MaxLength; set => box.MaxLength = value; }
        public event EventHandler<StringValueChangedEventArgs> ValueChanged;

        protected override void ShowValue() { box.Text = value; }

        protected override void CommitText(string text)
        {
            // An unchanged text raises no event, and the box already shows the committed text.
            if (ReadOnly || text == value) return;
            string old = value;
            value = text;
            ValueChanged?.Invoke(this, new StringValueChangedEventArgs(old, text));
        }
    }
}
