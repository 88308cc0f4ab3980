/*
 * Lists eleven columns from Group at 0 to Description at 10, with Name at 2 and Telemetry at 8.
 */
namespace TorleTo.Logger.Clipboard.Parser.Excel
{
    internal enum C60Logger11Column : int
    {
        Group,
        Logged,
        Name,
        Source,
        RateTrueRate,
        Timeout,
        DefaultValue,
        Condition,
        Telemetry,
        Datatype,
        Description,
    }
}
