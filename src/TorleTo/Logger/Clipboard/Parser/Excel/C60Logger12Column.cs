/*
 * Lists twelve columns; Pretrigger at 8 moves Telemetry to 9 and Description to 11.
 */
namespace TorleTo.Logger.Clipboard.Parser.Excel
{
    internal enum C60Logger12Column : int
    {
        Group,
        Logged,
        Name,
        Source,
        RateTrueRate,
        Timeout,
        DefaultValue,
        Condition,
        Pretrigger,
        Telemetry,
        Datatype,
        Description,
    }
}
