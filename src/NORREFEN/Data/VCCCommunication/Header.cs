using System;
using System.Net;
using System.Text;

namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// Header of a VCC Communication data packet
    /// </summary>
    public class Header
    {
        /// <summary>
        /// Length of the header, in bytes
        /// </summary>
        public const int Length = 12;

        /// <summary>
        /// Cluster id constant that indicates, that the cluster id is unassigned (for example, when the cluster node is still not initialized)
        /// </summary>
        public const ushort ClusterIdUnassigned = 0;

        private Directions _direction;
        private CommandGroups _commandGroup;
        private Commands _command;
        private ClusterNodeId _clusterNodeIdSource;

        /// <summary>
        /// Protocol version
        /// </summary>
        public byte ProtocolVersion { get; set; }

        /// <summary>
        /// Direction of the communication
        /// </summary>
        public Directions Direction
        {
            get { return _direction; }
            set
            {
                if (!Enum.IsDefined(typeof (Directions), value))
                    throw new ArgumentOutOfRangeException("value");
                _direction = value;
            }
        }

        /// <summary>
        /// Command group
        /// </summary>
        public CommandGroups CommandGroup
        {
            get { return _commandGroup; }
            set
            {
                if (!Enum.IsDefined(typeof (CommandGroups), value))
                    throw new ArgumentOutOfRangeException("value");

                _commandGroup = value;
            }
        }

        /// <summary>
        /// Command 
        /// </summary>
        public Commands Command
        {
            get { return _command; }
            set
            {
                if (!Enum.IsDefined(typeof (Commands), value))
                    throw new ArgumentOutOfRangeException("value");
                _command = value;
            }
        }

        /// <summary>
        /// Target cluster node's id
        /// </summary>
        public ClusterNodeId ClusterNodeIdTarget { get; set; }

        /// <summary>
        /// Whether this header represents a broadcast telegram (this header is targeting to all cluster nodes)
        /// </summary>
        public bool IsBroadcastTelegram
        {
            get { return ClusterNodeIdTarget != null && (ClusterNodeIdTarget.Id == 0); }
        }

        /// <summary>
        /// Whether this header represents a unicast telegram (this header is targeting to one particular cluster node)
        /// </summary>
        public bool IsUnicastTelegram
        {
            get { return ClusterNodeIdTarget != null && (ClusterNodeIdTarget.Id != 0); }
        }

        /// <summary>
        /// Sender cluster node's id
        /// </summary>
        public ClusterNodeId ClusterNodeIdSource
        {
            get { return _clusterNodeIdSource; }
            set
            {
                _clusterNodeIdSource = value;
            }
        }

        /// <summary>
        /// Compact id of the cluster
        /// </summary>
        public ushort ClusterId { get; set; }

        /// <summary>
        /// Length of the whole data frame, including this header, in bytes
        /// </summary>
        public ushort FrameLength { get; set; }

        /// <summary>
        /// Layout: byte 0 version, byte 1 packs direction (bit 7), command group (bit 6) and
        /// command (bits 0-5), target id at 2, source id at 4, cluster id at 6, frame length at 8;
        /// bytes 10-11 stay zero.
        /// </summary>
        internal byte[] GetBytes()
        {
            byte[] data = new byte[Length];

            data[0] = this.ProtocolVersion;
            // Only the lowest bit of Direction and CommandGroup is kept, so any defined value
            // above 1 is written as 0 or 1.
            data[1] |= (byte) (((byte) Direction & 0x01) << 7);
            data[1] |= (byte) (((byte) CommandGroup & 0x01) << 6);
            // Commands above 0x3F lose their high bits here and will not read back as the same
            // command.
            data[1] |= (byte) ((byte) Command & 0x3F);

            // Both node ids must be set before calling, and each is expected to fit its 2-byte
            // slot.
            var t = ClusterNodeIdTarget.GetBytes(ProtocolVersion);
            Buffer.BlockCopy(t, 0, data, 2, t.Length);
            var s = ClusterNodeIdSource.GetBytes(ProtocolVersion);
            Buffer.BlockCopy(s, 0, data, 4, s.Length);

            // Version 0 is big-endian; other versions use BitConverter, i.e. the machine's byte
            // order (little-endian on common hardware). Example: ClusterId 0x1234 gives 12 34 for
            // version 0 and 34 12 on a little-endian machine.
            if (this.ProtocolVersion != 0)
            {
                var dataCluster = BitConverter.GetBytes(this.ClusterId);
                Buffer.BlockCopy(dataCluster, 0, data, 6, dataCluster.Length);
                var dataLength = BitConverter.GetBytes(this.FrameLength);
                Buffer.BlockCopy(dataLength, 0, data, 8, dataLength.Length);
            }
            else
            {
                data[6] = (byte) (this.ClusterId >> 8);
                data[7] = (byte) this.ClusterId;
                data[8] = (byte) (this.FrameLength >> 8);
                data[9] = (byte) this.FrameLength;
            }
            return data;
        }

        /// <summary>
        /// Returns false without touching any property when data is null or fewer than 12 bytes
        /// remain after offset. The setters may throw for bit values that are not defined in the
        /// enums, leaving the header partly filled.
        /// </summary>
        internal bool InitFromBytes(byte[] data, int offset, IPAddress senderAddress = null)
        {
            if (data == null || ((data.Length - offset) < Length))
                return false;

            // Read the version first, because the node ids and the byte order of the later fields
            // depend on it.
            ProtocolVersion = data[offset];
            Direction = (Directions) ((data[offset + 1] >> 7) & 0x01);
            CommandGroup = (CommandGroups)((data[offset + 1] >> 6) & 0x01);
            Command = (Commands)(data[offset + 1] & 0x3F);

            ClusterNodeIdTarget = ClusterNodeId.FromBytes(data, offset + 2,ProtocolVersion);
            // The sender address is passed only for the source id; the target id is decoded from
            // bytes alone.
            ClusterNodeIdSource = ClusterNodeId.FromBytes(data, offset + 4, ProtocolVersion, senderAddress);
            if (ProtocolVersion != 0)
            {
                ClusterId = BitConverter.ToUInt16(data, offset + 6);
                FrameLength = BitConverter.ToUInt16(data, offset + 8);
            }
            else
            {
                // Big-endian read, the inverse of the version 0 branch in GetBytes.
                ClusterId = (ushort)((data[offset + 6] << 8) + data[offset + 7]);
                FrameLength = (ushort)((data[offset + 8] << 8) + data[offset + 9]);
            }
            return true;
        }
    }
}
