/*
 * Log message severities, ordered from Unknown through Message and Warning to Error.
 */
namespace RaceCon.Model
{
    public enum LogLevel
    {
        Unknown,
        Message,
        Warning,
        Error
    }
}
