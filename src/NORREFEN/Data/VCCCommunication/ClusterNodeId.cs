using System;
using System.Net;

namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// Id of a cluster node as a header carries it: two bytes, big-endian in protocol version 0,
    /// machine order (BitConverter) otherwise, like the header's other fields. 0 addresses all nodes.
    /// </summary>
    public class ClusterNodeId
    {
        public ushort Id { get; }

        /// <summary> Address the node sent from, when the id was read from a received telegram. </summary>
        public IPAddress Address { get; }

        public ClusterNodeId(ushort id, IPAddress address = null)
        {
            Id = id;
            Address = address;
        }

        internal byte[] GetBytes(byte protocolVersion)
        {
            return protocolVersion != 0 ? BitConverter.GetBytes(Id) : new[] { (byte)(Id >> 8), (byte)Id };
        }

        internal static ClusterNodeId FromBytes(byte[] data, int offset, byte protocolVersion, IPAddress senderAddress = null)
        {
            ushort id = protocolVersion != 0 ? BitConverter.ToUInt16(data, offset) : (ushort)((data[offset] << 8) + data[offset + 1]);
            return new ClusterNodeId(id, senderAddress);
        }
    }
}
