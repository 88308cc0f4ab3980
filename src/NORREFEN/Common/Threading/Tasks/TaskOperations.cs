/*
 * Runs asynchronous delegates to completion while the calling thread waits. Each ExecuteSync
 * starts the delegate with Task.Run, which runs it on the thread pool and unwraps the task it
 * returns, and then blocks in Wait. A failure comes out of Wait as an AggregateException, and the
 * code rethrows that exception's first inner exception; the generic form otherwise returns the
 * task's result.
 */
using System;
using System.Threading.Tasks;

namespace NORREFEN.Common.Threading.Tasks
{
    public static class TaskOperations
    {
        public static TResult ExecuteSync<TResult>(Func<Task<TResult>> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            var t = Task.Run(func);
            try
            {
                t.Wait();
            }
            catch (AggregateException ae)
            {
                Exception ex = null;
                foreach (var innerEx in ae.InnerExceptions)
                {
                    ex = innerEx;
                    // throw ex rethrows the inner exception itself rather than the wrapper, and
                    // that exception's stack trace then restarts at this line.
                    throw ex;
                }
            }

            return t.Result;
        }

        public static void ExecuteSync(Func<Task> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            var t = Task.Run(func);
            try
            {
                t.Wait();
            }
            catch (AggregateException ae)
            {
                foreach (var innerEx in ae.InnerExceptions)
                {
                    throw innerEx;
                }
            }
        }
    }
}
