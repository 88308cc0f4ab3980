/*
 * Lists six column positions; Group is 0, so Name sits at 1 here.
 */
namespace TorleTo.Logger.Clipboard.Parser.Excel
{
    internal enum C60Ecu6Column : int
    {
        Group,
        Name,
        Source,
        Telemetry,
        Datatype,
        Description,
    }
}
