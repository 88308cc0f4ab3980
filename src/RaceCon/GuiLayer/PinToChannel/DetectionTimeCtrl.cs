/*
 * Shows a DetectionTime transformation as a 50x50 tile with its ActiveTime in milliseconds as
 * centred text. A click asks the parent GroupAdjustmentSource for a wizard for this element and
 * runs it, or does nothing when none is returned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class DetectionTimeCtrl : TransformationItemCtrl
    {
        private readonly DetectionTime mDetectionTime;
        private readonly GroupAdjustmentSource mGroupAdjSource;

        public DetectionTimeCtrl(DetectionTime detectionTime)
            : base(detectionTime)
        {
            mDetectionTime = detectionTime;
            mGroupAdjSource = detectionTime.getParent<GroupAdjustmentSource>();

            Size size = new Size(50, 50);
            InitialSize = size;
            Size = size;

            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            using (WizardMeasurementSourceBase wizard = mGroupAdjSource.getWizard(mDetectionTime))
            {
                // The null check comes before runWizard is called. With a null wizard, the using
                // block exits without calling Dispose.
                if(wizard == null) return;

                wizard.runWizard();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle r = new Rectangle(5, 5, Width - 10, Height - 10);

            string detectTime = string.Format("Detection\nTime\n{0} ms", mDetectionTime.ActiveTime);

            e.Graphics.FillRectangle(Brushes.White, r);
            // The text rectangle is widened by 3 pixels on each side, from 40 to 46, so the text
            // may run past the white area into the margin.
            r.Inflate(3, 0);
            e.Graphics.DrawString(detectTime, Font, (Enabled) ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
