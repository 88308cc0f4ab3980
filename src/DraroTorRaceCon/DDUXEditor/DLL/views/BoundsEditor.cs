using System;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.GuiLayer;
using DraroTorRaceCon.DDUXEditor.Model.Types;

namespace DraroTorRaceCon.DDUXEditor.DLL.views
{
    // Usercontrol used by DDUX element bounds properties
    public partial class BoundsEditor : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoundsEditor"/> class.
        /// </summary>
        public BoundsEditor()
        {
            // Until the lines below run, each field keeps the NumericUpDown default Maximum of
            // 100, so any larger value would be rejected.
            InitializeComponent();

            // Because the designer behaves bad ... (will result in an exception)
            nudX.Maximum = ushort.MaxValue;
            nudY.Maximum = ushort.MaxValue;
            nudWidth.Maximum = ushort.MaxValue;
            nudHeight.Maximum = ushort.MaxValue;
        }

        /// <summary>
        /// Keeps the proposed width but fixes the height at MinimumSize (44 in the designer),
        /// rescaled for the vertical DPI, so the editor stretches sideways only.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(proposedSize.Width, (int)GraphicLib.RescaleByDpiY(this.MinimumSize.Height));
        }

        /// <summary>
        /// Occurs when the value of the bounds property changes.
        /// </summary>
        public event EventHandler<BoundsEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the value used by the bounds editor.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">value - Value out of range.</exception>
        public RectangleType Value
        {
            // Built from the four field values plus the current per-field limits; the validity
            // flags come from the RectangleType constructor, not from this control.
            get => new RectangleType(this.nudX.Value, this.nudY.Value, this.nudWidth.Value,
                this.nudHeight.Value, this.Minimum, this.Maximum);
            set
            {
                // The internal handlers are detached while the fields are written, so loading a
                // value does not raise ValueChanged as if the user had edited it. A value outside
                // a field's Minimum..Maximum throws from NumericUpDown, and any fields written
                // before it keep their new values.
                try
                {
                    this.nudX.ValueChanged -= this.InternalXValueChanged;
                    this.nudY.ValueChanged -= this.InternalYValueChanged;
                    this.nudWidth.ValueChanged -= this.InternalWidthValueChanged;
                    this.nudHeight.ValueChanged -= this.InternalHeightValueChanged;
                    this.nudX.Value = value.X.Value;
                    this.nudY.Value = value.Y.Value;
                    this.nudWidth.Value = value.Width.Value;
                    this.nudHeight.Value = value.Height.Value;

                    // Text is cleared only after the value is written, because writing the value
                    // afterwards would fill the text again.
                    if (!value.X.IsValid)
                    {
                        this.nudX.ClearText();
                    }

                    if (!value.Y.IsValid)
                    {
                        this.nudY.ClearText();
                    }

                    if (!value.Width.IsValid)
                    {
                        this.nudWidth.ClearText();
                    }

                    if (!value.Height.IsValid)
                    {
                        this.nudHeight.ClearText();
                    }
                }
                finally
                {
                    // Runs even when an assignment throws, so the fields never stay disconnected
                    // from ValueChanged.
                    this.nudX.ValueChanged += this.InternalXValueChanged;
                    this.nudY.ValueChanged += this.InternalYValueChanged;
                    this.nudWidth.ValueChanged += this.InternalWidthValueChanged;
                    this.nudHeight.ValueChanged += this.InternalHeightValueChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum bound value.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        public Rectangle Minimum
        {
            // Each Rectangle member holds the limit of the field with the same name. These are
            // four independent ranges, not a geometric rectangle.
            get => new Rectangle((int)nudX.Minimum, (int)nudY.Minimum, (int)nudWidth.Minimum, (int)nudHeight.Minimum);
            set
            {
                nudX.Minimum = value.X;
                nudY.Minimum = value.Y;
                nudWidth.Minimum = value.Width;
                nudHeight.Minimum = value.Height;
            }
        }

        /// <summary>
        /// Gets or sets the maximum bound value.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public Rectangle Maximum
        {
            get => new Rectangle((int)nudX.Maximum, (int)nudY.Maximum, (int)nudWidth.Maximum, (int)nudHeight.Maximum);
            set
            {
                // NumericUpDown pulls a current Value that falls outside the new limit back into
                // range. Because the handlers stay attached here, that adjustment raises
                // ValueChanged.
                nudX.Maximum = value.X;
                nudY.Maximum = value.Y;
                nudWidth.Maximum = value.Width;
                nudHeight.Maximum = value.Height;
            }
        }

        /// <summary>
        /// Called when [handle command key].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void OnHandleCmdKey(object sender, KeyEventArgs e)
        {
            // Only NumericUpDownEx senders are handled; other keys pass through untouched.
            if (sender is NumericUpDownEx nudEx)
            {
                switch (e.KeyData)
                {
                    // Return is marked handled after EndInit, so the key goes no further than this
                    // field.
                    case Keys.Return:
                        nudEx.EndInit();
                        e.Handled = true;
                        break;

                    case Keys.Delete:
                    {
                        // If no inner TextBox is found, Delete is left unhandled.
                        var textbox = nudEx.getChild<TextBoxBase>(true) as TextBox;
                        if (textbox != null)
                        {
                            // Deletes the selection, or one character after the caret when nothing
                            // is selected. With empty text or the caret at the end, nothing is
                            // removed, but the key is still consumed. Assigning Text moves the
                            // caret to the start, so the old position is restored afterwards.
                            if (textbox.Text.Length > 0 && textbox.SelectionStart < textbox.Text.Length)
                            {
                                var position = textbox.SelectionStart;

                                textbox.Text = textbox.Text.Remove(textbox.SelectionStart,
                                    textbox.SelectionLength > 0 ? textbox.SelectionLength : 1);
                                nudEx.EndInit();
                                textbox.SelectionStart = position;
                            }

                            e.Handled = true;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Internals the x value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void InternalXValueChanged(object sender, EventArgs e)
        {
            // Each handler reports all four fields and sets the second Number argument to true
            // only for the field that changed (X here). The casts require 0 to 65535: a decimal
            // outside that range throws OverflowException, and fractions are truncated.
            this.ValueChanged?.Invoke(this, new BoundsEventArgs(new RectangleType(
                new Number((ushort)nudX.Value, true),
                new Number((ushort)nudY.Value, false),
                new Number((ushort)nudWidth.Value, false),
                new Number((ushort)nudHeight.Value, false),
                this.Minimum,
                this.Maximum)
            ));
        }

        /// <summary>
        /// Internals the y value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void InternalYValueChanged(object sender, EventArgs e)
        {
            // Same as the X handler, with Y flagged as changed.
            this.ValueChanged?.Invoke(this, new BoundsEventArgs(new RectangleType(
                new Number((ushort)nudX.Value, false),
                new Number((ushort)nudY.Value, true),
                new Number((ushort)nudWidth.Value, false),
                new Number((ushort)nudHeight.Value, false),
                this.Minimum,
                this.Maximum)
            ));
        }

        /// <summary>
        /// Internals the width value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void InternalWidthValueChanged(object sender, EventArgs e)
        {
            // Same as the X handler, with Width flagged as changed.
            this.ValueChanged?.Invoke(this, new BoundsEventArgs(new RectangleType(
                new Number((ushort)nudX.Value, false),
                new Number((ushort)nudY.Value, false),
                new Number((ushort)nudWidth.Value, true),
                new Number((ushort)nudHeight.Value, false),
                this.Minimum,
                this.Maximum)
            ));
        }

        /// <summary>
        /// Internals the height value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void InternalHeightValueChanged(object sender, EventArgs e)
        {
            // Same as the X handler, with Height flagged as changed.
            this.ValueChanged?.Invoke(this, new BoundsEventArgs(new RectangleType(
                new Number((ushort)nudX.Value, false),
                new Number((ushort)nudY.Value, false),
                new Number((ushort)nudWidth.Value, false),
                new Number((ushort)nudHeight.Value, true),
                this.Minimum,
                this.Maximum)
            ));
        }
    }
}
