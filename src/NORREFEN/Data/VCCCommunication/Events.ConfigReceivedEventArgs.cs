/*
 * Event data for configuration entries received from a cluster node. It adds the sending node to
 * the entries that the base arguments carry.
 */
using System.Collections.Generic;
namespace NORREFEN.Data.VCCCommunication
{
    public class ConfigEntriesReceivedEventArgs : ConfigEntriesEventArgs
    {
        public IdentifiedClusterNode SourceNode { get; private set; }
        /// <summary>
        /// Calls the base class's parameterless constructor.
        /// </summary>
        public ConfigEntriesReceivedEventArgs(IdentifiedClusterNode sourceNode) { this.SourceNode = sourceNode; }
        public ConfigEntriesReceivedEventArgs(IdentifiedClusterNode sourceNode, List<ConfigEntry> configEntries)
            : base(configEntries) { this.SourceNode = sourceNode; }
    }
}
