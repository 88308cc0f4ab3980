using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting TelemetryChannels to LoggingGroupTelemetry.</summary>
    internal class LoggingGroupTelemetryPasteRules : TargetImportRules<TelemetryFM40>
    {
        /// <summary>Algorithm for checking a TelemetryChannel.</summary>
        /// <param name="element">The TelemetryChannel to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(TelemetryChannel element)
        {
            // Special telemetry channels are never pasted. All others only need to pass the
            // uniqueness check.
            if (!element.IsSpecialChannel)
            {
                return LoggingContainerPasteRules.CheckLoggingChannelUniqueness(Data, Target, new LoggingChannelBase[] { element });
            }
            return ImportReturnType.Error();
        }
    }
}
