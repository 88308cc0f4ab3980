/*
 * Shows a PWM output channel's frequency as a clickable tile and opens an editing wizard on click.
 * The constructor looks up the parent PWM output source once and fixes the tile at 120x50.
 * Painting fills a white inset and writes the frequency with the configured frequency unit.
 * Clicking asks that parent source for a wizard bound to this frequency and runs it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Item CTRL for a PWM Output channel.
    /// </summary>
    public sealed class PwmOutFrequencyCtrl : TransformationItemCtrl
    {
        private readonly PwmOutFrequency mPwmOutFrequency = null;
        private readonly PWMOutSource mPWMOutSource = null;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pwmOutFrequency">The PWM output frequency to be shown in the CTRL.</param>
        public PwmOutFrequencyCtrl(PwmOutFrequency pwmOutFrequency)
            : base(pwmOutFrequency)
        {
            mPwmOutFrequency = pwmOutFrequency;
            // OnClick relies on this parent lookup having found a source.
            mPWMOutSource = pwmOutFrequency.getParent<PWMOutSource>();
            // InitialSize gets the same 120x50 as the current size.
            Size = InitialSize = new System.Drawing.Size(120, 50);
            Cursor = Cursors.Hand;
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // The wizard is disposed as soon as runWizard returns, so each click builds a fresh
            // one.
            using(WizardMeasurementSourceBase wizardTool = mPWMOutSource.getWizard(mPwmOutFrequency))
            {
                wizardTool.runWizard();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The margin is 5 pixels on each side, so a 120x50 control gets a 110x40 white area at
            // (5,5).
            Rectangle rect = new Rectangle(5, 5, Width  - 10, Height - 10);
            string strText = string.Format("Output frequency:\n{0} {1}"
                , mPwmOutFrequency.Frequency
                , RcSettings.Default.strDefUnitFrequency);
            e.Graphics.FillRectangle(Brushes.White, rect);
            // A disabled control draws its text in light gray instead of the window text color.
            e.Graphics.DrawString(strText, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rect, mCenterTextSf);
        }
        /// <summary>
        /// Override the Dispose to dispose the components.
        /// </summary>
        /// <param name="disposing">Set to true if called from Dispose, else false (Finalizer).</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
