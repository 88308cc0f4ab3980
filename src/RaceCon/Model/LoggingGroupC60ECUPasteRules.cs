using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting LoggingChannel into SignalGroups which are part of the C60.</summary>
    internal sealed class LoggingGroupC60ECUPasteRules : TargetImportRules<LoggingContainer>
    {
        /// <summary>Algorithm for checking a LoggingChannelC40.</summary>
        /// <param name="element">The LoggingChannelC40 to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(LoggingChannelC40 element)
        {
            // Only C40 channels whose source parent is an ECU group may be pasted into this
            // container.
            if (element.Parent is LoggingGroupC60ECU)
            {
                return LoggingContainerPasteRules.CheckLoggingChannelUniqueness(Data, Target, new LoggingChannelBase[] { element });
            }
            return ImportReturnType.Error();
        }
    }
}
