/*
 * Reply frame for a get-configs request: a two-byte synchronization sequence number followed by
 * serialized ConfigEntry records placed back to back. GetData sizes its buffer from each entry's
 * EntryDataLength and concatenates their bytes. FromFrameData reads the header, then parses
 * entries until the data runs out or one fails. A reply that carries only the header marks the end
 * of the transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORREFEN.Data.VCCCommunication
{
    public class GetConfigsReplyFrame : Frame
    {
        private const int StaticDataLength = sizeof(ushort);
        public const int FrameHeaderLength = sizeof(ushort);

        public ushort SynchronizationSequenceNumber { get; set; }
        public List<ConfigEntry> ConfigEntries { get; internal set; }

        public GetConfigsReplyFrame()
        {
            ConfigEntries = new List<ConfigEntry>();
        }

        internal override byte[] GetData(byte protocolVersion)
        {
            // The buffer is exactly the header plus every entry's length, so the copies below fill
            // it with no gaps.
            var entriesDataLength = ConfigEntries.Sum(e => e.EntryDataLength);
            var buffer = new byte[FrameHeaderLength + entriesDataLength];

            if (protocolVersion == 0)
            {
                buffer[0] = (byte)(SynchronizationSequenceNumber >> 8);
                buffer[1] = (byte)SynchronizationSequenceNumber;
            }
            else
            {
                var data = BitConverter.GetBytes(SynchronizationSequenceNumber);
                Buffer.BlockCopy(data, 0, buffer, 0, data.Length);
            }

            int index = FrameHeaderLength;
            foreach (var entry in ConfigEntries)
            {
                var entryData = entry.ToPartialConfigEntry(protocolVersion);
                Buffer.BlockCopy(entryData, 0, buffer, index, entryData.Length);
                index += entryData.Length;
            }
            return buffer;
        }

        internal static GetConfigsReplyFrame FromFrameData(byte[] data, byte protocolVersion) { return FromFrameData(data, 0, protocolVersion); }
        internal static GetConfigsReplyFrame FromFrameData(byte[] data, int offset, byte protocolVersion)
        {
            if ((data == null) || (data.Length - offset < StaticDataLength))
                return null;
            GetConfigsReplyFrame frame = new GetConfigsReplyFrame();
            if (protocolVersion == 0)
            {
                frame.SynchronizationSequenceNumber = (ushort)((data[offset] << 8) + data[offset + 1]);
            }
            else
            {
                frame.SynchronizationSequenceNumber = BitConverter.ToUInt16(data, offset);
            }
            offset += sizeof(ushort);

            // Continues only while more than four bytes remain, four being the minimum entry size;
            // a failed parse ends the loop and keeps the entries read so far.
            while (offset + ConfigEntry.StaticDataLength < data.Length)
            {
                ConfigEntry entry = ConfigEntry.FromPartialConfigEntry(data, offset, protocolVersion);
                if ((entry != null) && (entry.ConfigName != null))
                {
                    frame.ConfigEntries.Add(entry);
                    // Advances by the entry's size, e.g. 4 + 3 + 7 = 14 bytes for a 3-byte
                    // container name and a 7-byte config name.
                    offset += entry.EntryDataLength;
                }
                else
                    break;
            }
            return frame;
        }

        public static bool GetIsTerminationTelegram(Telegram telegram)
        {
            // True for a management reply of this frame type whose frame length is just the 2-byte
            // header, meaning it carries no config entries.
            return (telegram.Header.CommandGroup == CommandGroups.Management) &&
                (telegram.Header.Command == Commands.DataTransferOrGetConfigs) &&
                (telegram.Header.Direction == Directions.Reply) &&
                ((telegram.Frame != null) && (telegram.Frame is GetConfigsReplyFrame)) &&
                (telegram.Header.FrameLength == FrameHeaderLength);
        }
    }
}
