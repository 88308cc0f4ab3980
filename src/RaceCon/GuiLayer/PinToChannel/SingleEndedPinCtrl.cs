/*
 * Draws an input pin in the pin-to-channel view. A single-ended input appears as a terminal with a
 * straight wire, and a dual input appears as an amplifier symbol labelled with the pin's gain and
 * offset. The gain and offset elements are looked up once on the pin and exposed as the second and
 * third hosted elements. The tooltip combines dual-input settings with range monitoring where the
 * platform supports it. Where enabled, a click opens either a pin configuration wizard or the
 * analog source's wizard.
 */
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using RaceCon.Model;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>Control for the single ended pin</summary>
    sealed class SingleEndedPinCtrl : TransformationItemCtrl
    {
        #region Private Fields
        private readonly Input mInput;
        private readonly ElectricalGainBase mElectricalGain;
        private readonly ElectricalOffsetBase mElectricalOffset;
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="input">Reference to the input</param>
        internal SingleEndedPinCtrl(Input input)
            : base(input)
        {
            // get pin
            Pin pin = input.getParent<Pin>();
            // store final data
            mInput = input;
            // Both are taken from the pin's direct children; the click handler returns early when
            // the gain is missing.
            mElectricalGain = pin.getDirectBoxElement<ElectricalGainBase>();
            mElectricalOffset = pin.getDirectBoxElement<ElectricalOffsetBase>();

            // supported by input dual and by analog pin with diag range monitoring support
            InitialSize = Size = mInput is InputDual ? new Size(80, 60) : new Size(50, 50);
            // Click handling is wired only for dual inputs, or for inputs under an analog pin
            // whose platform supports diag range monitoring and whose pin properties are editable.
            // The Platform cast is evaluated only after the analog-pin check succeeds.
            if ((mInput is InputDual || (mInput.getParent<PinAnalogBase>() != null && ((Platform)mInput.getDevice()).supportsDiagRangeMonitoring() && pin.PinPropertiesEditable())))
            {
                // set cursor
                this.Cursor = Cursors.Hand;
                // add event handler
                this.MouseClick += new MouseEventHandler(SingleEndedPinCtrl_MouseClick);
            }
        }
        #endregion

        #region Protected Properties
        public override BoxElement HostedBoxElement2 { get { return mElectricalGain; } }
        public override BoxElement HostedBoxElement3 { get { return mElectricalOffset; } }

        /// <summary>Return the location of the outputs</summary>
        public override Rectangle[] Outputs
        {
            // The single connection point sits on the right edge where the drawn wire leaves:
            // (60-10)/2 = 25 for a dual input, 50/2 = 25 for a single-ended one. Both match the
            // y=25 wires drawn in OnPaint.
            get
            {
                // create new rect
                return new Rectangle[] { new Rectangle(Width, mInput is InputDual ? (Height - 10) / 2 : Height / 2, 1, 1) };
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>Mouse Enter</summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            // invoke base method
            base.OnMouseEnter(e);
            // create new string builder
            StringBuilder sb = new StringBuilder();
            // differential supports gain offset and range monitoring
            if (mInput is InputDual)
            {
                // Lists gain, offset and the signal type's description, each as name, tab, value.
                sb.AppendFormat("Analog differential pin:\n\n{0}\n{1}\n{2}",
                    string.Format("{0}:\t{1}", mElectricalGain.Name, mElectricalGain.getGainStr()),
                    string.Format("{0}:\t{1}", mElectricalOffset.Name, mElectricalOffset.getOffsetStr()),
                    string.Format("{0}:\t{1}", mInput.Name, EnumDesc.GetDescription(((InputDual)mInput).SignalType)));
            }

            // single ended pin supports diag range monitoring only
            if (mInput.Parent is PinAnalogBase)
            {
                // Range monitoring text is appended when the input's direct parent is an analog
                // pin. It is preceded by a blank line only if dual-input text was already added.
                if (((Platform)mInput.getDevice()).supportsDiagRangeMonitoring())
                {
                    // append diag range monitoring
                    sb.AppendFormat("{0}{1}", sb.Length > 0 ? "\n\n" : string.Empty, ((PinAnalogBase)mInput.Parent).RangeMon);
                }
            }
            // set tooltip text
            ToolTipText = sb.ToString();
        }

        /// <summary>paint</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // invoke base method
            base.OnPaint(e);

            // apply anti aliasing
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            // determine the color of the arrows
            Brush arrowBrush = Enabled ? Brushes.Black : Brushes.LightGray;
            // Pen and brush share one color, so the whole symbol greys out together when disabled.
            Pen arrowPen = Enabled ? Pens.Black : Pens.LightGray;

            if (mInput is InputDual)
            {
                // draw the upper text ctrl
                e.Graphics.FillRectangle(arrowBrush, 5, 5, 20, 10);
                // Upper input wire: from the terminal at y=10 to x=37, down to y=21, then into the
                // amplifier at x=50.
                e.Graphics.DrawLine(arrowPen, 37, 10, 5, 10);
                e.Graphics.DrawLine(arrowPen, 37, 21, 37, 10);
                e.Graphics.DrawLine(arrowPen, 37, 21, 50, 21);
                // Amplifier triangle: vertical side at x=50 from y=15 to 35 with its apex at
                // (70,25), followed by the output wire to x=80.
                e.Graphics.DrawLine(arrowPen, 50, 15, 50, 35);
                e.Graphics.DrawLine(arrowPen, 50, 15, 70, 25);
                e.Graphics.DrawLine(arrowPen, 50, 35, 70, 25);
                e.Graphics.DrawLine(arrowPen, 70, 25, 80, 25);

                string text = mElectricalGain.getGainStr();
                // draw gain information text
                SizeF size = e.Graphics.MeasureString(text, Font);
                // Gain text is centered on x=60 with its bottom at y=13, above the triangle.
                e.Graphics.DrawString(text, Font, arrowBrush, 60 - size.Width / 2, 13 - size.Height);

                text = mElectricalOffset.getOffsetStr();
                // draw offset information text
                size = e.Graphics.MeasureString(text, Font);
                // Offset text is centered on x=43 with its top 13px above the bottom edge, below
                // the lower wire.
                e.Graphics.DrawString(text, Font, arrowBrush, 43 - size.Width / 2, Height - 13);

                // draw the lower text ctrl
                if (((InputDual)mInput).SignalType == InputSignal.SingleEnded)
                {
                    // Ground symbol: three bars at y=38, 41 and 44 narrowing from x 10..20 to
                    // 13..17 to 14..16, hung from a stem at x=15.
                    for (int i = 0; i < 3; i++)
                    {
                        e.Graphics.DrawLine(arrowPen, 10 + i * 3, 38 + i * 3, 20 - i * 3, 38 + i * 3);
                    }
                    e.Graphics.DrawLine(arrowPen, 15, 34, 15, 38);

                    // The lower amplifier input is tied to ground: the wire runs from the stem top
                    // at y=34 across to x=37, up to y=29, then into the amplifier.
                    e.Graphics.DrawLine(arrowPen, 37, 34, 15, 34);
                    e.Graphics.DrawLine(arrowPen, 37, 29, 37, 34);
                    e.Graphics.DrawLine(arrowPen, 37, 29, 50, 29);
                }
                else
                {
                    // Differential case: a second terminal at y=35..45 whose wire at y=40 is
                    // routed to the lower amplifier input at y=29.
                    e.Graphics.FillRectangle(arrowBrush, 5, 35, 20, 10);
                    e.Graphics.DrawLine(arrowPen, 37, 40, 5, 40);

                    e.Graphics.DrawLine(arrowPen, 37, 29, 37, 40);
                    e.Graphics.DrawLine(arrowPen, 37, 29, 50, 29);
                }
            }
            else
            {
                // single ended returns an arrow
                e.Graphics.FillRectangle(arrowBrush, 5, 20, 20, 10);
                // The wire runs at y=25, the height of the single-ended connection point returned
                // by Outputs.
                e.Graphics.DrawLine(arrowPen, 5, 25, 80, 25);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Without an AnalogInputSource under the pin, the pin configuration wizard is shown;
        /// otherwise the source's wizard opens for this input. Either one is disposed when its
        /// wizard returns.
        /// </summary>
        private void SingleEndedPinCtrl_MouseClick(object sender, MouseEventArgs e)
        {
            // get pin
            if (mElectricalGain == null)
                return;
            // The pin is reached through the gain element, which is why a missing gain ends the
            // handler.
            Pin pin = mElectricalGain.getParent<Pin>();
            // get source
            AnalogInputSource source = mElectricalGain != null ? pin.getBoxElement<AnalogInputSource>() : null;
            // test if source is defined
            if (source == null)
            {
                using (WizardPinConfigDlg dlg = new WizardPinConfigDlg(pin))
                {
                    dlg.RunWizard();
                }
            }
            else
            {
                using (WizardMeasurementSourceBase wiz = source.getWizard(mInput))
                {
                    wiz.runWizard();
                }
            }
        }
        #endregion
    }
}
