/*
 * Routes ECU logging groups straight to the ECU 6-column parser; for all other groups it builds a
 * 7-column copy whose first column holds the group name and passes it to the 7-column logger
 * parser.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Model;
using static RaceCon.Model.BoxElement;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Adapts the 6-column layout by prepending the logging group name, producing 7 columns; ECU
    /// groups use their own parser.
    /// </summary>
    internal static class ExcelDataParserC60Logger6Columns
    {
        internal static ClipboardParserResult Parse(LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            if (loggingGroup is LoggingGroupC60ECU)
            {
                return ExcelDataParserC60Ecu6Columns.Parse(loggingGroup, dataMatrix);
            }
            // Only input columns 0 to 5 are copied, so any extra columns are dropped.
            var newMatrix = new string[dataMatrix.GetLength(0), 7];
            for (var row = 0; row < dataMatrix.GetLength(0); row++)
            {
                // Every row gets this group's name, so all parsed rows target the current group.
                newMatrix[row, 0] = loggingGroup.Name;
                newMatrix[row, 1] = dataMatrix[row, 0];
                newMatrix[row, 2] = dataMatrix[row, 1];
                newMatrix[row, 3] = dataMatrix[row, 2];
                newMatrix[row, 4] = dataMatrix[row, 3];
                newMatrix[row, 5] = dataMatrix[row, 4];
                newMatrix[row, 6] = dataMatrix[row, 5];
            }
            return ExcelDataParserC60Logger7Columns.Parse(loggingGroup, newMatrix);
        }
    }
}
