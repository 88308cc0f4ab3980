/*
 * Event data pairing a source cluster node with the error log entries received from it.
 */
using System;
using System.Collections.Generic;

namespace NORREFEN.Data.VCCCommunication
{
    public class ErrorLogEntriesReceivedEventArgs : EventArgs
    {
        public IdentifiedClusterNode SourceNode { get; private set; }
        public List<ErrorLogEntry> ErrorLogEntries { get; private set; }

        public ErrorLogEntriesReceivedEventArgs(IdentifiedClusterNode sourceNode,
            List<ErrorLogEntry> errorLogEntries)
        {
            SourceNode = sourceNode;
            // The list reference is stored as passed, not copied, so later changes to the caller's
            // list show through this property.
            ErrorLogEntries = errorLogEntries;
        }
    }
}
