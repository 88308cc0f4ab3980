using System.Drawing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Hysteresis output tile of a source's pin-to-channel view; shows the factor and offset of the output and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class HysteresisOutCtrl : WizardTileCtrl<HysteresisOutput>
    {
        public HysteresisOutCtrl(HysteresisOutput hysteresisOutput)
            : base(hysteresisOutput, new Size(100, 50))
        {
        }

        protected override string TileText => string.Format("{0}\n* {1}\n+ {2}", Item.GetNameInPinToChannelView(), doubleToString(Item.Factor), doubleToString(Item.Offset));
    }
}
