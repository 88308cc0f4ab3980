using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Page count tile of a source's pin-to-channel view; shows the number of pages and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class MaxPagesCtrl : TransformationItemCtrl
    {
        private readonly MaxPagesCount mMaxPages;

        public MaxPagesCtrl(MaxPagesCount maxPages)
            : base(maxPages)
        {
            mMaxPages = maxPages;
            Size size = maxPages.Bounds.Size.IsEmpty ? new Size(60, 50) : maxPages.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = mMaxPages.getParent<MeasurementSourceBase>()?.getWizard(mMaxPages))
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
            string text = string.Format("{0}\n{1}", mMaxPages.GetNameInPinToChannelView(), mMaxPages.MaxPages);
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
