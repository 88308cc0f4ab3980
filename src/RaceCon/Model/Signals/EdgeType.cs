/*
 * Signal edges to act on: rising, falling, or both.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals
{
    public enum EdgeType
    {
        [Description("Rising edge")]
        Rising,
        [Description("Falling edge")]
        Falling,
        [Description("Rising and falling edge")]
        Both
    }
}
