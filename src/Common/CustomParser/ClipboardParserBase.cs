using System;
using Common.Logging;

namespace Common.CustomParser {
    public class ClipboardParserBase {

        public const char SeparatorClipboard = '\t';
        public const char SeparatorFile = ',';
        public static readonly char[] RowSplitCharacters = { '\r', '\n' };

        /// <summary>
        /// Converts given data into a matrix of values
        /// </summary>
        /// <param name="data">Text with one row per line</param>
        /// <param name="columnSeparator">Separator between the columns of a row</param>
        /// <returns>The value matrix, or null if no data was given</returns>
        public static String[,] ConvertDataToValueMatrix(String data, Char columnSeparator) {

            if (String.IsNullOrEmpty(data)) {
                RcLogger.Warn(typeof (ClipboardParserBase), "No data specified to convert to a string matrix on paste.");
                return null;
            }

            // Rows split only on Environment.NewLine, with empty lines dropped; the first line
            // fixes the column count.
            var lines = data.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var columnCount = lines[0].Split(new[] { columnSeparator }, StringSplitOptions.None).Length;

            var results = new String[lines.Length, columnCount];
            Int32 goAheadBy = 0;

            for (Int32 i = 0; i < lines.Length; i++) {
                var vals = lines[i].Split(new[] { columnSeparator }, StringSplitOptions.None);
                // A row with a different field count, unless its quoted last field holds separators, is skipped, and its matrix row stays null.
                if (vals.Length < columnCount || (vals.Length > columnCount && !vals[columnCount - 1].StartsWith("\""))) {
                    RcLogger.Warn(typeof (ClipboardParserBase), "Invalid line in data to parse: " + lines[i]);
                    continue;
                }

                if (vals[columnCount - 1].StartsWith("\"")) {
                    // check if the commentary got splitted because it has columnSeparators (,) inside
                    if (vals.Length > columnCount) {
                        for (Int32 ignoredVals = columnCount; ignoredVals < vals.Length; ignoredVals++) {
                            vals[columnCount - 1] += columnSeparator + vals[ignoredVals];
                        }
                    }
                // check if the commentary got splitted because it has newlines (\n) inside
                while (!(vals[columnCount-1].Trim().EndsWith("\"")) & i + 1 < lines.Length) 
                {
                    goAheadBy++;
                    vals[columnCount-1] += Environment.NewLine + lines[i=i+1];
                }
                }
                vals[columnCount-1] = RaceCon.Common.GardeVikExtensions.NormalizeQuotesAndNewLines(vals[columnCount-1]);

                for (Int32 j = 0; j < columnCount; j++) {
                    results[i-goAheadBy, j] = vals[j].Trim(new Char[] {'"'});
                }

            }
            
            // One matrix row per input line, so the last goAheadBy rows stay null.
            return results;
        }
    }
}
