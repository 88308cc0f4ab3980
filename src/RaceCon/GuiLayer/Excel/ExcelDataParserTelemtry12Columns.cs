/*
 * Turns a pasted cell matrix into telemetry rows for a logging group that sits under a
 * TelemetryFM40 with a logger. Each name cell is split into a plain channel name and an optional
 * bracketed channel type. The plain name is matched, together with the trimmed signal column,
 * against the logger's recordable channels. Matched channels that pass the duplicate, drop and
 * mode checks become six-value rows, and unknown names and rejected channels are collected into
 * the ClipboardParserResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using RaceCon.Common;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Signals;
using static RaceCon.Model.BoxElement;
using RaceCon.Model.Devices;
using static RaceCon.Model.Devices.TelemetryChannel;

namespace RaceCon.GuiLayer.Excel
{
    internal static class ExcelDataParserTelemtry12Columns
    {
        internal static ClipboardParserResult Parse(LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            var fm40 = loggingGroup?.getParent<TelemetryFM40>();
            var logger = fm40?.Logger;
            // Without a parent FM40 or its logger there are no channels to match, so the paste
            // fails with an empty message.
            if (logger == null)
            {
                return ClipboardParserResult.Error(string.Empty);
            }
            // Each key joins the device name and the channel name with an underscore, the same
            // form the signal column and name are joined into below.
            var channels = new Dictionary<string, Channel>();
            foreach (var tmp in logger.getAvailableRecordableChannels(true, loggingGroup, null, false, false))
            {
                channels[tmp.getDevice().Name + "_" + tmp.Name] = (Channel)tmp;
            }
            var added = new HashSet<string>();
            var notAdded = new HashSet<Channel>();
            var notAddedNames = new HashSet<string>();
            var result = new List<object[]>(dataMatrix.GetLength(0));
            var additionalMessages = new Dictionary<Channel, string>();
            var dln2Normal = Resources.strSpecialChn;
            var modeMsg = Resources.strTeleMode;
            var dftMsg = Resources.strPasteDefMsg;
            
            for (var row = 0; row < dataMatrix.GetLength(0); row++)
            {
                var name = dataMatrix[row, 2];
                if (string.IsNullOrEmpty(name) || name == Resources.strName) continue;
                // The type is read first because ExtractName cuts the bracketed part off the name.
                var teleChannelType = ExtractChannelType(name);
                name = ExtractName(name);
                var signalName = ExcelDataParserC60Logger13Columns.TrimMasterDeviceStuff(dataMatrix[row, 3]);
                var loggingGroupName = dataMatrix[row, 0];
                var teleChannelName = signalName + "_" + name;
                if (!channels.TryGetValue(teleChannelName, out var channel))
                {
                    notAddedNames.Add(name + " (" + signalName + ")");
                    continue;
                }
                // Rows whose group cell equals the strSpecialChn text get a device-qualified
                // duplicate key, so equally named channels of different devices are all kept.
                // Other rows are keyed by bare name, so only the first of them is kept.
                var addName = loggingGroupName == dln2Normal ? loggingGroupName  + "_" + teleChannelName : name;
                if (added.Contains(addName)) continue;
                added.Add(addName);
                if (!loggingGroup.canDropFromGui(DragDropEffects.Copy, new DataObject(new BoxElementSet(channel)))) { notAdded.Add(channel); continue; }

                // An unreadable mode falls back to Slow and records a default-value message for
                // the channel.
                if (!Enum.TryParse(dataMatrix[row, 4], out TeleModes mode))
                {
                    mode = TeleModes.Slow;
                    additionalMessages[channel] = string.Format(dftMsg, channel.Name, modeMsg);
                }
                // Rows with mode None are dropped without any message.
                if (mode == TeleModes.None) continue;

                // Row layout: group name (or this group's own name if the cell is empty), logged
                // flag, channel, mode, channel type and duplicate key.
                result.Add(new object[]
                {
                    string.IsNullOrEmpty(loggingGroupName) ? loggingGroup.Name : loggingGroupName,
                    true,
                    channel,
                    mode,
                    teleChannelType,
                    addName
                });
            }
            // Fails only when nothing was added or reported; rows skipped by duplicates or mode
            // None alone yield this error.
            if (result.Count == 0 && notAdded.Count == 0 && notAddedNames.Count == 0)
            {
                return ClipboardParserResult.Error(Resources.strNoChannelsParsedFromClipboard);
            }
            return ClipboardParserResult.Success(result, notAdded, null, notAddedNames, additionalMessages);
        }

        /// <summary>
        /// Takes everything before the first "(" and trims it, e.g. "Oil temp (T1)" gives "Oil
        /// temp"; a value without "(" is returned untrimmed.
        /// </summary>
        private static string ExtractName(string value)
        {
            var nameEnd = value.IndexOf("(", StringComparison.Ordinal);
            if (nameEnd >= 0)
            {
                return value.Substring(0, nameEnd).Trim();
            }
            return value;
        }

        /// <summary>
        /// Reads the text between the first "(" and the first ")", e.g. "Oil ( T1 )" looks up "T1";
        /// without both brackets the type is None.
        /// </summary>
        private static ChannelTypes ExtractChannelType(string value)
        {
            var type = ChannelTypes.None;
            var typeStart = value.IndexOf("(", StringComparison.Ordinal);
            var typeEnd = value.IndexOf(")", StringComparison.Ordinal);
            if (typeStart >= 0 && typeEnd >= 0)
            {
                var typeText = value.Substring(typeStart + 1, typeEnd - typeStart - 1).Trim();
                try
                {
                    type = EnumDesc.GetValue<ChannelTypes>(typeText);
                }
                catch (Exception ex)
                {
                    // A failed lookup is only logged, and the type stays None, so the row is still
                    // pasted.
                    RcLogger.Error(typeof(ExcelDataParserTelemtry12Columns), "Unable to parse the clipboard data as TelemetryChannel.ChannelTypes: " + ex.Message);
                }
            }
            return type;
        }
    }
}
