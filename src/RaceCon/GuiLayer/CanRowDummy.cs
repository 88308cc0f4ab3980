/*
 * Mirrors a CAN message and its rows as editable copies, building a CanChannelDummy for each
 * direct output channel of each row. Lookup helpers map model rows and channels back to their
 * copies, and filters collect channels by signal type.
 */
using System;
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using static RaceCon.Model.Signals.CanBus;

namespace RaceCon.GuiLayer
{
    internal sealed class CanRowDummy
    {
        /// <summary>
        /// Copies the row counter and wraps every direct CanOutChannel of the row, in list order,
        /// into a new CanChannelDummy.
        /// </summary>
        public CanRowDummy(CanRow baseRow)
        {
            RowCounterValue = (uint)baseRow.RowCounterValue;
            BaseRow = baseRow;
            CanChannels = new List<CanChannelDummy>();
            foreach (var chnl in baseRow.getDirectBoxElementList<CanOutChannel>())
                CanChannels.Add(new CanChannelDummy(chnl));
        }

        public uint RowCounterValue { get; set; }
        public List<CanChannelDummy> CanChannels { get; private set; }

        public CanRow BaseRow { get; private set; }

        /// <summary>
        /// Returns only this row's channels whose SignalType is MultiplexedSignal; an empty row
        /// gives an empty array.
        /// </summary>
        public ICanOutElement[] GetMultiplexedSignals()
        {
            var signals = new List<ICanOutElement>();
            foreach (var signal in CanChannels)
                if (signal.SignalType == CanSignalTypes.MultiplexedSignal)
                    signals.Add(signal);
            return signals.ToArray();
        }

        /// <summary>
        /// Matches by BaseChannel, so copies built from a dialog, whose BaseChannel is null, are
        /// not found for a non-null channel; returns null when nothing matches.
        /// </summary>
        public CanChannelDummy GetCanChannelDummy(ICanOutElement channel)
        {
            foreach (var ccd in CanChannels)
                if (object.Equals(ccd.BaseChannel, channel))
                    return ccd;
            return null;
        }
    }

    internal sealed class CanMessageDummy
    {
        public CanMessageDummy(CanMessage baseMessage)
        {
            UseRowCounter = baseMessage.UseRowCounter;
            DLC = baseMessage.DLC;
            // Stores a Clone of the base message's multiplexer config rather than its instance; a
            // null config stays null.
            MultiplexerConfig = baseMessage.MultiplexerConfig != null ? (CanMessage.CanOutMultiplexerConfig)baseMessage.MultiplexerConfig.Clone() : null;

            CanRows = new List<CanRowDummy>();
            foreach (var row in baseMessage.getDirectBoxElementList<CanRow>())
                CanRows.Add(new CanRowDummy(row));
        }

        public List<CanRowDummy> CanRows { get; private set; }

        public bool UseRowCounter { get; set; }
        public byte DLC { get; set; }
        public CanMessage.CanOutMultiplexerConfig MultiplexerConfig { get; set; }

        /// <summary>
        /// Collects plain Signal channels across every row in row order, skipping multiplexed ones.
        /// </summary>
        public ICanOutElement[] GetCanOutChannelsTypeSignal()
        {
            var signals = new List<ICanOutElement>();
            foreach (var row in CanRows)
            {
                foreach (var signal in row.CanChannels)
                {
                    if (signal.SignalType == CanSignalTypes.Signal)
                        signals.Add(signal);
                }
            }
            return signals.ToArray();
        }

        /// <summary>
        /// Returns null for a null row or when no copy wraps it.
        /// </summary>
        public CanRowDummy GetCanRowDummy(CanRow row)
        {
            if (row != null)
            {
                foreach (var rowD in CanRows)
                {
                    if (object.Equals(rowD.BaseRow, row))
                        return rowD;
                }
            }
            return null;
        }
    }
}
