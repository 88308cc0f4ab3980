using System.Diagnostics;

namespace RaceCon.Common
{
    /// <summary>
    /// The system tick count that timeouts and idle handling measure with.
    /// </summary>
    public static class Kernel32Imports
    {
        /// <summary>
        /// Milliseconds of a monotonic clock (since the system started, where the platform's
        /// high-resolution counter counts from there); it never wraps.
        /// </summary>
        public static ulong GetTickCount64()
        {
            return (ulong)(Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000.0));
        }
    }
}
