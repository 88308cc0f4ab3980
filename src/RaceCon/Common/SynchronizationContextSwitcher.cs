/*
 * Makes a SynchronizationContext awaitable: awaiting it resumes the async method on that context,
 * inline if already there.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace RaceCon.Common
{
    public record SynchronizationContextSwitcher(SynchronizationContext Context) : INotifyCompletion
    {
        public bool IsCompleted => SynchronizationContext.Current == Context;

        /// <summary>
        /// Post queues the continuation on the context rather than running it inline.
        /// </summary>
        public void OnCompleted(Action continuation) => this.Context.Post(_ => continuation.Invoke(), null);

        public void GetResult()
        {
            // no returned value or errors
        }

        public SynchronizationContextSwitcher GetAwaiter() => this;
    }
}
