/*
 * Event data reporting whether clearing a cluster node's error log succeeded; both values are set
 * only by the constructor.
 */
using System;

namespace NORREFEN.Data.VCCCommunication
{
    public class ClearErrorLogResultReceivedEventArgs : EventArgs
    {
        public IdentifiedClusterNode SourceNode { get; private set; }
        public bool Success { get; private set; }

        public ClearErrorLogResultReceivedEventArgs(
            IdentifiedClusterNode sourceNode, bool success)
        {
            SourceNode = sourceNode;
            Success = success;
        }
    }
}
