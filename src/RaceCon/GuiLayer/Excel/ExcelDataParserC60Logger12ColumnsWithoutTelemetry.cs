/*
 * Parses C60 logger rows that have no telemetry column into log parameters. Each row is resolved
 * to one of the platform logger's recordable channels by a "device_name" key. Its "rate/trueRate"
 * text is checked by GetRates, which can change the rates and the logged flag through ref
 * parameters or reject the row. For groups other than C60 ECU, a tele-condition channel and a
 * pretrigger time are then worked out. Channels whose named condition cannot be found are
 * collected as fallback channels, and hints go into a per-channel message map.
 * TrimMasterDeviceStuff cleans the device names and rate text that these steps read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Parses channel data from clipboard for c60 loggers. Supports insertion of fallback channels.
    /// </summary>
    static class ExcelDataParserC60Logger12ColumnsWithoutTelemetry
    {
        /// <summary>
        /// The enum name of the not-logged rate, accepted next to the text "not logged" as a way to
        /// mark a channel as not logged.
        /// </summary>
        internal static readonly string NotLoggedOldStyle = SamplingRateTypes.Rate_not_logged.ToString();
        /// <summary>
        /// Separates the sampling rate from the true rate in the rate column, as in "A/B".
        /// </summary>
        private const char RateStringDelimiter = '/';

        /// <summary>
        /// Check MasterRate, SamplingRate and TrueRate for validity.
        /// </summary>
        /// <param name="lc"></param>
        /// <param name="channel">channel that should be logged</param>
        /// <param name="masterDevice">if a channel from a master device should be logged, this parameter contains the device.</param>
        /// <param name="additionalMessages">should be filled on SamplingRate or TrueRate problems</param>
        /// <param name="notAddedChannels">should be filled on MasterRate problems</param>
        /// <param name="isLogged">is always true except on 'not logged' rates</param>
        /// <param name="rate">is changed on problems to either 'not logged' or Rate_10_ms</param>
        /// <param name="trueRate">must be removed only on problems to deactivate TrueRate logging (<paramref name="rate"/> is set to another valid value in such cases)</param>
        private static bool GetRates(LoggingContainer lc, Channel channel, MasterDeviceBase masterDevice, Dictionary<Channel, string> additionalMessages, HashSet<Channel> notAddedChannels, ref bool isLogged, ref string rate, ref string trueRate)
        {
            // Channels of a master device are checked only against the master's available rates; a
            // mismatch puts the channel in notAddedChannels and returns false, so the caller skips
            // the row; isLogged and trueRate stay untouched.
            if (masterDevice != null)
            {
                if (masterDevice.GetAvailableMasterRates(false).Contains(rate))
                    return true;
                notAddedChannels.Add(channel);
                return false;
            }

            // Either not-logged spelling (any case) clears isLogged and returns at once, leaving
            // rate and trueRate as given.
            if (rate.Equals("not logged", StringComparison.OrdinalIgnoreCase) || rate.Equals(NotLoggedOldStyle, StringComparison.OrdinalIgnoreCase))
            {
                isLogged = false;
                return true;
            }
            SamplingRateTypesLog availableRates = LoggingContainer.GetAvailableRates(lc, new Channel[] { channel });
            bool foundRate;
            // The rate text is parsed regardless of its unit; when it is unrecognised and its type
            // is not among the rates available for this channel, Rate_10_ms takes its place;
            // otherwise the parsed rate's name replaces the text.
            SamplingRate r = SamplingRate.getSamplingRateRegardlessOfUnit(rate, out foundRate);
            if (!foundRate && (r.Type & availableRates) == 0)
            {
                rate = SamplingRate.getRate(SamplingRateTypesLog.Rate_10_ms).Name;
                foundRate = true;
            }
            else { rate = r.Name; }
            if (foundRate)
                additionalMessages[channel] = string.Format(App.Properties.Resources.strPasteDefMsg, channel.Name, App.Properties.Resources.strSamplingRate);
            // With an empty trueRate, r and foundRate keep their values from the sampling-rate
            // step, so the check below works on the sampling rate again.
            if (!String.IsNullOrEmpty(trueRate))
                r = SamplingRate.getSamplingRateRegardlessOfUnit(trueRate, out foundRate);
            // An unusable true rate is replaced by the sampling rate just chosen, which turns
            // true-rate logging off for the channel.
            if (!foundRate && (r.Type & availableRates) == 0)
            {
                trueRate = rate;
                foundRate = true;
            }
            else { trueRate = r.Name; }
            if (foundRate)
                additionalMessages[channel] = string.Format(App.Properties.Resources.strPasteDefMsg, channel.Name, App.Properties.Resources.strTrueRate);

            return true;
        }

        /// <summary>
        /// Removes added master meta information from a device name.
        /// </summary>
        internal static string TrimMasterDeviceStuff(string src)
        {
            Match m = ExcelDataParserC60Logger13Columns.MasterDeviceMatcher.Match(src);
            if (m.Success)
                src = src.Substring(0, m.Index);
            return src.Trim();
        }

        internal static ClipboardParserResult Parse(LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            PlatformLogger platformLogger = loggingGroup.getParent<PlatformLogger>();
            Dictionary<string, Channel> availableChannels = new Dictionary<string, Channel>();
            // Lookup keys join the device name and channel name with "_"; duplicate keys keep the
            // last channel.
            foreach (BoxElement c in platformLogger.getAvailableRecordableChannels(true, loggingGroup, null, false, false))
                availableChannels[c.getDevice().Name + "_" + c.Name] = (Channel)c;

            Vehicle vehicle = loggingGroup.getVehicle();
            // Tele-condition candidates are the logger's boolean input channels other than
            // master-device channels; the DLS flag of the vehicle's engine ECU is passed on, and
            // it is false when there is no vehicle or no Ecu controller.
            BoxElement.BoxElementList availableTeleConditionChannels = new BoxElement.BoxElementList(platformLogger.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, (vehicle?.GetEngineController() as Ecu)?.isDLSEcu() ?? false, null));
            Dictionary<string, Channel> availableTeleConditions = new Dictionary<string, Channel>();
            foreach (BoxElement e in availableTeleConditionChannels)
                availableTeleConditions[e.getDevice().Name + "_" + e.Name] = (Channel)e;
            // Holds the pretrigger times already set on condition channels, only for values other
            // than 0; pasted rows never add to it, so only these existing values win conflicts
            // below.
            Dictionary<sId, uint> pretriggerValues = new Dictionary<sId, uint>();
            foreach (Channel c in availableTeleConditions.Values)
            {
                uint debounceTime = c.GetPretriggerValue();
                if (debounceTime != 0) pretriggerValues[c.Id] = debounceTime;
            }
            // Upper bound for a pasted pretrigger time, taken from the application settings.
            uint pretriggerTimeMax = RcSettings.Default.PretriggerTrueRateSwitchMax;

            HashSet<Channel> addedChannels = new HashSet<Channel>(), notAddedChannels = new HashSet<Channel>(), fallbackChannels = new HashSet<Channel>();
            HashSet<string> notFoundChannels = new HashSet<string>();
            List<object[]> logParams = new List<object[]>();
            Dictionary<Channel, string> additionalMessages = new Dictionary<Channel, string>();
            LoggingContainer loggingContainer = loggingGroup.getParent<LoggingContainer>();
            for (int i = 0; i < dataMatrix.GetLength(0); i++)
            {
                // Only the text "False" (any case) in the Log column marks a row as not logged;
                // empty or other text counts as logged.
                bool isLogged = !bool.FalseString.Equals(dataMatrix[i, 1], StringComparison.OrdinalIgnoreCase);
                string name = dataMatrix[i, 2];
                // Rows without a channel name and header rows, whose name cell equals the
                // localized name caption, are skipped.
                if (string.IsNullOrEmpty(name) || name == App.Properties.Resources.strName)
                    continue;
                string deviceName = TrimMasterDeviceStuff(dataMatrix[i, 3]);

                string key = deviceName + "_" + name;
                Channel channel;
                // Unknown channels are listed as "name (device)" and produce no log parameters.
                if (!availableChannels.TryGetValue(key, out channel))
                {
                    notFoundChannels.Add($"{name} ({deviceName})");
                    continue;
                }
                // Only the first row for a channel counts; repeated rows are skipped without a
                // message.
                if (addedChannels.Contains(channel))
                    continue;

                // As in the ECU parser, a channel the group will not accept is reported once in
                // notAddedChannels.
                addedChannels.Add(channel);
                if (!loggingGroup.canDropFromGui(DragDropEffects.Copy, new DataObject(new BoxElementSet(channel))))
                {
                    notAddedChannels.Add(channel);
                    continue;
                }

                // "A/B" gives rate "A" and trueRate "B"; without a '/', trueRate stays empty.
                string[] rates = dataMatrix[i, 4].Split(RateStringDelimiter);
                string rate = TrimMasterDeviceStuff(rates[0]), trueRate = rates.Length > 1 ? rates[1].Trim() : string.Empty;

                MasterDeviceBase masterDevice = channel.getParent<Device>() as MasterDeviceBase;
                // GetRates returns false only for a master-device channel whose rate is not a
                // master rate; that row is dropped.
                if (!GetRates(loggingContainer, channel, masterDevice, additionalMessages, notAddedChannels, ref isLogged, ref rate, ref trueRate))
                    continue;

                uint pretriggerTime = 0;
                Channel conditionChannel = null;
                string conditionDeviceName = TrimMasterDeviceStuff(dataMatrix[i, 7]);
                // C60 ECU groups skip the condition handling, so their rows carry no condition
                // channel and a pretrigger of 0, and keep the true rate from GetRates.
                if (!(loggingGroup is LoggingGroupC60ECU))
                {
                    //only LoggingGroupC60's support Teleconditions
                    string conditionValue = dataMatrix[i, 8];
                    // With a condition device, the key is device plus "_" plus condition value;
                    // for example device "D1" and value "Ready" look up "D1_Ready".
                    if (!string.IsNullOrEmpty(conditionDeviceName))
                    {
                        key = conditionDeviceName + "_" + conditionValue;
                        availableTeleConditions.TryGetValue(key, out conditionChannel);
                    }
                    else
                    {
                        //If no device is given, it is a system channel
                        conditionChannel = (Channel)availableTeleConditionChannels.Find((BoxElement x) => x.Name == conditionValue);
                    }

                    //If the teleconditionchannel is not found, the default (none) is used
                    if (conditionChannel == null)
                        trueRate = string.Empty;

                    // A condition that was named but not found still lets the channel be logged,
                    // with no condition and no true rate, but marks it as a fallback channel.
                    if (!string.IsNullOrEmpty(conditionValue) && conditionChannel == null)
                        fallbackChannels.Add(channel);

                    string pretriggerString = dataMatrix[i, 9];
                    if (!string.IsNullOrEmpty(pretriggerString))
                    {
                        string[] pretriggerParams = pretriggerString.Split(' ');
                        // A pretrigger is only read when the rate column gave a true rate; only
                        // the first space-separated token is parsed, so "200 ms" yields 200.
                        if (rates.Length > 1)
                        {
                            // Text that is not an unsigned number gives a pretrigger of 0.
                            if (!uint.TryParse(pretriggerParams[0].Trim(), out pretriggerTime)) pretriggerTime = 0;
                            // Values above the configured maximum are capped with a hint; for
                            // example, with a maximum of 500 a pasted 800 becomes 500.
                            if (pretriggerTime > pretriggerTimeMax)
                            {
                                additionalMessages[channel] = string.Format(App.Properties.Resources.strPasteFromExcelPretriggerMaxViolated, pretriggerTimeMax);
                                pretriggerTime = pretriggerTimeMax;
                            }
                        }
                    }

                    //only one pretrigger value per condition channel is used
                    if (pretriggerTime != 0 && conditionChannel != null)
                    {
                        // An existing pretrigger on the condition channel takes precedence; a
                        // different pasted value is replaced by it, and a hint names the condition
                        // channel and the value kept.
                        if (pretriggerValues.ContainsKey(conditionChannel.Id) && pretriggerValues[conditionChannel.Id] != 0)
                        {
                            if (pretriggerTime != pretriggerValues[conditionChannel.Id])
                            {
                                additionalMessages[channel] = string.Format(App.Properties.Resources.strPasteFromExcelPretriggerAlreadySet, conditionChannel.Name, pretriggerValues[conditionChannel.Id]);
                                pretriggerTime = pretriggerValues[conditionChannel.Id];
                            }
                        }
                    }
                    else if (conditionChannel != null)
                    {
                        // When no pretrigger was pasted, the condition channel's existing value is
                        // used, or 0 if it has none.
                        pretriggerTime = (uint)(pretriggerValues.ContainsKey(conditionChannel.Id) ? pretriggerValues[conditionChannel.Id] : 0);
                    }
                }

                // An empty parameter-group cell falls back to the logging group's name.
                string paramGroup = dataMatrix[i, 0];
                // Slot order: parameter group, logged flag, channel, rate, true rate, two empty
                // strings, condition channel (null when none), pretrigger time.
                logParams.Add(new object[] { string.IsNullOrEmpty(paramGroup) ? loggingGroup.Name : paramGroup, isLogged, channel, rate, trueRate, string.Empty, string.Empty, conditionChannel, pretriggerTime });
            }

            // Unlike the ECU parser, this returns a success even when no row produced a channel.
            return ClipboardParserResult.Success(logParams, notAddedChannels, fallbackChannels, notFoundChannels, additionalMessages);
        }
    }
}
