using System.Drawing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// LVDT supply tile of a source's pin-to-channel view; shows the excitation voltage and frequency and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class LVDTPropsCtrl : WizardTileCtrl<LVDTProps>
    {
        public LVDTPropsCtrl(LVDTProps lvdtProps)
            : base(lvdtProps, new Size(100, 50))
        {
        }

        protected override string TileText => string.Format("{0}\n{1}\n{2}", Item.GetNameInPinToChannelView(), EnumDesc.GetDescription(Item.Voltage), EnumDesc.GetDescription(Item.Freq));
    }
}
