using System;
using System.Windows.Forms;
using FastColoredTextBoxNS;

namespace GardeVik
{
    /// <summary>
    /// The formula editor: a syntax coloured text box that also serves as the editing control
    /// of a grid cell (DataGridViewMathSourceCell).
    /// </summary>
    public class ColoredTextBox : FastColoredTextBox, IDataGridViewEditingControl
    {
        /// <summary>
        /// Set on the first text change of an edit, so the grid hears of it once. It is cleared
        /// again through EditingControlValueChanged.
        /// </summary>
        private bool mValueChanged;

        public ColoredTextBox()
        {
            SyntaxHighlighter = new MathFormulaHiglighter(this);
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            // Any value that is not a string, null included, shows as empty text.
            set { Text = value as string ?? string.Empty; }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged
        {
            get { return mValueChanged; }
            set { mValueChanged = value; }
        }

        public Cursor EditingPanelCursor => Cursors.IBeam;

        public bool RepositionEditingControlOnValueChange => false;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        /// <summary>
        /// The box keeps the arrow, home and end keys while editing; the grid gets the others.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Masking with KeyCode drops the modifier bits, so Shift+Left or Ctrl+End also stay in
            // the box.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                    return true;
                default:
                    // Every other key stays in the box unless the grid asks for it.
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                SelectAll();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Used on its own, outside a grid cell, the box sends no notice.
            if (EditingControlDataGridView != null && !mValueChanged)
            {
                mValueChanged = true;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
        }
    }
}
