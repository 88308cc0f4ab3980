/*
 * A two-state toggle control that a DataGridView can host as its cell editing control. A click or
 * the Space key flips Value. Value repaints the control light green when true and misty rose when
 * false, with the value's text centred, and raises ValueChanged. The grid-facing properties are
 * plain storage that the grid or caller sets. The control itself never writes
 * EditingControlFormattedValue, so it does not follow Value on its own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    public class BooleanEditButton : UserControl, IDataGridViewEditingControl
    {
        private bool mValue;
        private IContainer components;

        /// <summary>
        /// Sets the hand cursor, which EditingPanelCursor also reports to the grid for the editing
        /// panel.
        /// </summary>
        public BooleanEditButton()
        {
            this.InitializeComponent();
            this.Cursor = Cursors.Hand;
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue { get; set; }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public bool RepositionEditingControlOnValueChange => true;

        public Cursor EditingPanelCursor => this.Cursor;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        /// <summary>
        /// Claims every key no matter what the grid wants, so the grid does not take keys away from
        /// this control while it is editing.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            return true;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return this.EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // No preparation needs to be done.
        }

        public sealed override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }

            set
            {
                base.Cursor = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The brush fills the background, and the matching Color is passed to TextRenderer as
            // the text background so the text area blends with the fill.
            Brush brush = this.mValue ? Brushes.LightGreen : Brushes.MistyRose;
            Color color = this.mValue ? Color.LightGreen : Color.MistyRose;
            e.Graphics.FillRectangle(brush, this.ClientRectangle);
            TextRenderer.DrawText(e.Graphics, this.Value.ToString(), this.Font, this.ClientRectangle, this.ForeColor, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            this.Value = !this.mValue;
        }

        /// <summary>
        /// Space flips Value, yet the key still goes on to the base handler, whose result is
        /// returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Space)
            {
                this.Value = !this.mValue;
            }
            return base.ProcessCmdKey(ref msg, keyData); 
        }

        public event EventHandler ValueChanged;

        public bool Value
        {
            get
            {
                return this.mValue;
            }

            set
            {
                // Setting the current value does nothing: there is no repaint and no ValueChanged,
                // so handlers run only on a real change.
                if (this.mValue != value)
                {
                    this.mValue = value;
                    this.Invalidate();
                    if (this.ValueChanged != null)
                    {
                        this.ValueChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font; 
        }
    }
}
