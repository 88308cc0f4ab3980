using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaceCon.Common
{
    /// <summary>
    /// Times one traced section and records its nested sections so the report can be built as a
    /// tree.
    /// </summary>
    public class SimpleTracerContext : IDisposable
    {
        /// <summary>
        /// Timing starts when the context is constructed, which happens inside Push.
        /// </summary>
        private readonly Stopwatch Stopwatch = Stopwatch.StartNew();
        public readonly string Name;
        public readonly int Depth;
        public readonly List<SimpleTracerContext> SubContexts = new List<SimpleTracerContext>();

        public SimpleTracerContext(string name, int depth)
        {
            Name = name;
            Depth = depth;
        }


        public TimeSpan Elapsed { get { return Stopwatch.Elapsed; } }

        /// <summary>
        /// The clock is stopped before Pop, so the elapsed time is fixed before the report reads
        /// it.
        /// </summary>
        public void Dispose()
        {
            Stopwatch.Stop();
            SimpleTracer.Pop(this);
        }

        /// <summary>
        /// This yields the context first, then each child's subtree in the order the children were
        /// pushed.
        /// </summary>
        public static readonly Func<SimpleTracerContext, IEnumerable<SimpleTracerContext>> DepthFirstEnumerator = TreeEnumerator.MakeDepthFirst<SimpleTracerContext>(x => x.SubContexts);
    }
}
