/*
 * Provides a combo-box-like control whose selection is picked from a searchable drop-down list and
 * can also serve as a DataGridView editing control. The public ComboBoxEdit hosts a
 * GenericValueEditor, which paints the current value through a LabelEx and opens a ChannelEditor
 * when clicked or keyed. ChannelEditor builds a SearchableListCtrl, and EditorService runs it in a
 * pop-up form with its own message loop until CloseDropDown ends it. The chosen item is then
 * written back to Value, which raises ValueChanged up to ComboBoxEdit and on to the grid.
 * fillItemList must run before the first drop-down, because until then there is no ChannelEditor
 * and opening does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Forms = System.Windows.Forms;
using Drawing = System.Drawing;
using Collections = System.Collections;
using ComponentModel = System.ComponentModel;

namespace GardeVik
{
    /// <summary>
    /// Wraps a single GenericValueEditor docked to fill, adding the edit-button event, tooltips,
    /// the mnemonic label and the DataGridView editing-control contract.
    /// </summary>
    [ToolboxBitmap(typeof(ComboBox))]
    public class ComboBoxEdit : UserControl, IMnemonicControl,IDataGridViewEditingControl
    {
        /// <summary>
        /// A class that provides a dropdown UI, allowing the user to select
        /// from a listbox of channels
        /// </summary>
        private sealed class ChannelEditor : UITypeEditor
        {
            /// <summary>
            /// One-shot search text taken from the key that opened the list; it is cleared after
            /// every EditValue call so a later plain open starts unfiltered.
            /// </summary>
            private string mKeyData;
            /// <summary>
            /// Item list and click items are kept as references to the caller's objects, and each
            /// drop-down is built from them fresh.
            /// </summary>
            private List<Object> mItems;
            private ClickListItem[] mClickListItems;

            /// <summary>
            /// Returns the width of the widest item text plus 52 pixels of room, but never less
            /// than the control width minus 4. Example: control 200 wide with widest text 120 gives
            /// max(196, 172) = 196. An empty list leaves w at -1, so the control-based width wins.
            /// </summary>
            private static Int32 GetPreferedWidth(Control ctrl, List<Object> items)
            {
                using (Graphics g = ctrl.CreateGraphics())
                {
                    float w = -1;
                    foreach (object item in items)
                    {
                        float t = g.MeasureString(item.ToString(), ctrl.Font).Width + 52;
                        if (t > w)
                        {
                            w = t;
                        }
                    }
                    return Math.Max(ctrl.Width - 4, (Int32)w);
                }
            }

            /// <summary>
            /// Shares the same data as Update; fillItemList picks between the two depending on
            /// whether an editor already exists.
            /// </summary>
            public ChannelEditor(List<Object> items, ClickListItem[] clickListItems)
            {
                mItems = items;
                mClickListItems = clickListItems;
            }

            public void Update(List<Object> items, ClickListItem[] clickListItems)
            {
                mItems = items;
                mClickListItems = clickListItems;
            }
            /// <summary>
            /// Reports a drop-down style so hosts treat the editor as a pop-up list rather than a
            /// modal dialog.
            /// </summary>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            /// <summary>
            /// Builds a SearchableListCtrl from the stored items, preselects the current value,
            /// seeds any pending search text and sizes it to fit the widest item. DropDownControl
            /// blocks until the pop-up closes, after which the DialogResult recorded by
            /// CloseDropDown decides the outcome: OK returns the list's selected item, anything
            /// else returns the value unchanged. ValueValid is set true here and can be turned
            /// false by fillItemList while the pop-up is open, in which case DropEditor discards
            /// the result.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // The provider is expected to be GenericValueEditor.EditorService, because its
                // Editor and Result members are read below.
                GenericValueEditor.EditorService svc = (GenericValueEditor.EditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                SearchableListCtrl lbtn;
                try
                {
                    Forms.Cursor.Current = Forms.Cursors.WaitCursor;
                    // The owning ComboBoxEdit is found as the parent of the GenericValueEditor
                    // that owns the service.
                    lbtn = new SearchableListCtrl(mClickListItems, svc?.Editor?.Parent as ComboBoxEdit);
                    lbtn.fillItemList(mItems, value, true);
                    lbtn.Dock = DockStyle.Fill;
                    ValueValid = true;
                    if (!string.IsNullOrEmpty(mKeyData))
                    {
                        lbtn.setSearchText(mKeyData);
                    }
                    lbtn.MinimumSize = new Drawing.Size(GetPreferedWidth((Control)svc.Editor ?? lbtn, mItems), lbtn.Height);
                    (provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService).DropDownControl(lbtn);
                }
                finally
                {
                    // Restores the cursor even if building or showing the list throws.
                    Forms.Cursor.Current = Forms.Cursors.Default;
                }
                mKeyData = null;
                DialogResult userChoice = svc.Result;

                if (userChoice == DialogResult.OK)
                    return lbtn.SelectedItem;

                return value;
            }

            /// <summary>
            /// Called by DropEditor just before EditValue; a null argument clears any earlier
            /// search text.
            /// </summary>
            internal void SetKeyData(string keyData)
            {
                mKeyData = keyData;
            }

            /// <summary>
            /// Marks whether the value returned by the current drop-down may be applied.
            /// </summary>
            internal Boolean ValueValid { get; set; }
        }

        /// <summary>
        /// A private control that provides a label with a new method for painting
        /// </summary>
        private sealed class LabelEx : Label
        {
            /// <summary>
            /// ResizeRedraw makes the centered item repaint whenever the label's size changes.
            /// </summary>
            public LabelEx()
            {
                // Set optimized double buffering on the control.
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // Make sure that we have valid control coordinates before trying to paint.
                // Some container controls will attempt to paint a control before the control
                // has been given a size.
                if ((ClientRectangle.Width <= 0) || (ClientRectangle.Height <= 0))
                    return;

                // Paints the value stored in Tag through ComboBoxImage.drawSingleItem rather than
                // painting Text. The item band is 16 pixels high, inset 2 pixels on each side and
                // centered vertically; for a height of 21, (21 - 16) >> 1 places it at y = 2.
                Rectangle clientRect = ClientRectangle;

                using (Brush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, clientRect);
                    DrawItemEventArgs ex = new DrawItemEventArgs(e.Graphics, Font, new Rectangle(2, (clientRect.Height - 16) >> 1, clientRect.Width - 4, 16), 0, DrawItemState.Default);
                    ComboBoxImage.drawSingleItem(Tag, false, Font, ex.Bounds, ex.Graphics, Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText, brush);
                }

                // The focus rectangle is drawn one pixel inside the edge so it stays clear of the
                // parent's border.
                if (Focused && ShowFocusCues)
                {
                    clientRect.Inflate(-1, -1);
                    ControlPaint.DrawFocusRectangle(e.Graphics, clientRect);
                }
            }

            /// <summary>
            /// Taking focus on click makes the focus cue appear, since OnGotFocus invalidates the
            /// label.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                Focus();
            }

            protected override void OnPaintBackground(PaintEventArgs pevent)
            {
                //Left empty on purpose to avoid unnecessary flickering on redrawing.
            }

            /// <summary>
            /// Repaints so the focus rectangle is added or removed.
            /// </summary>
            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
                Invalidate();
            }

            protected override void OnLostFocus(EventArgs e)
            {
                base.OnLostFocus(e);
                Invalidate();
            }
        }

        /// <summary>
        /// A class that provides value editors for types that don't have types
        /// nor UI type editors associated with them.
        /// </summary>
        private sealed class GenericValueEditor : UserControl
        {
            /// <summary>
            /// Shows one value as an image-and-text label with a drop-down button and an optional
            /// edit button. Its Converter turns the value into text and its Editor opens the
            /// selection pop-up. The value changes only through the Value setter, which updates the
            /// label and raises ValueChanged.
            /// </summary>
            private Type mEditedType;
            private TypeConverter mConverter;
            private UITypeEditor mEditor;
            private object mCurrentValue;
            private readonly LabelEx mLabel;
            private readonly DropDownButton mDropDownButton;
            private readonly EditButton mEditButton;
            /// <summary>
            /// The single service object handed to every EditValue call; it also carries the result
            /// of the last pop-up.
            /// </summary>
            private EditorService mEditorService;

            /// <summary>
            /// Starting from String.Empty means the value is never null right after construction;
            /// this assignment already raises ValueChanged.
            /// </summary>
            public GenericValueEditor()
                : this(typeof(String))
            {
                Value = String.Empty;
            }

            #region C'tor logic
            /// <summary>
            /// The buttons dock on the right and the label fills the rest. Because WinForms docks
            /// in reverse order of the Controls collection, the drop-down button added last sits at
            /// the far right with the edit button to its left.
            /// </summary>
            public GenericValueEditor(Type editedType)
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                Padding = new Padding(1);
                SuspendLayout();
                mLabel = new LabelEx();
                mLabel.Name = "lblChannel";
                mLabel.Dock = DockStyle.Fill;
                mLabel.MouseDown += new MouseEventHandler(mLabel_MouseDown);
                mDropDownButton = new DropDownButton();
                mDropDownButton.Name = "btnDropDown";
                mDropDownButton.Dock = DockStyle.Right;
                mDropDownButton.Click += ButtonClicked;
                mEditButton = new EditButton();
                mEditButton.Name = "btnEdit";
                mEditButton.Dock = DockStyle.Right;
                mEditButton.BackColor = SystemColors.Control;
                mEditButton.Visible = false;
                mEditButton.Click += mEditButton_Click;

                Controls.AddRange(new System.Windows.Forms.Control[] { mLabel, mEditButton, mDropDownButton });
                mEditorService = new ComboBoxEdit.GenericValueEditor.EditorService(this);

                // Setting EditedType also sets the converter and UI type editor through its
                // setter.
                EditedType = editedType; // This actually sets the type converter and UI type editor

                ResumeLayout();
            }
            #endregion

            /// <summary>
            /// Disposing the service also disposes any pop-up form still open.
            /// </summary>
            protected override void Dispose(Boolean disposing)
            {
                mEditorService?.Dispose();
                mEditorService = null;

                base.Dispose(disposing);
            }

            #region Properties
            [Category("Property Changed")]
            [Description("Event fired when the Value property is changed on the control.")]
            public event EventHandler ValueChanged;

            /// <summary>
            /// The label has its own background, so a new back color is pushed to it as well.
            /// </summary>
            public override Color BackColor
            {
                get
                {
                    return base.BackColor;
                }

                set
                {
                    mLabel.BackColor = base.BackColor = value;
                }
            }

            public Button EditButton => mEditButton;

            public Label EditLabel => mLabel;

            /// <summary>
            /// Reports the inner label's focus, because that label is what actually receives focus.
            /// </summary>
            public override Boolean Focused
            {
                get
                {
                    return mLabel.Focused;
                }
            }

            [Browsable(false)]
            public object Value
            {
                get
                {
                    return mCurrentValue;
                }
                // The comparison is by reference, so an equal but distinct string or a freshly
                // boxed number still counts as a change and raises ValueChanged again.
                internal set
                {
                    if (value != mCurrentValue)
                    {
                        mCurrentValue = value;
                        UpdateTextBoxWithValue();
                        ValueChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }

            [Browsable(false), DefaultValue(typeof(String))]
            public Type EditedType
            {
                get
                {
                    return mEditedType;
                }

                // Looks up the type's TypeConverter and UITypeEditor through TypeDescriptor,
                // replacing any converter or editor set earlier.
                set
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("type should not be null");
                    }

                    if (mEditedType != value)
                    {
                        mEditedType = value;
                        mConverter = TypeDescriptor.GetConverter(mEditedType);
                        mEditor = (UITypeEditor)TypeDescriptor.GetEditor(mEditedType, typeof(UITypeEditor));
                        OnConverterOrEditorChanged();
                    }
                }
            }

            [Browsable(false), AmbientValue(null)]
            public TypeConverter Converter
            {
                get
                {
                    return mConverter;
                }
                set
                {
                    if (mConverter != value)
                    {
                        mConverter = value;
                        OnConverterOrEditorChanged();
                    }
                }
            }

            [Browsable(false), AmbientValue(null)]
            public UITypeEditor Editor
            {
                get
                {
                    return mEditor;
                }
                set
                {
                    if (mEditor != value)
                    {
                        mEditor = value;
                        OnConverterOrEditorChanged();
                    }
                }
            }
            #endregion

            #region Event handlers

            private void mEditButton_Click(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// A click anywhere on the label opens the list, just like the drop-down button.
            /// </summary>
            private void mLabel_MouseDown(object sender, MouseEventArgs e)
            {
                DropEditor();
                Focus();
            }

            #endregion

            /// <summary>
            /// Resets the button to its drop-down look and re-renders the label text with the new
            /// converter.
            /// </summary>
            private void OnConverterOrEditorChanged()
            {
                mDropDownButton.IsDialog = false;
              
                UpdateTextBoxWithValue();
            }

            private void ButtonClicked(object sender, EventArgs args)
            {
                DropEditor();
                Invalidate(true);
            }

            /// <summary>
            /// Enter, Up and Down, with or without Alt, open the list. Any other key that
            /// SearchableListCtrl accepts as search input opens the list with that text already
            /// typed. Returning true stops further processing of the key.
            /// </summary>
            protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
            {
                switch (keyData)
                {
                    case Keys.Return:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Up | Keys.Alt:
                    case Keys.Down | Keys.Alt:
                        DropEditor();
                        Invalidate(true);
                        return true;
                    default:
                        String keyDataText = SearchableListCtrl.GetSupportedSearchKey(keyData);
                        if (!String.IsNullOrEmpty(keyDataText))
                        {
                            DropEditor(keyDataText);
                            Invalidate(true);
                            return true;
                        }
                        break;
                }

                return base.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>
            /// Draws a one-pixel ControlDark border. Width and height are reduced by 1 because
            /// DrawRectangle covers one pixel more than the rectangle's size, and Padding(1) keeps
            /// the children inside it.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Rectangle r = ClientRectangle;
                r.Height -= 1;
                r.Width -= 1;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            }

            /// <summary>
            /// The drop-down button is as wide as a vertical scroll bar and the edit button is
            /// square, both following the control's height.
            /// </summary>
            protected override void SetBoundsCore(Int32 x, Int32 y, Int32 width, Int32 height, BoundsSpecified specified)
            {
                base.SetBoundsCore(x, y, width, height, specified);
                mDropDownButton.Size = new Size(SystemInformation.VerticalScrollBarWidth, Height);
                mEditButton.Size = new Size(Height, Height);
            }

            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
                mLabel.Focus();
                this.Invalidate(true);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                Focus();
            }

            /// <summary>
            /// Converts the given value object to its textual representation
            /// using the current converter and null as the formatting context.
            /// </summary>
            public string GetValueAsText(Object value)
            {
                // Null becomes an empty string and a string is returned as is. Otherwise the
                // converter is used when it can produce a string, and any exception it throws
                // falls back to ToString.
                if (value == null)
                    return String.Empty;

                if (value is string)
                    return (string)value;

                try
                {
                    if (mConverter != null && mConverter.CanConvertTo(typeof(string)))
                        return mConverter.ConvertToString(value);
                }catch
                {
                }

                return value.ToString();
            }

            /// <summary>
            /// Raises the owner's DropDown event first, so handlers can refill the list before it
            /// is built. Only a ChannelEditor is opened; with any other editor nothing happens. The
            /// returned value is assigned only if ValueValid survived the pop-up.
            /// </summary>
            private void DropEditor(String initialKeyData = null)
            {
                (Parent as ComboBoxEdit)?.OnDropDown();
                if (mEditor is ChannelEditor svc)
                {
                    svc.SetKeyData(initialKeyData);
                    Object newValue = (mEditor.EditValue(mEditorService, mCurrentValue));
                    if (svc.ValueValid)
                        Value = newValue;
                }
            }

            /// <summary>
            /// Tag feeds LabelEx painting and Text keeps the label's text current; both follow the
            /// current value.
            /// </summary>
            private void UpdateTextBoxWithValue()
            {
                mLabel.Tag = mCurrentValue;
                mLabel.Text = GetValueAsText(mCurrentValue);
            }

            public Control getToolTipControl()
            {
                return mLabel;
            }
            /// <summary>
            /// Re-renders only the text, for when the current value's string form has changed
            /// without the value itself being replaced.
            /// </summary>
            public  void updateTextBox()
            {
                mLabel.Text = GetValueAsText(mCurrentValue);
            }

            #region Private services
            /// <summary>
            /// A private class used for communication when running modal UI editors.
            /// </summary>
            internal sealed class EditorService : IServiceProvider, IWindowsFormsEditorService, IDisposable
            {
                /// <summary>
                /// The owning editor supplies the position, screen and owner for pop-ups.
                /// </summary>
                private readonly GenericValueEditor mEditor;
                /// <summary>
                /// Non-null exactly while a pop-up is open; DropDownControl's loop waits for it to
                /// become null.
                /// </summary>
                private DropDownForm mDropDownForm;

                public EditorService(GenericValueEditor editor)
                {
                    mEditor = editor;
                }

                /// <summary>
                /// Answers only for IWindowsFormsEditorService, returning itself.
                /// </summary>
                public object GetService(Type serviceType)
                {
                    if (serviceType == typeof(IWindowsFormsEditorService))
                        return this;
                    return null;
                }

                /// <summary>
                /// Opens the control in a borderless pop-up below the editor and pumps messages
                /// until CloseDropDown clears the form. The pop-up is at least as wide as the
                /// editor.
                /// </summary>
                public void DropDownControl(Control ctl)
                {
                    // Create a little pop-up window where the control will be located.
                    mDropDownForm = new DropDownForm(this, ctl);

                    // Calcuate the position of the drop-down to be screen-relative.
                    Rectangle bounds = mEditor.Bounds;
                    // The editor's bounds are relative to its parent, so the parent converts the
                    // point below it to screen coordinates.
                    Size dropDownSize = mDropDownForm.Size;
                    Point location = new Point(bounds.Left, bounds.Bottom + 1);
                    location = mEditor.Parent.PointToScreen(location);

                    // Figure out the best fit for the drop-down given the screen constraints.
                    Rectangle screenBounds = Screen.FromControl(mEditor).WorkingArea;
                    // X is kept inside the working area. Example: an area from 0 to 1920, a
                    // 300-wide pop-up and x = 1800 give min(1620, max(0, 1800)) = 1620.
                    location.X = Math.Min(screenBounds.Right - dropDownSize.Width,
                                                      Math.Max(screenBounds.X, location.X));
                    // If the pop-up would run past the bottom of the screen, it is placed above
                    // the editor instead.
                    if (dropDownSize.Height + location.Y + mEditor.mLabel.Height > screenBounds.Bottom)
                        location.Y = location.Y - dropDownSize.Height - bounds.Height - 1;

                    // Set the location of the drop-down, set it visible and begin a modal
                    // message loop.
                    mDropDownForm.SetBounds(location.X, location.Y, Math.Max(ctl.MinimumSize.Width, bounds.Width), dropDownSize.Height);
                    mDropDownForm.Visible = true;
                    ctl.Focus();
                    // This blocking loop makes DropDownControl behave as a modal call; Sleep(1)
                    // keeps it from spinning at full CPU between events.
                    while (mDropDownForm != null)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1);
                    }
                }

                /// <summary>
                /// Records the form's DialogResult in Result before disposing the form, so
                /// EditValue can read the outcome after DropDownControl returns.
                /// </summary>
                public void CloseDropDown()
                {
                    Result = mDropDownForm?.DialogResult ?? DialogResult.None;
                    mDropDownForm.Dispose();
                    mDropDownForm = null;
                }

                /// <summary>
                /// Shows the dialog modally, owned by the editor.
                /// </summary>
                public DialogResult ShowDialog(Form dialog)
                {
                    dialog.ShowDialog(mEditor);
                    return dialog.DialogResult;
                }

                public DialogResult Result
                {
                    get;
                    private set;
                }

                public GenericValueEditor Editor => mEditor;

                public void Dispose()
                {
                    mDropDownForm?.Dispose();
                    mDropDownForm = null;
                }
            }
            #endregion
        }

        #region Private members
        /// <summary>
        /// Holds the tooltip so it is disposed along with this control.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.ToolTip tooltipEdit;
        /// <summary>
        /// The inner editor that holds and displays the selected value.
        /// </summary>
        private ComboBoxEdit.GenericValueEditor cmbCondition;
        /// <summary>
        /// The label exposed through IMnemonicControl.
        /// </summary>
        private Label mLabel;
        private Boolean mUseLabelTooltip = true;
        /// <summary>
        /// Remembered so the one-argument fillItemList can reuse the last click items.
        /// </summary>
        private ClickListItem[] mClickListItems;
        #endregion

        /// <summary>
        /// Forwards the inner edit button's click as this control's EditButton_Clicked event.
        /// </summary>
        public ComboBoxEdit()
        {
            InitializeComponent();
            this.cmbCondition.EditButton.Click += new EventHandler(btnEdit_Click);
            tooltipEdit.SetToolTip(this.cmbCondition.EditButton, "Edit selected item");
        }

        #region DataGridView editing control members

        [DefaultValue(null)]
        public DataGridView EditingControlDataGridView { get; set; }
        [DefaultValue(null)]
        public object EditingControlFormattedValue { get; set; }
        [DefaultValue(0)]
        public int EditingControlRowIndex { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EditingControlValueChanged { get; set; }
        public bool RepositionEditingControlOnValueChange => true;
        /// <summary>
        /// Takes the grid cell's font and colors and records the current selection as the formatted
        /// value.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
            EditingControlFormattedValue = SelectedItem;
        }
        public Cursor EditingPanelCursor => Cursors.Default;

        /// <summary>
        /// Claims every key, so keys such as arrows and Enter open the list instead of moving the
        /// grid's current cell.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            return true;
        }
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }
        #endregion
        #region Properties
        public Label MnemonicControl
        {
            get
            {
                return mLabel;
            }
            set
            {
                mLabel = value;
            }
        }
        /// <summary>
        /// Focus passes on to the inner editor, which in turn gives it to its label.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            cmbCondition.Focus();
        }
        [Category("ComboBoxEdit")]
        [Description("Register here to receive the edit button clicked event.")]
        public event EventHandler EditButton_Clicked;

        [Category("ComboBoxEdit")]
        [Description("Register here to receive value changed events.")]
        public event EventHandler ValueChanged;

        [Category("ComboBoxEdit")]
        [Description("Register here to receive drop down events.")]
        public event EventHandler DropDown;

        [Browsable(false), DefaultValue(null)]
        public object SelectedItem
        {
            // An empty-string value is reported as no selection, so the String.Empty the inner
            // editor starts with reads as null.
            get
            {
                if (cmbCondition.Value != null && cmbCondition.Value.ToString() != string.Empty)
                {
                    return cmbCondition.Value;
                }
                return null;
            }
            // Null is stored as String.Empty. The edit-button state is also refreshed here because
            // the ValueChanged handler does not run when the same reference is assigned again.
            set
            {
                if (value == null)
                    cmbCondition.Value = string.Empty;
                else
                    cmbCondition.Value = value;
                // update edit control
                updateEditButtonState();
                Invalidate(true);
            }
        }

        [DefaultValue(true)]
        public bool UseLabelTooltip
        {
            get
            {
                return mUseLabelTooltip;
            }
            // Turning tooltips off clears the tooltip registered on the inner editor itself.
            set
            {
                if (mUseLabelTooltip != value)
                {
                    mUseLabelTooltip = value;
                    if (!mUseLabelTooltip)
                    {
                        tooltipEdit.SetToolTip(this.cmbCondition, string.Empty);
                    }
                }
            }
        }
        #endregion
        #region Private methods
        public Control getToolTipControl()
        {
            return cmbCondition.getToolTipControl();
        }
        /// <summary>
        /// The edit button is shown and enabled only for values that implement
        /// IImageListObjectEditable and report IsEditable.
        /// </summary>
        private void updateEditButtonState()
        {
            if (cmbCondition.Value is IImageListObjectEditable editable && editable.IsEditable)
            {
                cmbCondition.EditButton.Visible = cmbCondition.EditButton.Enabled = true;
            }
            else
            {
                cmbCondition.EditButton.Visible = cmbCondition.EditButton.Enabled = false;
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditButton_Clicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs on every inner value change. It updates the edit button, copies the selection into
        /// the editing value, marks the grid cell dirty when hosted in a grid, then raises
        /// ValueChanged. Finally it sets the label tooltip from IToolTipProvider, or clears it.
        /// </summary>
        private void cmbCondition_ValueChanged(object sender, EventArgs e)
        {
            updateEditButtonState();
            EditingControlFormattedValue = SelectedItem;
            if (EditingControlDataGridView != null)
            {
                EditingControlValueChanged = true;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
            //pass event to owner
            ValueChanged?.Invoke(this, e);
            string toolTipText = (cmbCondition.Value as IToolTipProvider)?.GetToolTipString()??"";
            tooltipEdit.SetToolTip(cmbCondition.EditLabel, toolTipText);
        }
        #endregion

        /// <summary>
        /// Public because the inner editor raises it through its Parent before opening the list.
        /// </summary>
        public void OnDropDown()
        {
            DropDown?.Invoke(this,EventArgs.Empty);
        }

        #region Fill list
        public void fillItemList(List<object> items)
        {
            fillItemList(items, mClickListItems);
        }
        /// <summary>
        /// The first call creates the ChannelEditor, and later calls update it in place. Clearing
        /// ValueValid makes a drop-down that is open at the time discard its result.
        /// </summary>
        public void fillItemList(List<object> items, params ClickListItem[] clickItemList)
        {
            mClickListItems = clickItemList;
            if (cmbCondition.Editor is ChannelEditor svc)
            {
                svc.ValueValid = false;
                svc.Update(items, mClickListItems);
            }
            else
            {
                cmbCondition.Editor = new ChannelEditor(items, mClickListItems);
            }
        }
        #endregion
        #region Mandatory initialize components and dispose implementation
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Uses a StringConverter with no editor, so nothing can be picked until fillItemList
        /// installs a ChannelEditor. The inner ValueChanged event is wired to this control's
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            System.ComponentModel.StringConverter stringConverter1 = new System.ComponentModel.StringConverter();
            this.cmbCondition = new ComboBoxEdit.GenericValueEditor();
            this.tooltipEdit = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmbCondition
            // 
            this.cmbCondition.BackColor = System.Drawing.SystemColors.Window;
            this.cmbCondition.Converter = stringConverter1;
            this.cmbCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbCondition.Editor = null;
            this.cmbCondition.Location = new System.Drawing.Point(0, 0);
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Padding = new System.Windows.Forms.Padding(1);
            this.cmbCondition.Size = new System.Drawing.Size(264, 23);
            this.cmbCondition.TabIndex = 0;
            this.cmbCondition.ValueChanged += new System.EventHandler(this.cmbCondition_ValueChanged);
            // 
            // ComboBoxEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cmbCondition);
            this.Name = "ComboBoxEdit";
            this.Size = new System.Drawing.Size(264, 23);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
