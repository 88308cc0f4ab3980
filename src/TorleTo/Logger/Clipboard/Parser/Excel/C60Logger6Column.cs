/*
 * Lists six columns with no Group, from Name at 0 to Datatype at 5.
 */
namespace TorleTo.Logger.Clipboard.Parser.Excel
{
    internal enum C60Logger6Column : int
    {
        Name,
        Source,
        RateTrueRate,
        Condition,
        Telemetry,
        Datatype,
    }
}
