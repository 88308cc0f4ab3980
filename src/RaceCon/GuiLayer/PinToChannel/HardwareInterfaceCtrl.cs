using System.Drawing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Hardware interface tile of a source's pin-to-channel view; shows the interface type and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class HardwareInterfaceCtrl : WizardTileCtrl<HardwareInterface>
    {
        public HardwareInterfaceCtrl(HardwareInterface hardwareInterface)
            : base(hardwareInterface, new Size(100, 40))
        {
        }

        protected override string TileText => Item.GetNameInPinToChannelView() + "\n" + Item.getTypeStr();
    }
}
