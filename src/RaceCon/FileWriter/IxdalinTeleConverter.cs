/*
 * Stores telemetry settings in a fixed-layout struct filled once by the constructor; ToBinary
 * writes it after the big-endian and byte-array conversions.
 */
using System.IO;
using System.Runtime.InteropServices;
using static RaceCon.Common.DLPToXML.ConfigBase;

namespace RaceCon.FileWriter {
    internal sealed class IxdalinTeleConverter : PLConverter {
        /// <summary>
        /// Because the field is readonly, the struct's fields can only be assigned inside the
        /// constructor.
        /// </summary>
        internal readonly IxdalinTeleType TeleType;

        internal IxdalinTeleConverter(
            uint baudrate,
            uint projectCode,
            ushort dataRate,
            byte pauseBetweenBlocks,
            byte softwareId) {
            TeleType.Baudrate = baudrate;
            TeleType.ProjectCode = projectCode;
            TeleType.DataRate = dataRate;
            TeleType.PauseBetweenBlocks = pauseBetweenBlocks;
            TeleType.SoftwareID = softwareId;
        }

        internal override void ToBinary(BinaryWriter bw) {
            bw.Write(ConvertToByteArray(ConvertToBigEndian(TeleType)));
        }

        /// <summary>
        /// Pack 2 lays out 4+4+2+2+2+1+1 = 16 bytes with no padding, matching GetSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal struct IxdalinTeleType {
            public uint Baudrate;
            public uint ProjectCode;
            public ushort DataRate;
            /// <summary>
            /// These are never assigned, so both stay zero in the written block.
            /// </summary>
            private ushort Future2;
            private ushort Future3;
            public byte PauseBetweenBlocks;
            public byte SoftwareID;

            internal static int GetSize() => 16;
        }
    }
}
