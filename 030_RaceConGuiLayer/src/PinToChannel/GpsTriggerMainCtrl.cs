using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// GPS trigger tile of a source's pin-to-channel view; shows how many trigger positions it holds and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class GpsTriggerMainCtrl : TransformationItemCtrl
    {
        private readonly GpsTriggerMain mTrigger;

        public GpsTriggerMainCtrl(GpsTriggerMain gpsTrigger)
            : base(gpsTrigger)
        {
            mTrigger = gpsTrigger;
            Size size = gpsTrigger.Bounds.Size.IsEmpty ? new Size(100, 50) : gpsTrigger.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = mTrigger.getParent<MeasurementSourceBase>()?.getWizard(mTrigger))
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
            string text = string.Format("{0}\n{1} positions", mTrigger.GetNameInPinToChannelView(), mTrigger.Parameters?.Length ?? 0);
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
