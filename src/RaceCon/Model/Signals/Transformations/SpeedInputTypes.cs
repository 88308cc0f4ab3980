/*
 * Speed source, each with display text: wheel speed or an external speed signal.
 */
using RaceCon.Model.Signals.Transformations;
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum SpeedInputTypes
    {
        [Description("Wheel speed")]
        WheelSpeed,

        [Description("External speed")]
        ExternalSpeed
    }
}
