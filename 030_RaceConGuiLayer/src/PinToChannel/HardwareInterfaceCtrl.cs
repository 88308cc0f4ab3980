using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Hardware interface tile of a source's pin-to-channel view; shows the interface type and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class HardwareInterfaceCtrl : TransformationItemCtrl
    {
        private readonly HardwareInterface mInterface;

        public HardwareInterfaceCtrl(HardwareInterface hardwareInterface)
            : base(hardwareInterface)
        {
            mInterface = hardwareInterface;
            Size size = hardwareInterface.Bounds.Size.IsEmpty ? new Size(100, 40) : hardwareInterface.Bounds.Size;
            InitialSize = size;
            Size = size;
            Cursor = Cursors.Hand;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (WizardMeasurementSourceBase wizard = mInterface.getParent<MeasurementSourceBase>()?.getWizard(mInterface))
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
            string text = mInterface.GetNameInPinToChannelView() + "\n" + mInterface.getTypeStr();
            e.Graphics.DrawString(text, Font, Enabled ? SystemBrushes.WindowText : Brushes.LightGray, r, mCenterTextSf);
        }
    }
}
