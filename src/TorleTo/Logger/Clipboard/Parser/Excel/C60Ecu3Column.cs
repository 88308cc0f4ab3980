/*
 * Lists three column positions, from Name at 0 through Telemetry at 2.
 */
namespace TorleTo.Logger.Clipboard.Parser.Excel
{
    internal enum C60Ecu3Column : int
    {
        Name,
        Source,
        Telemetry,
    }
}
