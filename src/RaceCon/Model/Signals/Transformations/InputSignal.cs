/*
 * Input signal codes, single ended 0x0040 and differential 0x0000, each with a SortedDescription
 * of text plus A or B.
 */
using RaceCon.GuiLayer;

namespace RaceCon.Model.Signals.Transformations
{
    public enum InputSignal
    {
        [SortedDescription("Single Ended", "A")]
        SingleEnded = 0x0040,
        [SortedDescription("Differential", "B")]
        Differential = 0x0000
    }
}
