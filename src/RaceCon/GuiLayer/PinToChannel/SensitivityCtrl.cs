using App.Properties;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>Control for sensitivity</summary>
    public sealed class SensitivityCtrl : TransformationItemCtrl
    {
        #region Private Fields
        /// <summary>
        /// Edited by this control; its value is painted with two decimals.
        /// </summary>
        private readonly Sensitivity mSensitivity;
        /// <summary>
        /// Parent source that opens the wizard; used as an AnalogInputSource for the tooltip and
        /// may be null there.
        /// </summary>
        private readonly SensOffsetSource mSensOffsSrc;
        #endregion

        #region Constructor
        /// <summary>Constructor</summary>
        /// <param name="sensitivity">Reference to sensitivity transformation</param>
        public SensitivityCtrl(Sensitivity sensitivity) : base(sensitivity)
        {
            // store data
            mSensitivity = sensitivity;
            // get sensor offset source
            mSensOffsSrc = sensitivity.getParent<SensOffsetSource>();
            // reduce control size
            Size size = new Size(50, 50);
            // InitialSize is set alongside Size, as in the other step controls.
            InitialSize = size;
            Size = size;
            // set cursor
            this.Cursor = Cursors.Hand;
        }
        #endregion

        #region Public Methods

        /// <summary>On Mouse Enter</summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            // invoke base method
            base.OnMouseEnter(e);
            // evaluate sensor offset source
            AnalogInputSource source = mSensOffsSrc;
            // show tooltip
            ToolTipText = string.Format(
                "{0}:\n{1}{2}\n\nSensor:\n{3}{4}{5}",
                mSensitivity.Name,
                mSensitivity.SensitivityValue,
                mSensitivity.Unit != "none" ? string.Format(" {0}", mSensitivity.Unit) : string.Empty,
                source != null ? string.Format("SensorTemplate: {0}", source.SensorTemplate): "none",
                source != null ? string.Format("\nCategory: {0}", source.SensorTemplateType) : string.Empty,
                source != null ? string.Format("\nB-Number: {0}", source.SensorTemplateBNumber) : string.Empty);
        }

        /// <summary>On Click</summary>
        protected override void OnClick(EventArgs e)
        {
            // invoke base method
            base.OnClick(e);
            // trigger Sensitivity change
            using (WizardMeasurementSourceBase wizard = mSensOffsSrc.getWizard(mSensitivity))
            {
                // Throws if no SensOffsetSource parent was found, because the wizard is requested
                // without a null check.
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
            string text = string.Format("Sens.\n{0}\n{1}/{2}", mSensitivity.SensitivityValue.ToString("F2"), mSensitivity.XAxisUnit, mSensitivity.Unit);
            // fill entire rect with solid white
            e.Graphics.FillRectangle(Brushes.White, rect);
            // draw Text
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rect, mCenterTextSf);
        }
        #endregion
    }
}
