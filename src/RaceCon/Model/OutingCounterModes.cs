/*
 * Setting an outing counter runs under: race track or test bench.
 */
using System.ComponentModel;

namespace RaceCon.Model
{
    public enum OutingCounterModes
    {
        [Description("Race track")]
        RaceTrack = 0,
        [Description("Testbench")]
        TestBench = 1
    }
}
