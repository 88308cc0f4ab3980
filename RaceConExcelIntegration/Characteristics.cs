/*
 * Moves device characteristics between a gRPC characteristic service and the Characteristics
 * worksheet obtained through RaceConSheet. GetCharacteristics fetches the service's
 * characteristics, optionally keeps only device/name pairs already listed on the sheet, and
 * reprints them. SetCharacteristics compares each listed row with the service's current formatted
 * values, queues a typed write for each difference into one prepared operation, runs it, and
 * reprints the matched rows from a fresh fetch. Both reprint through PrintCharacteristics, which
 * turns each characteristic into a nine-cell row via the PrepareCharacteristicValues overloads,
 * while ParseCommaSeparatedValues turns edited cell text back into values. Columns are shared:
 * device in A, name in B, type in C, and values from D.
 */
using Grpc.Core;
using Microsoft.Office.Interop.Excel;
using RaceCon.Api.CharacteristicService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace RaceCon.ExcelIntegration
{
    public static class Characteristics
    {
        /// <summary>
        /// Data starts on this row and the header goes one row above it, so both sheet readers loop
        /// from this index and skip the header and the rows above it.
        /// </summary>
        private const int HeaderLength = 4;

        private static ICharacteristicClient _Client;
        /// <summary>
        /// Built on first use from the shared Configuration.Channel and reused by every later call.
        /// </summary>
        private static ICharacteristicClient Client => _Client ?? (_Client = new CharacteristicService.CharacteristicServiceClient(Configuration.Channel));

        /// <summary>
        /// Both public entry points get their sheet here and return without doing anything when it
        /// is null.
        /// </summary>
        private static Worksheet InitializeSheet(Application app)
        {
            return RaceConSheet.InitializeSheet(app, "Characteristics");
        }

        /// <summary>
        /// With all true, every characteristic from the service is printed; with all false, only
        /// pairs already on the sheet are kept, so the sheet works as a list that is refreshed in
        /// place. As an async void method, it catches its own exceptions and reports them in the
        /// sheet status.
        /// </summary>
        public static async void GetCharacteristics(bool all)
        {
            var app = Configuration.Initialize();
            var sheet = InitializeSheet(app);
            if (sheet == null) return;

            try
            {
                // Blank rows add a (null, null) pair, and duplicate rows collapse into one entry
                // of the set.
                var listedCharacteristics = new HashSet<(string device, string characteristic)>();
                if (!all)
                {
                    // If there are any listed characteristics, save them
                    object[,] characteristicCells = sheet.UsedRange.Value2;
                    // Value2 of a multi-cell range is a 1-based array, so the row count from
                    // GetLength(0) serves as the inclusive upper bound.
                    int lastRow = characteristicCells.GetLength(0);
                    for (int i = HeaderLength; i <= lastRow; i++)
                    {
                        var device = characteristicCells[i, 1]?.ToString();
                        var characteristic = characteristicCells[i, 2]?.ToString();
                        listedCharacteristics.Add((device, characteristic));
                    }
                }

                RaceConSheet.SetStatus(sheet, "Loading characteristics...");

                var characteristics = (await Client.GetCharacteristics()).ToList();
                if (!all)
                {
                    // Filtering keeps the service's order, not the sheet's, and drops listed rows
                    // that the service no longer returns.
                    characteristics = characteristics.Where(c => listedCharacteristics.Contains((c.DeviceName, c.CharacteristicName))).ToList();
                }

                // The sheet is cleared only after the listed names have been read and the
                // characteristics have been loaded, so the listed rows stay if loading fails.
                sheet.UsedRange.Clear();
                // The count comes from the last, successful print attempt and covers rows dropped
                // for exceeding that attempt's cell length limit.
                PrintCharacteristics(sheet, characteristics, out int filteredCharacteristics);
                if (filteredCharacteristics > 0)
                {
                    RaceConSheet.SetStatus(
                        sheet,
                        $"Characteristics loaded successfully at {DateTime.Now.ToString("T", CultureInfo.InvariantCulture)}. "
                        + $"(Filtered out {filteredCharacteristics} characteristic(s) because it/they were too long)."
                    );
                }
                else
                {
                    RaceConSheet.SetStatus(sheet, $"Characteristics loaded successfully at {DateTime.Now.ToString("T", CultureInfo.InvariantCulture)}");
                }
            }
            catch (COMException)
            {
                // Excel closed, ignore
                return;
            }
            catch (Exception ex)
            {
                RaceConSheet.SetStatus(sheet, "Error occurred while loading characteristics", exception: ex);
            }
        }

        /// <summary>
        /// Only rows whose device and name match a characteristic from the service are considered,
        /// and a write is queued only when the cell text differs from the service's current
        /// formatted text, so unedited rows add nothing to the batch.
        /// </summary>
        public static async void SetCharacteristics()
        {
            var app = Configuration.Initialize();
            var sheet = InitializeSheet(app);
            if (sheet == null) return;

            try
            {
                RaceConSheet.SetStatus(sheet, "Writing characteristics...");

                var allCharacteristics = await Client.GetCharacteristics();
                // ToDictionary throws ArgumentException if the service returns the same device and
                // name twice; the general catch below then reports it in the status.
                var characteristicsLookup = allCharacteristics.ToDictionary(
                    c => (c.DeviceName, c.CharacteristicName));
                // Every matched row is reprinted afterwards, whether or not a write was queued for
                // it.
                var characteristicsToRefresh = new HashSet<(string device, string characteristic)>();

                // Writes are only collected in valueOp during the loop; nothing is sent until Run
                // is awaited after it.
                var valueOp = Client.PrepareSetCharacteristics();
                object[,] characteristicCells = sheet.UsedRange.Value2;
                int lastRow = characteristicCells.GetLength(0);
                for (int i = HeaderLength; i <= lastRow; i++)
                {
                    var device = characteristicCells[i, 1]?.ToString();
                    var characteristic = characteristicCells[i, 2]?.ToString();

                    if (characteristicsLookup.TryGetValue((device, characteristic), out var characteristicToSet))
                    {
                        characteristicsToRefresh.Add((device, characteristic));

                        // Current values are formatted by the same routine the printer uses, so an
                        // unedited cell compares equal and is skipped.
                        var (type, current, currentXAxis, currentYAxis) = PrepareCharacteristicValues(characteristicToSet);
                        if (type.Equals("Value"))
                        {
                            var newValue = characteristicCells[i, 4];
                            var newValueString = newValue?.ToString();
                            // Two checks are needed because Excel returns numeric cells as double,
                            // whose ToString follows the current culture: for current "1.5" on a
                            // machine with a comma decimal separator, the cell comes back as 1.5
                            // and gives "1,5", which differs, but the invariant form "1.5"
                            // matches, so nothing is queued.
                            if (!current.Equals(newValueString))
                            {
                                if (newValue is double newValueDouble)
                                {
                                    if (!current.Equals(newValueDouble.ToString(CultureInfo.InvariantCulture)))
                                    {
                                        valueOp.SetValue(new(device, characteristic), newValueDouble);
                                    }
                                }
                                else
                                {
                                    // Non-numeric content such as an enum name is sent as text
                                    // with any leading apostrophe removed; an empty cell passes
                                    // null.
                                    valueOp.SetValue(new(device, characteristic), newValueString?.TrimStart('\''));
                                }
                            }
                        }
                        else if (type.Equals("String"))
                        {
                            var newValue = characteristicCells[i, 4]?.ToString();
                            if (!current.Equals(newValue))
                            {
                                valueOp.SetAscii(new(device, characteristic), newValue);
                            }
                        }
                        else if (type.Equals("Values"))
                        {
                            var newValue = characteristicCells[i, 4]?.ToString();
                            if (!current.Equals(newValue))
                            {
                                // A parse failure returns null and only this row is skipped, not
                                // the whole batch.
                                var newValues = ParseCommaSeparatedValues(newValue);
                                if (newValues is not null)
                                {
                                    valueOp.SetValBlk(new(device, characteristic), newValues);
                                }
                            }
                        }
                        else if (type.Equals("Map"))
                        {
                            // These columns follow the printed Map layout: X axis in E, Y axis in
                            // G and values in I, while the label cells D, F and H are not read.
                            var newXAxis = characteristicCells[i, 5]?.ToString();
                            var newYAxis = characteristicCells[i, 7]?.ToString();
                            var newValue = characteristicCells[i, 9]?.ToString();
                            // If any of the three differs, all three are parsed and sent together;
                            // if any one fails to parse, nothing is queued for the row.
                            if (!currentXAxis.Equals(newXAxis) || !currentYAxis.Equals(newYAxis) || !current.Equals(newValue))
                            {
                                var newXAxisParsed = ParseCommaSeparatedValues(newXAxis);
                                if (newXAxisParsed is not null)
                                {
                                    var newYAxisParsed = ParseCommaSeparatedValues(newYAxis);
                                    if (newYAxisParsed is not null)
                                    {
                                        var newValueParsed = ParseCommaSeparatedValues(newValue);
                                        if (newValueParsed is not null)
                                        {
                                            valueOp.SetMap(new(device, characteristic), newValueParsed, newXAxisParsed, newYAxisParsed);
                                        }
                                    }
                                }
                            }
                        }
                        else if (type.Equals("Curve"))
                        {
                            // Curve layout has the X axis in E and the values in G, matching the
                            // printer's Curve branch.
                            var newXAxis = characteristicCells[i, 5]?.ToString();
                            var newValue = characteristicCells[i, 7]?.ToString();
                            if (!currentXAxis.Equals(newXAxis) || !current.Equals(newValue))
                            {
                                var newXAxisParsed = ParseCommaSeparatedValues(newXAxis);
                                if (newXAxisParsed is not null)
                                {
                                    var newValuesParsed = ParseCommaSeparatedValues(newValue);
                                    if (newValuesParsed is not null)
                                    {
                                        valueOp.SetCurve(new(device, characteristic), newValuesParsed, newXAxisParsed);
                                    }
                                }
                            }
                        }
                    }
                }

                // Send operations
                await valueOp.Run();

                // Update the characteristics that were written
                var refreshedCharacteristics = (await Client.GetCharacteristics())
                    .Where(c => characteristicsToRefresh.Contains((c.DeviceName, c.CharacteristicName)))
                    .ToList();
                // Only rows that matched a known characteristic are reprinted, starting at
                // HeaderLength. The old rows are cleared first so none are left over.
                sheet.UsedRange.Clear();
                // The fresh fetch shows what the service holds after the write, formatted and
                // rounded by PrepareCharacteristicValues, not what was typed.
                PrintCharacteristics(sheet, refreshedCharacteristics, out _);

                RaceConSheet.SetStatus(sheet, $"Characteristics written successfully at {DateTime.Now.ToString("T", CultureInfo.InvariantCulture)}");
            }
            catch (COMException)
            {
                // Unlike the read path, a COMException here is reported in the status, without
                // exception details.
                RaceConSheet.SetStatus(sheet, $"Error occurred while writing characteristics");
            }
            catch (Exception ex)
            {
                RaceConSheet.SetStatus(sheet, "Error occurred while writing characteristics", exception: ex);
            }
        }

        /// <summary>
        /// Writes the header, then every data row in a single Value2 assignment, and retries with a
        /// smaller per-cell length limit each time that assignment throws OutOfMemoryException.
        /// </summary>
        private static void PrintCharacteristics(Worksheet sheet, IList<ICharacteristic> characteristics, out int filteredCharacteristics)
        {
            Range headerRange = sheet.Range[$"A{HeaderLength - 1}:D{HeaderLength - 1}"];
            headerRange.Value2 = new object[,] { { "Device", "Characteristic", "Type", "Value" } };

            // The limits tried are 32768, 16384, 8192, 4096, 2048 and 1024, and a failure at 1024
            // is rethrown wrapped.
            int maxCellLength = 1 << 15;
            while (true)
            {
                try
                {
                    var characteristicsArray = PrepareCharacteristicValues(characteristics, maxCellLength, out filteredCharacteristics);
                    // The range has room for every characteristic, filtered ones included; their
                    // array rows stay null at the end, so those cells are written empty. With 5
                    // characteristics the address is A4:I8.
                    var characterisicsRangeAddress = $"A{HeaderLength}:I{HeaderLength + characteristics.Count - 1}";
                    Range characteristicsRange = sheet.Range[characterisicsRangeAddress];
                    // Skipped for an empty list, where the address would run backwards (A4:I3) and
                    // the array has no rows.
                    if (characteristics.Count > 0) characteristicsRange.Value2 = characteristicsArray;
                    break; // done
                }
                catch (OutOfMemoryException ex)
                {
                    // Probably a long characteristic value that cannot be written to the Excel cell
                    // A cell can have a maximum of 32767 characters (Excel 2007), but we do not want to wait too long either
                    // Try with half the limit, maximum 11 times (when the result is lower than 2048)
                    // Then send an error by rethrowing the exception
                    if (maxCellLength < 1 << 11) throw new OutOfMemoryException("A long characteristic value cannot be written to Excel.", ex); ;
                    maxCellLength >>= 1;
                }
            }
        }

        private static object[,] PrepareCharacteristicValues(IList<ICharacteristic> characteristics, int maxCellLength, out int filteredCharacteristics)
        {
            filteredCharacteristics = 0;

            object[,] characteristicsArray = new object[characteristics.Count, 9];
            int row = 0;
            foreach (var characteristic in characteristics)
            {
                var (type, current, currentXAxis, currentYAxis) = PrepareCharacteristicValues(characteristic);

                // Check the length of the strings
                if (current?.Length > maxCellLength || currentXAxis?.Length > maxCellLength || currentYAxis?.Length > maxCellLength)
                {
                    // One of the cells to print would be too long
                    filteredCharacteristics++;
                    continue;
                }

                // All strings can be printed
                characteristicsArray[row, 0] = characteristic.DeviceName;
                characteristicsArray[row, 1] = characteristic.CharacteristicName;
                characteristicsArray[row, 2] = type;

                if (currentXAxis is not null)
                {
                    characteristicsArray[row, 3] = "X Axis";
                    // The leading apostrophe makes Excel keep the text as entered instead of
                    // converting it, for example a one-element list "5" into a number;
                    // ParseCommaSeparatedValues strips it again.
                    characteristicsArray[row, 4] = $"'{currentXAxis}";
                    if (currentYAxis is not null)
                    {
                        characteristicsArray[row, 5] = "Y Axis";
                        characteristicsArray[row, 6] = $"'{currentYAxis}";
                        characteristicsArray[row, 7] = "Values";
                        characteristicsArray[row, 8] = $"'{current}";
                    }
                    else
                    {
                        // Only X axis (Curve)
                        characteristicsArray[row, 5] = "Values";
                        characteristicsArray[row, 6] = $"'{current}";
                    }
                }
                else if (characteristic.IsValue && characteristic.Values.IsEnum)
                {
                    // Enum names get the apostrophe as well, so they stay text.
                    characteristicsArray[row, 3] = $"'{current}";
                }
                else
                {
                    characteristicsArray[row, 3] = current;
                }

                row++;
            }

            return characteristicsArray;
        }

        /// <summary>
        /// Produces the type label and the exact strings that are printed and later compared by
        /// SetCharacteristics; the axes stay null except for Map, which has both, and Curve, which
        /// has only X.
        /// </summary>
        private static (string type, string value, string xValue, string yAxis) PrepareCharacteristicValues(ICharacteristic characteristic)
        {
            static string FormatValues(CharacteristicValues values, uint decimalPlaces)
            {
                if (values.IsEnum)
                {
                    return string.Join("; ", values.EnumValues);
                }
                else
                {
                    // Elements are joined with "; ", the separator ParseCommaSeparatedValues
                    // splits on; numbers are rounded to decimalPlaces with '.' as decimal point,
                    // so [1.234, 2] with 2 places gives "1.23; 2".
                    return string.Join("; ", values.PhysicalValues.Select(value => Math.Round(value, (int)decimalPlaces).ToString(CultureInfo.InvariantCulture)));
                }
            }

            string type;
            string current;
            string currentXAxis = null;
            string currentYAxis = null;
            if (characteristic.IsValue)
            {
                type = "Value";
                if (characteristic.Values.IsEnum)
                {
                    // A scalar shows only its first element; an empty list gives null for enums
                    // and "0" for numbers through FirstOrDefault.
                    current = characteristic.Values.EnumValues.FirstOrDefault();
                }
                else
                {
                    current = Math.Round(characteristic.Values.PhysicalValues.FirstOrDefault(), (int)characteristic.DecimalPlaces).ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (characteristic.IsAscii)
            {
                type = "String";
                current = characteristic.Ascii;
            }
            else if (characteristic.IsValBlk)
            {
                type = "Values";
                current = FormatValues(characteristic.Values, characteristic.DecimalPlaces);
            }
            else if (characteristic.IsMap)
            {
                type = "Map";
                current = FormatValues(characteristic.Values, characteristic.DecimalPlaces);
                currentXAxis = FormatValues(characteristic.XAxis, characteristic.DecimalPlacesXAxis);
                currentYAxis = FormatValues(characteristic.YAxis, characteristic.DecimalPlacesYAxis);
            }
            else if (characteristic.IsCurve)
            {
                type = "Curve";
                current = FormatValues(characteristic.Values, characteristic.DecimalPlaces);
                currentXAxis = FormatValues(characteristic.XAxis, characteristic.DecimalPlacesXAxis);
            }
            else
            {
                // Unknown types print an empty value and are never written back, because no branch
                // in SetCharacteristics matches this label.
                type = "Unknown type";
                current = "";
            }

            return (type, current, currentXAxis, currentYAxis);
        }

        /// <summary>
        /// Splits on ';', trims each part, and returns numbers if every part parses as an
        /// invariant-culture float, otherwise the trimmed strings as enum values: "'1; 2.5" gives
        /// [1, 2.5], and "1; low" gives ["1", "low"]. Empty parts are dropped, so "" gives an empty
        /// numeric list.
        /// </summary>
        private static CharacteristicValues ParseCommaSeparatedValues(string input)
        {
            try
            {
                var inputParts = input.TrimStart('\'').Split([';'], StringSplitOptions.RemoveEmptyEntries);
                var stringValues = new string[inputParts.Length];
                var doubleValues = new double[inputParts.Length];
                bool isEnum = false;

                int i = 0;
                foreach (var valueString in inputParts)
                {
                    var trimmed = valueString.Trim();
                    stringValues[i] = trimmed;
                    // Once one part fails to parse, the rest are not parsed, and only the string
                    // array is used from then on.
                    if (!isEnum && double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                    {
                        doubleValues[i] = number;
                    }
                    else
                    {
                        isEnum = true;
                    }
                    i++;
                }

                return isEnum
                    ? new CharacteristicValues(stringValues)
                    : new CharacteristicValues(doubleValues);
            }
            catch
            {
                // Any exception, including the one from null input for an empty cell, yields
                // default, which callers treat as a reason to skip the write.
                return default;
            }
        }
    }
}
