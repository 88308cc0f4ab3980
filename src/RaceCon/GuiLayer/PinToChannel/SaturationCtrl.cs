/*
 * Shows a saturation transformation as a 50x50 tile with a clamped-ramp symbol, its maximum above
 * and its minimum below. Both limits are scaled by the source's quantization when there is one.
 * The constructor looks up the parent measurement source and its quantization once. getText reads
 * the current limits on every paint or hover, and a click opens the source's wizard for this
 * saturation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>Control for saturation bounds</summary>
    public sealed class SaturationCtrl : TransformationItemCtrl
    {
        #region Private Fields
        private readonly Saturation mSaturation;
        /// <summary>
        /// May be null, since getText checks it; in that case getText shows the raw limits.
        /// </summary>
        private readonly Quantization mQuantization;
        private readonly MeasurementSourceBase mMeasSource;
        #endregion

        /// <summary>
        /// Shared drawing routine. The curve is laid out on the full rect in sevenths and thirds,
        /// while the white fill and both texts use rect shrunk by 5px per side. For a 50x50 rect,
        /// integer division puts the lower flat at y=34 from x=7 to 14, the slope rises to (35,16)
        /// and the upper flat ends at x=42.
        /// </summary>
        internal static void doPaint(Graphics g, Rectangle rect, Font font, string upperText, string lowerText, bool enabled)
        {
            Rectangle outerRec = rect;
            outerRec.Inflate(-5, -5);

            // apply anti aliasing
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            // fill entire rect with solid white
            g.FillRectangle(Brushes.White, outerRec);

            // min step
            g.DrawLine(Pens.Black,
                rect.Left + rect.Width / 7,
                rect.Top + rect.Height - rect.Height / 3,
                rect.Left + 2 * rect.Width / 7,
                rect.Top + rect.Height - rect.Height / 3);
            // slope
            g.DrawLine(Pens.Black,
                rect.Left + 2 * rect.Width / 7,
                rect.Top + rect.Height - rect.Height / 3,
                rect.Left + 5 * rect.Width / 7,
                rect.Top + rect.Height / 3);
            // max step
            g.DrawLine(Pens.Black,
                rect.Left + 5 * rect.Width / 7,
                rect.Top + rect.Height / 3,
                rect.Left + 6 * rect.Width / 7,
                rect.Top + rect.Height / 3);

            // upper text
            g.DrawString(upperText, font, enabled ? SystemBrushes.WindowText : Brushes.LightGray, outerRec, mNearNearTextSf);

            // lower text
            g.DrawString(lowerText, font, enabled ? SystemBrushes.WindowText : Brushes.LightGray, outerRec, mFarFarTextSf);
        }

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="saturation">Reference to saturation bounds</param>
        public SaturationCtrl(Saturation saturation) : base(saturation)
        {
            // store data
            mSaturation = saturation;
            // get measurement source
            mMeasSource = saturation.getParent<MeasurementSourceBase>();
            // get quantization
            mQuantization = mMeasSource.getBoxElement<Quantization>();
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
            base.OnClick(e);
            // The wizard is disposed by the using block once runWizard returns.
            using (WizardMeasurementSourceBase wizard = mMeasSource.getWizard(mSaturation))
            {
                wizard.runWizard();
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>On Mouse Enter</summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // For Min 0, Max 100 and unit "bar" this gives "Limits:\n\n0..100 bar"; the unit
            // suffix is dropped when the unit is "none".
            ToolTipText = string.Format("Limits:\n\n{0}..{1}{2}", getText(true), getText(false), mSaturation.Unit == "none" ? string.Empty : string.Format(" {0}", mSaturation.Unit));
        }

        /// <summary>Paint</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The maximum is passed as the upper text and the minimum as the lower text.
            doPaint(e.Graphics, ClientRectangle, Font, getText(false), getText(true), this.Enabled);
        }

        /// <summary>
        /// Returns the minimum when useMin is true, otherwise the maximum. With a quantization both
        /// limits are multiplied by its value first, so Max 200 with QuantizationValue 0.5 shows as
        /// 100.
        /// </summary>
        private string getText(bool useMin)
        {
            string max = doubleToString(mSaturation.Max);
            string min = doubleToString(mSaturation.Min);

            if (mQuantization != null)
            {
                max = doubleToString(mSaturation.Max * mQuantization.QuantizationValue);
                min = doubleToString(mSaturation.Min * mQuantization.QuantizationValue);
            }

            return string.Format("{0}", useMin ? min : max);
        }
        #endregion
    }
}
