/*
 * Checks a proposed bit placement in a CAN output message against the elements already placed.
 * GetNameOfOverlapingElement gathers the competing elements and converts their positions to bits.
 * It returns the name of the first one that overlaps, the text "Multiplexer" for the multiplexer
 * configuration, or null when nothing overlaps.
 */
using RaceCon.A2L;
using RaceCon.GuiLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model.Signals
{
    static class CanOutElementHelpers
    {
        internal static string GetNameOfOverlapingElement(
            ICanOutElement elementToIgnore, CanMessageDummy message, CanRowDummy row,
            bool elementIsMultiplexed, int startInBits, int lengthInBits, ByteOrders endianness)
        {
            IEnumerable<CanChannelDummy> allChannels = message.CanRows.SelectMany(r => r.CanChannels);
            IEnumerable<CanChannelDummy> allSignals = allChannels.
                Where(channel => channel.SignalType == CanBus.CanSignalTypes.Signal);

            // A multiplexed element competes only with signal-type channels of every row and with
            // all channels of its own row; otherwise every channel of every row counts.
            IEnumerable<CanChannelDummy> candidates = elementIsMultiplexed
                ? allSignals.Concat(row.CanChannels).Distinct()
                : allChannels;

            var others = new List<ICanOutElement>(candidates.
                Where(channel => !Object.Equals(elementToIgnore, channel)).
                Cast<ICanOutElement>());

            // With a row counter, the multiplexer configuration also occupies bits.
            if (message.UseRowCounter)
            {
                others.Add(message.MultiplexerConfig);
            }

            for (int i = 0; i < others.Count; ++i)
			{
			    var other = others[i];
                // Byte-based positions are converted to bits, so start byte 3 becomes bit 24. The
                // result is truncated to a byte, as are startInBits and lengthInBits below.
                var otherStartBits = other.Representation == BitOrByteType.BIT ? other.StartPosition : (byte)(other.StartPosition * 8);
                var otherLengthBits = other.Representation == BitOrByteType.BIT ? other.DataLength : (byte)(other.DataLength * 8);

                bool overlaps = CanInCheck.overlaps((byte)startInBits, (byte)lengthInBits, endianness, otherStartBits, otherLengthBits, other.ByteOrder);

                if (overlaps)
                {
                    if (!(other is CanChannelDummy))
                    {
                        return "Multiplexer";
                    }
                    return ((CanChannelDummy)other).Name;
                }
			}

            return null;
        }
    }
}
