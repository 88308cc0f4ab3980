using System.Drawing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// GPS trigger tile of a source's pin-to-channel view; shows how many trigger positions it holds and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class GpsTriggerMainCtrl : WizardTileCtrl<GpsTriggerMain>
    {
        public GpsTriggerMainCtrl(GpsTriggerMain gpsTrigger)
            : base(gpsTrigger, new Size(100, 50))
        {
        }

        protected override string TileText => string.Format("{0}\n{1} positions", Item.GetNameInPinToChannelView(), Item.Parameters?.Length ?? 0);
    }
}
