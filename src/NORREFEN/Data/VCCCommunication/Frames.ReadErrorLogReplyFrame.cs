/*
 * Builds and parses the reply to an error-log read. The reply is a two-byte header, holding a
 * version byte and an entry count, followed by that many 12-byte ErrorLogEntry blocks. GetData
 * serializes each entry in list order. Deserialize checks the header and the total length first,
 * then decodes the entries one after another. Protocol version 0 throws in both directions.
 */
using System;
using System.Collections.Generic;
namespace NORREFEN.Data.VCCCommunication
{
    public class ReadErrorLogReplyFrame : Frame
    {
        private const Int32 HeaderSize = 2;
        public const Int32 FrameHeaderLength = 2;
        public Byte Version { get; set; }
        public List<ErrorLogEntry> ErrorLogEntries { get; internal set; }
        public ReadErrorLogReplyFrame() { ErrorLogEntries = new List<ErrorLogEntry>(); }
        internal override Byte[] GetData(Byte protocolVersion)
        {
            Boolean isProtocolV0 = protocolVersion == 0;
            if (isProtocolV0)
                throw new NotImplementedException();
            Int32 entryCollectionLength = ErrorLogEntries.Count * ErrorLogEntry.Length;
            // The two extra bytes are the version and count header.
            Byte[] returnValue = new Byte[2 + entryCollectionLength];
            Int32 idx = 0;
            returnValue[idx] = Version;
            idx++;
            // The count is stored in a single byte.
            returnValue[idx] = (Byte) ErrorLogEntries.Count;
            idx++;
            foreach (ErrorLogEntry entry in ErrorLogEntries)
            {
                Byte[] entryData = entry.Serialize(protocolVersion);
                Buffer.BlockCopy(entryData, 0, returnValue, idx, entryData.Length);
                idx += entryData.Length;
            }
            return returnValue;
        }
        internal static ReadErrorLogReplyFrame Deserialize(Byte[] data, Byte protocolVersion) { return ReadErrorLogReplyFrame.Deserialize(data, 0, protocolVersion); }
        internal static ReadErrorLogReplyFrame Deserialize(byte[] data, Int32 offset, Byte protocolVersion)
        {
            if (data == null) return null;
            if (data.Length - offset < ReadErrorLogReplyFrame.FrameHeaderLength) return null;
            Boolean isProtocolV0 = protocolVersion == 0;
            if (isProtocolV0)
                throw new NotImplementedException();
            Byte errType = data[offset];
            Byte errCount = data[offset + 1];
            // Only header version 1 is accepted; any other value returns null.
            if (errType != 1) return null;
            // Checks that every declared entry fits before any decoding starts. For example, a
            // count of 3 needs 2 + 3 * 12 = 38 bytes from offset.
            if (data.Length - offset < (ReadErrorLogReplyFrame.FrameHeaderLength + errCount * ErrorLogEntry.Length)) return null;
            offset += ReadErrorLogReplyFrame.FrameHeaderLength;
            ReadErrorLogReplyFrame returnValue = new ReadErrorLogReplyFrame();
            returnValue.Version = errType;
            for (Int32 count = 0; count < errCount; count++)
            {
                ErrorLogEntry entry = ErrorLogEntry.Deserialize(data, offset, protocolVersion);
                if (entry != null)
                    returnValue.ErrorLogEntries.Add(entry);
                // Advances by the fixed entry size, so each entry starts 12 bytes after the
                // previous one.
                offset += ErrorLogEntry.Length;
            }
            return returnValue;
        }
    }
}
