/*
 * Defines the kinds of telnet events and the event argument that carries them, together with a
 * function name, a message text and an integer progress value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using RaceCon.Common;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Six event kinds describe what happened to a telnet function, from start and progress to
    /// completion, error or being enabled.
    /// </summary>
    public enum TelnetEventType { FunctionStarted, FunctionFinished, ProgressMessage, TaskCompleted, TaskError, TaskEnabled }

    public sealed class TelnetEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor is internal and every property has a private setter, so instances are
        /// built only inside this assembly and cannot be changed after construction.
        /// </summary>
        internal TelnetEventArgs(TelnetEventType eventType, string function, string message, int progress)
        {
            this.Event = eventType;
            this.Function = function;
            this.Message = message;
            this.Progress = progress;
        }

        #region Properties

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed.")]
        internal TelnetEventType Event { get; private set; }

        internal string Function { get; private set; }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Reviewed.")]
        internal string Message { get; private set; }

        internal int Progress { get; private set; }
        #endregion //Properties
    }
}
