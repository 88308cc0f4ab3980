/*
 * Lists seven columns: Group at 0, then Name at 1 through Datatype at 6.
 */
namespace TorleTo.Logger.Clipboard.Parser.Excel
{
    internal enum C60Logger7Column : int
    {
        Group,
        Name,
        Source,
        RateTrueRate,
        Condition,
        Telemetry,
        Datatype,
    }
}
