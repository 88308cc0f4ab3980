/*
 * Pull-up resistor choices. Member names give ohms, so _3010 is 3.01 kOhm, while the values run
 * from 0 to 3.
 */
using RaceCon.GuiLayer;
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum PullUpValue
    {
        [Description("Off")]
        Off = 0,
        [Description("3,01 kOhm")]
        _3010,
        [Description("4,99 kOhm")]
        _4990,
        [Description("49,9 kOhm")]
        _49900
    }
}
