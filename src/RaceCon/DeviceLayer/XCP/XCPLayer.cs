namespace RaceCon.DeviceLayer.XCP
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Threading;

    using RaceCon.A2L;
    using RaceCon.FileWriter;

    using CmdCodes = RaceCon.A2L.XCPConfiguration.CmdCodes;

    /// <summary>
    /// XCP master: builds the command packets (CTO), sends them through the transport, waits for
    /// the response and reads it; hands data acquisition packets (DTO) on to OnDAQReceived.
    /// Multi-byte parameters go in the slave's byte order, which CONNECT reports.
    /// </summary>
    public sealed class XCPLayer : IDisposable
    {
        /// <summary>Mode byte of CONNECT.</summary>
        public enum SpeedMode : byte
        {
            NORMAL_SPEED = 0x00,
            USER_DEFINED = 0x01
        }

        /// <summary>Stages of a flash programming run, as shown to the user.</summary>
        public enum PrgStage
        {
            [Description("Connecting")] Connect,
            [Description("Unlocking")] Unlock,
            [Description("Erasing")] Clear,
            [Description("Programming")] Program,
            [Description("Resetting")] Reset,
            [Description("Done")] Done
        }

        public class ProgressEventArgs : EventArgs
        {
            public ProgressEventArgs(uint transferMax)
            {
                TransferMax = transferMax;
            }

            public uint TransferMax { get; }
            public uint Transferred { get; set; }

            /// <summary>Set by a handler to stop the transfer after the current packet.</summary>
            public bool Cancel { get; set; }

            /// <summary>
            /// 64-bit product so large transfers cannot overflow; capped at 100 and 0 when nothing
            /// is expected, e.g. 1500 of 6000 gives 25.
            /// </summary>
            public int PercentTranferred => TransferMax == 0 ? 0 : (int)Math.Min(100, Transferred * 100UL / TransferMax);
        }

        public sealed class PrgProgressEventArgs : ProgressEventArgs
        {
            public PrgProgressEventArgs(uint transferMax, PrgStage stage)
                : base(transferMax)
            {
                Stage = stage;
            }

            public PrgStage Stage { get; set; }
        }

        /// <summary>A command that failed: the slave's error code, or TIMEOUT/SEND_FAILED of the transport.</summary>
        public sealed class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(CmdCodes cmd, CMDResult result, IList<byte> additionalData)
            {
                Cmd = cmd;
                Result = result;
                AdditionalData = additionalData;
            }

            public CmdCodes Cmd { get; }
            public CMDResult Result { get; }
            public IList<byte> AdditionalData { get; }
        }

        /// <summary>A gap in the transport's packet counter: packets were lost.</summary>
        public sealed class QualityEventArgs : EventArgs
        {
            public bool IsDAQ { get; set; }
            public ushort ExpectedCtr { get; set; }
            public ushort ReceivedCtr { get; set; }
        }

        /// <summary>One packet sent or received, for the XCP log.</summary>
        public sealed class LogEntry
        {
            public LogEntry(bool isSent, Frame frame, IDataProvider provider)
            {
                IsSent = isSent;
                Frame = frame;
                Provider = provider;
            }

            public bool IsSent { get; }
            public Frame Frame { get; }
            public IDataProvider Provider { get; }

            public string StrKind => IsSent ? "TX" : "RX";
            public string StrTimestamp => Frame.Received.ToString("HH:mm:ss.fff");
            public string StrSender => IsSent ? Provider.Src : Provider.Dst;
            /// <summary>
            /// Bytes after the transport header.
            /// </summary>
            public string StrLen => (Frame.Data.Length - Frame.Offset).ToString();

            /// <summary>The transport's packet counter, where the transport has one.</summary>
            public string StrCtr => Frame.Offset >= 2 ? (Frame.Data[Frame.Offset - 2] | Frame.Data[Frame.Offset - 1] << 8).ToString() : string.Empty;

            /// <summary>The command a sent packet carries; RES, ERR, EV, SERV or the ODT number of a received one.</summary>
            public string StrType
            {
                get
                {
                    if (IsSent)
                        return ((XCPConfiguration.CmdCodes)Frame.PID).ToString();
                    switch (Frame.PID)
                    {
                        case Frame.PID_RES: return "RES";
                        case Frame.PID_ERR: return "ERR";
                        case Frame.PID_EV: return "EV";
                        case Frame.PID_SERV: return "SERV";
                        default: return "DAQ " + Frame.PID;
                    }
                }
            }

            /// <summary>
            /// The PID byte is left out of the payload.
            /// </summary>
            public string StrPayLoad => BitConverter.ToString(Frame.Packet.Skip(1).ToArray()).Replace('-', ' ');
            /// <summary>
            /// Bytes outside printable ASCII show as '.'.
            /// </summary>
            public string StrAscii => new string(Frame.Packet.Skip(1).Select(b => b >= 0x20 && b < 0x7F ? (char)b : '.').ToArray());

            public string ToCSVString(char separator)
            {
                return string.Join(separator.ToString(), StrKind, StrTimestamp, StrSender, StrLen, StrCtr, StrType, StrPayLoad, StrAscii);
            }
        }

        public sealed class LogEventArgs : EventArgs
        {
            public LogEventArgs(LogEntry entry)
            {
                Entry = entry;
            }

            public LogEntry Entry { get; }
        }

        /// <summary>Block transfer settings: master block mode sends DOWNLOAD_NEXT without waiting, slave block mode answers an UPLOAD with several packets.</summary>
        public sealed class BlockModeSettings
        {
            public ComModePgm Mode;
            public int MaxCTO;
            public byte MaxBS;
            public byte MinST;
            public byte QueueSize;
            public bool Incremental;
        }

        /// <summary>Every packet of every XCP connection.</summary>
        public static event EventHandler<LogEventArgs> LogEvent;

        public event EventHandler<QualityEventArgs> OnQualityChanged;
        public event EventHandler<ErrorEventArgs> OnErrorReceived;
        public event EventHandler<DataArgs> OnDAQReceived;
        public event EventHandler<ProgressEventArgs> ReadWriteProgress;

        /// <summary>
        /// Milliseconds.
        /// </summary>
        private const int DefaultTimeout = 1000;

        private readonly XCPConfiguration mConfig;
        private readonly IDataProvider mProvider;
        private readonly BlockingCollection<Frame> mResponses = new BlockingCollection<Frame>();
        private readonly object mCmdSync = new object();
        private int? mLastResCtr;
        private int? mLastDaqCtr;
        private uint mLostPackets;

        public XCPLayer(XCPConfiguration config, IDataProvider provider)
        {
            mConfig = config;
            mProvider = provider;
            // These defaults hold only until CONNECT reports the slave's sizes.
            MaxCTO = config.MaxCto > 0 ? config.MaxCto : 8;
            MaxDTO = config.MaxDto > 0 ? config.MaxDto : 8;
            mProvider.OnReceived += OnReceived;
        }

        public bool IsConnected { get; private set; }

        /// <summary>True when the slave sends multi-byte values most significant byte first.</summary>
        public bool ChangeEndianess { get; private set; }

        public int MaxCTO { get; set; }
        public int MaxDTO { get; set; }

        public BlockModeSettings BlockMode { get; } = new BlockModeSettings();

        /// <summary>Packets lost so far, by the transport's counter.</summary>
        public uint Tracker => mLostPackets;

        /// <summary>
        /// Entries are milliseconds; a missing or zero entry gives 1000. Used as 0 for commands, 1
        /// for BUILD_CHECKSUM, 2 for PROGRAM_START, 3 for PROGRAM_CLEAR and 4 for PROGRAM and
        /// PROGRAM_RESET.
        /// </summary>
        private int Timeout(int index)
        {
            var t = mConfig.Timeouts;
            return t != null && t.Length > index && t[index] > 0 ? (int)t[index] : DefaultTimeout;
        }

        #region Transport

        /// <summary>
        /// Responses are queued for the waiting command and DAQ packets raised once per batch;
        /// other packets are only logged and counted.
        /// </summary>
        private void OnReceived(object sender, DataArgs e)
        {
            List<Frame> daq = null;
            foreach (var frame in e.Frames)
            {
                LogEvent?.Invoke(this, new LogEventArgs(new LogEntry(false, frame, mProvider)));
                // PIDs below PID_SERV are treated as ODT numbers of DAQ packets.
                var isDaq = frame.PID < Frame.PID_SERV;
                CheckCounter(frame, isDaq);
                if (frame.IsResponse)
                    mResponses.Add(frame);
                else if (isDaq)
                    (daq ??= new List<Frame>()).Add(frame);
            }
            if (daq != null)
                OnDAQReceived?.Invoke(this, new DataArgs(daq));
        }

        /// <summary>On transports with a counter (the two bytes before the packet), a jump means lost packets.</summary>
        private void CheckCounter(Frame frame, bool isDaq)
        {
            // Only a four-byte transport header carries a counter; responses and DAQ keep separate
            // counters.
            if (mProvider.PayloadOffset < 4 || frame.Offset < 2)
                return;
            int ctr = frame.Data[frame.Offset - 2] | frame.Data[frame.Offset - 1] << 8;
            ref int? last = ref isDaq ? ref mLastDaqCtr : ref mLastResCtr;
            if (last.HasValue)
            {
                // The cast wraps, so after 65535 the expected value is 0.
                var expected = (ushort)(last.Value + 1);
                if (expected != ctr)
                {
                    // Counted modulo 16 bits, e.g. expected 10 and received 13 count 3 lost
                    // packets.
                    mLostPackets += (uint)(ushort)(ctr - expected);
                    OnQualityChanged?.Invoke(this, new QualityEventArgs { IsDAQ = isDaq, ExpectedCtr = expected, ReceivedCtr = (ushort)ctr });
                }
            }
            // The first packet after CONNECT only sets the baseline.
            last = ctr;
        }

        private void Put16(List<byte> p, ushort value)
        {
            // E.g. 0x1234 goes out as 34 12, or as 12 34 for a big-endian slave.
            if (ChangeEndianess) { p.Add((byte)(value >> 8)); p.Add((byte)value); }
            else { p.Add((byte)value); p.Add((byte)(value >> 8)); }
        }

        private void Put32(List<byte> p, uint value)
        {
            // E.g. 0x12345678 goes out as 78 56 34 12, or 12 34 56 78.
            if (ChangeEndianess) { Put16(p, (ushort)(value >> 16)); Put16(p, (ushort)value); }
            else { Put16(p, (ushort)value); Put16(p, (ushort)(value >> 16)); }
        }

        private bool SendOnly(List<byte> packet, uint idOffset)
        {
            Frame sent;
            try
            {
                // Any exception from the transport counts as a failed send; only packets actually
                // sent are logged.
                sent = mProvider.Send(packet, mConfig, idOffset);
            }
            catch (Exception)
            {
                sent = null;
            }
            if (sent != null)
                LogEvent?.Invoke(this, new LogEventArgs(new LogEntry(true, sent, mProvider)));
            return sent != null;
        }

        private CMDResult Fail(CmdCodes cmd, CMDResult result, IList<byte> additionalData, bool report)
        {
            // Results below OK are always raised; others only when report is set.
            if (report || result < CMDResult.OK)
                OnErrorReceived?.Invoke(this, new ErrorEventArgs(cmd, result, additionalData));
            return result;
        }

        /// <summary>Waits for the next response packet; a negative response comes back as its error.</summary>
        private CMDResult Receive(CmdCodes cmd, out byte[] packet, int timeout, bool reportError)
        {
            packet = null;
            if (!mResponses.TryTake(out var frame, timeout))
                return Fail(cmd, CMDResult.TIMEOUT, null, reportError);
            packet = frame.Packet;
            if (frame.Result != CMDResult.OK)
                return Fail(cmd, frame.Result, packet.Skip(2).ToList(), reportError);
            return CMDResult.OK;
        }

        /// <summary>Sends one command and waits for its response (positive: PID 0xFF, error: 0xFE).</summary>
        private CMDResult Command(CmdCodes cmd, IEnumerable<byte> parameters, out byte[] response, int timeout = -1, uint idOffset = 0, bool reportError = true)
        {
            response = null;
            var packet = new List<byte> { (byte)cmd };
            if (parameters != null)
                packet.AddRange(parameters);
            // One command at a time; a response is matched to its command only by arriving next.
            lock (mCmdSync)
            {
                // Drains answers left over, e.g. a late reply to a timed-out command, so they are
                // not taken as this command's response.
                while (mResponses.TryTake(out _)) { }
                if (!SendOnly(packet, idOffset))
                    return Fail(cmd, CMDResult.SEND_FAILED, null, reportError);
                // A negative timeout means the configured command timeout.
                return Receive(cmd, out response, timeout < 0 ? Timeout(0) : timeout, reportError);
            }
        }

        private CMDResult Command(CmdCodes cmd, params byte[] parameters) => Command(cmd, parameters, out _);

        private CMDResult CommandWith(CmdCodes cmd, Action<List<byte>> build, out byte[] response, int timeout = -1)
        {
            var p = new List<byte>();
            build(p);
            return Command(cmd, p, out response, timeout);
        }

        private CMDResult CommandWith(CmdCodes cmd, Action<List<byte>> build) => CommandWith(cmd, build, out _);

        /// <summary>A command with free parameters whose response reports a data length (diagnostic services over USER_CMD).</summary>
        public CMDResult Send(out RespGetMsdInfo response, CmdCodes cmd, IList<byte> data, int timeout = -1, uint idOffset = 0, bool reportError = true)
        {
            response = null;
            var res = Command(cmd, data, out var packet, timeout, idOffset, reportError);
            if (res == CMDResult.OK)
                response = packet.Length >= 8 ? RespGetMsdInfo.Parse(packet, ChangeEndianess) : new RespGetMsdInfo();
            return res;
        }

        #endregion

        #region Session

        public CMDResult Connect(out RespConnect response, SpeedMode mode = SpeedMode.NORMAL_SPEED)
        {
            response = null;
            var res = Command(CmdCodes.CONNECT, new[] { (byte)mode }, out var packet);
            if (res != CMDResult.OK)
                return res;
            response = RespConnect.Parse(packet);
            // Byte order must be known before any later multi-byte parameter is built.
            ChangeEndianess = response.BigEndian;
            // The slave's sizes replace the configured ones for the rest of the session.
            MaxCTO = response.MaxCTO;
            MaxDTO = response.MaxDTO;
            // A new session starts fresh counter baselines, so counters from before are not taken
            // as a gap.
            mLastResCtr = mLastDaqCtr = null;
            IsConnected = true;
            return res;
        }

        public CMDResult Disconnect()
        {
            // Sent only when connected; the layer counts as disconnected even when DISCONNECT
            // fails.
            var res = IsConnected ? Command(CmdCodes.DISCONNECT) : CMDResult.OK;
            IsConnected = false;
            return res;
        }

        public CMDResult GetStatus(out RespGetStatus response)
        {
            response = null;
            var res = Command(CmdCodes.GET_STATUS, null, out var packet);
            if (res == CMDResult.OK)
                response = RespGetStatus.Parse(packet, ChangeEndianess);
            return res;
        }

        public CMDResult GetCommModeInfo(out RespGetCommModeInfo response)
        {
            response = null;
            var res = Command(CmdCodes.GET_COMM_MODE_INFO, null, out var packet);
            if (res == CMDResult.OK)
                response = RespGetCommModeInfo.Parse(packet);
            return res;
        }

        /// <summary>The identification as text: in the response when the slave puts it there, else uploaded from the MTA the slave set.</summary>
        public CMDResult GetID(out RespGetID response, out string id, GetIDMode mode)
        {
            response = null;
            id = string.Empty;
            var res = Command(CmdCodes.GET_ID, new[] { (byte)mode }, out var packet);
            if (res != CMDResult.OK)
                return res;
            response = RespGetID.Parse(packet, ChangeEndianess);
            if (response.Length == 0)
                return res;
            byte[] data;
            // Bit 0 of the mode: the ID follows in the response from byte 8, e.g. a length of 5
            // needs a packet of at least 13 bytes.
            if ((response.Mode & 0x01) != 0 && packet.Length >= 8 + response.Length)
            {
                data = packet.Skip(8).Take((int)response.Length).ToArray();
            }
            else
            {
                data = new byte[response.Length];
                // Length 0 reads the whole buffer, from the MTA the slave set.
                res = ReadData(data, 0, 0);
            }
            // Trailing NULs are cut.
            id = Encoding.ASCII.GetString(data).TrimEnd('\0');
            return res;
        }

        public CMDResult SetRequest(SETRequestMode mode, ushort sessionConfigurationId)
            => CommandWith(CmdCodes.SET_REQUEST, p => { p.Add((byte)mode); Put16(p, sessionConfigurationId); });

        /// <summary>
        /// Seed and key for each of the requested resources that the slave protects: the seed (in
        /// several parts when longer than one packet) goes to the seed-and-key library, the key
        /// back to the slave in UNLOCK packets. False when a resource stays locked.
        /// </summary>
        public bool Unlock(XcpSakWrapper sak, ResourceType sections)
        {
            if (GetStatus(out var status) != CMDResult.OK)
                return false;
            // Resources are unlocked one by one, in this fixed order.
            foreach (ResourceType resource in new[] { ResourceType.CAL_PAG, ResourceType.DAQ, ResourceType.STIM, ResourceType.PGM })
            {
                if ((sections & resource) == 0 || (status.ProtectionState & resource) == 0)
                    continue;
                var seed = new List<byte>();
                // Mode 0 asks for the first part of the seed, mode 1 for the rest; byte 1 of the
                // response is the seed length still remaining.
                var res = Command(CmdCodes.GET_SEED, new byte[] { 0, (byte)resource }, out var packet);
                while (res == CMDResult.OK)
                {
                    int remaining = packet[1];
                    seed.AddRange(packet.Skip(2).Take(Math.Min(remaining, packet.Length - 2)));
                    // E.g. a 10-byte seed with 8-byte packets: the first response carries 6 bytes
                    // with 10 remaining, the second 4 with 4 remaining.
                    if (remaining <= packet.Length - 2)
                        break;
                    res = Command(CmdCodes.GET_SEED, new byte[] { 1, (byte)resource }, out packet);
                }
                if (res != CMDResult.OK)
                    return false;
                if (seed.Count == 0)
                    continue; // already unlocked
                var key = sak.getKey(resource, seed.ToArray());
                if (!key.IsValid || key.Key == null)
                    return false;
                int sent = 0;
                do
                {
                    int n = Math.Min(key.Key.Length - sent, MaxCTO - 2);
                    // Each UNLOCK starts with the key length still remaining, e.g. a 10-byte key
                    // with MaxCTO 8 is sent as 10 plus 6 bytes, then 4 plus 4.
                    var p = new List<byte> { (byte)(key.Key.Length - sent) };
                    p.AddRange(key.Key.Skip(sent).Take(n));
                    res = Command(CmdCodes.UNLOCK, p, out packet);
                    if (res != CMDResult.OK)
                        return false;
                    sent += n;
                } while (sent < key.Key.Length);
                // Byte 1 of the last UNLOCK response is the protection status; a bit still set
                // means the resource stayed locked.
                if ((packet[1] & (byte)resource) != 0)
                    return false;
            }
            return true;
        }

        #endregion

        #region Memory

        public CMDResult SetMTA(byte addressExtension, uint address)
            => CommandWith(CmdCodes.SET_MTA, p => { p.Add(0); p.Add(0); p.Add(addressExtension); Put32(p, address); });

        /// <summary>
        /// Writes data at address (uint.MaxValue: at the current MTA) in DOWNLOAD packets, or in
        /// master blocks of DOWNLOAD and DOWNLOAD_NEXT when block mode is on. Reports progress;
        /// a handler's Cancel ends the transfer after the current packet.
        /// </summary>
        public CMDResult WriteData(byte[] data, uint address, byte addressExtension = 0, ProgressEventArgs progress = null)
        {
            CMDResult res;
            if (address != uint.MaxValue && (res = SetMTA(addressExtension, address)) != CMDResult.OK)
                return res;
            // A DOWNLOAD packet spends one byte on the PID and one on the count.
            int perPacket = MaxCTO - 2;
            int offset = 0;
            var useBlocks = (BlockMode.Mode & ComModePgm.MasterBlockMode) != 0 && BlockMode.MaxBS > 1;
            while (offset < data.Length)
            {
                // The count byte limits a block to 255; e.g. MaxCTO 8 with MaxBS 10 gives 60 bytes
                // per block, without block mode 6.
                int block = Math.Min(data.Length - offset, Math.Min(255, perPacket * (useBlocks ? BlockMode.MaxBS : 1)));
                res = DownloadBlock(data, offset, block, perPacket);
                if (res != CMDResult.OK)
                    return res;
                offset += block;
                // A cancel ends the loop but still returns OK after a partial write.
                if (Progress(progress, (uint)block))
                    break;
            }
            return CMDResult.OK;
        }

        private CMDResult DownloadBlock(byte[] data, int offset, int length, int perPacket)
        {
            lock (mCmdSync)
            {
                while (mResponses.TryTake(out _)) { }
                int sent = 0;
                var cmd = CmdCodes.DOWNLOAD;
                while (sent < length)
                {
                    int n = Math.Min(length - sent, perPacket);
                    // Each packet carries the bytes still left in the block, e.g. a block of 20 at
                    // 6 per packet sends 20, 14, 8, 2.
                    var packet = new List<byte> { (byte)cmd, (byte)(length - sent) };
                    packet.AddRange(data.Skip(offset + sent).Take(n));
                    if (!SendOnly(packet, 0))
                        return Fail(cmd, CMDResult.SEND_FAILED, null, true);
                    sent += n;
                    cmd = CmdCodes.DOWNLOAD_NEXT;
                    if (sent < length && BlockMode.MinST > 0)
                        Thread.Sleep(Math.Max(1, BlockMode.MinST / 10)); // MinST counts 100 µs
                }
                // One response per block, after the last packet; cmd then names the command that
                // packet used.
                return Receive(cmd, out _, Timeout(0), true);
            }
        }

        /// <summary>
        /// Reads into buffer from offset (length 0: to its end) at the current MTA with UPLOAD; in
        /// slave block mode one UPLOAD is answered with several packets.
        /// </summary>
        public CMDResult ReadData(byte[] buffer, uint offset, int length, ProgressEventArgs progress = null)
        {
            // Length 0 reads from offset to the end of the buffer.
            if (length == 0)
                length = buffer.Length - (int)offset;
            // An UPLOAD response spends one byte on the PID.
            int perPacket = MaxCTO - 1;
            var slaveBlocks = (BlockMode.Mode & ComModePgm.SlaveBlockMode) != 0;
            int done = 0;
            while (done < length)
            {
                int n = Math.Min(length - done, slaveBlocks ? 255 : perPacket);
                // Held across the follow-up packets so no other command interleaves; Command takes
                // the same lock again, which the lock allows on the same thread.
                lock (mCmdSync)
                {
                    var res = Command(CmdCodes.UPLOAD, new[] { (byte)n }, out var packet);
                    int got = 0;
                    while (res == CMDResult.OK)
                    {
                        // Bytes beyond the requested count in a packet are ignored.
                        int part = Math.Min(n - got, packet.Length - 1);
                        Array.Copy(packet, 1, buffer, offset + done + got, part);
                        got += part;
                        if (got >= n)
                            break;
                        // In slave block mode the rest of the data arrives without another
                        // command.
                        res = Receive(CmdCodes.UPLOAD, out packet, Timeout(0), true);
                    }
                    if (res != CMDResult.OK)
                        return res;
                }
                done += n;
                if (Progress(progress, (uint)n))
                    break;
            }
            return CMDResult.OK;
        }

        private bool Progress(ProgressEventArgs progress, uint step)
        {
            if (progress == null)
                return false;
            // Transferred accumulates over the caller's object for the whole transfer.
            progress.Transferred += step;
            ReadWriteProgress?.Invoke(this, progress);
            return progress.Cancel;
        }

        public CMDResult BuildChecksum(out RespBuildChecksum response, out uint checksum, uint size)
        {
            response = null;
            checksum = 0;
            // Three reserved bytes, then the block size, with its own timeout.
            var res = CommandWith(CmdCodes.BUILD_CHECKSUM, p => { p.Add(0); p.Add(0); p.Add(0); Put32(p, size); }, out var packet, Timeout(1));
            if (res != CMDResult.OK)
                return res;
            response = RespBuildChecksum.Parse(packet, ChangeEndianess);
            checksum = response.Checksum;
            return res;
        }

        #endregion

        #region Pages

        public CMDResult SetCalPage(CALPageMode mode, byte segment, byte page) => Command(CmdCodes.SET_CAL_PAGE, (byte)mode, segment, page);

        public CMDResult GetPAGProcInfo(out RespGetPAGProcInfo response)
        {
            response = null;
            var res = Command(CmdCodes.GET_PAG_PROCESSOR_INFO, null, out var packet);
            if (res == CMDResult.OK)
                response = RespGetPAGProcInfo.Parse(packet);
            return res;
        }

        public CMDResult SetSegmentMode(PAGProperties mode, byte segment) => Command(CmdCodes.SET_SEGMENT_MODE, (byte)mode, segment);

        public CMDResult CopyCALPage(byte sourceSegment, byte sourcePage, byte destinationSegment, byte destinationPage)
            => Command(CmdCodes.COPY_CAL_PAGE, sourceSegment, sourcePage, destinationSegment, destinationPage);

        #endregion

        #region Data acquisition

        public CMDResult FreeDAQ() => Command(CmdCodes.FREE_DAQ);

        /// <summary>
        /// The first byte of these DAQ commands is reserved.
        /// </summary>
        public CMDResult AllocDAQ(ushort count) => CommandWith(CmdCodes.ALLOC_DAQ, p => { p.Add(0); Put16(p, count); });

        public CMDResult AllocODT(ushort daq, byte count) => CommandWith(CmdCodes.ALLOC_ODT, p => { p.Add(0); Put16(p, daq); p.Add(count); });

        public CMDResult AllocODTEntry(ushort daq, byte odt, byte count) => CommandWith(CmdCodes.ALLOC_ODT_ENTRY, p => { p.Add(0); Put16(p, daq); p.Add(odt); p.Add(count); });

        public CMDResult ClearDAQList(ushort daq) => CommandWith(CmdCodes.CLEAR_DAQ_LIST, p => { p.Add(0); Put16(p, daq); });

        public CMDResult SetDAQPtr(ushort daq, byte odt, byte entry) => CommandWith(CmdCodes.SET_DAQ_PTR, p => { p.Add(0); Put16(p, daq); p.Add(odt); p.Add(entry); });

        public CMDResult WriteDAQ(byte bitOffset, byte size, byte addressExtension, uint address)
            => CommandWith(CmdCodes.WRITE_DAQ, p => { p.Add(bitOffset); p.Add(size); p.Add(addressExtension); Put32(p, address); });

        public CMDResult SetDAQListMode(ushort daq, ushort eventChannel, DAQListMode mode, byte priority, byte prescaler)
            => CommandWith(CmdCodes.SET_DAQ_LIST_MODE, p => { p.Add((byte)mode); Put16(p, daq); Put16(p, eventChannel); p.Add(prescaler); p.Add(priority); });

        public CMDResult StartStopDAQList(out RespStartStopDAQList response, ushort daq, XCPDAQ_MODE mode)
        {
            response = null;
            var res = CommandWith(CmdCodes.START_STOP_DAQ_LIST, p => { p.Add((byte)mode); Put16(p, daq); }, out var packet);
            if (res == CMDResult.OK)
                response = RespStartStopDAQList.Parse(packet);
            return res;
        }

        public CMDResult StartStopSync(XCPDAQ_MODE mode) => Command(CmdCodes.START_STOP_SYNCH, (byte)mode);

        public CMDResult GetDAQClock(out RespGetDAQClock response)
        {
            response = null;
            var res = Command(CmdCodes.GET_DAQ_CLOCK, null, out var packet);
            if (res == CMDResult.OK)
                response = RespGetDAQClock.Parse(packet);
            return res;
        }

        public CMDResult GetDAQListInfo(out RespGetDAQListInfo response, ushort daq)
        {
            response = null;
            var res = CommandWith(CmdCodes.GET_DAQ_LIST_INFO, p => { p.Add(0); Put16(p, daq); }, out var packet);
            if (res == CMDResult.OK)
                response = RespGetDAQListInfo.Parse(packet, ChangeEndianess);
            return res;
        }

        #endregion

        #region Programming

        /// <summary>
        /// Flashes the segments: connect, unlock PGM when a seed-and-key library is given,
        /// PROGRAM_START, then per segment PROGRAM_CLEAR and PROGRAM packets, the closing empty
        /// PROGRAM and, when reset is set, PROGRAM_RESET. Errors reach onError, progress and the
        /// stage onProgress; a handler's Cancel stops after the current packet.
        /// </summary>
        public bool Program(EventHandler<ErrorEventArgs> onError, EventHandler<PrgProgressEventArgs> onProgress,
            IEnumerable<MemorySegment> segments, XcpSakWrapper sak, SpeedMode speed, bool reset)
        {
            var segs = segments.ToList();
            var progress = new PrgProgressEventArgs((uint)segs.Sum(s => (long)s.Size), PrgStage.Connect);
            // False once a handler has set Cancel.
            bool Stage(PrgStage stage)
            {
                progress.Stage = stage;
                onProgress?.Invoke(this, progress);
                return !progress.Cancel;
            }

            // onError is attached only for this run and removed even when an exception ends it.
            OnErrorReceived += onError;
            try
            {
                // Connects only when not already connected.
                if (!Stage(PrgStage.Connect) || (!IsConnected && Connect(out _, speed) != CMDResult.OK))
                    return false;
                // Only PGM is unlocked, and only when a seed-and-key library is given.
                if (sak != null && (!Stage(PrgStage.Unlock) || !Unlock(sak, ResourceType.PGM)))
                    return false;
                if (Command(CmdCodes.PROGRAM_START, null, out _, Timeout(2)) != CMDResult.OK)
                    return false;
                foreach (var seg in segs)
                {
                    if (!Stage(PrgStage.Clear)
                        || SetMTA(0, seg.Address) != CMDResult.OK
                        || CommandWith(CmdCodes.PROGRAM_CLEAR, p => { p.Add(0); p.Add(0); p.Add(0); Put32(p, seg.Size); }, out _, Timeout(3)) != CMDResult.OK)
                        return false;
                    // The MTA is set again so programming starts at the segment address.
                    if (!Stage(PrgStage.Program) || SetMTA(0, seg.Address) != CMDResult.OK)
                        return false;
                    var data = seg.getDataBytes(0, seg.Size);
                    for (int offset = 0; offset < data.Length;)
                    {
                        // Here the count byte is this packet's own length, unlike DOWNLOAD's
                        // remaining count.
                        int n = Math.Min(data.Length - offset, MaxCTO - 2);
                        var p = new List<byte> { (byte)n };
                        p.AddRange(data.Skip(offset).Take(n));
                        if (Command(CmdCodes.PROGRAM, p, out _, Timeout(4)) != CMDResult.OK)
                            return false;
                        offset += n;
                        progress.Transferred += (uint)n;
                        onProgress?.Invoke(this, progress);
                        if (progress.Cancel)
                            return false;
                    }
                }
                // An empty PROGRAM closes the programming sequence.
                if (Command(CmdCodes.PROGRAM, new byte[] { 0 }, out _, Timeout(4)) != CMDResult.OK)
                    return false;
                if (reset)
                {
                    // Cancel no longer stops the run here.
                    Stage(PrgStage.Reset);
                    // The slave may restart before it answers.
                    Command(CmdCodes.PROGRAM_RESET, null, out _, Timeout(4), 0, false);
                    // After a reset the session counts as closed.
                    IsConnected = false;
                }
                Stage(PrgStage.Done);
                return true;
            }
            finally
            {
                OnErrorReceived -= onError;
            }
        }

        #endregion

        public void Dispose()
        {
            // The layer disposes the provider it was given, so the provider cannot be reused after
            // this.
            mProvider.OnReceived -= OnReceived;
            mProvider.Dispose();
            mResponses.Dispose();
        }
    }
}
