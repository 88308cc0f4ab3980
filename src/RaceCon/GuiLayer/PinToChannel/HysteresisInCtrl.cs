using System.Drawing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Hysteresis input tile of a source's pin-to-channel view; shows the thresholds and delays between the states A and B and opens the source's
    /// wizard on click.
    /// </summary>
    public sealed class HysteresisInCtrl : WizardTileCtrl<HysteresisInput>
    {
        public HysteresisInCtrl(HysteresisInput hysteresisInput)
            : base(hysteresisInput, new Size(120, 60))
        {
        }

        protected override string TileText => string.Format("{0}\nA>B: {1} ({2} ms)\nB>A: {3} ({4} ms)", Item.GetNameInPinToChannelView(), doubleToString(Item.ThresholdAB), Item.DelayAB, doubleToString(Item.ThresholdBA), Item.DelayBA);
    }
}
