/*
 * Four thresholds whose values step by 2, so Threshold3 is 4 and Threshold4 is 6.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum ThresholdType
    {
        [Description("Thresold 1")]
        Threshold1 = 0,
        [Description("Thresold 2")]
        Threshold2 = 2,
        [Description("Thresold 3")]
        Threshold3 = 4,
        [Description("Thresold 4")]
        Threshold4 = 6
    }
}
