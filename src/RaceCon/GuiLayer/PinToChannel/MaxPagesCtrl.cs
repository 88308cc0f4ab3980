using System.Drawing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Page count tile of a source's pin-to-channel view; shows the number of pages and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class MaxPagesCtrl : WizardTileCtrl<MaxPagesCount>
    {
        public MaxPagesCtrl(MaxPagesCount maxPages)
            : base(maxPages, new Size(60, 50))
        {
        }

        protected override string TileText => string.Format("{0}\n{1}", Item.GetNameInPinToChannelView(), Item.MaxPages);
    }
}
