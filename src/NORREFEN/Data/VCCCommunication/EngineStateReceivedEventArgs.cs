/*
 * Engine state event data that also records the cluster node the state came from; only the public
 * constructor sets SourceNode, so the protected ones leave it null.
 */
using System;

namespace NORREFEN.Data.VCCCommunication
{
    public class EngineStateReceivedEventArgs : EngineStateEventArgs, IEngineState
    {
        public IdentifiedClusterNode SourceNode { get; private set; }

		protected EngineStateReceivedEventArgs() : base() { }
		protected EngineStateReceivedEventArgs(EngineStates state) : base(state) { }
		protected EngineStateReceivedEventArgs(EngineStates state, string configuration, DateTime startTime) : base(state, configuration, startTime) { }
        public EngineStateReceivedEventArgs(EngineStates state, string configuration, DateTime startTime, IdentifiedClusterNode sourceNode) : base(state, configuration, startTime) { SourceNode = sourceNode; }
    }
}
