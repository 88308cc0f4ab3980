/*
 * Lists thirteen columns; ConditionSource at 7 pushes Condition to 8, Pretrigger to 9 and
 * Description to 12.
 */
namespace TorleTo.Logger.Clipboard.Parser.Excel
{
    internal enum C60Logger13Column : int
    {
        Group,
        Logged,
        Name,
        Source,
        RateTrueRate,
        Timeout,
        DefaultValue,
        ConditionSource,
        Condition,
        Pretrigger,
        Telemetry,
        Datatype,
        Description,
    }
}
