/*
 * Import rule for logging group telemetry that accepts every element unchanged and reports
 * success.
 */
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    internal class LoggingGroupTelemetryReplaceRules : TargetImportRules<LoggingGroupTelemetry>
    {
        public override ImportReturnType Visit(LoggingGroupTelemetry element)
        {
            return ImportReturnType.Success();
        }
    }
}
