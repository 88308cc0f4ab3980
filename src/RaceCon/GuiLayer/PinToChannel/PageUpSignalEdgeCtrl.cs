/*
 * Shows a page-up signal edge as a 50x50 clickable box with a rising or falling edge picture.
 * Clicking runs the parent MeasurementSourceBase's wizard for this element. Each instance holds
 * its own copies of both pictures and releases them on disposal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class PageUpSignalEdgeCtrl : TransformationItemCtrl
    {
        #region members
        private readonly PageUpSignalEdge mPageUpSignalEdge;
        private readonly MeasurementSourceBase mMeasSource;
        /// <summary>
        /// Both bitmaps are copies of the resource images, owned by this control and disposed in
        /// Dispose.
        /// </summary>
        private Image mRisingEdge = new Bitmap(Resources.p2c_rising_edge);
        private Image mFallingEdge = new Bitmap(Resources.p2c_falling_edge);
        #endregion

        #region constructors
        public PageUpSignalEdgeCtrl(PageUpSignalEdge pgUpSignalEdge)
            : base(pgUpSignalEdge)
        {
            mPageUpSignalEdge = pgUpSignalEdge;
            mMeasSource = pgUpSignalEdge.getParent<MeasurementSourceBase>();
            InitialSize = new Size(50, 50);

            Size = InitialSize;
            Cursor = Cursors.Hand;
        }
        #endregion

        #region eventHandling
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var wizard = mMeasSource.getWizard(mPageUpSignalEdge))
            {
                wizard.runWizard();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.FillRectangle(Brushes.White, new Rectangle(5, 5, Width - 10, Height - 10));

            Rectangle srcRectangle = new Rectangle(0, 0, 40, 40);
            // The 40x40 picture is centred: at the 50x50 size, (50-40)>>1 = 5 puts it at (5,5),
            // exactly over the white square.
            Rectangle dstRectangle = new Rectangle((Width - 40) >> 1, (Height - 40) >> 1, 40, 40);
            // A null element and a false RisingEdge both select the falling edge picture.
            Image img = mPageUpSignalEdge != null && mPageUpSignalEdge.RisingEdge ? mRisingEdge : mFallingEdge;
            e.Graphics.DrawImage(img, dstRectangle, srcRectangle, System.Drawing.GraphicsUnit.Pixel);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The copies are freed only when disposing is true, after the base disposal, and the
            // fields are then set to null.
            if (disposing)
            {
                if (mRisingEdge != null) { mRisingEdge.Dispose(); }
                if (mFallingEdge != null) { mFallingEdge.Dispose(); }
                mRisingEdge = null;
                mFallingEdge = null;
            }
        }
        #endregion

    }
}
