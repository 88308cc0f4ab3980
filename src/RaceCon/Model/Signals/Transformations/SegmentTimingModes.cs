/*
 * How lap segments are formed: not at all, by intermediate trigger, by distance, automatically, or
 * from the GPS trigger.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum SegmentTimingModes
    {
        [Description("None")]
        None,
        [Description("Intermediate trigger")]
        IntermediateTrigger,
        [Description("Distance")]
        Distance,
        [Description("Automatic lap segment creation")]
        Auto,
        [Description("Use GPS Trigger as source")]
        GpsTrigger
    }
}
