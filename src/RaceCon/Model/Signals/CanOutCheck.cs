/*
 * Validates the CAN output messages directly under one container and reports problems as text
 * messages. checkCanConfig drives every check: for each message it runs the multiplexer row check
 * and the ID check, then walks the message's channels through the version, 512-bit, overlap and
 * float checks. Every failure adds a message to one shared list, and that list is either logged as
 * warnings once at the end or handed to the caller's list. The optional map of IDs used elsewhere
 * is fixed at construction and read only by CheckCanIDs.
 */
using RaceCon.A2L;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.GuiLayer;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Model.Devices;
using System.ComponentModel;
using RcResource = App.Properties.Resources;
namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Checks outgoing CAN messages: multiplexer row values, ID ranges and uniqueness, signals past
    /// 512 bits, overlaps, float sources and features the output version supports.
    /// </summary>
    public sealed class CanOutCheck
    {
        /// <summary>
        /// Outcome of isValidMuxValue. Only UnknownError carries a Description, and that text
        /// becomes the whole message in the default branch of checkToBeModifiedMultiplexer.
        /// </summary>
        private enum MuxValueResult
        {
            Valid,
            OutOfRange,
            AlreadyInUse,
            [Description("Unknown error")]
            UnknownError
        }

        /// <summary>
        /// Bit bound for a channel's data: start bit plus bit length may equal this but not exceed
        /// it.
        /// </summary>
        private const int maxCanMsgLength = 512;

        private readonly CanOutChannelContainer Container;
        /// <summary>
        /// Maps an element to the CAN IDs it uses; when null, CheckCanIDs checks only the ID range
        /// and skips the uniqueness check.
        /// </summary>
        private readonly IDictionary<BoxElement, IEnumerable<uint>> UsedCANIDs;

        /// <summary>The platform's limits on CAN output IDs and channels.</summary>
        public int MaxCanOutIds => Container.getParent<Platform>()?.getNumCanOutMessages() ?? 0;
        /// <summary>
        /// Both limits fall back to 0 when the container has no Platform parent.
        /// </summary>
        public int MaxCanOutChannels => Container.getParent<Platform>()?.getNumCanOutChannels() ?? 0;

        /// <summary>
        /// Multiplexed signals are compared with every channel in the message, plain ones only with
        /// their own row. The row counter field joins the comparison when used. Byte-based elements
        /// are scaled to bits.
        /// </summary>
        private static bool overlapCheck(CanOutChannel canOut, IList<string> infoMessages)
        {
            // A channel with no parent row has nothing to compare against and passes.
            var canRow = canOut.getParent<CanRow>();
            if (canRow == null)
            {
                return true;
            }
            var canMsg = canRow.getParent<CanMessage>();
            // For a multiplexed signal the candidates come from the whole message, so channels in
            // other rows are included.
            var compareList = canOut.SignalType == CanBus.CanSignalTypes.MultiplexedSignal
                ? canMsg.getBoxElementList<CanOutChannel>()
                : canRow.getDirectBoxElementList<CanOutChannel>();
            // The channel is removed so it is not compared with itself.
            compareList.Remove(canOut);
            // Copied into a list of ICanOutElement so that the multiplexer config can sit beside
            // the channels.
            var elements = new List<ICanOutElement>(compareList.ToArray());
            if (canMsg.UseRowCounter)
            {
                elements.Add(canMsg.MultiplexerConfig);
            }
            var canOutStart = canOut.getStartBit();
            var canOutLength = canOut.getBitLength();
            var result = true;
            foreach (var ch in elements)
            {
                var start = ch.StartPosition;
                var length = ch.DataLength;
                // Byte units are scaled to bits, so byte start 2 with length 1 becomes bit 16 with
                // length 8.
                if (ch.Representation == BitOrByteType.BYTE)
                {
                    start *= 8;
                    length *= 8;
                }
                // Reuses the CAN input overlap test, which also handles mixed byte orders. The
                // loop does not stop at the first hit, so each overlapping element adds its own
                // message.
                if (CanInCheck.overlaps(canOutStart, canOutLength, canOut.ByteOrder,
                    start, length, ch.ByteOrder))
                {
                    infoMessages.Add(string.Format(RcResource.strCANOutInvalidDataMsg, canOut.Name, ch.Name));
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Fails only for a linked source whose referenced Channel is FLOAT32 and that does not
        /// force quantization. When there is no referenced channel the null-conditional gives null
        /// and the check passes.
        /// </summary>
        private static bool FloatCheck(CanMessage message, CanOutChannel canOut, IList<string> infoMessages)
        {
            if (canOut.SourceType == CANOutType.Linked && !canOut.ForceQuantization
                && canOut.getRefElement<Channel>()?.DataType == DataTypes.FLOAT32)
            {
                infoMessages.Add(string.Format(RcResource.strCanOutCheckFloats,
                    canOut.getLogMessageName(), message.getLogMessageName()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sources after the constant (those from the unused value 0x02 onward: counter and
        /// checksum) need output version 4 or later.
        /// </summary>
        private static bool VersionCheck(int version, CanMessage message, CanOutChannel canOut, IList<string> infoMessages)
        {
            if (version < 4 && canOut.SourceType > CANOutType.Constant)
            {
                infoMessages.Add(string.Format(RcResource.strCANOutVersionNotSupported,
                    canOut.getLogMessageName(), message.getLogMessageName(), canOut.SourceType.GetDescription()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// usedCANIDs is optional; passing null turns off the used-elsewhere check in CheckCanIDs.
        /// </summary>
        public CanOutCheck(CanOutChannelContainer container, IDictionary<BoxElement, IEnumerable<uint>> usedCANIDs = null)
        {
            this.Container = container;
            this.UsedCANIDs = usedCANIDs;
        }

        /// <summary>
        /// When a list is given, messages go there and are not logged.
        /// </summary>
        internal bool checkCanConfig(List<string> msgList = null)
        {
            // The platform is dereferenced without a null test, so the container must sit under a
            // Platform.
            var platform = Container.getParent<Platform>();
            var canOutVersion = platform.GetCanOutVersion();
            var floatSupported = platform.GetCanOutFloatSupport();
            var result = true;
            var infoMessages = new List<string>();
            var messages = Container.getDirectBoxElementList<CanMessage>();
            for (int i = 0; i < messages.Count; ++i)
            {
                var message = messages[i];
                // Passes false so the row check only collects its messages; they are logged or
                // returned with all the others at the end.
                if (!checkToBeModifiedMultiplexer(message, false, infoMessages))
                {
                    result = false;
                }
                // The error text is added only when the ID is invalid, because it stays null on
                // success.
                bool idIsValid = this.CheckCanIDs(message.getRawCANId(), out var idErrorMsg);
                if (!idIsValid)
                {
                    infoMessages.Add(idErrorMsg);
                    result = false;
                }
                var channels = message.getBoxElementList<CanOutChannel>();
                for (int j = 0; j < channels.Count; ++j)
                {
                    var channel = channels[j];
                    if (!VersionCheck(canOutVersion, message, channel, infoMessages))
                    {
                        result = false;
                        // Further checks are skipped for a channel that already failed, so it
                        // reports one message.
                        continue;
                    }
                    // Both values are already in bits, so they can be compared directly with the
                    // 512-bit limit.
                    var msgStart = channel.getStartBit();
                    var msgLength = channel.getBitLength();
                    // For example, start 500 with length 16 ends at bit 516, which is past the
                    // 512-bit limit.
                    if (msgStart + msgLength > maxCanMsgLength)
                    {
                        infoMessages.Add(string.Format(RcResource.strCANOutDataExceeded,
                            channel.getLogMessageName(), message.getLogMessageName(), msgStart, msgLength));
                        result = false;
                        continue;
                    }

                    if(!overlapCheck(channel, infoMessages))
                    {
                        result = false;
                    }
                    // The float check runs only when the platform reports no float support for CAN
                    // output.
                    if (!floatSupported && !FloatCheck(message, channel, infoMessages))
                    {
                        result = false;
                    }
                }
            }
            // When no message was collected, nothing is logged and the caller's list is left
            // unchanged.
            if (infoMessages.Count > 0)
            {
                if (msgList == null)
                {
                    MessageModel.AddLogMessages(LogLevel.Warning, infoMessages, Container);
                }
                else
                {
                    msgList.AddRange(infoMessages);
                }
            }
            return result;
        }

        /// <summary>
        /// A row may keep its own value; it fails only if another row of the same message already
        /// uses it.
        /// </summary>
        private static MuxValueResult isValidMuxValue(CanMessage msg, CanRow canRow, long newMultiplexerValue)
        {
            // A message without a multiplexer config cannot be judged, and this result produces
            // the generic "Unknown error" text.
            if (msg.MultiplexerConfig == null)
            {
                return MuxValueResult.UnknownError;
            }
            // For example, with limits 0 to 3 a row value of 4 gives OutOfRange before any
            // duplicate search is done.
            msg.MultiplexerConfig.GetLimits(out var min, out var max);
            if (newMultiplexerValue < min || newMultiplexerValue > max)
            {
                return MuxValueResult.OutOfRange;
            }
            var muxValueList = msg.getDirectBoxElementList<CanRow>();
            // The rows are compared by reference, so the row being tested never counts as a
            // duplicate of itself.
            for (int i = muxValueList.Count - 1; i >= 0; --i)
            {
                if (muxValueList[i] != canRow && muxValueList[i].RowCounterValue == newMultiplexerValue)
                {
                    return MuxValueResult.AlreadyInUse;
                }
            }
            return MuxValueResult.Valid;
        }

        private bool checkToBeModifiedMultiplexer(CanMessage msg, bool isOutputInfoMessages, List<string> infoMessages)
        {
            var canRowList = msg.getDirectBoxElementList<CanRow>();
            var noToBeModifiedMux = true;
            // Stops after the first invalid row, so at most one multiplexer message per CAN
            // message.
            for (int i = canRowList.Count - 1; i >= 0 & noToBeModifiedMux; i--)
            {
                var originCanRow = canRowList[i];
                // Each row is checked against its own current value. When two rows share a value,
                // the later row in the list is reached first and reported, and the loop ends
                // there.
                var res = isValidMuxValue(msg, originCanRow, originCanRow.RowCounterValue);
                switch (res)
                {
                    case MuxValueResult.Valid:
                        continue;
                    case MuxValueResult.AlreadyInUse:
                        infoMessages.Add(string.Format(RcResource.strCanOutCheckMuxValueValidation,
                            msg.Name, originCanRow.RowCounterValue, "already used."));
                        noToBeModifiedMux = false;
                        continue;
                    case MuxValueResult.OutOfRange:
                        infoMessages.Add(string.Format(RcResource.strCanOutCheckMuxValueValidation,
                            msg.Name, originCanRow.RowCounterValue, "out of range."));
                        noToBeModifiedMux = false;
                        continue;
                    default:
                        // Only UnknownError reaches this branch. The description is passed to
                        // string.Format with no arguments.
                        infoMessages.Add(string.Format(res.GetDescription()));
                        noToBeModifiedMux = false;
                        continue;
                }
            }
            // checkCanConfig always passes false, so any logging there happens once at the end
            // rather than here.
            if (isOutputInfoMessages)
            {
                MessageModel.AddLogMessages(LogLevel.Warning, infoMessages, Container);
            }
            return noToBeModifiedMux;
        }

        /// <summary>
        /// Takes the extended flag bit off before the range check; standard IDs are compared raw.
        /// When IDs used elsewhere are given, every match is checked, but only the last user found
        /// is reported.
        /// </summary>
        public bool CheckCanIDs(uint rawId, out string errorText)
        {
            errorText = null;
            // The ExtFrameMask bit marks an extended frame; without it the ID is treated as a
            // standard one.
            var isExt = (rawId & CanMessage.ExtFrameMask) != 0;

            // The flag bit is masked off so that only the identifier bits are compared with
            // MaxExtendedId.
            if (isExt && (rawId & ~CanMessage.ExtFrameMask) > CanMessage.MaxExtendedId)
            {
                errorText = string.Format(App.Properties.Resources.strCANIdOutOfRange,
                    CanMessage.CanIdToHexStr(rawId), CanMessage.MaxExtendedId);
                return false;
            }

            if (!isExt && (rawId > CanMessage.MaxStandardId))
            {
                errorText = string.Format(App.Properties.Resources.strCANIdOutOfRange,
                    CanMessage.CanIdToHexStr(rawId), CanMessage.MaxStandardId);
                return false;
            }

            if (UsedCANIDs == null)
            {
                return true;
            }
            bool isValid = true;
            foreach (var usage in UsedCANIDs)
            {
                // The raw ID is matched with its flag bit included, so a standard ID and an
                // extended ID with the same number do not count as the same ID.
                if (usage.Value.Contains(rawId))
                {
                    errorText = string.Format(App.Properties.Resources.strCANIdUsedBy, 
                        CanMessage.CanIdToHexStr(rawId), usage.Key.Name);
                    isValid = false;
                }
            }

            return isValid;
        }
    }
}
