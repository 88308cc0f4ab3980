using App.Properties;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>Control for the wrap around</summary>
    public sealed class WrapAroundCtrl : TransformationItemCtrl
    {
        #region Private Fields
        /// <summary>
        /// Its DoesWrapAround flag selects the image.
        /// </summary>
        private readonly WrapAround mWrapAround;
        /// <summary>
        /// Parent whose wizard edits wrap around.
        /// </summary>
        private readonly MeasurementSourceBase mMeasSource;
        /// <summary>
        /// Private copies, so disposing them leaves the shared resources untouched.
        /// </summary>
        private Image mWrapAroundEnabled = new Bitmap(Resources.wrap_around);
        /// <summary>
        /// Copy of the no-wrap image.
        /// </summary>
        private Image mWrapAroundDisabled = new Bitmap(Resources.no_wrap_around);
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="wrapAround">Reference to WrapAround transformation</param>
        public WrapAroundCtrl(WrapAround wrapAround) : base(wrapAround)
        {
            // store data
            mWrapAround = wrapAround;
            // get measurement source
            mMeasSource = wrapAround.getParent<MeasurementSourceBase>();
            // reduce control size
            InitialSize = new Size(50, 50);
            // InitialSize is set alongside Size, as in the other step controls.
            Size = InitialSize;
            // set cursor
            this.Cursor = Cursors.Hand;
        }
        #endregion

        #region Public Methods
        /// <summary>On Click</summary>
        protected override void OnClick(EventArgs e)
        {
            // invoke base method
            base.OnClick(e);
            // trigger WrapAround change
            using (WizardMeasurementSourceBase wizard = mMeasSource.getWizard(mWrapAround))
            {
                // Needs a wizard from the source.
                wizard.runWizard();
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>Paint</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // invoke base method
            base.OnPaint(e);
            // fill entire rect with solid white
            e.Graphics.FillRectangle(Brushes.White, new Rectangle(5, 5, Width - 10, Height - 10));
            // test if wrap around is enabled
            Rectangle srcRect = new Rectangle(0, 0, 16, 16);
            // Minus binds before the shift, so this is (Width - 16) / 2 and centres the icon.
            Rectangle destRect = new Rectangle(Width - 16 >> 1, Height - 16 >> 1, 16, 16);
            // A null element also shows the no-wrap image.
            e.Graphics.DrawImage((mWrapAround != null && mWrapAround.DoesWrapAround) ? mWrapAroundEnabled : mWrapAroundDisabled, destRect, srcRect, GraphicsUnit.Pixel);
        }

        /// <summary>Dispose</summary>
        protected override void Dispose(bool disposing)
        {
            // invoke base method
            base.Dispose(disposing);
            // dispose images
            if (disposing)
            {
                // Release the image copies.
                if (mWrapAroundEnabled != null) mWrapAroundEnabled.Dispose();
                // Release the second copy.
                if (mWrapAroundDisabled != null) mWrapAroundDisabled.Dispose();
                // make images null
                mWrapAroundEnabled = null;
                // Set to null so that a repeated dispose does nothing.
                mWrapAroundDisabled = null;
            }
        }
        #endregion
    }
}
