/*
 * Whether a signal counts as active when low or when high.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum ThresholdLevels
    {
        [Description("Low active signal")]
        lowActive,
        [Description("High active signal")]
        highActive,
    }
}
