using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RaceCon.Common;
using App.Properties;
using RaceCon.Model;
using static RaceCon.Model.BoxElement;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Parses the 13-column channel table (logging group, logged flag, name, device, rate, …,
    /// condition device, condition, pretrigger, telemetry mode) into rows for a logging group.
    /// </summary>
    internal static class ExcelDataParserC60Logger13Columns
    {
        internal const string NotLogged = "not logged";
        internal static readonly string NotLoggedOldStyle = SamplingRateTypes.Rate_not_logged.ToString();
        /// <summary>
        /// Matches a trailing parenthesised "... CP Master" suffix after whitespace so device and
        /// rate cells can be compared without it.
        /// </summary>
        internal static Regex MasterDeviceMatcher = new Regex(@"(\s+\([\w\s]*?CP[\-\s]+Master\))", RegexOptions.IgnoreCase);

        private const char RateStringDelimiter = '/';

        /// <summary>
        /// Determines whether the copied rate should be used as sampling or true value and checks whether this rate
        /// is contained in the set of available rates for this channel
        /// </summary>
        /// <param name="lc"></param>
        /// <param name="channel"></param>
        /// <param name="masterDevice"></param>
        /// <param name="additionalMessages"></param>
        /// <param name="notAddedChannels"></param>
        /// <param name="isLogged"></param>
        /// <param name="rate"></param>
        /// <param name="trueRate"></param>
        /// <returns>True if the rate(s) is/are valid</returns>
        private static bool GetRates(LoggingContainer lc, Channel channel, MasterDeviceBase masterDevice, Dictionary<Channel, string> additionalMessages,
            HashSet<Channel> notAddedChannels, ref bool isLogged, ref string rate, ref string trueRate)
        {
            // (1) an AddIn channel is added to the master device
            if (masterDevice != null)
            {
                // Master device channels skip the logged and true-rate checks; an unknown master
                // rate drops the channel instead of falling back to a default.
                if (masterDevice.GetAvailableMasterRates(false).Contains(rate)) return true;
                notAddedChannels.Add(channel);
                return false;
            }
            // (2) the channel is not logged, thus we do not need to check for a valid rate
            if (rate.Equals(NotLogged, StringComparison.OrdinalIgnoreCase) || rate.Equals(NotLoggedOldStyle, StringComparison.OrdinalIgnoreCase))
            {
                // A "not logged" row keeps its rate text unchanged and gets no true rate check.
                isLogged = false;
                return true;
            }
            // (3) general case: an internal channel or an AddIn channel from a CAN/FlexRay/ADLU device
            // (3a) check whether the passed sampling rate is valid
            SamplingRateTypesLog availableRates = LoggingContainer.GetAvailableRates(lc, new[] { channel });
            SamplingRate value;
            bool areRatesAdjusted = false;
            value = SamplingRate.getSamplingRateRegardlessOfUnit(rate, out areRatesAdjusted);
            // A rate that parses but is not offered for this channel is replaced by 10 ms; a rate
            // the parser already adjusted is kept as parsed.
            if (!areRatesAdjusted && (value.Type & availableRates) == 0)
            {
                rate = SamplingRate.getRate(SamplingRateTypesLog.Rate_10_ms).Name;
                areRatesAdjusted = true;
            }
            else
            {
                rate = value.Name;
            }
            // show a message box that the passed sampling rate is changed
            // ReSharper disable LocalizableElement
            if (areRatesAdjusted) additionalMessages[channel] = string.Format(Resources.strPasteDefMsg, channel.Name, Resources.strSamplingRate);
            // (3b) check whether the passed true rate is valid
            // in this case the true rate should not be modified an also a message box showing that the sampling rate
            // is changed is not important, thus these checks come after the changes of the sampling rate
            if (!string.IsNullOrEmpty(trueRate))
            {
                // With an empty true rate, value and areRatesAdjusted still hold the sampling rate
                // result, so the true rate below is derived from it.
                value = SamplingRate.getSamplingRateRegardlessOfUnit(trueRate, out areRatesAdjusted);
            }
            // (3a) returns true when no rate could be found -> adjust trueRate with rate
            if (!areRatesAdjusted && (value.Type & availableRates) == 0)
            {
                // An unavailable true rate falls back to the final sampling rate.
                trueRate = rate;
                areRatesAdjusted = true;
            }
            else
            {
                trueRate = value.Name;
            }
            // Overwrites any sampling rate message for this channel, since one message per channel
            // is kept.
            if (areRatesAdjusted) additionalMessages[channel] = string.Format(Resources.strPasteDefMsg, channel.Name, Resources.strTrueRate);
            return true;
        }

        /// <summary>
        /// Cuts everything from the master device suffix onward and trims, e.g. "Speed (CP-Master)"
        /// becomes "Speed".
        /// </summary>
        internal static string TrimMasterDeviceStuff(string src)
        {
            var match = MasterDeviceMatcher.Match(src);
            if (match.Success) src = src.Substring(0, match.Index);
            return src.Trim();
        }

        internal static ClipboardParserResult Parse(LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            var parent = loggingGroup.getParent<PlatformLogger>();
            var channels = new Dictionary<string, Channel>();
            foreach (var tmp in parent.getAvailableRecordableChannels(true, loggingGroup, null, false, false))
            {
                // Key is device name, underscore, channel name; a later channel with the same key
                // replaces an earlier one.
                channels[tmp.getDevice().Name + "_" + tmp.Name] = (Channel)tmp;
            }
            var vehicle = loggingGroup.getVehicle();
            var conditionChannels = new Dictionary<string, Channel>();
            // create a set with on channels from all devices (e.g. PCU, CAN, and Gateway), which have on channels
            var boolChannels = new BoxElementList(parent.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, (vehicle?.GetEngineController() as Ecu)?.isDLSEcu() ?? false, null));
            foreach (var tmp in boolChannels)
            {
                conditionChannels[tmp.getDevice().Name + "_" + tmp.Name] = (Channel)tmp;
            }
            // Create a set containing all channels that have a certain pretrigger time such that we can modify
            // the user defined pretrigger time only if it is consistent with the pretrigger time of the channel
            var channelsWithSamePretrigger = new Dictionary<sId, uint>();
            foreach (var tmp in conditionChannels.Values)
            {
                var pretriggerTime = tmp.GetPretriggerValue();
                if (pretriggerTime != 0) channelsWithSamePretrigger[tmp.Id] = pretriggerTime;
            }
            var pretriggerMax = RcSettings.Default.PretriggerTrueRateSwitchMax;
            var added = new HashSet<Channel>();
            var notAdded = new HashSet<Channel>();
            var notAddedChannels = new HashSet<Channel>();
            var notAddedNames = new HashSet<string>();
            var result = new List<object[]>(dataMatrix.GetLength(0));
            var additionalMessages = new Dictionary<Channel, string>();
            var lc = loggingGroup.getParent<LoggingContainer>();
            for (var row = 0; row < dataMatrix.GetLength(0); row++)
            {
                // Any value other than "False" (case-insensitive), including an empty cell, counts
                // as logged.
                var isLogged = !bool.FalseString.Equals(dataMatrix[row, 1], StringComparison.OrdinalIgnoreCase);
                var name = dataMatrix[row, 2];
                // Skips blank rows and repeated header rows.
                if (string.IsNullOrEmpty(name) || name == Resources.strName) continue;
                var signalName = TrimMasterDeviceStuff(dataMatrix[row, 3]);
                if (!channels.TryGetValue(signalName + "_" + name, out var channel))
                {
                    notAddedNames.Add(name + " (" + signalName + ")");
                    continue;
                }
                // Only the first row for a channel is used; later duplicates are ignored even if
                // the first one was rejected.
                if (added.Contains(channel)) continue;
                added.Add(channel);
                if (!loggingGroup.canDropFromGui(DragDropEffects.Copy, new DataObject(new BoxElementSet(channel)))) { notAddedChannels.Add(channel); continue; }
                // The rate cell holds "sampling/true"; only the sampling part is stripped of the
                // master suffix.
                var rates = dataMatrix[row, 4].Split(RateStringDelimiter);
                var rate = TrimMasterDeviceStuff(rates[0]);
                var trueRate = rates.Length > 1 ? rates[1].Trim() : string.Empty;
                var masterDevice = channel.getParent<Device>() as MasterDeviceBase;
                // When GetRates fails, the channel is already recorded in notAddedChannels.
                if (!GetRates(lc, channel, masterDevice, additionalMessages, notAddedChannels, ref isLogged, ref rate, ref trueRate)) continue;
                // An empty or unknown mode becomes None and is reported as a default.
                if (!Enum.TryParse(dataMatrix[row, 10], out TeleModes mode))
                {
                    mode = TeleModes.None;
                    additionalMessages[channel] = string.Format(Resources.strPasteDefMsg, channel.Name, Resources.strTeleMode);
                }
                uint pretrigger = 0;
                Channel condition = null;
                var conditionDevice = TrimMasterDeviceStuff(dataMatrix[row, 7]);
                // ECU logging groups don't allow to set the pretrigger time and the condition
                if (!(loggingGroup is LoggingGroupC60ECU))
                {
                    var conditionValue = dataMatrix[row, 8];
                    if (!string.IsNullOrEmpty(conditionDevice))
                    {
                        // With a condition device, lookup uses the same device_name key as the
                        // channels; without one, the first boolean channel with a matching name is
                        // taken.
                        conditionChannels.TryGetValue(conditionDevice + "_" + conditionValue, out condition);
                    }
                    else
                    {
                        condition = (Channel)boolChannels.Find(x => x.Name == conditionValue);
                    }
                    // Keep the true rate only if the condition channel was found
                    if (condition == null) trueRate = string.Empty;
                    // A named but unresolved condition marks the channel, though the row is still
                    // added without a condition.
                    if (!string.IsNullOrEmpty(conditionValue) && condition == null) notAdded.Add(channel);

                    var pretriggerString = dataMatrix[row, 9];
                    if (!string.IsNullOrEmpty(pretriggerString))
                    {
                        var parts = pretriggerString.Split(' ');
                        if (rates.Length > 1)
                        {
                            // Pretrigger is only read when the rate cell has a true rate part; the
                            // first space-separated token must be an unsigned integer, or
                            // the pretrigger defaults to 0.
                            if (!uint.TryParse(parts[0].Trim(), out pretrigger)) pretrigger = 0;
                            if (pretrigger > pretriggerMax)
                            {
                                additionalMessages[channel] = string.Format(Resources.strPasteFromExcelPretriggerMaxViolated, pretriggerMax);
                                pretrigger = pretriggerMax;
                            }
                        }
                    }
                    if (pretrigger != 0 && condition != null)
                    {
                        // A condition channel that already has a pretrigger forces that value, so
                        // all channels sharing a condition keep one pretrigger.
                        if (channelsWithSamePretrigger.ContainsKey(condition.Id) && channelsWithSamePretrigger[condition.Id] != 0 &&
                            pretrigger != channelsWithSamePretrigger[condition.Id])
                        {
                            additionalMessages[channel] = string.Format(Resources.strPasteFromExcelPretriggerAlreadySet,
                                condition.Name, channelsWithSamePretrigger[condition.Id]);
                            pretrigger = channelsWithSamePretrigger[condition.Id];
                        }
                    }
                    else if (condition != null)
                    {
                        // Without a pasted pretrigger, the condition channel's existing pretrigger
                        // is inherited, or 0.
                        pretrigger = (uint)(channelsWithSamePretrigger.ContainsKey(condition.Id) ? channelsWithSamePretrigger[condition.Id] : 0);
                    }
                }
                var loggingGroupName = dataMatrix[row, 0];
                result.Add(new object[]
                    {
                        string.IsNullOrEmpty(loggingGroupName) ? loggingGroup.Name : loggingGroupName,
                        isLogged, channel, rate, trueRate, string.Empty, string.Empty, condition, pretrigger, mode
                    });
            }
            // Channels with an invalid master rate are passed first, unresolved conditions second.
            return ClipboardParserResult.Success(result, notAddedChannels, notAdded, notAddedNames, additionalMessages);
        }
    }
}
