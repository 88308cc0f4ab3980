namespace RaceCon.DeviceLayer.XCP
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One packet as the transport delivers it: the XCP part starts at Offset in Data (after the
    /// transport header); CanID is the identifier it came with on CAN.
    /// </summary>
    public sealed class Frame
    {
        public const byte PID_RES = 0xFF;
        public const byte PID_ERR = 0xFE;
        public const byte PID_EV = 0xFD;
        public const byte PID_SERV = 0xFC;

        public Frame(byte[] data, int offset = 0, uint canID = 0)
        {
            Data = data;
            Offset = offset;
            CanID = canID;
            Received = DateTime.Now;
        }

        public byte[] Data { get; }
        public int Offset { get; }
        public uint CanID { get; }
        public DateTime Received { get; }

        /// <summary>The packet identifier: a response, error, event, service or DAQ packet (ODT number).</summary>
        public byte PID => Data[Offset];

        public bool IsResponse => PID == PID_RES || PID == PID_ERR;

        /// <summary>
        /// The outcome a response packet reports: OK for a positive response, the slave's error
        /// code for an error packet.
        /// </summary>
        public CMDResult Result => PID == PID_RES ? CMDResult.OK : (CMDResult)Data[Offset + 1];

        /// <summary>The XCP packet without the transport header.</summary>
        public byte[] Packet
        {
            get
            {
                var packet = new byte[Data.Length - Offset];
                Array.Copy(Data, Offset, packet, 0, packet.Length);
                return packet;
            }
        }
    }

    /// <summary>Packets received in one go from the transport.</summary>
    public sealed class DataArgs : EventArgs
    {
        public DataArgs(IList<Frame> frames)
        {
            Frames = frames;
        }

        public IList<Frame> Frames { get; }
    }

    /// <summary>
    /// Reads the fields of a positive response; words and double words come in the slave's byte
    /// order (big endian when CONNECT reported it).
    /// </summary>
    public abstract class RespBase
    {
        internal static ushort Word(IList<byte> p, int i, bool bigEndian)
            => bigEndian ? (ushort)(p[i] << 8 | p[i + 1]) : (ushort)(p[i + 1] << 8 | p[i]);

        internal static uint DWord(IList<byte> p, int i, bool bigEndian)
            => bigEndian
                ? (uint)(p[i] << 24 | p[i + 1] << 16 | p[i + 2] << 8 | p[i + 3])
                : (uint)(p[i + 3] << 24 | p[i + 2] << 16 | p[i + 1] << 8 | p[i]);

        internal static void Check(IList<byte> p, int length)
        {
            if (p.Count < length || p[0] != Frame.PID_RES)
                throw new ArgumentException($"Not a positive XCP response of {length} bytes.");
        }
    }

    /// <summary>CONNECT: resources, basic communication mode, MAX_CTO, MAX_DTO and versions.</summary>
    public sealed class RespConnect : RespBase
    {
        public ResourceType Resource;
        public CommModeBasic CommModeBasic;
        public byte MaxCTO;
        public ushort MaxDTO;
        public byte ProtocolLayerVersion;
        public byte TransportLayerVersion;

        public bool BigEndian => (CommModeBasic & CommModeBasic.BigEndian) != 0;

        public static RespConnect Parse(IList<byte> p)
        {
            Check(p, 8);
            var r = new RespConnect { Resource = (ResourceType)p[1], CommModeBasic = (CommModeBasic)p[2], MaxCTO = p[3] };
            r.MaxDTO = Word(p, 4, r.BigEndian);
            r.ProtocolLayerVersion = p[6];
            r.TransportLayerVersion = p[7];
            return r;
        }
    }

    /// <summary>GET_STATUS: session state, protected resources and session configuration id.</summary>
    public sealed class RespGetStatus : RespBase
    {
        public SessionState SessionState;
        public ResourceType ProtectionState;
        public ushort SessionConfigurationId;

        public static RespGetStatus Parse(IList<byte> p, bool bigEndian)
        {
            Check(p, 6);
            return new RespGetStatus { SessionState = (SessionState)p[1], ProtectionState = (ResourceType)p[2], SessionConfigurationId = Word(p, 4, bigEndian) };
        }
    }

    /// <summary>GET_COMM_MODE_INFO: optional modes and the master block mode limits.</summary>
    public sealed class RespGetCommModeInfo : RespBase
    {
        public ComModePgm Optional;
        public byte MaxBS;
        public byte MinST;
        public byte QueueSize;
        public byte DriverVersion;

        public static RespGetCommModeInfo Parse(IList<byte> p)
        {
            Check(p, 8);
            return new RespGetCommModeInfo { Optional = (ComModePgm)p[2], MaxBS = p[4], MinST = p[5], QueueSize = p[6], DriverVersion = p[7] };
        }
    }

    /// <summary>GET_DAQ_LIST_INFO: properties and size limits of one DAQ list.</summary>
    public sealed class RespGetDAQListInfo : RespBase
    {
        public DAQListProperties Properties;
        public byte MaxODT;
        public byte MaxODTEntries;
        public ushort FixedEvent;

        public static RespGetDAQListInfo Parse(IList<byte> p, bool bigEndian)
        {
            Check(p, 6);
            return new RespGetDAQListInfo { Properties = (DAQListProperties)p[1], MaxODT = p[2], MaxODTEntries = p[3], FixedEvent = Word(p, 4, bigEndian) };
        }
    }

    /// <summary>START_STOP_DAQ_LIST: the first PID of the list.</summary>
    public sealed class RespStartStopDAQList : RespBase
    {
        public byte FirstPID;

        public static RespStartStopDAQList Parse(IList<byte> p)
        {
            Check(p, 2);
            return new RespStartStopDAQList { FirstPID = p[1] };
        }
    }

    /// <summary>
    /// GET_DAQ_CLOCK: the slave's clock; the timestamp is taken as it lies in the packet (little
    /// endian), callers turn it when the slave is big endian.
    /// </summary>
    public sealed class RespGetDAQClock : RespBase
    {
        public uint Timestamp;

        public static RespGetDAQClock Parse(IList<byte> p)
        {
            Check(p, 8);
            return new RespGetDAQClock { Timestamp = DWord(p, 4, false) };
        }
    }

    /// <summary>BUILD_CHECKSUM: checksum type and value.</summary>
    public sealed class RespBuildChecksum : RespBase
    {
        public byte ChecksumType;
        public uint Checksum;

        public static RespBuildChecksum Parse(IList<byte> p, bool bigEndian)
        {
            Check(p, 8);
            return new RespBuildChecksum { ChecksumType = p[1], Checksum = DWord(p, 4, bigEndian) };
        }
    }

    /// <summary>GET_ID: mode and length of the identification that UPLOAD then reads.</summary>
    public sealed class RespGetID : RespBase
    {
        public byte Mode;
        public uint Length;

        public static RespGetID Parse(IList<byte> p, bool bigEndian)
        {
            Check(p, 8);
            return new RespGetID { Mode = p[1], Length = DWord(p, 4, bigEndian) };
        }
    }

    /// <summary>GET_PAG_PROCESSOR_INFO: segment count and paging properties.</summary>
    public sealed class RespGetPAGProcInfo : RespBase
    {
        public byte MaxSegments;
        public byte Properties;

        public static RespGetPAGProcInfo Parse(IList<byte> p)
        {
            Check(p, 3);
            return new RespGetPAGProcInfo { MaxSegments = p[1], Properties = p[2] };
        }
    }

    /// <summary>
    /// Answer of a diagnostic user command: like GET_ID it gives the length of the data that
    /// UPLOAD then reads from the MTA.
    /// </summary>
    public sealed class RespGetMsdInfo : RespBase
    {
        public uint DataLen;

        public static RespGetMsdInfo Parse(IList<byte> p, bool bigEndian)
        {
            Check(p, 8);
            return new RespGetMsdInfo { DataLen = DWord(p, 4, bigEndian) };
        }
    }
}
