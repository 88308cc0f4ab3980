/*
 * Widens 11-column logger rows to the 12-column layout and hands them to the 12-column parser. An
 * empty value is inserted at index 8 for the condition description field. Source columns 8 to 10
 * move up by one index; the rest keep their positions.
 */
using System.Linq;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Parses C60 Onboard Logger channel data from clipboard.
    /// </summary>
    static class ExcelDataParserC60Logger11Columns
    {
        internal static ClipboardParserResult Parse(RaceCon.Model.Devices.LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            string[,] assigned = new string[dataMatrix.GetLength(0), 12];
            for (int i = 0; i < dataMatrix.GetLength(0); i++)
            {
                assigned[i, 0] = dataMatrix[i, 0];  // ParamGroup
                assigned[i, 1] = dataMatrix[i, 1];  // Log
                assigned[i, 2] = dataMatrix[i, 2];  // ChannelName
                assigned[i, 3] = dataMatrix[i, 3];  // DeviceName
                assigned[i, 4] = dataMatrix[i, 4];  // Rate
                assigned[i, 5] = dataMatrix[i, 5];  // Trigger
                assigned[i, 6] = dataMatrix[i, 6];  // ConditionType
                assigned[i, 7] = dataMatrix[i, 7];  // ConditionName
                // The 11-column layout has no description-and-value column, so an empty string
                // keeps the later columns at the positions the 12-column parser reads.
                assigned[i, 8] = string.Empty;      // text field ConditionDescriptionAndValue
                assigned[i, 9] = dataMatrix[i, 8];  // PretriggerTime
                assigned[i, 10] = dataMatrix[i, 9];  // TrueRate
                assigned[i, 11] = dataMatrix[i, 10];  // IsInRingBuffer
            }
            return ExcelDataParserC60Logger12Columns.Parse(loggingGroup, assigned);
        }
    }
}
