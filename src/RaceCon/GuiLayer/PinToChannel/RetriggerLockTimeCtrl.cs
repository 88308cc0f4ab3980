using App.Properties;
using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>Control for retrigger lock time</summary>
    public sealed class RetriggerLockTimeCtrl : TransformationItemCtrl
    {
        #region Private Fields
        /// <summary>
        /// Edited by this control and shown in its box as the lock time in milliseconds.
        /// </summary>
        private readonly RetriggerLockTime mRetriggerLockTime;
        /// <summary>
        /// Owner whose wizard edits the lock time; found once here, so reparenting later is not
        /// picked up.
        /// </summary>
        private readonly GroupAdjustmentSource mGroupAdjSource;
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="retriggerLockTime">Reference to RetriggerLockTime</param>
        public RetriggerLockTimeCtrl(RetriggerLockTime retriggerLockTime) : base(retriggerLockTime)
        {
            // store data
            mRetriggerLockTime = retriggerLockTime;
            // get group source
            mGroupAdjSource = retriggerLockTime.getParent<GroupAdjustmentSource>();
            // reduce control size
            Size size = new Size(50, 50);
            // InitialSize is kept next to Size so the base control can tell the designed size from
            // the current one.
            InitialSize = size;
            Size = size;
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
            // trigger RetriggerLockTime change
            using (WizardMeasurementSourceBase wizard = mGroupAdjSource.getWizard(mRetriggerLockTime))
            {
                // The group source may have no wizard for this element; the using block tolerates
                // a null resource, so returning inside it is fine.
                if (wizard is null) return;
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
            // evaluate client rectangle
            Rectangle rect = new Rectangle(5, 5, Width - 10, Height - 10);
            // create the final text to draw
            string text = String.Format("Retrigger\nLock Time\n{0} ms", mRetriggerLockTime.AllowSignalRestart);
            // fill entire rect with solid white
            e.Graphics.FillRectangle(Brushes.White, rect);
            // inflate rect
            rect.Inflate(5, 0);
            // draw Text
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rect, mCenterTextSf);
        }
        #endregion
    }
}
