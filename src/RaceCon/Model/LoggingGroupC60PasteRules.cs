using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting LoggingChannel into SignalGroups which are part of the C60.</summary>
    internal sealed class LoggingGroupC60PasteRules : TargetImportRules<LoggingContainer>
    {
        /// <summary>Algorithm for checking a LoggingChannelC60.</summary>
        /// <param name="element">The LoggingChannelC60 to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(LoggingChannelC60 element)
        {
            // A single C60 channel is valid as long as its copy link does not clash with a channel
            // already in the target.
            return LoggingContainerPasteRules.CheckLoggingChannelUniqueness(Data, Target, new LoggingChannelBase[] { element });
        }
    }
}
