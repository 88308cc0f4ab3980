using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Hysteresis output tile of a source's pin-to-channel view; shows the factor and offset of the output and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class HysteresisOutCtrl : TransformationItemCtrl
    {
        private readonly HysteresisOutput mOutput;

        public HysteresisOutCtrl(HysteresisOutput hysteresisOutput)
            : base(hysteresisOutput)
        {
            mOutput = hysteresisOutput;
            Size size = hysteresisOutput.Bounds.Size.IsEmpty ? new Size(100, 50) : hysteresisOutput.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = mOutput.getParent<MeasurementSourceBase>()?.getWizard(mOutput))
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
            string text = string.Format("{0}\n* {1}\n+ {2}", mOutput.GetNameInPinToChannelView(), doubleToString(mOutput.Factor), doubleToString(mOutput.Offset));
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
