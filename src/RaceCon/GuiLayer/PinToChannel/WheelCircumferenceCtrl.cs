/*
 * Shows a wheel circumference transformation as a 50x50 tile with its value in millimetres above a
 * wheel image. The constructor finds the parent revolution source once, and a click opens that
 * source's wizard for this circumference.
 */
using App.Properties;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Tile for a wheel circumference transformation; the value is read at paint time, so each
    /// repaint reflects the current setting.
    /// </summary>
    public sealed class WheelCircumferenceCtrl : TransformationItemCtrl
    {
        #region Private Fields
        private readonly WheelCircumference mWheelCircumference;
        private readonly RevolutionSource mRevolutionSource;
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="wheelCircumference">Reference to WheelCircumference transformation</param>
        public WheelCircumferenceCtrl(WheelCircumference wheelCircumference) : base(wheelCircumference)
        {
            // store data
            mWheelCircumference = wheelCircumference;
            // get measurement source
            mRevolutionSource = wheelCircumference.getParent<RevolutionSource>();
            // reduce control size
            Size size = new Size(50, 50);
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
            // trigger WheelCircumference change
            using (WizardMeasurementSourceBase wizard = mRevolutionSource.getWizard(mWheelCircumference))
            {
                // The wizard is disposed by the using block once runWizard returns.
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
            string text = string.Format("{0}mm", mWheelCircumference.WheelCircumferenceValue);
            // fill entire rect with solid white
            e.Graphics.FillRectangle(Brushes.White, rect);
            // offset rect 1px upwards
            rect.Offset(0, -1);
            // inflate rect
            rect.Inflate(2, 0);
            // draw text
            using (StringFormat sf = new StringFormat())
            {
                // Text is centered horizontally, top-aligned and cut with an ellipsis when it
                // overflows. For a 50x50 tile the rect starts as 5,5,40,40, is shifted to y=4 and
                // widened by 2px per side to 3,4,44,40.
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Near;
                // The image below is centered using the enabled image's size for either state,
                // with its bottom 5px above the control's bottom edge.
                e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rect, sf);
            }
            // draw image
            e.Graphics.DrawImage(Enabled ? Resources.wcf_enabled : Resources.wcf_disabled, (Width - Resources.wcf_enabled.Width) / 2, Height - 5 - Resources.wcf_enabled.Height);
        }
        #endregion
    }
}
