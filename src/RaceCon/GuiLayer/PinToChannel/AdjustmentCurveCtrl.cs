using System;
using System.Windows.Forms;
using System.Drawing;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;


namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class AdjustmentCurveCtrl : TransformationItemCtrl
    {
        /// <summary>
        /// Backend object for taking over settings made in gui
        /// </summary>
        private readonly AdjustmentCurve mAdjustmentCurve = null;

        /// <summary>
        /// Reference for measurement source
        /// </summary>
        private readonly MeasurementSourceBase mMeasSource = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdjustmentCurveCtrl(AdjustmentCurve adjustmentCurve)
            : base(adjustmentCurve)
        {
            // Initialize member with const values
            mAdjustmentCurve = adjustmentCurve;

            // The wizard and tooltip both use this parent source; the constructor assumes the
            // curve has one.
            mMeasSource = adjustmentCurve.getParent<MeasurementSourceBase>();

            // Initialize size and position of Button
            Size buttonSize = new Size(50, 50);
            InitialSize = buttonSize;
            Size = buttonSize;
            
            // Set cursor
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Event handler for clicking item in pin-to-channel view
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // Each click opens a new modal wizard for this curve and disposes it when the wizard
            // closes.
            using (WizardMeasurementSourceBase wizard = mMeasSource.getWizard(mAdjustmentCurve))
                wizard.runWizard();
        }

        /// <summary>
        /// Event handler if the mouse cursor enters the client area of the view.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Only analog inputs carry sensor template data; for other sources the tooltip shows
            // "none" and leaves out the category and B-Number lines.
            AnalogInputSource analogSource = mMeasSource as AnalogInputSource;

            // Build string according to annotation
            ToolTipText = string.Format("{0}:\n\n" +
                                        "Sensor:\n" +
                                        "{1}" +
                                        "{2}" +
                                        "{3}",
                                        mAdjustmentCurve.Name,
                                        analogSource != null
                                            ? string.Format("SensorTemplate: {0}", analogSource.SensorTemplate)
                                            : "none",
                                        analogSource != null
                                            ? string.Format("\n" + "Category: {0}", analogSource.SensorTemplateType)
                                            : string.Empty,
                                        analogSource != null
                                            ? string.Format("\n" + "B-Number: {0}", analogSource.SensorTemplateBNumber)
                                            : string.Empty);

        }

        /// <summary>
        /// Event handler when this instance needs to repaint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            // Draw the adjustment curve icon
            Rectangle rect = new Rectangle(5, 5, Width - 10, Height - 10);
            // The label shows the current point count and is rebuilt on every repaint, so edits
            // show after the next invalidate.
            string txt = string.Format("Curve\n\n{0} points", mAdjustmentCurve.Points.Count);
            e.Graphics.FillRectangle(Brushes.White, rect);
            // A disabled item is drawn in light gray, matching the other chain items.
            e.Graphics.DrawString(txt, Font,
                                  Enabled ? SystemBrushes.WindowText : Brushes.LightGray,
                                  rect, mCenterTextSf);
        }
    }
}
