using System.Drawing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Page count channel tile of a source's pin-to-channel view; shows the channel that gives the page count and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class MaxPageCountChannelRefCtrl : WizardTileCtrl<MaxPagesChannelRef>
    {
        public MaxPageCountChannelRefCtrl(MaxPagesChannelRef channelRef)
            : base(channelRef, new Size(120, 40))
        {
        }

        protected override string TileText => Item.GetNameInPinToChannelView() + "\n" + Item.GetPinToChannelContent();
    }
}
