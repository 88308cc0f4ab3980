using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Hysteresis input tile of a source's pin-to-channel view; shows the thresholds and delays between the states A and B and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class HysteresisInCtrl : TransformationItemCtrl
    {
        private readonly HysteresisInput mInput;

        public HysteresisInCtrl(HysteresisInput hysteresisInput)
            : base(hysteresisInput)
        {
            mInput = hysteresisInput;
            Size size = hysteresisInput.Bounds.Size.IsEmpty ? new Size(120, 60) : hysteresisInput.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = mInput.getParent<MeasurementSourceBase>()?.getWizard(mInput))
            {
                wizard?.runWizard();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(2, 2, Width - 5, Height - 5);
            e.Graphics.FillRectangle(Brushes.White, r);
            e.Graphics.DrawRectangle(Pens.DarkGray, r);
            string text = string.Format("{0}\nA>B: {1} ({2} ms)\nB>A: {3} ({4} ms)", mInput.GetNameInPinToChannelView(), doubleToString(mInput.ThresholdAB), mInput.DelayAB, doubleToString(mInput.ThresholdBA), mInput.DelayBA);
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
