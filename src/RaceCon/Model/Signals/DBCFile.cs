using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RaceCon.Common;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// A CAN database (.dbc) file: its messages (BO_), their signals (SG_) with scaling, range,
    /// unit, byte order and multiplexing, comments (CM_), cycle times and frame formats (BA_) and
    /// float types (SIG_VALTYPE_). Read for the CAN input and CAN output imports, written by the
    /// CAN bus export.
    /// </summary>
    public sealed partial class DBCFile
    {
        /// <summary>Transmitter name a DBC file uses for "no node".</summary>
        public const string NoNode = "Vector__XXX";

        /// <summary>Bit 31 of a raw CAN id marks an extended (29 bit) id.</summary>
        private const uint ExtendedFlag = 0x80000000u;

        public enum SignalType
        {
            [Description("Unsigned")]
            Unsigned,
            [Description("Signed")]
            Signed,
            [Description("Float")]
            Float,
        }

        public sealed class DBCMessage
        {
            public string Name;
            public string Description = string.Empty;
            public string Transmitter = NoNode;
            public uint Id;
            public bool ExtendedId;
            public byte DLC;
            public int CycleTime;
            public FrameType FrameType = FrameType.CAN20;
            /// <summary>Signals by name, in file order.</summary>
            public Dictionary<string, DBCSignal> Signals = new Dictionary<string, DBCSignal>();

            public uint RawId => buildRawCANId(Id, ExtendedId);

            public override string ToString() => Name;
        }

        public sealed class DBCSignal
        {
            public string Name;
            public string Description = string.Empty;
            public string Unit = string.Empty;
            public ushort DataStart;
            public byte DataLength;
            /// <summary>True for Motorola (@0) signals.</summary>
            public bool BigEndian;
            public bool Signed;
            public bool IsFloat;
            public double Factor = 1;
            public double Offset;
            public double Min;
            public double Max;
            /// <summary>The multiplexer signal of the message when this signal is multiplexed, else null.</summary>
            public DBCSignal RowCtrSignal;
            /// <summary>Multiplexer value at which this signal is sent.</summary>
            public long RowCtrVal;
            public bool IsMultiplexer;
            public DBCMessage Msg;

            public uint Id => Msg.Id;
            public bool ExtendedId => Msg.ExtendedId;
            public uint RawId => Msg.RawId;

            public SignalType SignalType => IsFloat ? SignalType.Float : Signed ? SignalType.Signed : SignalType.Unsigned;

            public override string ToString() => Name;
        }

        public string SourceFile { get; private set; }

        /// <summary>All signals of all messages, in file order.</summary>
        public List<DBCSignal> Signals { get; } = new List<DBCSignal>();

        /// <summary>The messages that carry signals, in file order.</summary>
        public List<DBCMessage> Messages { get; } = new List<DBCMessage>();

        /// <summary>Messages by transmitting node.</summary>
        public Dictionary<string, List<DBCMessage>> Devices { get; } = new Dictionary<string, List<DBCMessage>>();

        /// <summary>
        /// Raw CAN id: the id with bit 31 set for extended ids.
        /// </summary>
        public static uint buildRawCANId(uint id, bool extended)
        {
            return extended ? (id & 0x1FFFFFFFu) | ExtendedFlag : id;
        }

        /// <summary>
        /// Raw multiplexer value of a physical one: (value - offset) / factor, rounded.
        /// </summary>
        public static long MuxValueToRaw(double value, double factor, double offset)
        {
            return (long)Math.Round((value - offset) / (factor == 0 ? 1 : factor));
        }

        /// <summary>
        /// Makes a description writable as a DBC comment: double quotes become single quotes and
        /// characters a DBC file can't hold (control characters but line breaks and tabs) are
        /// removed, which sets hasError.
        /// </summary>
        public static StringBuilder BuildDescription(StringBuilder description, out bool hasError)
        {
            hasError = false;
            for (int i = description.Length - 1; i >= 0; i--)
            {
                char c = description[i];
                if (c == '"')
                    description[i] = '\'';
                else if (char.IsControl(c) && c != '\r' && c != '\n' && c != '\t')
                {
                    description.Remove(i, 1);
                    hasError = true;
                }
            }
            return description;
        }

        private static readonly Regex BoRegex = new Regex(@"^BO_\s+(\d+)\s+(\w+)\s*:\s*(\d+)\s+(\w+)");
        private static readonly Regex SgRegex = new Regex(
            @"^SG_\s+(\w+)\s*(M|m\d+M?)?\s*:\s*(\d+)\|(\d+)@([01])([+-])\s*\(\s*([^,\s]+)\s*,\s*([^)\s]+)\s*\)\s*\[\s*([^|\s]+)\s*\|\s*([^\]\s]+)\s*\]\s*""([^""]*)""");
        private static readonly Regex CmRegex = new Regex(@"^CM_\s+(?:(BO_)\s+(\d+)|(SG_)\s+(\d+)\s+(\w+))\s+""((?:[^""])*)""\s*;", RegexOptions.Singleline);
        private static readonly Regex BaRegex = new Regex(@"^BA_\s+""(\w+)""\s+BO_\s+(\d+)\s+([-\d.]+)\s*;");
        private static readonly Regex ValTypeRegex = new Regex(@"^SIG_VALTYPE_\s+(\d+)\s+(\w+)\s*:\s*([12])\s*;");

        /// <summary>
        /// Reads a DBC file. Returns null when the file can't be read. Counts the messages with
        /// standard and extended ids, and finds the largest start bit of its signals.
        /// </summary>
        public static DBCFile parse(string fileName, out int numNormalIds, out int numExtendedIds, out int maximalStartBit)
        {
            numNormalIds = numExtendedIds = maximalStartBit = 0;
            string text;
            try
            {
                text = File.ReadAllText(fileName, Encoding.Default);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                RcLogger.Error(typeof(DBCFile), "The DBC file could not be read", ex);
                return null;
            }

            var file = new DBCFile { SourceFile = fileName };
            var messages = new Dictionary<uint, DBCMessage>();
            DBCMessage current = null;
            var multiplexed = new HashSet<DBCSignal>();

            // Comments may span several lines: statements are joined up to their closing ';'.
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("CM_", StringComparison.Ordinal))
                {
                    var sb = new StringBuilder(line);
                    while (!Regex.IsMatch(sb.ToString(), @"""\s*;\s*$") && i + 1 < lines.Length)
                        sb.Append('\n').Append(lines[++i]);
                    line = sb.ToString();
                }

                Match m;
                if ((m = BoRegex.Match(line)).Success)
                {
                    uint rawId = uint.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                    current = new DBCMessage
                    {
                        Id = rawId & 0x1FFFFFFFu,
                        ExtendedId = (rawId & ExtendedFlag) != 0,
                        Name = m.Groups[2].Value,
                        DLC = (byte)Math.Min(255, int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture)),
                        Transmitter = m.Groups[4].Value,
                    };
                    messages[rawId] = current;
                    if (!file.Devices.TryGetValue(current.Transmitter, out var list))
                        file.Devices[current.Transmitter] = list = new List<DBCMessage>();
                    list.Add(current);
                }
                else if (current != null && (m = SgRegex.Match(line)).Success)
                {
                    var signal = new DBCSignal
                    {
                        Name = m.Groups[1].Value,
                        DataStart = ushort.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture),
                        DataLength = byte.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture),
                        BigEndian = m.Groups[5].Value == "0",
                        Signed = m.Groups[6].Value == "-",
                        Factor = ParseDouble(m.Groups[7].Value, 1),
                        Offset = ParseDouble(m.Groups[8].Value, 0),
                        Min = ParseDouble(m.Groups[9].Value, 0),
                        Max = ParseDouble(m.Groups[10].Value, 0),
                        Unit = m.Groups[11].Value,
                        Msg = current,
                    };
                    string mux = m.Groups[2].Value;
                    signal.IsMultiplexer = mux.EndsWith("M", StringComparison.Ordinal);
                    if (mux.StartsWith("m", StringComparison.Ordinal) && multiplexed.Add(signal))
                        signal.RowCtrVal = long.Parse(mux.Substring(1).TrimEnd('M'), CultureInfo.InvariantCulture);
                    current.Signals[signal.Name] = signal;
                }
                else if ((m = CmRegex.Match(line)).Success)
                {
                    string comment = m.Groups[6].Value;
                    if (m.Groups[1].Success && messages.TryGetValue(ParseId(m.Groups[2].Value), out var msg))
                        msg.Description = comment;
                    else if (m.Groups[3].Success && messages.TryGetValue(ParseId(m.Groups[4].Value), out msg) &&
                             msg.Signals.TryGetValue(m.Groups[5].Value, out var sig))
                        sig.Description = comment;
                }
                else if ((m = BaRegex.Match(line)).Success && messages.TryGetValue(ParseId(m.Groups[2].Value), out var baMsg))
                {
                    int value = (int)ParseDouble(m.Groups[3].Value, 0);
                    if (m.Groups[1].Value == "GenMsgCycleTime")
                        baMsg.CycleTime = value;
                    else if (m.Groups[1].Value == "VFrameFormat" && value >= 14)
                        baMsg.FrameType = FrameType.FD;
                    else if (m.Groups[1].Value == "CANFD_BRS" && value == 1 && baMsg.FrameType == FrameType.FD)
                        baMsg.FrameType = FrameType.FD_BRS;
                }
                else if ((m = ValTypeRegex.Match(line)).Success && messages.TryGetValue(ParseId(m.Groups[1].Value), out var vtMsg) &&
                         vtMsg.Signals.TryGetValue(m.Groups[2].Value, out var vtSig))
                {
                    vtSig.IsFloat = true;
                }
            }

            foreach (var msg in messages.Values)
            {
                // The multiplexed signals of a message refer to its multiplexer signal.
                DBCSignal multiplexer = msg.Signals.Values.FirstOrDefault(s => s.IsMultiplexer);
                foreach (var signal in msg.Signals.Values)
                {
                    if (multiplexer != null && signal != multiplexer && multiplexed.Contains(signal))
                        signal.RowCtrSignal = multiplexer;
                    file.Signals.Add(signal);
                    maximalStartBit = Math.Max(maximalStartBit, signal.DataStart);
                }
                if (msg.Signals.Count > 0)
                {
                    file.Messages.Add(msg);
                    if (msg.ExtendedId)
                        numExtendedIds++;
                    else
                        numNormalIds++;
                }
            }
            // Messages with no signals carry nothing to import.
            foreach (var key in file.Devices.Keys.ToList())
            {
                file.Devices[key].RemoveAll(x => x.Signals.Count == 0);
                if (file.Devices[key].Count == 0)
                    file.Devices.Remove(key);
            }
            return file;
        }

        private static uint ParseId(string s) => uint.Parse(s, CultureInfo.InvariantCulture);

        private static double ParseDouble(string s, double fallback)
        {
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : fallback;
        }
    }
}
