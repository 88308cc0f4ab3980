/*
 * Widens 12-column logger rows to the 13-column layout and passes them to the 13-column parser. An
 * empty string is inserted at index 7 for the condition name. Source columns 7 to 11 move up by
 * one index, and columns 0 to 6 are copied unchanged.
 */
using System.Linq;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Parses C60 Onboard Logger channel data from clipboard.
    /// </summary>
    static class ExcelDataParserC60Logger12Columns
    {
        internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            string[,] assigned = new string[dataMatrix.GetLength(0), 13];
            for (int i = 0; i < dataMatrix.GetLength(0); i++)
            {
                assigned[i, 0] = dataMatrix[i, 0];  // ParamGroup
                assigned[i, 1] = dataMatrix[i, 1];  // Log
                assigned[i, 2] = dataMatrix[i, 2];  // ChannelName
                assigned[i, 3] = dataMatrix[i, 3];  // DeviceName
                assigned[i, 4] = dataMatrix[i, 4];  // Rate
                assigned[i, 5] = dataMatrix[i, 5];  // Trigger
                assigned[i, 6] = dataMatrix[i, 6];  // ConditionType
                // With no separate condition-name column in this layout, index 7 is left empty and
                // the condition text is moved to index 8.
                assigned[i, 7] = string.Empty;      // ConditionName
                assigned[i, 8] = dataMatrix[i, 7];  // ConditionDescriptionAndValue
                assigned[i, 9] = dataMatrix[i, 8];  // PretriggerTime
                assigned[i, 10] = dataMatrix[i, 9];  // TrueRate
                assigned[i, 11] = dataMatrix[i, 10];  // IsInRingBuffer
                assigned[i, 12] = dataMatrix[i, 11];  // Telemetry
            }
            return ExcelDataParserC60Logger13Columns.Parse(loggingGroup, assigned);
        }
    }
}
