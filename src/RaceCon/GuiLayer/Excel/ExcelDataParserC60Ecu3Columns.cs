/*
 * Turns rows of channel name, device name and tele-mode text into log parameters for a C60 ECU
 * logging group. Each row is matched by a "device_name" key against the platform logger's
 * recordable channels. Rows whose channel is unknown, already seen or refused by the group are
 * sorted into the result's lists. Accepted rows become parameter arrays that carry the parsed tele
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Parses C60 Onboard ECU channel data from the clipboard.
    /// </summary>
    static class ExcelDataParserC60Ecu3Columns
    {
        internal static ClipboardParserResult Parse(LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            PlatformLogger platformLogger = loggingGroup.getParent<PlatformLogger>();
            Dictionary<string, Channel> availableChannels = new Dictionary<string, Channel>();
            // Keys join the device name and channel name with "_", so device "D1" with channel
            // "C1" gives "D1_C1"; a later channel with the same key overwrites an earlier one.
            foreach (BoxElement c in platformLogger.getAvailableRecordableChannels(true, loggingGroup, null, false, false))
                availableChannels[c.getDevice().Name + "_" + c.Name] = (Channel)c;

            HashSet<Channel> addedChannels = new HashSet<Channel>(), notAddedChannels = new HashSet<Channel>();
            HashSet<string> notFoundChannels = new HashSet<string>();
            List<object[]> logParams = new List<object[]>();
            Dictionary<Channel, string> additionalMessages = new Dictionary<Channel, string>();
            string teleModeText = App.Properties.Resources.strTeleMode;
            string pasteDefault = App.Properties.Resources.strPasteDefMsg;
            for (int i = 0; i < dataMatrix.GetLength(0); i++)
            {
                string name = dataMatrix[i, 0];
                // Rows with no name and header rows, whose name cell equals the localized name
                // caption, are skipped.
                if (string.IsNullOrEmpty(name) || name == App.Properties.Resources.strName)
                    continue;
                string deviceName = ExcelDataParserC60Logger13Columns.TrimMasterDeviceStuff(dataMatrix[i, 1]);

                // A missing key is reported as "name (device)", for example "C1 (D1)".
                if (!availableChannels.TryGetValue($"{deviceName}_{name}", out Channel channel))
                {
                    notFoundChannels.Add($"{name} ({deviceName})");
                    continue;
                }
                // When a channel appears in several rows, only the first row counts; later rows
                // are dropped silently.
                if (addedChannels.Contains(channel))
                    continue;

                // The channel is marked as added before the drop check, so a rejected channel is
                // reported once in notAddedChannels.
                addedChannels.Add(channel);
                // The group decides acceptance through the same check it uses for a copy
                // drag-and-drop from the GUI.
                if (!loggingGroup.canDropFromGui(DragDropEffects.Copy, new DataObject(new BoxElementSet(channel))))
                {
                    notAddedChannels.Add(channel);
                    continue;
                }
                
                // The text must parse as a TeleModes value (Enum.TryParse is case-sensitive here
                // and also accepts numeric text); otherwise None is used, and a hint names the
                // channel and the tele-mode field.
                if (!Enum.TryParse<TeleModes>(dataMatrix[i, 2], out TeleModes teleMode))
                {
                    teleMode = TeleModes.None;
                    additionalMessages[channel] = string.Format(pasteDefault, channel.Name, teleModeText);
                }
                // Slot order: group name, logged flag (always true here), channel, four empty
                // strings, no condition channel, tele mode.
                logParams.Add(new object[] { loggingGroup.Name, true, channel, string.Empty, string.Empty, string.Empty, string.Empty, null, teleMode });
            }

            // An error is returned only when no row produced anything; a paste in which every row
            // was rejected still succeeds and carries the rejection lists.
            if(logParams.Count == 0 && notAddedChannels.Count == 0 && notFoundChannels.Count == 0)
                return ClipboardParserResult.Error(App.Properties.Resources.strNoChannelsParsedFromClipboard);

            return ClipboardParserResult.Success(logParams, notAddedChannels, null, notFoundChannels, additionalMessages);
        }
    }
}
