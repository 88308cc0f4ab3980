/*
 * Which wheels are driven: front, rear or all four, each with display text.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum DriveShaftType
    {
        [Description("Front wheel drive")]
        FrontWheel,

        [Description("Rear wheel drive")]
        RearWheel,

        [Description("Four wheel drive")]
        FourWheel
    }
}
