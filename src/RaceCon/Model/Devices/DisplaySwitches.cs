/*
 * Ways a display is switched, each with a Description attribute that holds the readable text for
 * that option.
 */
using System.ComponentModel;

namespace RaceCon.Model.Devices
{
    public enum DisplaySwitches
    {
        [Description("Rotary switch")]
        RotarySwitch,

        [Description("Updown button")]
        UpdownButton,

        [Description("Updown button with wrap around")]
        UpdownButtonWithWrapAround,

        [Description("Channel based")]
        Channel
    }
}
