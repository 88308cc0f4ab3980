/*
 * Adapts a 7-column paste to the 11-column layout and passes the result to the 11-column parser:
 * source columns 0 to 6 go to columns 0, 2, 3, 4, 7, 8 and 9, and columns 5, 6 and 10 are left
 * empty.
 */
using System.Diagnostics.CodeAnalysis;
using App.Properties;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer.Excel
{
    internal static class ExcelDataParserC60Logger7Columns
    {
        internal static ClipboardParserResult Parse(LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            var newMatrix = new string[dataMatrix.GetLength(0), 11];
            for (var row = 0; row < dataMatrix.GetLength(0); row++)
            {
                newMatrix[row, 0] = dataMatrix[row, 0];
                // This layout has no logged column, so every row is marked logged with "TRUE".
                newMatrix[row, 1] = bool.TrueString.ToUpper();
                newMatrix[row, 2] = dataMatrix[row, 1];
                newMatrix[row, 3] = dataMatrix[row, 2];
                newMatrix[row, 4] = dataMatrix[row, 3];
                newMatrix[row, 5] = string.Empty;
                newMatrix[row, 6] = string.Empty;
                newMatrix[row, 7] = dataMatrix[row, 4];
                newMatrix[row, 8] = dataMatrix[row, 5];
                newMatrix[row, 9] = dataMatrix[row, 6];
                newMatrix[row, 10] = string.Empty;
            }
            return ExcelDataParserC60Logger11Columns.Parse(loggingGroup, newMatrix);
        }
    }
}
