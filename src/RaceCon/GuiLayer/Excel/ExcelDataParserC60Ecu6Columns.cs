/*
 * Adapts a six-column ECU layout to the three-column ECU parser. Column 0 is dropped, and columns
 * 1, 2 and 3 become name, device and tele mode. Columns 4 and 5 are ignored.
 */
using System.Linq;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Parses C60 ECU channel data from the clipboard.
    /// </summary>
    static class ExcelDataParserC60Ecu6Columns
    {
        internal static ClipboardParserResult Parse(LoggingGroup loggingGroup, string[,] dataMatrix)
        {
            string[,] sensorType = new string[dataMatrix.GetLength(0), 3];
            for (int i = 0; i < dataMatrix.GetLength(0); i++)
            {
                sensorType[i, 0] = dataMatrix[i, 1];
                sensorType[i, 1] = dataMatrix[i, 2];
                sensorType[i, 2] = dataMatrix[i, 3];
            }
            return ExcelDataParserC60Ecu3Columns.Parse(loggingGroup, sensorType);
        }
    }
}
