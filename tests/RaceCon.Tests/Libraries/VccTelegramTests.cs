using System.Collections.Generic;
using System.Linq;
using System.Net;
using NORREFEN.Data.VCCCommunication;
using NORREFEN.Data.VCCCommunication.FileManagement;
using Xunit;

namespace RaceCon.Tests.Libraries
{
    public class VccTelegramTests
    {
        /// <summary>
        /// Target node 0; the parse below expects this telegram to come back as a broadcast.
        /// </summary>
        private static Telegram NewTelegram(byte version, CommandGroups group, Commands command, Frame frame)
        {
            var telegram = new Telegram { Frame = frame };
            telegram.Header.ProtocolVersion = version;
            telegram.Header.CommandGroup = group;
            telegram.Header.Command = command;
            telegram.Header.ClusterNodeIdTarget = new ClusterNodeId(0);
            telegram.Header.ClusterNodeIdSource = new ClusterNodeId(0x0102);
            telegram.Header.ClusterId = 0x1234;
            return telegram;
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void DataTransferTelegramRoundTrips(byte version)
        {
            // 258 is 0x0102, so both bytes of the sequence number matter.
            var frame = new SynchronizedDataTransferFrame { SequenceNumber = 258 };
            frame.ConnectorEntries.Add(ConnectorEntry.FromData(0x010203, 42, version));
            frame.ConnectorEntries.Add(ConnectorEntry.FromData(7, "gear", version));
            frame.ConnectorEntries.Add(ConnectorEntry.FromData(5, true));
            var bytes = NewTelegram(version, CommandGroups.Data, Commands.DataTransferOrGetConfigs, frame).GetBytes();

            var sender = IPAddress.Parse("127.0.0.1");
            var parsed = Telegram.Parse(bytes, sender);

            Assert.Equal(version, parsed.Header.ProtocolVersion);
            Assert.Equal(Commands.DataTransferOrGetConfigs, parsed.Header.Command);
            Assert.Equal(0x1234, parsed.Header.ClusterId);
            Assert.Equal(0x0102, parsed.Header.ClusterNodeIdSource.Id);
            // The source address comes from the sender passed to Parse, not from the bytes.
            Assert.Equal(sender, parsed.Header.ClusterNodeIdSource.Address);
            Assert.True(parsed.Header.IsBroadcastTelegram);
            var back = Assert.IsType<SynchronizedDataTransferFrame>(parsed.Frame);
            Assert.Equal(258, back.SequenceNumber);
            // Entries are written ordered by connector id.
            Assert.Equal(new[] { 5, 7, 0x010203 }, back.ConnectorEntries.Select(e => e.ConnectorId));
            Assert.True(back.ConnectorEntries[0].GetData<bool>(version));
            // The string's raw bytes must match a fresh encoding for the same version.
            Assert.Equal(ConnectorEntry.FromData(7, "gear", version).Data, back.ConnectorEntries[1].Data);
            Assert.Equal("gear", back.ConnectorEntries[1].GetData<string>(version));
            Assert.Equal(42, back.ConnectorEntries[2].GetData<int>(version));
        }

        [Fact]
        public void NextFreeConfigTripleSkipsNumbersInUseInAnyOrder()
        {
            // Numbers 001 and 002 are taken, listed out of order, so the next free one is 003.
            var entries = new List<ConfigEntry> { new ConfigEntry(1, "FBCFG002.CFG", "b"), new ConfigEntry(1, "FBCFG001.CFG", "a") };
            Assert.Equal("FBCFG003", ConfigTriple.GetNextFreeConfigTripleName(entries, "c", 1));
        }

        [Fact]
        public void VersionZeroWritesBigEndianHeaderAndFrame()
        {
            var bytes = NewTelegram(0, CommandGroups.Data, Commands.HeartbeatOrIdentify, new HeartbeatFrame { SequenceNumber = 0x0A0B }).GetBytes();

            // Source 0x0102, cluster 0x1234 and sequence 0x0A0B each appear high byte first; the
            // whole heartbeat telegram is 14 bytes.
            Assert.Equal(new byte[] { 0, 0x00, 0, 0, 0x01, 0x02, 0x12, 0x34, 0, 2, 0, 0, 0x0A, 0x0B }, bytes);
            Assert.Equal(0x0A0B, Assert.IsType<HeartbeatFrame>(Telegram.Parse(bytes, null).Frame).SequenceNumber);
        }

        [Fact]
        public void FrameOfWrongLengthOrShortTelegramIsRejected()
        {
            var bytes = NewTelegram(1, CommandGroups.Data, Commands.HeartbeatOrIdentify, new HeartbeatFrame()).GetBytes();
            var longer = bytes.Concat(new byte[] { 0 }).ToArray();

            // One trailing byte leaves the header readable but the frame length wrong, so only the
            // frame is dropped.
            var parsed = Telegram.Parse(longer, null);
            Assert.NotNull(parsed);
            Assert.Null(parsed.Frame);
            // Cut to eleven bytes there is no telegram at all.
            Assert.Null(Telegram.Parse(bytes.Take(11).ToArray(), null));
        }
    }
}
