/*
 * Builds and parses discover telegrams as byte arrays. Each telegram starts with a packed header
 * holding the ASCII tag "DISCOVER", a telegram id, a discover type, a 16-bit PID and a 4-byte IP.
 * Set telegrams and both reply telegrams follow the header with two 16-byte number fields, and a
 * get reply then adds two length-prefixed strings. Packet.Parse reads the header, picks the packet
 * class by telegram id and decodes the later parts at offsets taken from the marshalled struct
 * sizes. CreateGetID and CreateSetID build outgoing packets whose GetBytes give the wire form, and
 * the PID goes through Conversion.changeEndianess on both parsing and serializing.
 */
using RaceCon.Common;
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace RaceCon.DeviceLayer
{
    public static class DiscoverProtocol
    {
        internal enum TelegramIDs : byte
        {
            GetID = 0,
            GetReplyID,
            SetID,
            SetReplyID
        }

        /// <summary>
        /// Pack = 1 lays the fields out without padding, so the marshalled size that Parse uses as
        /// the offset of the following data equals the sum of the field sizes.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1 )]
        internal struct sHeader
        {
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 8 )]
            internal byte[] Name;
            internal TelegramIDs ID;

            internal MS6DeviceDescription.DiscoverTypes Type;
            internal UInt16 PID;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            internal byte[] IP;

            /// <summary>
            /// Header for requests that carry no identity: the PID is 0 and the IP is four zero
            /// bytes.
            /// </summary>
            public sHeader(TelegramIDs id, MS6DeviceDescription.DiscoverTypes type)
                : this(id, type, 0, new byte[4])
            {
            }

            public sHeader(TelegramIDs id, MS6DeviceDescription.DiscoverTypes type, UInt16 pid, byte[] ip)
            {
                // The array must match the fixed 4-byte field; for example, the 16 bytes of an
                // IPv6 address from GetAddressBytes are rejected here.
                if (ip.Length != 4)
                { throw new ArgumentOutOfRangeException("IP doesn't fit (expect 4 bytes)"); }

                // Outgoing headers carry the 8 ASCII bytes of "DISCOVER", which fill the 8-byte
                // field exactly.
                Name = Encoding.ASCII.GetBytes("DISCOVER");
                ID = id;
                Type = type;
                PID = pid;
                IP = ip;
            }

            internal static sHeader Parse(byte[] data)
            {
                var s = Conversion.parseStructure<sHeader>(data);
                // The PID read from the bytes goes through changeEndianess, the same conversion
                // GetBytes applies before writing.
                s.PID = Conversion.changeEndianess( s.PID );
                return s;
            }

            internal byte[] GetBytes()
            {
                // The PID is converted only for the byte image and is then restored, so the header
                // holds the same PID after the call as before.
                var oldpid = this.PID;
                this.PID = Conversion.changeEndianess( this.PID );
                var bytes = Conversion.structureToByteArray<sHeader>(this);
                this.PID = oldpid;
                return bytes;
            }
        }

        /// <summary>
        /// Two fixed 16-byte fields, 32 bytes in all with Pack = 1; the constructor rejects arrays
        /// of any other length.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1 )]
        internal struct sFixData
        {
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
            internal byte[] FNumber;

            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
            internal byte[] SNumber;

            internal sFixData(byte[] fnumber, byte[] snumber)
            {
                if (fnumber.Length != 16)
                { throw new ArgumentOutOfRangeException("FNumber doesn't fit (expect 16 bytes)"); }
                if (snumber.Length != 16)
                { throw new ArgumentOutOfRangeException("SNumber doesn't fit (expect 16 bytes)"); }

                FNumber = fnumber;
                SNumber = snumber;
            }

            /// <summary>
            /// Reads the 32-byte block starting at dataOffset, which Packet.Parse sets to the
            /// marshalled header size.
            /// </summary>
            internal static sFixData Parse(byte[] data, int dataOffset)
            {
                return Conversion.parseStructure<sFixData>(data, dataOffset);
            }

            internal byte[] GetBytes()
            {
                return Conversion.structureToByteArray<sFixData>(this);
            }
        }

        /// <summary>
        /// Not marshalled like the other parts: each string is one length byte followed by that
        /// many bytes, so a string holds at most 255 characters.
        /// </summary>
        internal struct sVariableData
        {
            const byte LengthSize = 1;
            internal char[] Version;
            internal char[] EPK;

            internal static sVariableData Parse(byte[] data, int dataOffset)
            {
                var vd = new sVariableData();

                // Example: at offset o, the bytes 3,'1','.','0',2,'A','B' give the Version "1.0";
                // the EPK length is then read at o+3+1 = o+4, and its 2 bytes are copied from o+5,
                // giving "AB". A buffer shorter than the stated lengths makes Array.Copy throw.
                var versionSize = data[dataOffset];
                vd.Version = new char[versionSize];
                Array.Copy(data, dataOffset + LengthSize, vd.Version, 0, vd.Version.Length);

                var epkSize = data[dataOffset + versionSize + LengthSize];
                vd.EPK = new char[epkSize];
                Array.Copy(data, dataOffset + versionSize + LengthSize + LengthSize, vd.EPK, 0, vd.EPK.Length);

                return vd;
            }
        }

        internal abstract class Packet
        {
            internal static PacketGetID CreateGetID(MS6DeviceDescription.DiscoverTypes discoverType)
            {
                return new PacketGetID( new sHeader(TelegramIDs.GetID, discoverType) );
            }

            /// <summary>
            /// Takes the PID, IP, discover type and both numbers from the sensor box;
            /// Location.IPAddress must parse to a 4-byte address, otherwise IPAddress.Parse or the
            /// header constructor throws.
            /// </summary>
            internal static PacketSetID CreateSetID(PhysicalPlatformSensorBox sensorBox)
            {
                return new PacketSetID(new sHeader(TelegramIDs.SetID, sensorBox.DiscoverType, sensorBox.PID, IPAddress.Parse(sensorBox.Location.IPAddress).GetAddressBytes()), new sFixData(sensorBox.FNumber, sensorBox.SNumber));
            }

            /// <summary>
            /// The telegram id decides what follows the header: nothing for GetID, the fixed block
            /// for SetID and SetReplyID, and the fixed block plus the variable strings for
            /// GetReplyID. Any other id throws NotSupportedException.
            /// </summary>
            internal static Packet Parse(byte[] data)
            {
                Packet discoverPacket;

                var discoverHeader = sHeader.Parse(data);
                switch (discoverHeader.ID)
                {
                    case TelegramIDs.GetID:
                        {
                            discoverPacket = new PacketGetID(discoverHeader);
                            break;
                        }
                    case TelegramIDs.GetReplyID:
                        {
                            // The fixed block starts right after the marshalled header, and the
                            // variable data starts right after the 32-byte fixed block.
                            var fixOfs = Marshal.SizeOf(typeof( sHeader ));
                            var fixdata = sFixData.Parse(data, fixOfs);
                            var varOfs = fixOfs + Marshal.SizeOf(typeof(sFixData));
                            var varData =  sVariableData.Parse(data, varOfs);

                            discoverPacket = new PacketGetReplyID(discoverHeader, fixdata, varData);
                            break;
                        }
                    case TelegramIDs.SetID:
                        {
                            var fixOffset = Marshal.SizeOf( typeof(sHeader) );
                            var fixdata = sFixData.Parse(data, fixOffset);
                            discoverPacket = new PacketSetID(discoverHeader, fixdata);
                            break;
                        }
                    case TelegramIDs.SetReplyID:
                        {
                            var fixOffset = Marshal.SizeOf( typeof(sHeader) );
                            var fixdata = sFixData.Parse(data, fixOffset);
                            discoverPacket = new PacketSetReplyID(discoverHeader, fixdata);
                            break;
                        }
                    default:
                        {
                            throw new NotSupportedException(discoverHeader.ID.ToString());
                        }
                }

                return discoverPacket;
            }

            protected Packet(sHeader header)
            {
                this.Header = header;
            }

            public sHeader Header { get; private set; }
        }

        /// <summary>
        /// A get request is the header alone, so its wire form is just the serialized header.
        /// </summary>
        internal sealed class PacketGetID : Packet
        {
            public PacketGetID( sHeader header)
                : base(header)
            {
            }

            public byte[] GetBytes()
            {
                return Header.GetBytes();
            }
        }

        /// <summary>
        /// Reply packets have no GetBytes, so this class can read them but not serialize them.
        /// </summary>
        internal sealed class PacketGetReplyID : Packet
        {
            public PacketGetReplyID(sHeader header, sFixData fixdata, sVariableData varData)
                : base(header)
            {
                this.FixData = fixdata;
                this.VarData = varData;
            }

            public sFixData FixData { get; private set; }

            public sVariableData VarData { get; private set; }
        }

        internal sealed class PacketSetID : Packet
        {
            public PacketSetID(sHeader header, sFixData fixdata)
                : base(header)
            {
                FixData = fixdata;
            }

            public sFixData FixData { get; private set; }

            /// <summary>
            /// The serialized header is followed directly by the 32 fixed bytes, both copied into
            /// one buffer of their combined length.
            /// </summary>
            public byte[] GetBytes()
            {
                var headerSerial = Header.GetBytes();
                var fixdataSerial = FixData.GetBytes();
                var buffer = new byte[headerSerial.Length + fixdataSerial.Length];

                Array.Copy(headerSerial, buffer, headerSerial.Length);
                Array.Copy(fixdataSerial, 0, buffer, headerSerial.Length, fixdataSerial.Length);

                return buffer;
            }
        }

        internal sealed class PacketSetReplyID : Packet
        {
            public PacketSetReplyID(sHeader header, sFixData fixdata)
                : base(header)
            {
                this.FixData = fixdata;
            }

            public sFixData FixData { get; private set; }
        }
    }
}
