using System;
using System.Diagnostics;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// A trace listener that hands each traced line on as an event, so the handler can show it in its monitor.
    /// </summary>
    public class EventTraceListener : TraceListener
    {
        public event EventHandler<EventTraceListenerEventArgs> TraceWriteLine;

        /// <summary>
        /// Write and WriteLine both raise one Information event per call, with nothing buffered, so
        /// each partial Write becomes its own line.
        /// </summary>
        public override void Write(string message) => OnTrace(TraceEventType.Information, message);

        public override void WriteLine(string message) => OnTrace(TraceEventType.Information, message);

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            => OnTrace(eventType, message);

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
            => OnTrace(eventType, args == null ? format : string.Format(format, args));

        /// <summary>
        /// Handlers run on the thread that traced, so any that touch controls must marshal to the
        /// UI thread themselves.
        /// </summary>
        private void OnTrace(TraceEventType type, string message) => TraceWriteLine?.Invoke(this, new EventTraceListenerEventArgs(type, message));
    }

    public class EventTraceListenerEventArgs : EventArgs
    {
        public EventTraceListenerEventArgs(TraceEventType eventType, string message)
        {
            EventType = eventType;
            Message = message;
        }

        public TraceEventType EventType { get; }

        public string Message { get; }
    }
}
