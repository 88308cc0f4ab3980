using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace RaceCon.DeviceLayer.Cpal
{
    /// <summary>
    /// One CAN frame as the Cpal driver hands it over: the payload sits packed in the 64-bit Data
    /// field (first byte lowest), Len tells how many of its bytes count. An extended identifier
    /// carries bit 31 in Id, as DBCFile.buildRawCANId sets it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct T_CAN_DATA
    {
        private const uint ExtendedFlag = 0x80000000u;

        public uint Id;
        public ulong Data;
        public T_CANKIND Kind;
        public uint Len;
        /// <summary>Driver time of the frame in microseconds since the driver was opened.</summary>
        public long Timestamp;

        public T_CAN_DATA(T_CANKIND kind, uint id, ulong data, uint len)
        {
            Kind = kind;
            Id = id;
            Data = data;
            Len = len;
            Timestamp = 0;
        }

        public bool IsExtendedId => (Id & ExtendedFlag) != 0;

        /// <summary>The first Len payload bytes (at most eight).</summary>
        public byte[] Bytes => BitConverter.GetBytes(Data).Take((int)Math.Min(Len, 8u)).ToArray();

        public string StrTimestamp => (Timestamp / 1000000.0).ToString("F6", CultureInfo.InvariantCulture);

        public string StrProtocol => (Kind & T_CANKIND.CCP) != 0 ? "CCP" : (Kind & T_CANKIND.DAQ) != 0 ? "DAQ" : "CAN";

        public string StrId => (Id & ~ExtendedFlag).ToString(IsExtendedId ? "X8" : "X3");

        public string StrData => string.Join(" ", Bytes.Select(b => b.ToString("X2")));

        public string StrAsciiData => new string(Bytes.Select(b => b >= 0x20 && b < 0x7F ? (char)b : '.').ToArray());

        /// <summary>
        /// One CAN log line in the columns of the log file's header (Kind;Date;Time;Protocol;Id;Ex;
        /// Data;ASCII;Sender), joined by the separator. The date is the day the line is written.
        /// </summary>
        public string toString(string separator)
        {
            bool isTx = (Kind & T_CANKIND.TX) != 0;
            return string.Join(separator, isTx ? "TX" : "RX", DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                StrTimestamp, StrProtocol, StrId, IsExtendedId ? "X" : string.Empty, StrData, StrAsciiData,
                isTx ? System.Windows.Forms.Application.ProductName : string.Empty);
        }
    }
}
