/*
 * Shows the offset of a sensor offset source as a 50x50 clickable box reading "Offset", the value
 * and its unit. Clicking runs the parent SensOffsetSource's wizard for this element, and hovering
 * builds a tooltip with the offset and the sensor template details.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class OffsetCtrl : TransformationItemCtrl
    {
        #region members
        private readonly Offset mOffset;
        private readonly SensOffsetSource mSensOffsSrc;
        #endregion

        #region constructors
        public OffsetCtrl(Offset offset)
            : base(offset)
        {
            mOffset = offset;
            // Used both for the wizard and, viewed as an AnalogInputSource, for the sensor details
            // in the tooltip.
            mSensOffsSrc = offset.getParent<SensOffsetSource>();
            Size initialSize = new Size(50, 50);
            InitialSize = initialSize;
            Size = initialSize;
            Cursor = Cursors.Hand;
        }

        #endregion

        #region methods

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var wizard = mSensOffsSrc.getWizard(mOffset))
            {
                wizard.runWizard();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            AnalogInputSource ais = mSensOffsSrc;
            // Rebuilt on each hover so it shows the current values; with no sensor source the
            // sensor part reads "none" and the category and B-number lines are left out.
            ToolTipText = string.Format("{0}:\n{1}{2}\n\nSensor:\n{3}{4}{5}",
                                        mOffset.Name,
                                        mOffset.OffsetValue, string.Format(" {0}", mOffset.XAxisUnit),
                                        ais != null ? string.Format("SensorTemplate: {0}", ais.SensorTemplate) : "none",
                                        ais != null ? string.Format("\nCategory: {0}", ais.SensorTemplateType) : string.Empty,
                                        ais != null ? string.Format("\nB-Number: {0}", ais.SensorTemplateBNumber) : string.Empty);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = new Rectangle(5, 5, Width - 10, Height - 10);
            // The value is shown with two decimals, so 1.5 with unit V reads as three lines:
            // Offset, 1.50, V.
            string text = string.Format("Offset\n{0}\n{1}", mOffset.OffsetValue.ToString("F2"), mOffset.XAxisUnit);

            e.Graphics.FillRectangle(Brushes.White, rect);
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, rect, mCenterTextSf);
        }
        #endregion
    }
}
