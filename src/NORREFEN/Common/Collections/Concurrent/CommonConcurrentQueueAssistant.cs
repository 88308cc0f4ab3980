/*
 * Adds blocking Dequeue and Peek to ConcurrentQueue, polling with 1 ms sleeps until an item is
 * present.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace NORREFEN.Common.Collections.Concurrent
{
    public static class CommonConcurrentQueueAssistant
    {
        public static T Dequeue<T>(this ConcurrentQueue<T> queue)
        {
            T result = default(T);
            // Never returns while the queue stays empty, since there is no timeout.
            while (!queue.TryDequeue(out result))
                Thread.Sleep(1);
            return result;
        }

        public static T Peek<T>(this ConcurrentQueue<T> queue)
        {
            T result = default(T);
            while (!queue.TryPeek(out result))
                Thread.Sleep(1);
            return result;
        }
    }
}
