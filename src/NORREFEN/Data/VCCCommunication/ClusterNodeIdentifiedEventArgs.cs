/*
 * Event data wrapping one identified cluster node; its public setter lets handlers replace the
 * node after construction.
 */
using System;

namespace NORREFEN.Data.VCCCommunication
{
    public class ClusterNodeIdentifiedEventArgs : EventArgs
    {
        public IdentifiedClusterNode ClusterNode { get; set; }
        public ClusterNodeIdentifiedEventArgs(IdentifiedClusterNode clusterNode)
        {
            ClusterNode = clusterNode;
        }
    }
}
