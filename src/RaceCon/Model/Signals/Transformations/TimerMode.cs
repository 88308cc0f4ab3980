/*
 * Timer counting direction: down is 0 and up is 1.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum TimerMode
    {
        [Description("Count down")]
        Down,
        [Description("Count up")]
        Up
    }
}
