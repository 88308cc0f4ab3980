/*
 * What drives a countdown: nothing, an intermediate trigger, or the main trigger.
 */
using System.ComponentModel;

namespace RaceCon.Model.Signals.Transformations
{
    public enum CountdownModes
    {
        [Description("None")]
        None,
        [Description("Intermediate trigger")]
        IntermediateTrigger,
        [Description("Main trigger")]
        MainTrigger
    }
}
