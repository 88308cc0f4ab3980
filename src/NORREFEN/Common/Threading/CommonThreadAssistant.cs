using System;
using System.Threading;

namespace NORREFEN.Common.Threading
{
    public static class CommonThreadAssistant
    {
        public static void WaitForStatus(this Thread thread,
                                         ThreadState state)
        {
            if (thread != null)
            {
                // Polls until the thread state shares any bit with state. Running is zero, so
                // waiting for Running polls until the thread has left Unstarted. A null thread returns at once.
                while (state == ThreadState.Running
                           ? (thread.ThreadState & ThreadState.Unstarted) != 0
                           : !thread.ThreadState.HasAnyFlag(state))
                {
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// Converts both values to Int64 so that any enum-backed struct can be tested bitwise.
        /// </summary>
        private static bool HasAnyFlag<T>(this T value,
                                          T flags) where T : struct
        {
            var valueBits = Convert.ToInt64(value);
            var flagBits = Convert.ToInt64(flags);

            return (valueBits & flagBits) != 0;
        }
    }
}
