/*
 * Times nested code sections and logs one indented report when the outermost section ends. Push
 * opens a context as a child of the one currently open. Disposing it stops its stopwatch and calls
 * Pop. All state is one static stack guarded by a lock, so nesting is tracked process-wide rather
 * than per thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace RaceCon.Common {
    public static class SimpleTracer {
        private static readonly Stack<SimpleTracerContext> Contexts = new Stack<SimpleTracerContext>();
        /// <summary>
        /// This single no-op instance is handed out when debug logging is off, so callers can use
        /// the result in a using block at no cost.
        /// </summary>
        private static readonly IDisposable TracingDisabledContext = new NullDisposable();
        private class NullDisposable : IDisposable {
            public void Dispose() { }
        }

        public static void Pop(SimpleTracerContext simpleTracerContext) {
            lock (Contexts) {
                // A context that is not on top of the stack is ignored, so only a dispose in
                // reverse order of Push removes a context.
                if (Contexts.Peek() != simpleTracerContext) return;
                Contexts.Pop();
                if (Contexts.Count != 0) return;
                //Done Tracing

                var report = new StringBuilder();
                var tracerContexts = SimpleTracerContext.DepthFirstEnumerator(simpleTracerContext);
                foreach (var c in tracerContexts) {
                    var elapsed = c.Elapsed;
                    // Time spent in the parent but in none of its children is shown as
                    // "Untracked"; for example, a parent at 0.500 s with children at 0.200 s and
                    // 0.100 s shows 0.200 s untracked.
                    var subsElapsed = c.SubContexts.Aggregate(TimeSpan.Zero, (a, sc) => a + sc.Elapsed);
                    var untracked = elapsed - subsElapsed;
                    var msf = @"mm\:ss\.fff"; //  MilliSecondFormat

                    // Each depth level adds one "   " item, and the items are joined with single
                    // spaces, so the indentation grows with nesting.
                    var lineItems = Enumerable.Repeat("   ", c.Depth).Append(elapsed.ToString(msf)).Append(c.Name);

                    var reportLine = string.Join(" ", lineItems);
                    report.AppendLine(reportLine);
                    // The Untracked line is written only for contexts that have children and only
                    // when more than 1 ms is unaccounted for, which keeps small gaps out of the
                    // report.
                    if (untracked.TotalMilliseconds > 1 && c.SubContexts.Any()) {
                        var utLineItems = Enumerable.Repeat("   ", c.Depth + 1).Append(untracked.ToString(msf)).Append("Untracked");
                        var utLine = string.Join(" ", utLineItems);
                        report.AppendLine(utLine);
                    }
                }
                RcLogger.Debug(typeof(SimpleTracer), report.ToString());
            }
        }

        public static IDisposable Push([CallerMemberName] string subContextName = "") {
            var log = RcLogger.GetLogger(typeof(SimpleTracer));
            if (!log.IsDebugEnabled) {
                return TracingDisabledContext;
            }

            lock (Contexts) {
                if (Contexts.Any()) {
                    var parentContext = Contexts.Peek();
                    var subContext = new SimpleTracerContext(subContextName, parentContext.Depth + 1);
                    parentContext.SubContexts.Add(subContext);
                    Contexts.Push(subContext);
                    return subContext;
                } else {
                    var topLevelContext = new SimpleTracerContext(subContextName, 0);
                    Contexts.Push(topLevelContext);
                    return topLevelContext;
                }
            }
        }
    }
}
