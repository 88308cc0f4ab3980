/*
 * Validates the CAN input channels of a channel container. Channels are grouped by raw CAN ID.
 * Within each group, every pair is checked for overlapping data bits, unless both are multiplexed
 * with different multiplexer values. When the group's first channel has a multiplexer
 * configuration, each channel is checked against that region, and multiplexed channels against its
 * value limits. Channel and ID counts are then compared with the platform's limits. Messages are
 * collected as text and logged as warnings on the container only when some check fails.
 */
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
    public sealed class CanInCheck
    {
        /// <summary>
        /// addInfoMessage produces text only for the two overlap kinds; any other value adds
        /// nothing.
        /// </summary>
        private enum InfoMsgType
        {
            DataPartOverlap,
            DataPartRowCounterOverlap,
            MaxIdCountExceeded
        }

        private readonly ChannelContainer Container;

        /// <summary>The platform's limits on CAN input IDs and channels.</summary>
        public int MaxCanInIds => Container.getParent<Platform>()?.getNumCanInMessages() ?? 0;
        /// <summary>
        /// Both limits are 0 when the container has no Platform ancestor.
        /// </summary>
        public int MaxCanInChannels => Container.getParent<Platform>()?.getNumCanInChannels() ?? 0;

        private static IDictionary<uint, ChannelCan.CanInMultiplexerConfig> 
            getMuxIdDict(IDictionary<uint, List<ChannelCan>> channels)
        {
            // Keys are CAN IDs. The multiplexer configuration comes from the first channel of each
            // group, so configurations on later channels with the same ID are not consulted.
            // GroupBy never yields empty groups, so First() always has an element.
            var result = new Dictionary<uint, ChannelCan.CanInMultiplexerConfig>();
            foreach (var ch in channels)
            {
                var muxCfg = ch.Value.First().MultiplexerConfig;
                if (muxCfg != null)
                {
                    result[ch.Key] = muxCfg;
                }
            }
            return result;
        }

        private static void addInfoMessage(ChannelCan firstChannel,
            ChannelCan secondChannel, InfoMsgType type, List<string> messages)
        {
            switch (type)
            {
                case InfoMsgType.DataPartOverlap:
                    // The formatted text takes the second channel's name first and the first
                    // channel's name second.
                    messages.Add(string.Format(App.Properties.Resources.strCANInOverlap, 
                        secondChannel.getLogMessageName(), 
                        firstChannel.getLogMessageName()));
                    break;
                case InfoMsgType.DataPartRowCounterOverlap:
                    messages.Add(string.Format(App.Properties.Resources.strCANInOverlapRow,
                        secondChannel.getLogMessageName()));
                    break;
                default:
                    break;
            }
        }

        internal static bool overlaps(ushort start1, byte length1, ByteOrders byteOrder1, 
            ushort start2, byte length2, ByteOrders byteOrder2)
        {
            // Tests whether the ranges [i, i+k) and [l, l+m) intersect. Start 0 with length 8
            // against start 7 with length 4 gives 8>7 and 11>0, so they overlap. Against start 8
            // with length 4, 8>8 fails, so there is no overlap.
            bool overlaps(ushort i, byte k, ushort l, byte m)
            {
                return i + k > l && l + m > i;
            }

            if (byteOrder1 == byteOrder2)
            {
                return overlaps(start1, length1, start2, length2);
            }

            /* With differing byte orders we need to do a bit more trickery.
             * Devices are starting to count in Motorola order.
             * This code snippet does: Convert motorola start position to intel start position and iterate over all bytes of signal.
             * For every single byte we adjust the length of the signal in byte to not cross the byte-boundaries.*/
            var end1 = start1 + length1 - 1;
            // The first range is split into one piece per byte, and each piece is tested against
            // the second range. For start1=4, length1=8: end1=11 and the bytes are 0 to 1. At i=0,
            // 8<=11, so startBit=7-7=0 and endBit=7-4=3, giving bits 0 to 3. At i=1, 16<=11 is
            // false, so startBit=15-3=12 and endBit=15, giving bits 12 to 15.
            var startByte = start1 / 8;
            var endByte = end1 / 8;
            for (int i = startByte; i <= endByte; ++i)
            {
                // +7 because end of byte - counting from left - is the start in intel order-counting
                ushort startBit = (ushort)((i * 8) + 7 - (((i + 1) * 8 <= end1) ? 7 : end1 % 8));
                // Only the first byte has its end pulled in by the start's offset within that
                // byte; every other byte ends at bit i*8+7.
                int endBit = i * 8 + 7 - (i == (start1 / 8) ? start1 % 8 : 0);
                byte length = (byte)(endBit - startBit + 1);
                if (overlaps(startBit, length, start2, length2))
                {
                    return true;
                }
            }
            return false;
        }

       
        private static bool overlapCheck(ChannelCan.CanInMultiplexerConfig cfg1,
            ChannelCan.CanInMultiplexerConfig cfg2)
        {
            ushort start1 = cfg1.DataStart;
            byte length1 = cfg1.DataLength;
            // When BitOrByte is 0, start and length are multiplied by 8 so that both ranges are
            // compared in the same unit. For example, start 2 with length 1 becomes 16 and 8.
            if ((byte)cfg1.BitOrByte == 0)
            {
                start1 = (ushort)(start1 * 8);
                length1 = (byte)(length1 * 8);
            }
            ushort start2 = cfg2.DataStart;
            byte length2 = cfg2.DataLength;
            if ((byte)cfg2.BitOrByte == 0)
            {
                start2 = (ushort)(start2 * 8);
                length2 = (byte)(length2 * 8);
            }
            // Returns true when the regions do not overlap, the opposite of overlaps.
            return !overlaps(start1, length1, cfg1.ByteOrder, start2, length2, cfg2.ByteOrder);
        }

        private static bool checkCanChannels(ChannelCan first, ChannelCan second, List<string> infoMessages)
        {
            // A pair is skipped only when both channels are multiplexed signals with different
            // multiplexer values. Every other pair must not overlap.
            if (first.SignalType != CanBus.CanSignalTypes.MultiplexedSignal || 
                second.SignalType != CanBus.CanSignalTypes.MultiplexedSignal ||
                first.MultiplexerValue == second.MultiplexerValue)
            {
                if (!overlapCheck(first.Config, second.Config))
                {
                    addInfoMessage(first, second, InfoMsgType.DataPartOverlap, infoMessages);
                    return false;
                }
            }
            return true;
        }

        public CanInCheck(ChannelContainer container)
        {
            this.Container = container;
        }

        public bool checkCanConfig()
        {
            var result = true;
            var channels = Container.getDirectBoxElementList<ChannelCan>();
            //Format of the dict: {CanId: {Channels with same Id}}
            var channelsPerChanId = channels.GroupBy(x => x.getRawCANId()).ToDictionary(x => x.Key, x => x.ToList());
            var muxesPerChanId = getMuxIdDict(channelsPerChanId);
            var infoMessages = new List<string>();
            foreach (var channelsPerId in channelsPerChanId.Values)
            {
                // Each unordered pair is visited once with j<i, so a group of three gives (0,1),
                // (0,2) and (1,2). Checking continues after a failure, so every conflict gets a
                // message.
                for (int i = 1; i < channelsPerId.Count; ++i)
                {
                    for (int j = 0; j < i; ++j)
                    {
                        if (!checkCanChannels(channelsPerId[j], channelsPerId[i], infoMessages))
                        {
                            result = false;
                        }
                    }
                }
                var channelId = channelsPerId[0].getRawCANId();
                // The group's multiplexer region, if there is one, is compared with the data
                // region of each channel in the group.
                if (muxesPerChanId.TryGetValue(channelId, out var muxCfg))
                {
                    foreach (var channel in channelsPerId)
                    {
                        if (!overlapCheck(channel.Config, muxCfg))
                        {
                            result = false;
                            addInfoMessage(null, channel, InfoMsgType.DataPartRowCounterOverlap, infoMessages);
                        }
                        // The limits come from the multiplexer configuration and are applied only
                        // to channels whose signal type is multiplexed.
                        muxCfg.GetLimits(out var min, out var max);
                        // The upper and lower limits apply only to multiplexed channels.
                        if (channel.SignalType == CanBus.CanSignalTypes.MultiplexedSignal &&
                            (channel.MultiplexerValue > max || channel.MultiplexerValue < min))
                        {
                            result = false;
                            infoMessages.Add(string.Format(App.Properties.Resources.strCanOutCheckMuxValueValidation,
                                    channel.getLogMessageName(), channel.MultiplexerValue, "out of range."));
                        }
                    }
                }
            }
            var platform = Container.getParent<Platform>();
            if (!checkMaxChannelCount(platform, infoMessages))
            {
                result = false;
            }
            if (!checkMaxCanIdCount(platform, infoMessages))
            {
                result = false;
            }
            // Nothing is logged when every check passes.
            if (!result)
            {
                MessageModel.AddLogMessages(LogLevel.Warning, infoMessages, Container);
            }
            return result;
        }

        private bool checkMaxChannelCount(Platform platform, List<string> infoMessages)
        {
            var actCount = platform.getCanInChannelsCount();
            var max = platform.getNumCanInChannels();
            // A count equal to the limit passes; only a count above it adds a message.
            if (actCount <= max)
            {
                return true;
            }
            infoMessages.Add(string.Format(App.Properties.Resources.strCANInChannelsExceeded, max,
                actCount));
            return false;
        }

        private bool checkMaxCanIdCount(Platform platform, List<string> infoMessages)
        {
            var actCount = platform?.getCanInIdsCount();
            var max = platform.getNumCanInMessages();
            // As with channels, a count equal to the limit passes.
            if (actCount <= max)
            {
                return true;
            }
            infoMessages.Add(string.Format(App.Properties.Resources.strCANInChannelsExceeded, max, actCount));
            return false;
        }
    }
}
