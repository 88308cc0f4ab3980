using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Page count channel tile of a source's pin-to-channel view; shows the channel that gives the page count and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class MaxPageCountChannelRefCtrl : TransformationItemCtrl
    {
        private readonly MaxPagesChannelRef mChannelRef;

        public MaxPageCountChannelRefCtrl(MaxPagesChannelRef channelRef)
            : base(channelRef)
        {
            mChannelRef = channelRef;
            Size size = channelRef.Bounds.Size.IsEmpty ? new Size(120, 40) : channelRef.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = mChannelRef.getParent<MeasurementSourceBase>()?.getWizard(mChannelRef))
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
            string text = mChannelRef.GetNameInPinToChannelView() + "\n" + mChannelRef.GetPinToChannelContent();
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
