/*
 * Holds a scaling unit and a rate, which A2LCharacteristic.MaxRefreshRate turns into milliseconds.
 */
using RaceCon.A2L;

namespace RaceCon.Model
{
    public struct A2LMaxRefresh
    {
        public A2LMaxRefresh(A2LScalingUnit scalingUnit, uint rate) : this()
        {
            ScalingUnit = scalingUnit;
            Rate = rate;
        }

        public A2LScalingUnit ScalingUnit { get; set; }
        public uint Rate { get; set; }
    }
}
