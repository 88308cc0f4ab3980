using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for device-specific pasting of TelemetryFM40 LoggingGroup's.</summary>
    internal sealed class TelemetryFM40PasteRules : TargetImportRules<TelemetryFM40>
    {
        /// <summary>Algorithm for checking a LoggingGroupTelemetry.</summary>
        /// <param name="element">The LoggingGroupTelemetry to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(LoggingGroupTelemetry element)
        {
            // A whole telemetry group is checked through its direct channels. A group with no
            // channels always passes.
            return LoggingContainerPasteRules.CheckLoggingChannelUniqueness(Data, Target, element.getDirectBoxElementList<TelemetryChannel>());
        }
    }
}
