/*
 * Shows the output data type of a measurement source as a 50x50 clickable box with "Output" and
 * the type's description. Clicking runs the parent MeasurementSourceBase's wizard for this
 * element, and hovering sets a tooltip with the element name and the type description.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class OutputDataTypeCtrl : TransformationItemCtrl
    {
        #region members
        private readonly OutputDataType mOutputDataType;
        private readonly MeasurementSourceBase mMeasSource;
        #endregion

        #region constructors
        public OutputDataTypeCtrl(OutputDataType outputDataType)
            : base(outputDataType)
        {
            mOutputDataType = outputDataType;
            mMeasSource = outputDataType.getParent<MeasurementSourceBase>();
            Size initialSize = new Size(50, 50);
            InitialSize = initialSize;
            Size = initialSize;
            Cursor = Cursors.Hand;
        }

        #endregion


        #region eventHandling
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            using (var wizard = mMeasSource.getWizard(mOutputDataType))
            {
                wizard.runWizard();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ToolTipText = string.Format("{0}:\n\n{1}",
                                        mOutputDataType.Name,
                                        mOutputDataType.ExOutputType.GetDescription());
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = new Rectangle(5, 5, Width - 10, Height - 10);

            InputDataTypes exOutputType = mOutputDataType.ExOutputType;
            // VelocitySource is excluded explicitly, so a RevolutionSource parent matches only
            // when it is not a VelocitySource.
            bool isRevolutionType = mOutputDataType.Parent is RevolutionSource && !(mOutputDataType.Parent is VelocitySource);
            // For those parents, enum values below 6 are displayed as the next value, so 2 is
            // shown with the description of 3; values from 6 up, and all other parents, show the
            // stored type, which is never changed here.
            if (isRevolutionType && (int)exOutputType < 6)
                exOutputType += 1;

            string text = "Output\n" + exOutputType.GetDescription();

            e.Graphics.FillRectangle(Brushes.White, rect);
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rect, mCenterTextSf);
        }
        #endregion
    }
}
