using System;
using System.Windows.Forms;
using System.Drawing;

using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;


namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class AdjustmentOffsetCtrl : TransformationItemCtrl
    {
        /// <summary>
        /// Backend object for taking over settings made in gui
        /// </summary>
        private readonly AdjustmentOffset mAdjustmentOffset = null;

        /// <summary>
        /// Reference for measurement source
        /// </summary>
        private readonly MeasurementSourceBase mMeasSource = null;

        /// <summary>
        /// Format rules to paint strings maximum in center
        /// </summary>
        private static readonly StringFormat mTextSf;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdjustmentOffsetCtrl(AdjustmentOffset adjustmentOffset)
            : base(adjustmentOffset)
        {
            // Initialize member with constant values
            mAdjustmentOffset = adjustmentOffset;

            mMeasSource = adjustmentOffset.getParent<MeasurementSourceBase>();

            // Initialize enable state
            AdjustmentOffsetSwitch offsetSwitch = mMeasSource.getBoxElement<AdjustmentOffsetSwitch>();
            // Editing starts out allowed only when the offset switch is on; with no switch in the
            // source, the offset is always editable.
            Enabled = offsetSwitch != null
                      ? offsetSwitch.AdjustmentOffset
                      : true;

            // Initialize size and position of Button
            Size buttonSize = new Size(50, 50);
            InitialSize = buttonSize;
            Size = buttonSize;

            // Set cursor
            if (Enabled)
                Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Sets the centering rules for painting strings.
        /// </summary>
        static AdjustmentOffsetCtrl()
        {
            // Text is centered both horizontally and vertically inside the 5-pixel-inset box.
            mTextSf = new StringFormat();
            mTextSf.Alignment = StringAlignment.Center;
            mTextSf.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Event handler for clicking item in pin-to-channel view
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            using (WizardMeasurementSourceBase wizard = mMeasSource.getWizard(mAdjustmentOffset))
                wizard.runWizard();
        }

        /// <summary>
        /// Event handler if the mouse cursor enters the client area of the view.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Get unit
            string unit = mAdjustmentOffset.getParent<MeasurementSourceBase>().Unit;

            // Build string according to annotation
            ToolTipText = string.Format("Adjustment value:\n\n" +
                                        "{0}" +
                                        "{1}",
                                        doubleToString(mAdjustmentOffset.OffsetValue),
                                        unit == "none" ? string.Empty : string.Format(" {0}", unit));

        }

        /// <summary>
        /// Event handler when this instance needs to repaint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draw the adjustment offset value
            Rectangle rect = new Rectangle(5, 5, Width - 10, Height - 10);
            e.Graphics.FillRectangle(Brushes.White, rect);

            string unit = mAdjustmentOffset.getParent<MeasurementSourceBase>().Unit;
            // Three lines: label, value, and unit on its own line unless the unit is "none".
            e.Graphics.DrawString(string.Format("Adjust.\n" +
                                                "{0}" +
                                                "{1}",
                                                doubleToString(mAdjustmentOffset.OffsetValue),
                                                unit == "none" ? string.Empty : string.Format("\n{0}", unit)),
                                  Font,
                                  this.Enabled ? SystemBrushes.WindowText : Brushes.LightGray,
                                  rect,
                                  mTextSf);
        }

        /// <summary>
        /// Enables or disables editing to adjustment offset.
        /// </summary>
        public void enableEditing(bool adjustmentOffset)
        {
            // Called by the switch control whenever the switch state changes, so the cursor
            // follows the enabled state.
            Enabled = adjustmentOffset;
            Cursor = Enabled ? Cursors.Hand : Cursors.Arrow;
        }
    }
}
