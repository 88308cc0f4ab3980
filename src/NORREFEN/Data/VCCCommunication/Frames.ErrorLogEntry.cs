/*
 * Encodes one error-log record as a fixed 12-byte block and decodes it again. The fields are two
 * 16-bit ids, a 4-byte timestamp, a 16-bit duration, an occurrence count and an active flag,
 * written in that order. Serialize and Deserialize use the same layout, so the offsets in one must
 * match the other. Protocol version 0 throws in both directions.
 */
using System;
namespace NORREFEN.Data.VCCCommunication
{
    public class ErrorLogEntry
    {
        /// <summary>
        /// 2 + 2 + 4 + 2 + 1 + 1 bytes, matching the offsets used in Serialize and Deserialize.
        /// </summary>
        internal const int Length = 12;
        private UInt16 m_LocationId;
        private UInt16 m_TypeId;
        private DateTime m_FirstOccurrenceTime;
        private Int32 m_Duration;
        private Byte m_Occurrences;
        private Boolean m_Active;
        public UInt16 LocationId { get { return m_LocationId; } set { m_LocationId = value; } }
        public UInt16 TypeId { get { return m_TypeId; } set { m_TypeId = value; } }
        public DateTime FirstOccurrenceTime { get { return m_FirstOccurrenceTime; } set { m_FirstOccurrenceTime = value; } }
        public Int32 Duration { get { return m_Duration; } set { m_Duration = value; } }
        public Byte Occurrences { get { return m_Occurrences; } set { m_Occurrences = value; } }
        public Boolean Active { get { return m_Active; } set { m_Active = value; } }
        internal Byte[] Serialize(Byte protocolVersion)
        {
            Byte[] returnValue = new Byte[ErrorLogEntry.Length];
            if (protocolVersion == 0)
                throw new NotImplementedException();
            Int32 idx = 0;
            Byte[] bytes = BitConverter.GetBytes(m_LocationId);
            Buffer.BlockCopy(bytes, 0, returnValue, idx, bytes.Length);
            idx += 2;
            bytes = BitConverter.GetBytes(m_TypeId);
            Buffer.BlockCopy(bytes, 0, returnValue, idx, bytes.Length);
            idx += 2;
            bytes = Conversions.DateTimeToTimeStampData(m_FirstOccurrenceTime);
            Buffer.BlockCopy(bytes, 0, returnValue, idx, bytes.Length);
            idx += 4;
            // Duration is held in milliseconds but sent as a count of tenths of a second. For
            // example, 2500 ms gives 2500 / 0.1 / 1000 = 25, and Deserialize turns 25 back into
            // 2500.
            bytes = BitConverter.GetBytes((UInt16) (m_Duration / 0.1 / 1000));
            Buffer.BlockCopy(bytes, 0, returnValue, idx, bytes.Length);
            idx += 2;
            returnValue[idx] = m_Occurrences;
            idx++;
            // Always writes exactly 1 or 0.
            returnValue[idx] = (Byte) (m_Active ? 1 : 0);
            return returnValue;
        }
        internal static ErrorLogEntry Deserialize(Byte[] data, Byte protocolVersion) { return Deserialize(data, 0, protocolVersion); }
        internal static ErrorLogEntry Deserialize(Byte[] data, Int32 offset, Byte Version)
        {
            if (data == null) return null;
            // Returns null when fewer than 12 bytes follow offset. The version check only runs
            // after this, so short data returns null even for version 0.
            if (data.Length - offset < ErrorLogEntry.Length) return null;
            if (Version == 0)
                throw new NotImplementedException();
            ErrorLogEntry returnValue = new ErrorLogEntry();
            returnValue.m_LocationId = BitConverter.ToUInt16(data, offset);
            offset += 2;
            returnValue.m_TypeId = BitConverter.ToUInt16(data, offset);
            offset += 2;
            returnValue.m_FirstOccurrenceTime = Conversions.TimeStampToDateTime(data, offset);
            offset += 4;
            returnValue.m_Duration = (Int32) (BitConverter.ToUInt16(data, offset) * 0.1 * 1000);
            offset += 2;
            returnValue.m_Occurrences = data[offset];
            offset++;
            // Tests only the lowest bit, so any odd byte counts as active.
            returnValue.m_Active = (data[offset] & 1) == 1;
            offset++;
            return returnValue;
        }
    }
}
