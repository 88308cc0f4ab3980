/*
 * Pastes spreadsheet text into a logging group as channels. An optional separator-definition line
 * at the top is stripped first. The text is then turned into a string matrix, and a parser is
 * picked by the column count and the group's type. The 11- and 12-column logger layouts are
 * widened and handed on to the 13-column parser. When no parser fits the layout, a dialog lets the
 * user assign the columns. Failed results are logged and shown in a message box; exceptions are
 * logged and end in an empty result.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using Common.CustomParser;

namespace RaceCon.GuiLayer.Excel
{
    /// <summary>
    /// Logger method of ClipboardParserXxx implementations.
    /// </summary>
    internal sealed class ClipboardParserLogger : ClipboardParserBase
    {
        /// <summary>
        /// Parses the given clipboard data as channels of a logger, to be added when pasting is completed.
        /// </summary>
        /// <param name="data">clipboard data to parse</param>
        /// <param name="loggingGroup">the target group of channels</param>
        /// <param name="columnSeparator">columns are separated by the given char</param>
        /// <returns>result of the parsing operation</returns>
        internal static ClipboardParserResult PasteExcel(string data, LoggingGroup loggingGroup, char columnSeparator)
        {
            // The separator-definition pattern comes from the resources; on a match, group 1's
            // first character overrides the caller's separator.
            Match separatorMatch = new Regex(App.Properties.Resources.CSVSeparatorDefinitionRegEx).Match(data);
            if (separatorMatch.Success)
            {
                columnSeparator = separatorMatch.Groups[1].Value[0];
                // The header line is cut off, up to and including the first line break, so it is
                // not parsed as a data row.
                int firstNewLine = data.IndexOf(Environment.NewLine);
                data = data.Substring(firstNewLine + Environment.NewLine.Length);
            }
            try
            {
                // The matrix holds one row per clipboard line and one column per separated value;
                // dimension 1 gives the column count that drives the switch below.
                string[,] dataMatrix = ConvertDataToValueMatrix(data, columnSeparator);
                int clipboardColumns = dataMatrix.GetLength(1);

                ClipboardParserResult result = null;

                switch (clipboardColumns)
                {
                    // Three columns are only understood for C60 ECU groups; for other groups the
                    // result stays null, and the column-assignment dialog is used.
                    case 3: 
                        if (loggingGroup is LoggingGroupC60ECU)
                            result = ExcelDataParserC60Ecu3Columns.Parse(loggingGroup, dataMatrix);
                        break;
                    case 7:
                        result = ExcelDataParserC60Logger7Columns.Parse(loggingGroup, dataMatrix);
                        break;
                    // Layouts with 8, 9 or 10 columns have no fixed parser and leave the result
                    // null, which leads to the dialog.
                    case 8:
                        break;
                    case 9:
                        break;
                    case 10:
                        break;
                    case 11:
                        result = ExcelDataParserC60Logger11Columns.Parse(loggingGroup, dataMatrix);
                        break;
                    case 12:
                        // Only the first row is scanned, for a cell that equals "Telemetry"
                        // exactly (case-sensitive), which marks a layout with a telemetry column.
                        bool containsTelemetry = false;
                        for (int i = 0; i < dataMatrix.GetLength(1); i++)
                        {
                            if (dataMatrix[0, i] == "Telemetry")
                            {
                                containsTelemetry = true;
                                break;
                            }
                        }

                        // Telemetry groups use the telemetry parser; other groups go through the
                        // 12-column parser, which widens the rows to the 13-column layout.
                        if (containsTelemetry)
                        {
                            if (loggingGroup is LoggingGroupTelemetry)
                                result = ExcelDataParserTelemtry12Columns.Parse(loggingGroup, dataMatrix);
                            else
                                result = ExcelDataParserC60Logger12Columns.Parse(loggingGroup, dataMatrix);
                        }
                        else
                        {
                            // Without a telemetry column, the parser that supports fallback
                            // channels reads the rows.
                            result = ExcelDataParserC60Logger12ColumnsWithoutTelemetry.Parse(loggingGroup, dataMatrix);
                        }
                        break;
                    case 13:
                        // Telemetry and protected groups pass all 13 columns to the telemetry
                        // parser; every other group uses the 13-column logger parser.
                        if (loggingGroup is LoggingGroupTelemetry || loggingGroup is ProtectedLoggingGroup)
                            result = ExcelDataParserTelemtry12Columns.Parse(loggingGroup, dataMatrix);
                        else
                            result = ExcelDataParserC60Logger13Columns.Parse(loggingGroup, dataMatrix);
                        break;
                }
                // The dialog receives the raw text, with the header line already removed, and the
                // separator in effect, not the matrix.
                if (result == null)
                {
                    RcLogger.Info(typeof(ClipboardParserLogger), $"Unsupported count of columns to paste ({clipboardColumns}).");
                    result = Parse(loggingGroup, data, columnSeparator);
                }

                // Empty counts as a success, so a cancelled dialog or an exception-free empty
                // paste shows no message box.
                if (!result.IsSuccess)
                {
                    RcLogger.Error(typeof(ClipboardParserLogger), $"Unable to parse the clipboard data as logging table: " + result.Message);
                    TaskDialog.MessageBox(TaskDialog.MainFormHandle, App.Properties.Resources.strErrorOnPaste, App.Properties.Resources.strCantInsertChannelsMandatoryColumnMissing, App.Properties.Resources.strMakeSureCopyAllLoggerData, TaskDialogButtons.Ok, SysIcons.Error, false);
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any exception while parsing is only logged; the caller gets Empty and the user
                // sees no error dialog.
                RcLogger.Error(typeof(ClipboardParserLogger), $"Unable to parse the clipboard data as logging table: {ex}");
                return ClipboardParserResult.Empty;
            }
        }

        /// <summary>
        /// Parses the clipboard data with a dialog in which the user assigns the columns.
        /// </summary>
        /// <param name="loggingGroup">target group of the data</param>
        /// <param name="data">raw data as from clipboard</param>
        /// <param name="columnSeparator">separator of columns in <paramref name="data"/></param>
        /// <returns></returns>
        private static ClipboardParserResult Parse(LoggingGroup loggingGroup, string data, char columnSeparator)
        {
            // The form is disposed when the using block ends; its parsed matrix is only read if
            // the user confirms with OK.
            using (FrmCustomDataParserLogger customDataParser = new FrmCustomDataParserLogger(loggingGroup.Name, data, columnSeparator))
            {
                if (customDataParser.ShowDialog(TaskDialog.TopmostFormHandle) == DialogResult.OK)
                {
                    string[,] dataMatrix = customDataParser.GetParserResult();
                    // For ECU groups the dialog matrix is narrowed to the 3-column layout; this
                    // needs at least 11 columns, since column 10 is read.
                    if (loggingGroup is LoggingGroupC60ECU)
                    {
                        string[,] dataMatrix3Columns = new string[dataMatrix.GetLength(0), 3];
                        for (int i = 0; i < dataMatrix.GetLength(0); i++)
                        {
                            dataMatrix3Columns[i, 0] = dataMatrix[i, 2];    // channel name
                            dataMatrix3Columns[i, 1] = dataMatrix[i, 3];    // device name
                            dataMatrix3Columns[i, 2] = dataMatrix[i, 10];   // teleMode
                        }

                        return ExcelDataParserC60Ecu3Columns.Parse(loggingGroup, dataMatrix3Columns);
                    }
                    // Telemetry groups get the dialog matrix unchanged; every other group is
                    // parsed in the 13-column logger layout.
                    if (loggingGroup is LoggingGroupTelemetry)
                        return ExcelDataParserTelemtry12Columns.Parse(loggingGroup, dataMatrix);

                    return ExcelDataParserC60Logger13Columns.Parse(loggingGroup, dataMatrix);
                }
            }
            // Cancelling the dialog yields Empty, which callers see as a success with no channels.
            return ClipboardParserResult.Empty;
        }
    }
}
