/*
 * Turns a pasted spreadsheet table, given as a string matrix, into parameter rows for adding
 * channels to a logging group. Older logger layouts are widened step by step (6 to 7 to 11 to 12
 * to 13 columns), each step inserting empty or default cells and passing the result on, so the
 * 13-column parser does the actual resolving. An ECU group pasted with 6 columns leaves this chain
 * at the first step. The 13-column parser finds channels through dictionaries keyed
 * "Device_Channel", checks rates with GetRates, resolves a condition trigger and pretrigger value,
 * and gathers rejected, unknown and defaulted channels into a ClipboardParserResult. Telemetry
 * tables take a separate path that reads a tele mode per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TorleTo.Logger.Clipboard.Parser.Excel {
  /// <summary>
  /// Advanced parsing with information that is available only after the initial definition is done.
  /// </summary>
  internal static class ExcelDataParserC60Logger11Columns {
    /// <summary>
    /// Inserts an empty pretrigger cell at index 8, so source columns 8 to 10 move to 9 to 11; once
    /// the next step shifts it to index 9, the 13-column parser reads it there, finds it empty and
    /// takes the pretrigger value from the trigger channel instead.
    /// </summary>
    internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix) {
      const int newColumnCount = 12;
      //Amending the data matrix with 1 column that needs to be inserted in the middle.
      string[,] newMatrix = new string[dataMatrix.GetLength(0), newColumnCount];
      for (int i = 0; i < dataMatrix.GetLength(0); i++) {
        newMatrix[i, 0] = dataMatrix[i, 0]; //Name
        newMatrix[i, 1] = dataMatrix[i, 1]; //isOn
        newMatrix[i, 2] = dataMatrix[i, 2]; //Variable
        newMatrix[i, 3] = dataMatrix[i, 3]; //Device
        newMatrix[i, 4] = dataMatrix[i, 4]; //Rate
        newMatrix[i, 5] = dataMatrix[i, 5]; //Conditions on
        newMatrix[i, 6] = dataMatrix[i, 6]; //Condition
        newMatrix[i, 7] = dataMatrix[i, 7]; //Value
        newMatrix[i, 8] = string.Empty; //Config cycles - pretrigger value
        newMatrix[i, 9] = dataMatrix[i, 8]; //Condition state
        newMatrix[i, 10] = dataMatrix[i, 9]; //True rate
        newMatrix[i, 11] = dataMatrix[i, 10]; //TMode
      }
      return ExcelDataParserC60Logger12Columns.Parse(loggingGroup, newMatrix);
    }
  }

  /// <summary>
  /// Advanced parsing with information that is available only after the initial definition is done.
  /// </summary>
  internal static class ExcelDataParserC60Logger12Columns {
    /// <summary>
    /// Inserts an empty trigger-device cell at index 7 and moves source columns 7 to 11 one place
    /// right, so the 13-column parser looks up the condition channel by name alone.
    /// </summary>
    internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix) {
      const int newColumnCount = 13;
      //Amending the data matrix with 1 column that needs to be inserted in the middle.
      string[,] newMatrix = new string[dataMatrix.GetLength(0), newColumnCount];
      for (int i = 0; i < dataMatrix.GetLength(0); i++) {
        newMatrix[i, 0] = dataMatrix[i, 0]; //Name
        newMatrix[i, 1] = dataMatrix[i, 1]; //isOn
        newMatrix[i, 2] = dataMatrix[i, 2]; //Variable
        newMatrix[i, 3] = dataMatrix[i, 3]; //Device
        newMatrix[i, 4] = dataMatrix[i, 4]; //Rate
        newMatrix[i, 5] = dataMatrix[i, 5]; //Conditions on
        newMatrix[i, 6] = dataMatrix[i, 6]; //Condition Variable
        newMatrix[i, 7] = string.Empty; //Device
        newMatrix[i, 8] = dataMatrix[i, 7]; //Condition Value
        newMatrix[i, 9] = dataMatrix[i, 8]; //Config cycles - pretrigger value
        newMatrix[i, 10] = dataMatrix[i, 9]; //Condition state
        newMatrix[i, 11] = dataMatrix[i, 10]; //True rate
        newMatrix[i, 12] = dataMatrix[i, 11]; //TMode
      }
      return ExcelDataParserC60Logger13Columns.Parse(loggingGroup, newMatrix);
    }
  }

  /// <summary>
  /// Advanced parsing with information that is available only after the initial definition is done.
  /// </summary>
  internal static class ExcelDataParserC60Logger13Columns {

    /// <summary>
    /// Either spelling marks a row as not logged; this one is the enum member name, and both are
    /// compared ignoring case.
    /// </summary>
    internal static readonly string NotLoggedOldStyle = RaceCon.Model.SamplingRateTypes.Rate_not_logged.ToString();
    internal const string NotLogged = "not logged";

    /// <summary>
    /// Matches whitespace followed by a parenthesised suffix ending in "CP", hyphens or spaces,
    /// then "Master", in any case; for "Box (CP-Master)" the match starts at index 3.
    /// </summary>
    private static Regex MasterDeviceMatcher = new Regex(@"(\s+\([\w\s]*?CP[\-\s]+Master\))", RegexOptions.IgnoreCase);

    /// <summary>
    /// A rate cell holds "rate" or "rate/trueRate"; with no delimiter the true rate is empty.
    /// </summary>
    private const char RateStringDelimiter = '/';

    /// <summary>
    /// Returns false only for a master-device channel whose rate is not in the master's list, after
    /// adding it to notAddedChannels; master rates are accepted unchanged with the true rate
    /// untouched. Each correction writes a message under the channel key, so a later true-rate
    /// message replaces an earlier rate message.
    /// </summary>
    private static bool GetRates(RaceCon.Model.Devices.LoggingContainer lc, RaceCon.Model.Signals.Channel channel, RaceCon.Model.Devices.MasterDeviceBase masterDevice, Dictionary<RaceCon.Model.Signals.Channel, string> additionalMessages, HashSet<RaceCon.Model.Signals.Channel> notAddedChannels, ref bool isLogged, ref string rate, ref string trueRate) {
      if (masterDevice != null) {
        if (masterDevice.GetAvailableMasterRates(false).Contains(rate)) {
          return true;
        } else {
          notAddedChannels.Add(channel);
          return false;
        }
      }

      // A not-logged row keeps its rate text as it is and skips all rate checks.
      if (rate.Equals(NotLogged, StringComparison.OrdinalIgnoreCase) || rate.Equals(NotLoggedOldStyle, StringComparison.OrdinalIgnoreCase)) {
        isLogged = false;
        //the rate_not_logged cannot be added to trueRates dictionary, as it is marked as not displayed
        return true;
      }

      bool correctedValue = false; //Any of the updates changed the value to the default.
      // The allowed rates form a flag set for this container and this one channel.
      RaceCon.Model.SamplingRateTypesLog allowedRates = RaceCon.Model.Devices.LoggingContainer.GetAvailableRates(lc, new RaceCon.Model.Signals.Channel[] { channel });
      RaceCon.Model.SamplingRate parsedRate = RaceCon.Model.SamplingRate.getSamplingRateRegardlessOfUnit(rate, out correctedValue);
      // A parsed rate whose type shares no flag with the allowed set is replaced by the 10 ms rate
      // and flagged as corrected.
      if (!correctedValue && ((parsedRate.Type & allowedRates) == RaceCon.Model.SamplingRateTypesLog.none)) {
        rate = RaceCon.Model.SamplingRate.getRate(RaceCon.Model.SamplingRateTypesLog.Rate_10_ms).Name;
        correctedValue = true;
      } else {
        rate = parsedRate.Name;
      }

      if (correctedValue) {
        additionalMessages[channel] = string.Format(App.Properties.Resources.strPasteFromExcelSetDefaultMsg, channel.Name, App.Properties.Resources.strSamplingRate);
      }


      // With an empty true rate, parsedRate and correctedValue are still those from the rate step,
      // so the checks below reuse them.
      if (!string.IsNullOrEmpty(trueRate)) {
        parsedRate = RaceCon.Model.SamplingRate.getSamplingRateRegardlessOfUnit(trueRate, out correctedValue);
      }

      if (!correctedValue && ((parsedRate.Type & allowedRates) == RaceCon.Model.SamplingRateTypesLog.none)) {
        // A true rate that is not allowed falls back to the rate already resolved above.
        trueRate = rate;
        correctedValue = true;
      } else {
        trueRate = parsedRate.Name;
      }

      if (correctedValue) {
        additionalMessages[channel] = string.Format(App.Properties.Resources.strPasteFromExcelSetDefaultMsg, channel.Name, App.Properties.Resources.strTrueRate);
      }

      return true;

    }

    /// <summary>
    /// Cuts the string at the start of the master suffix, then trims; without a match it only
    /// trims, so "Box (CP-Master)" and "Box" both give "Box".
    /// </summary>
    internal static string TrimMasterDeviceStuff(string src) {
      Match match = MasterDeviceMatcher.Match(src);
      if (match.Success) {
        src = src.Substring(0, match.Index);
      }
      return src.Trim();
    }

    /// <summary>
    /// Logger parser for formats in version 6.0 and above.
    /// <list type="table">
    /// 'ElementArrange = {0,1,2,3,4,5,6,7,8,9,10};
    /// 'ColumnNames = {strReference, strLog, strVariable, strDevice, strRate, strCondBool, strCondElement, strStorageCondition, sHelpCondState}
    /// ' Indices    =    {   0,     1,     2,        3,        4,     5,          6,             7,         8,        -,           -}
    /// Do not forget sHelpTrueRate, sHelpTmode, additional rate.
    ///</list>
    /// </summary>
    internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix) {

      // The platform comes from the PlatformLogger ancestor and supplies both the recordable and
      // the boolean channels.
      RaceCon.Model.Signals.IPlatform platform = loggingGroup.getParent<RaceCon.Model.Devices.PlatformLogger>();

      // Keys are device name, underscore, channel name; if two elements give the same key, the
      // later one wins.
      Dictionary<string, RaceCon.Model.Signals.Channel> channelLookup = new Dictionary<string, RaceCon.Model.Signals.Channel>();
      foreach (RaceCon.Model.BoxElement be in platform.getAvailableRecordableChannels(true, loggingGroup)) {
        channelLookup[be.getDevice().Name + "_" + be.Name] = (RaceCon.Model.Signals.Channel)be;
      }

      RaceCon.Model.Devices.Vehicle v = loggingGroup.getVehicle();
      Dictionary<string, RaceCon.Model.Signals.Channel> boolLookup = new Dictionary<string, RaceCon.Model.Signals.Channel>();
      // Boolean trigger candidates exclude master-device channels; the DLS flag is false when
      // there is no vehicle, no engine controller, or the controller is not an Ecu.
      RaceCon.Model.BoxElement.BoxElementList boolChannels = new RaceCon.Model.BoxElement.BoxElementList(platform.getAvailableInputBooleanChannels(RaceCon.Model.Signals.AvailableChannelsMode.AllButMasterDeviceChannels, false, isDLS: (v?.GetEngineController() as RaceCon.Model.Devices.Ecu)?.isDLSEcu() ?? false));
      foreach (RaceCon.Model.BoxElement be in boolChannels) {
        boolLookup[be.getDevice().Name + "_" + be.Name] = (RaceCon.Model.Signals.Channel)be;
      }

      // Only non-zero pretrigger values are stored, so an absent key means the trigger has none
      // set.
      Dictionary<RaceCon.Model.sId, uint> pretriggerValueLookup = new Dictionary<RaceCon.Model.sId, uint>();
      foreach (RaceCon.Model.Signals.Channel channel in boolLookup.Values) {
        uint preTriggerValue = channel.GetPretriggerValue();
        if (preTriggerValue != default(uint)) {
          pretriggerValueLookup[channel.Id] = preTriggerValue;
        }
      }

      // dataChannelParsed deduplicates by channel object, while dataChannelNotFound collects
      // "reference (device)" texts for reporting.
      HashSet<RaceCon.Model.Signals.Channel> dataChannelParsed = new HashSet<RaceCon.Model.Signals.Channel>();
      HashSet<RaceCon.Model.Signals.Channel> notAddedChannels = new HashSet<RaceCon.Model.Signals.Channel>();
      HashSet<RaceCon.Model.Signals.Channel> missingConditions = new HashSet<RaceCon.Model.Signals.Channel>();
      HashSet<string> dataChannelNotFound = new HashSet<string>();
      List<object[]> itemParameters = new List<object[]>();
      Dictionary<RaceCon.Model.Signals.Channel, string> addMessages = new Dictionary<RaceCon.Model.Signals.Channel, string>();

      // The logging container is needed by GetRates to find the rates allowed for each channel.
      RaceCon.Model.Devices.LoggingContainer lc = loggingGroup.getParent<RaceCon.Model.Devices.LoggingContainer>();

      // Check if the recorded signal is even allowed to be added for the current target.  

      for (int i = 0; i < dataMatrix.GetLength(0); i++) {
        // Only a cell equal to "False" in any case turns logging off; empty, null or any other
        // text counts as logged.
        bool isLogged = !bool.FalseString.Equals(dataMatrix[i, 1], StringComparison.OrdinalIgnoreCase);
        string channelReference = dataMatrix[i, 2];
        // Skips rows without a variable and repeated header rows whose cell equals the header
        // caption.
        if (string.IsNullOrEmpty(channelReference) || (channelReference == App.Properties.Resources.strLoggerTableNameColumn)) {
          continue;
        }
        // The device cell is trimmed of any master suffix so it matches the lookup keys.
        string deviceName = TrimMasterDeviceStuff(dataMatrix[i, 3]);
        string key = deviceName + "_" + channelReference;
        RaceCon.Model.Signals.Channel ch;
        if (!channelLookup.TryGetValue(key, out ch)) {
          dataChannelNotFound.Add(channelReference + " (" + deviceName + ")");
          continue;
        }
        // The first row for a channel wins; later rows for the same channel are skipped without a
        // message.
        if (dataChannelParsed.Contains(ch)) {
          //Double entries are avoided in the logger
          continue;
        }
        // Marked before the drop check, so a duplicate row of a rejected channel is skipped, not
        // reported twice.
        dataChannelParsed.Add(ch);
        // Asks the group whether a copy-drop of this single channel would be accepted, the same
        // check the GUI applies to drag and drop.
        if (!loggingGroup.canDropFromGui(System.Windows.Forms.DragDropEffects.Copy, new System.Windows.Forms.DataObject(new RaceCon.Model.BoxElementSet(ch)))) {
          //Double check for adding channels, that cannot be added based on logger settings (if they appear in the clipboard).
          notAddedChannels.Add(ch);
          continue;
        }
        // For "A/B" the rate is "A" with master suffix trimmed and the true rate is "B" trimmed;
        // text after a second delimiter is ignored.
        string[] rateParts = dataMatrix[i, 4].Split(RateStringDelimiter);
        string rate = TrimMasterDeviceStuff(rateParts[0]);
        string trueRate = rateParts.Length > 1 ? rateParts[1].Trim() : string.Empty;
        // The parent device cast gives null for ordinary devices, which sends GetRates down its
        // rate-checking path.
        if (!GetRates(lc, ch, ch.getParent<RaceCon.Model.Devices.Device>() as RaceCon.Model.Devices.MasterDeviceBase, addMessages, notAddedChannels, ref isLogged, ref rate, ref trueRate)) {
          continue;
        }

        RaceCon.Model.Devices.TeleModes TEModeParsed;
        // Column 10 is parsed as a tele mode; unparsable text falls back to None with a message.
        if (!Enum.TryParse<RaceCon.Model.Devices.TeleModes>(dataMatrix[i, 10], out TEModeParsed)) {
          TEModeParsed = RaceCon.Model.Devices.TeleModes.None;
          addMessages[ch] = string.Format(App.Properties.Resources.strPasteFromExcelSetDefaultMsg, ch.Name, App.Properties.Resources.strLoggingTelemetryMode);
        }

        //Condition
        uint storageCondition = 0;
        RaceCon.Model.Signals.Channel conditionTriggerChannel = null;
        // The trigger-device cell is trimmed like the channel's device cell before use.
        string _TriggeringDeviceName = TrimMasterDeviceStuff(dataMatrix[i, 7]);

        // For C60 ECU groups no condition is resolved: trigger stays null, pretrigger stays 0 and
        // the true rate is kept.
        if (!(loggingGroup is RaceCon.Model.Devices.LoggingGroupC60ECU)) {
          string conditionValue = dataMatrix[i, 8];

          // With a device name the trigger is found by exact key; without one, the first boolean
          // channel of that name on any device is used.
          if (!string.IsNullOrEmpty(_TriggeringDeviceName)) {
            key = _TriggeringDeviceName + "_" + conditionValue;
            boolLookup.TryGetValue(key, out conditionTriggerChannel);
          } else {
            conditionTriggerChannel = (RaceCon.Model.Signals.Channel)boolChannels.Find(x => x.Name == conditionValue);
          }

          // A true rate only has meaning with a trigger, so it is cleared when none is found.
          if (conditionTriggerChannel == null) {
            trueRate = string.Empty;
          }


          // Rows naming a trigger that could not be resolved are reported apart from rows that
          // name no condition at all.
          if (!string.IsNullOrEmpty(conditionValue) && conditionTriggerChannel == null) {
            //explicitly set a condition, but the value was not found. To be reported diferently than simply missing condition.
            missingConditions.Add(ch);
          }

          string storageConditionString = dataMatrix[i, 9];
          if (!string.IsNullOrEmpty(storageConditionString)) {
            string[] storageConditionParts = storageConditionString.Split(new char[] { ' ' });
            // The pretrigger value is read only when the rate cell contained a "/" true rate. Its
            // first space-separated token must be an unsigned integer, or it is 0.
            if (rateParts.Length > 1) //Only applicable for debug runtime.
            {
              if (!uint.TryParse(storageConditionParts[0].Trim(), out storageCondition)) storageCondition = 0;
              // Values above the configured maximum are capped to it with a message, for example
              // 500 with a maximum of 200 becomes 200.
              if (storageCondition > Common.Properties.Settings.Default.PretriggerTrueRateSwitchMax) {
                addMessages[ch] = string.Format(App.Properties.Resources.strPasteFromExcelPretriggerMaxViolated, Common.Properties.Settings.Default.PretriggerTrueRateSwitchMax);
                storageCondition = Common.Properties.Settings.Default.PretriggerTrueRateSwitchMax;
              }
            }
          }

          // A trigger already has one pretrigger value; when a different non-zero value is pasted,
          // the existing one wins and a message is recorded.
          if (storageCondition != 0 && conditionTriggerChannel != null) {
            if (pretriggerValueLookup.ContainsKey(conditionTriggerChannel.Id) && (pretriggerValueLookup[conditionTriggerChannel.Id] != 0) && (storageCondition != pretriggerValueLookup[conditionTriggerChannel.Id])) {
              addMessages[ch] = string.Format(App.Properties.Resources.strPasteFromExcelPretriggerAlreadySet, conditionTriggerChannel.Name, pretriggerValueLookup[conditionTriggerChannel.Id]);
              storageCondition = pretriggerValueLookup[conditionTriggerChannel.Id];
            }
          }
          else if (conditionTriggerChannel != null) {
            // With no pasted value the row inherits the trigger's existing pretrigger value, or 0
            // if it has none.
            storageCondition = pretriggerValueLookup.ContainsKey(conditionTriggerChannel.Id) ? pretriggerValueLookup[conditionTriggerChannel.Id] : 0;
          }
        }
        string loggerName = dataMatrix[i, 0]; // Reference
        // The array is positional: name (or group name when empty), logged flag, channel, rate,
        // true rate, two empty strings, trigger channel, pretrigger value, tele mode.
        itemParameters.Add(new object[] { string.IsNullOrEmpty(loggerName) ? loggingGroup.Name : loggerName, isLogged, ch, rate, trueRate, string.Empty, String.Empty, conditionTriggerChannel, storageCondition, TEModeParsed});
      }

      // Always returns success, even when no row produced parameters.
      return ClipboardParserResult.Success(itemParameters, notAddedChannels.ToList(), missingConditions, dataChannelNotFound.ToList(), addMessages);
    }

  }

  /// <summary>
  /// Advanced parsing with information that is available only after the initial definition is done.
  /// </summary>
  internal static class ExcelDataParserC60Logger6Columns {
    /// <summary>
    /// ECU groups are handled by a separate parser; for other groups the group name is put in front
    /// as the reference column.
    /// </summary>
    internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix) {
      if (loggingGroup is RaceCon.Model.Devices.LoggingGroupC60ECU) {
        return ExcelDataParserC60Ecu6Columns.Parse(loggingGroup, dataMatrix);
      }

      const int newColumnCount = 7;
      //Amending the data matrix with 1 column, that needs to be inserted at the front.
      string[,] newMatrix = new string[dataMatrix.GetLength(0), newColumnCount];
      for (int i = 0; i < dataMatrix.GetLength(0); i++) {
        newMatrix[i, 0] = loggingGroup.Name; //Name
        newMatrix[i, 1] = dataMatrix[i, 0]; //Variable
        newMatrix[i, 2] = dataMatrix[i, 1]; //Device
        newMatrix[i, 3] = dataMatrix[i, 2]; //Rate
        newMatrix[i, 4] = dataMatrix[i, 3]; //Conditions on
        newMatrix[i, 5] = dataMatrix[i, 4]; //Condition
        newMatrix[i, 6] = dataMatrix[i, 5]; //Value
      }
      return ExcelDataParserC60Logger7Columns.Parse(loggingGroup, newMatrix);
    }
  }

  /// <summary>
  /// Widens to 11 columns: a fixed logged flag at index 1, empty cells at 5, 6 and 10, and source
  /// columns 1 to 3 and 4 to 6 moved to 2 to 4 and 7 to 9.
  /// </summary>
  internal static class ExcelDataParserC60Logger7Columns {
    internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix) {
      const int newColumnCount = 11;
      //Amending the data matrix with 4 columns, that need to be inserted in the middle.
      string[,] newMatrix = new string[dataMatrix.GetLength(0), newColumnCount];
      for (int i = 0; i < dataMatrix.GetLength(0); i++) {
        newMatrix[i, 0] = dataMatrix[i, 0];
        // Gives "TRUE", which is not "False", so every row from this layout is treated as logged.
        newMatrix[i, 1] = bool.TrueString.ToUpper();
        newMatrix[i, 2] = dataMatrix[i, 1];
        newMatrix[i, 3] = dataMatrix[i, 2];
        newMatrix[i, 4] = dataMatrix[i, 3];
        newMatrix[i, 5] = string.Empty;
        newMatrix[i, 6] = string.Empty;
        newMatrix[i, 7] = dataMatrix[i, 4];
        newMatrix[i, 8] = dataMatrix[i, 5];
        newMatrix[i, 9] = dataMatrix[i, 6];
        newMatrix[i, 10] = string.Empty;
      }
      return ExcelDataParserC60Logger11Columns.Parse(loggingGroup, newMatrix);
    }
  }

  /// <summary>
  /// Telemetry rows are resolved against the logger device of the TelemetryFM40 ancestor; a null
  /// group or a missing ancestor or logger gives an error with empty text.
  /// </summary>
  internal static class ExcelDataParserTelemtry12Columns {
    internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix) {
      RaceCon.Model.Signals.IPlatform platform = loggingGroup?.getParent<RaceCon.Model.Devices.TelemetryFM40>()?.getLoggerDevice();
      if (platform == null) {
        return ClipboardParserResult.Error(string.Empty);
      }

      Dictionary<string, RaceCon.Model.Signals.Channel> channelLookup = new Dictionary<string, RaceCon.Model.Signals.Channel>();
      foreach (RaceCon.Model.BoxElement be in platform.getAvailableRecordableChannels(true, loggingGroup)) {
        channelLookup[be.getDevice().Name + "_" + be.Name] = (RaceCon.Model.Signals.Channel)be;
      }

      // Deduplicates by lookup key text, unlike the logger parser, which uses the channel object.
      HashSet<string> dataChannelParsed = new HashSet<string>();

      HashSet<RaceCon.Model.Signals.Channel> notAddedChannels = new HashSet<RaceCon.Model.Signals.Channel>();
      HashSet<string> dataChannelNotFound = new HashSet<string>();
      List<object[]> itemParameters = new List<object[]>();
      Dictionary<RaceCon.Model.Signals.Channel, string> addMessages = new Dictionary<RaceCon.Model.Signals.Channel, string>();

      // Check if the recorded signal is even allowed to be added for the current target.

      for (int i = 0; i < dataMatrix.GetLength(0); i++) {
        string channelReference = dataMatrix[i, 2];
        if (string.IsNullOrEmpty(channelReference) || (channelReference == App.Properties.Resources.strLoggerTableNameColumn)) {
          continue;
        }
        string deviceName = ExcelDataParserC60Logger13Columns.TrimMasterDeviceStuff(dataMatrix[i, 3]);
        string key = deviceName + "_" + channelReference;
        RaceCon.Model.Signals.Channel ch;
        if (!channelLookup.TryGetValue(key, out ch)) {
          dataChannelNotFound.Add(channelReference + " (" + deviceName + ")");
          continue;
        }
        if (dataChannelParsed.Contains(key)) {
          //Double entries are avoided in the logger
          continue;
        }
        dataChannelParsed.Add(key);
        if (!loggingGroup.canDropFromGui(System.Windows.Forms.DragDropEffects.Copy, new System.Windows.Forms.DataObject(new RaceCon.Model.BoxElementSet(ch)))) {
          //Double check for adding channels, that cannot be added based on logger settings (if they appear in the clipboard).
          notAddedChannels.Add(ch);
          continue;
        }

        // Column 4 holds the tele mode; unparsable text becomes Slow with a message.
        if (!Enum.TryParse<RaceCon.Model.Devices.TeleModes>(dataMatrix[i, 4], out RaceCon.Model.Devices.TeleModes TEMode)) {
          TEMode = RaceCon.Model.Devices.TeleModes.Slow;
          addMessages[ch] = string.Format(App.Properties.Resources.strPasteFromExcelSetDefaultMsg, ch.Name, App.Properties.Resources.strLoggingTelemetryMode);
        }

        // Rows with mode None are dropped without a message, so a table of only None rows ends in
        // the error below.
        if (TEMode == RaceCon.Model.Devices.TeleModes.None) {
          //The channel will be ignored
          continue;
        }

        string loggerName = dataMatrix[i, 0];
        // Parameters are name (or group name), a fixed logged flag, channel and tele mode, in that
        // order.
        itemParameters.Add(new object[] { string.IsNullOrEmpty(loggerName) ? loggingGroup.Name : loggerName, true, ch, TEMode });
      }

      // Errors only when no row produced parameters, no channel was rejected and no reference was
      // unknown; skipped header, duplicate or None rows count as nothing.
      if ((itemParameters.Count == 0) && (notAddedChannels.Count == 0) && (dataChannelNotFound.Count == 0)) {
        return ClipboardParserResult.Error(App.Properties.Resources.strNoChannelsParsedFromClipboard);
      }
      // Telemetry has no condition channels, so missing conditions are passed as null.
      return ClipboardParserResult.Success(itemParameters, notAddedChannels.ToList(), null, dataChannelNotFound.ToList(), addMessages);
    }
  }
}
