using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// LVDT supply tile of a source's pin-to-channel view; shows the excitation voltage and frequency and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class LVDTPropsCtrl : TransformationItemCtrl
    {
        private readonly LVDTProps mProps;

        public LVDTPropsCtrl(LVDTProps lvdtProps)
            : base(lvdtProps)
        {
            mProps = lvdtProps;
            Size size = lvdtProps.Bounds.Size.IsEmpty ? new Size(100, 50) : lvdtProps.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = mProps.getParent<MeasurementSourceBase>()?.getWizard(mProps))
            {
                wizard?.runWizard();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(2, 2, Width - 5, Height - 5);
            e.Graphics.FillRectangle(Brushes.White, r);
            e.Graphics.DrawRectangle(Pens.DarkGray, r);
            string text = string.Format("{0}\n{1}\n{2}", mProps.GetNameInPinToChannelView(), EnumDesc.GetDescription(mProps.Voltage), EnumDesc.GetDescription(mProps.Freq));
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
