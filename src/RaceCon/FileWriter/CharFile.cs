/*
 * Reads and writes calibration parameter sets in two line-based text formats: a keyword format
 * chosen by the ".dcm" extension and a statement format chosen by ".par" or ".pls". deserialize
 * walks a file line by line, builds one BaseValue subclass per parameter block and stores each
 * finished block in the Values dictionary under its name, so a later block with the same name
 * replaces an earlier one. save writes a header and then has every stored value render itself
 * through toDCMString or toPARString. The value classes form the chain CharAxisPts, CharCurve,
 * CharMap, so axis, curve and map code share the X axis and one three-dimensional Values array.
 * Numbers are parsed and printed with the invariant culture, and a leading "0x" marks a hex
 * integer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace RaceCon.FileWriter
{
    public sealed partial class CharFile
    {
        /// <summary>
        /// Kind of a stored parameter. Each value class sets one of these in its constructor, and
        /// the parser switches on it before casting baseValue; the Description attributes hold
        /// readable labels.
        /// </summary>
        public enum ValueType
        {
            [Description("Single value")]
            Value,
            [Description("Value block")]
            ValueBlock,
            [Description("String")]
            String,
            [Description("Axis")]
            AxisPts,
            [Description("Curve")]
            Curve,
            [Description("Map")]
            Map
        }

        /// <summary>
        /// Selects which writer branch save runs.
        /// </summary>
        public enum FileType
        {
            DCM,
            PAR
        }

        #region Declarations
        /// <summary>
        /// Compared against the lowercased Path.GetExtension result, so ".DCM" also selects the DCM
        /// reader.
        /// </summary>
        private const string mDcmFileExtension = ".dcm";

        /// <summary>
        /// Header template: {0} encoding name, {1} product name, {2} product version, {3} date, {4}
        /// time, {5} the epk argument as project. Every line starts with "*", which the DCM reader
        /// skips as a comment.
        /// </summary>
        private const string mDcmHeader = "* encoding=\"{0}\"\n* DAMOS Austauschdatei\n* Erstellt von {1} {2}\n* Erstellungsdatum: {3} {4}\n*\n* Projekt: {5}";
        /// <summary>
        /// Keyword of the format-version line; the reader keeps the integer part before the first
        /// dot in Version, and save writes "2.0".
        /// </summary>
        private const string mDcmFormatVersion = "KONSERVIERUNG_FORMAT";
        private const string mDcmTextString = "TEXTSTRING";
        private const string mDcmFixValueBlock = "FESTWERTEBLOCK";
        /// <summary>
        /// The three curve keywords all create a CharCurve and the three map keywords all create a
        /// CharMap; the writers emit mDcmCurve and mDcmMap.
        /// </summary>
        private const string mDcmGroupCurve = "GRUPPENKENNLINIE";
        private const string mDcmFixCurve = "FESTKENNLINIE";
        private const string mDcmCurve = "KENNLINIE";
        private const string mDcmGroupMap = "GRUPPENKENNFELD";
        private const string mDcmMap = "KENNFELD";
        private const string mDcmFixMap = "FESTKENNFELD";
        private const string mDcmAxisPoints = "STUETZSTELLENVERTEILUNG";
        private const string mDcmFixValue = "FESTWERT";
        /// <summary>
        /// TEXT and WERT lines carry the quoted texts or the numbers of the block that is open.
        /// </summary>
        private const string mDcmText = "TEXT";
        private const string mDcmValue = "WERT";
        /// <summary>
        /// ST lines hold numeric axis points, ST_TX lines quoted labels; both may span several
        /// lines because the reader keeps a running index.
        /// </summary>
        private const string mDcmXAxisValues = "ST/X";
        private const string mDcmXAxisTexts = "ST_TX/X";
        private const string mDcmYAxisValues = "ST/Y";
        private const string mDcmYAxisTexts = "ST_TX/Y";
        /// <summary>
        /// Attribute lines that set Description, DisplayName, Functions and the units of the open
        /// block.
        /// </summary>
        private const string mDcmLongName = "LANGNAME";
        private const string mDcmDisplayName = "DISPLAYNAME";
        private const string mDcmFunction = "FUNKTION";
        private const string mDcmUnitW = "EINHEIT_W";
        private const string mDcmUnitX = "EINHEIT_X";
        private const string mDcmUnitY = "EINHEIT_Y";
        /// <summary>
        /// Closes a block; the DCM reader checks the counts and commits the block here.
        /// </summary>
        private const string mDcmEndLine = "END";
        private const string mParFileExtension = ".par";
        private const string mParPlsFileExtension = ".pls";
        /// <summary>
        /// PAR header template: {0} is the comment prefix mParComment, repeated on every line, and
        /// {1} to {6} follow the DCM header order.
        /// </summary>
        private const string mParHeader = "{0} encoding=\"{1}\"\n{0} Parameter Austauschdatei\n{0} Erstellt von {2} {3}\n{0} Erstellungsdatum: {4} {5}\n{0}\n{0} Projekt: {6}";
        private const string mParComment = "REM";
        /// <summary>
        /// The PAR reader creates a fresh CharFile at the start line and returns at the end line.
        /// </summary>
        private const string mParStartLine = "Main.OpenWorkbase";
        private const string mParEndLine = "Main.CloseWorkbase";
        /// <summary>
        /// Marker token written before a curve's value row and before the cells of a Vector row;
        /// the reader skips it.
        /// </summary>
        private const string mParValues = "w";
        /// <summary>
        /// Map rows are buffered until a line that starts with a quote, which closes the map block.
        /// </summary>
        private const string mParMapEndLine = "\"";
        /// <summary>
        /// Form: Main.FillVariable name:="N" value:=V, one statement per single value.
        /// </summary>
        private const string mParStartValue = "Main.FillVariable";
        /// <summary>
        /// Form: Main.Paste Kind:="N" from:="…, where Kind is one of the three constants below;
        /// some writers use value:= instead of from:=, which the reader accepts because it looks
        /// for the last ":=".
        /// </summary>
        private const string mParStartMultiValues = "Main.Paste";
        private const string mParValueBlock = "Vector";
        private const string mParCurve = "Kl";
        private const string mParMap = "Kf";

        /// <summary>
        /// Trimmed from both ends of each DCM line before keyword matching.
        /// </summary>
        private static readonly char[] dcmDelimiters = new[] { ' ', '\t' };
        /// <summary>
        /// A DCM line is skipped when its first character is one of these.
        /// </summary>
        private static readonly char[] dcmCommentedLine = new[] { '*', '!', '.' };
        /// <summary>
        /// Tokenizer for DCM lines: the first group matches a double-quoted string that may contain
        /// backslash-escaped characters, the second any run of non-whitespace. Example: LANGNAME
        /// "Engine speed" yields the two tokens LANGNAME and "Engine speed".
        /// </summary>
        private static readonly Regex dcmParMatch = new Regex("(\"[^\"\\\\]*(?:\\\\.[^\"\\\\]*)*\")|(?:[^\\s\t]+)", RegexOptions.None);
        /// <summary>
        /// Splitting on both CR and LF with empty entries removed turns CRLF text into one header
        /// comment per line, without blank ones.
        /// </summary>
        private static readonly char[] parDescDelimiter = new[] { '\n', '\r' };
        private static readonly char[] parDelimiters = new[] { ' ' };
        /// <summary>
        /// Row cells are separated by tabs, while the statement itself is split on spaces.
        /// </summary>
        private static readonly char[] parValueDelimiter = new[] { '\t' };
        /// <summary>
        /// Separator between a PAR key and its value; LastIndexOf on it finds the last key, the one
        /// holding the data.
        /// </summary>
        private static readonly string[] parKeyValueDelimiter = new[] { ":=" };
        /// <summary>
        /// Message used whenever a block has fewer values than its header declared.
        /// </summary>
        private const string mStrToFewValues = "Too few values are available";
        #endregion

        #region public members
        /// <summary>
        /// Parses path into a CharFile, choosing the reader by extension. It returns null for any
        /// other extension, for a DCM file with only blank and comment lines, and for a PAR file
        /// without a start line. Problems inside the file never escape: exceptions are traced per
        /// line, and count mismatches set parseError so the current block is dropped. Errors from
        /// opening the file are not caught here and reach the caller.
        /// </summary>
        public static CharFile deserialize(string path)
        {
            CharFile file = null;
            // Shared with HandleParseError and the catch blocks so that each trace names the line.
            int lineCount = 0;
            // In DCM mode this makes the reader skip to the next END and discard the block; in PAR
            // mode it stops the pending curve or map from being stored.
            bool parseError = false;
            // Local function capturing path, lineCount and parseError; it marks the failure and
            // traces the file name and line number.
            void HandleParseError(string message)
            {
                parseError = true;
                Trace.TraceError(string.Format("Caught parser exception in {0}({1}): {2}", Path.GetFileName(path), lineCount, message));
            }

            // ToLower makes the match case-insensitive; an unmatched extension falls through to
            // return null.
            switch (Path.GetExtension(path).ToLower())
            {
                case mDcmFileExtension:
                    // Reads with the same Encoding.Default that save writes with.
                    using (StreamReader sr = new StreamReader(path, Encoding.Default))
                    {
                        string line;
                        // Per-block state: baseValue is the block being filled, and the indices
                        // count the axis points and cells filled so far; END resets all of them to
                        // zero.
                        BaseValue baseValue = null;
                        int axisIndex = 0;
                        int yAxisIndex = 0;
                        int curveIndex = 0;
                        // mapXIndex is the next column of the row being filled and mapYIndex that
                        // row; a row is complete when mapXIndex reaches the X count.
                        int mapXIndex = 0;
                        int mapYIndex = 0;

                        while ((line = sr.ReadLine()) != null)
                        {
                            lineCount++;
                            // Only blanks and tabs are trimmed; ReadLine has already removed the
                            // line break.
                            line = line.Trim(dcmDelimiters);
                            if (string.IsNullOrEmpty(line) || line.IndexOfAny(dcmCommentedLine) == 0)
                            {
                                continue;
                            }
                            // Created on the first non-comment line, so a file with nothing else
                            // returns null.
                            if (file == null)
                            {
                                file = new CharFile();
                            }
                            try
                            {
                                string[] parts = split2DCMParameter(line);
                                // After an error every line up to the next END is ignored, so the
                                // broken block's data cannot leak into the next block.
                                if (parseError && parts[0] != mDcmEndLine)
                                    continue;
                                switch (parts[0])
                                {
                                    // Example: "KONSERVIERUNG_FORMAT 2.0" gives parts[1] "2.0",
                                    // split at the dot to "2", so Version becomes 2; text that is
                                    // not a number makes TryParse store 0.
                                    case mDcmFormatVersion:
                                        int.TryParse(parts[1].Split('.')[0], out file.mVersion);
                                        break;
                                    // Header lines create the block object; counts on curve, map
                                    // and axis headers go through getInt, so they may also be hex.
                                    case mDcmTextString:
                                        baseValue = new CharString(parts[1]);
                                        break;
                                    case mDcmFixValueBlock:
                                        baseValue = new CharValueBlock(parts[1]);
                                        break;
                                    case mDcmGroupCurve:
                                    case mDcmFixCurve:
                                    case mDcmCurve:
                                        // Example: "KENNLINIE K 4" allocates a four-point X axis
                                        // and a 4×1×1 value array.
                                        baseValue = new CharCurve(parts[1], getInt(parts[2]));
                                        break;
                                    case mDcmGroupMap:
                                    case mDcmMap:
                                    case mDcmFixMap:
                                        // Example: "KENNFELD M 3 2" gives XAxis length 3, YAxis
                                        // length 2 and Values sized [3,2,1].
                                        baseValue = new CharMap(parts[1], getInt(parts[2]), getInt(parts[3]));
                                        break;
                                    case mDcmAxisPoints:
                                        baseValue = new CharAxisPts(parts[1], getInt(parts[2]));
                                        break;
                                    case mDcmFixValue:
                                        baseValue = new CharValue(parts[1]);
                                        break;
                                    // Tokens are stored as strings with their quotes already
                                    // stripped by the tokenizer. Outside a block baseValue is
                                    // null, so the line throws and the catch below traces it.
                                    case mDcmText:
                                        switch (baseValue.Type)
                                        {
                                            // A single value takes parts[1]; further tokens are
                                            // ignored.
                                            case ValueType.Value:
                                                ((CharValue)baseValue).Value = parts[1];
                                                break;
                                            case ValueType.String:
                                                ((CharString)baseValue).Value = parts[1];
                                                break;
                                            // Entries are appended, so one block can continue over
                                            // several TEXT lines.
                                            case ValueType.ValueBlock:
                                                var valueblockAsText = baseValue as CharValueBlock;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    valueblockAsText.ValueList.Add(parts[part]);
                                                }
                                                break;
                                            // curveIndex runs on across lines; more tokens than
                                            // declared raise IndexOutOfRangeException, which the
                                            // catch traces.
                                            case ValueType.Curve:
                                                var curveAsText = baseValue as CharCurve;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    curveAsText.Values[curveIndex++, 0, 0] = parts[part];
                                                }
                                                break;
                                            case ValueType.Map:
                                                var mapAsText = baseValue as CharMap;
                                                // A row may be filled only right after its ST/Y
                                                // line: row mapYIndex needs exactly mapYIndex + 1 Y
                                                // points read. For a 3×2 map, after "ST/Y 10"
                                                // yAxisIndex is 1, so the first WERT row needs
                                                // mapYIndex 0.
                                                if (mapYIndex != yAxisIndex - 1)
                                                {
                                                    HandleParseError(mStrToFewValues);
                                                    // Skips to the next line; parseError now drops
                                                    // everything until END.
                                                    continue;
                                                }

                                                // Cells go to column mapXIndex of row mapYIndex, so
                                                // one row may be split over several lines.
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    mapAsText.Values[mapXIndex++, mapYIndex, 0] = parts[part];
                                                }
                                                // A full row moves on to the next one: with X count
                                                // 3, "WERT 1 2" leaves mapXIndex at 2 and the row
                                                // open, and a following "WERT 3" fills it, resets
                                                // the column and advances mapYIndex to 1.
                                                if (mapXIndex != mapAsText.Values.GetLength(0))
                                                    break;
                                                mapXIndex = 0;
                                                mapYIndex++;
                                                break;
                                        }
                                        break;
                                    // Same layout as TEXT, but every token goes through getDouble,
                                    // so a token that is not a number throws FormatException into
                                    // the catch.
                                    case mDcmValue:
                                        switch (baseValue.Type)
                                        {
                                            case ValueType.Value:
                                                ((CharValue)baseValue).Value = getDouble(parts[1]);
                                                break;
                                            case ValueType.ValueBlock:
                                                var valueBlock = baseValue as CharValueBlock;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    valueBlock.ValueList.Add(getDouble(parts[part]));
                                                }
                                                break;
                                            case ValueType.Curve:
                                                var curve = baseValue as CharCurve;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    curve.Values[curveIndex++, 0, 0] = getDouble(parts[part]);
                                                }
                                                break;
                                            case ValueType.Map:
                                                var map = baseValue as CharMap;
                                                if (mapYIndex != yAxisIndex - 1)
                                                {
                                                    HandleParseError(mStrToFewValues);
                                                    continue;
                                                }

                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    map.Values[mapXIndex++, mapYIndex, 0] = getDouble(parts[part]);
                                                }
                                                if (mapXIndex != map.Values.GetLength(0))
                                                    break;
                                                mapXIndex = 0;
                                                mapYIndex++;
                                                break;
                                        }
                                        break;
                                    // Serves axis, curve and map blocks alike because CharCurve
                                    // and CharMap derive from CharAxisPts; axisIndex runs on
                                    // across several ST/X lines.
                                    case mDcmXAxisValues:
                                        switch (baseValue.Type)
                                        {
                                            case ValueType.AxisPts:
                                            case ValueType.Curve:
                                            case ValueType.Map:
                                                var axis = baseValue as CharAxisPts;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    axis.XAxis[axisIndex++] = getDouble(parts[part]);
                                                }
                                                break;
                                        }
                                        break;
                                    // Text labels share axisIndex with numeric points, so both
                                    // kinds fill the same array.
                                    case mDcmXAxisTexts:
                                        switch (baseValue.Type)
                                        {
                                            case ValueType.AxisPts:
                                            case ValueType.Curve:
                                            case ValueType.Map:
                                                var axis = baseValue as CharAxisPts;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    axis.XAxis[axisIndex++] = parts[part];
                                                }
                                                break;
                                        }
                                        break;
                                    // Each ST/Y line carries the Y point of the row that follows
                                    // it, as CharMap.toDCMString writes it; yAxisIndex is what the
                                    // row check above compares against.
                                    case mDcmYAxisValues:
                                        switch (baseValue.Type)
                                        {
                                            case ValueType.Map:
                                                var map = baseValue as CharMap;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    map.YAxis[yAxisIndex++] = getDouble(parts[part]);
                                                }
                                                break;
                                        }
                                        break;
                                    case mDcmYAxisTexts:
                                        switch (baseValue.Type)
                                        {
                                            case ValueType.Map:
                                                var map = baseValue as CharMap;
                                                for (int part = 1; part < parts.Length; part++)
                                                {
                                                    map.YAxis[yAxisIndex++] = parts[part];
                                                }
                                                break;
                                        }
                                        break;
                                    // This and the unit lines assume an open block; outside one,
                                    // the null reference throws and the catch traces it.
                                    case mDcmLongName:
                                        baseValue.Description = parts[1];
                                        break;
                                    case mDcmDisplayName:
                                        baseValue.DisplayName = parts[1];
                                        break;
                                    // The tokens are joined with single spaces: "FUNKTION A B"
                                    // gives "A B ", and Substring drops the trailing space the
                                    // loop leaves.
                                    case mDcmFunction:
                                        if (baseValue != null && parts.Length > 1)
                                        {
                                            StringBuilder functions = new StringBuilder();
                                            for (int part = 1; part < parts.Length; part++)
                                            {
                                                functions.AppendFormat("{0} ", parts[part]);
                                            }
                                            baseValue.Functions = functions.ToString().Substring(0, functions.Length - 1);
                                        }
                                        break;
                                    case mDcmUnitW:
                                        baseValue.Unit = parts[1];
                                        break;
                                    // The as-cast succeeds for axis, curve and map blocks; for
                                    // other types it yields null, the assignment throws and the
                                    // catch traces it.
                                    case mDcmUnitX:
                                        (baseValue as CharAxisPts).XUnit = parts[1];
                                        break;
                                    // Only maps carry a Y unit.
                                    case mDcmUnitY:
                                        (baseValue as CharMap).YUnit = parts[1];
                                        break;
                                    // Checks and commits the block; a block that already failed,
                                    // or fails a count check here, is not added.
                                    case mDcmEndLine:
                                        if (baseValue != null && !parseError)
                                        {
                                            // A curve needs every declared value: "KENNLINIE K 4"
                                            // with three WERT tokens leaves curveIndex at 3, below
                                            // 4.
                                            if (baseValue.Type == ValueType.Curve)
                                            {
                                                CharCurve curve = baseValue as CharCurve;
                                                if (curveIndex < curve.Values.GetLength(0))
                                                {
                                                    HandleParseError(mStrToFewValues);
                                                }
                                            }
                                            if (baseValue.Type == ValueType.AxisPts ||
                                                baseValue.Type == ValueType.Curve ||
                                                baseValue.Type == ValueType.Map)
                                            {
                                                CharAxisPts axis = baseValue as CharAxisPts;
                                                if (axisIndex < axis.XAxis.Length)
                                                {
                                                    HandleParseError(mStrToFewValues);
                                                }
                                            }
                                            if (baseValue.Type == ValueType.Map)
                                            {
                                                CharMap map = baseValue as CharMap;
                                                // A map needs all Y points and all rows; mapYIndex
                                                // reaches the row count once the column check has
                                                // completed the last row.
                                                if (yAxisIndex < map.YAxis.Length || mapYIndex < map.Values.GetLength(1))
                                                {
                                                    HandleParseError(mStrToFewValues);
                                                }
                                            }
                                            // Checked again because the checks above may have just
                                            // set parseError; the indexer adds the block or
                                            // replaces one with the same name.
                                            if (!parseError)
                                                file.Values[baseValue.Name] = baseValue;
                                        }
                                        // The reset also runs for a failed or empty block, so the
                                        // next header starts clean.
                                        baseValue = null;
                                        parseError = false;
                                        mapXIndex = mapYIndex = yAxisIndex = curveIndex = axisIndex = 0;
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any other exception, such as a bad number or too many tokens, is
                                // traced and the line skipped; it does not set parseError, so the
                                // rest of the block is still read.
                                Trace.TraceError(string.Format("Caught parser exception in {0}({1}): {2}", Path.GetFileName(path), lineCount, ex));
                                continue;
                            }
                        }
                        // Leaves the extension switch; file is returned below.
                        break;
                    }
                case mParPlsFileExtension:
                case mParFileExtension:
                    using (StreamReader sr = new StreamReader(path, Encoding.Default))
                    {
                        string line;
                        // Rows of the map being read, buffered until its closing quote line and
                        // cleared at each new map header.
                        List<string> mapValueRows = new List<string>();
                        // Here baseValue is a curve or map that waits for its data rows; single
                        // values and vectors are stored as soon as their line is read.
                        BaseValue baseValue = null;
                        while ((line = sr.ReadLine()) != null)
                        {
                            lineCount++;
                            // Only spaces are trimmed, keeping the tabs that separate row cells.
                            line = line.Trim(parDelimiters);
                            if (string.IsNullOrEmpty(line) || line.StartsWith(mParComment))
                            {
                                continue;
                            }
                            // The start line replaces any CharFile built so far, so values before
                            // the last start line are discarded.
                            if (line == mParStartLine)
                            {
                                file = new CharFile();
                                continue;
                            }
                            // A pending curve or map is stored and the file returned; on an error
                            // or with nothing pending, break ends the loop and the file collected
                            // so far is returned. Lines after the end line are not read.
                            if (line == mParEndLine)
                            {
                                if (baseValue == null || parseError)
                                {
                                    break;
                                }
                                file.Values[baseValue.Name] = baseValue;
                                return file;
                            }
                            // Tab-separated cells stay together in one token as long as they
                            // contain no spaces.
                            string[] parts = line.Split(parDelimiters, StringSplitOptions.RemoveEmptyEntries);
                            try
                            {
                                // CharMap derives from CharCurve, so a pending map also passes the
                                // type test; a line whose first token starts with "w" is taken as
                                // a curve value row.
                                if (baseValue is CharCurve && parts[0].StartsWith(mParValues) && !parseError)
                                {
                                    CharCurve curve = baseValue as CharCurve;
                                    // Cleared first so later lines cannot feed this curve again,
                                    // even when the count check fails.
                                    baseValue = null;
                                    string[] valueParts = parts[0].Split(parValueDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                    // valueParts[0] is the "w" marker, so Length − 1 is the number
                                    // of values; fewer than the X points is an error, while extra
                                    // ones overflow the array and the catch drops the curve.
                                    if (valueParts.Length - 1 < curve.XAxis.Length)
                                    {
                                        HandleParseError(mStrToFewValues);
                                        continue;
                                    }
                                    for (int valuePart = 1; valuePart < valueParts.Length; valuePart++)
                                    {
                                        // Trim removes the closing quote from the last cell:
                                        // "w\t10\t20\"" gives 10 and 20 for a two-point axis.
                                        curve.Values[valuePart - 1, 0, 0] = getObject(valueParts[valuePart].Trim('"'));
                                    }
                                    file.Values[curve.Name] = curve;
                                }
                                // Every line between the map header and the closing quote line is
                                // buffered as one row, and the number of buffered rows becomes the
                                // Y count.
                                if (baseValue is CharMap && !parseError)
                                {
                                    CharMap map = baseValue as CharMap;
                                    if (parts[0].StartsWith(mParMapEndLine))
                                    {
                                        baseValue = null;
                                        // Example: rows "10\t1\t2" and "20\t3\t4" under header
                                        // "y\x\t100\t200" give YAxis {10, 20}, Values[0,0,0] = 1
                                        // and Values[0,1,0] = 3.
                                        int yCount = mapValueRows.Count;
                                        object[] yValues = new object[yCount];
                                        object[,,] valueValues = new object[map.XAxis.Length, yCount, 1];
                                        for (int yIndex = 0; yIndex < mapValueRows.Count; yIndex++)
                                        {
                                            string[] valueParts = mapValueRows[yIndex].Split(parValueDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                            // The first cell of each row is that row's Y axis
                                            // point.
                                            yValues[yIndex] = getObject(valueParts[0]);
                                            if (valueParts.Length - 1 < map.XAxis.Length)
                                            {
                                                HandleParseError(mStrToFewValues);
                                                break;
                                            }
                                            for (int xIndex = 1; xIndex < valueParts.Length; xIndex++)
                                            {
                                                valueValues[xIndex - 1, yIndex, 0] = getObject(valueParts[xIndex].Trim('"'));
                                            }
                                        }
                                        // On a short row the map is not stored; baseValue is
                                        // already null, so its remaining lines are ignored.
                                        if (parseError)
                                        {
                                            continue;
                                        }
                                        // These arrays replace the YAxis and Values left by the
                                        // two-argument CharMap constructor.
                                        map.YAxis = yValues;
                                        map.Values = valueValues;
                                        file.Values[map.Name] = map;
                                    }
                                    else
                                    {
                                        mapValueRows.Add(line);
                                    }
                                }

                                // Data rows also reach this switch; their first token matches no
                                // case.
                                string[] keyValue;
                                switch (parts[0])
                                {
                                    // Example: Main.FillVariable name:="N" value:=1.5 gives
                                    // parts[1] name:="N" and the name N; the value is taken after
                                    // the last ":=", so it may contain spaces, and getObject turns
                                    // 1.5 into a double. A new statement also clears an earlier
                                    // error.
                                    case mParStartValue:
                                        parseError = false;
                                        keyValue = parts[1].Split(parKeyValueDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                        CharValue charValue = new CharValue(keyValue[1].Trim('"'));
                                        int valueIndex = line.LastIndexOf(parKeyValueDelimiter[0]);
                                        // The +2 skips ":=".
                                        charValue.Value = getObject(line.Substring(valueIndex + 2));
                                        file.Values[charValue.Name] = charValue;
                                        break;
                                    // Kind is the text before ":=" in parts[1], e.g. Kl from
                                    // Kl:="N".
                                    case mParStartMultiValues:
                                        parseError = false;
                                        keyValue = parts[1].Split(parKeyValueDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                        var name = keyValue[1].Trim('"');
                                        switch (keyValue[0])
                                        {
                                            // Vector lines are stored at once. CharString and
                                            // CharAxisPts also write Vector lines, so they are
                                            // read back as value blocks.
                                            case mParValueBlock:
                                                CharValueBlock valueBlock = new CharValueBlock(name);
                                                valueIndex = line.LastIndexOf(parKeyValueDelimiter[0]);
                                                // The +3 skips ":=" and the opening quote. valueBlockParts[0]
                                                // is the row marker and is skipped by starting the
                                                // loop at 1.
                                                var valueBlockParts = line.Substring(valueIndex + 3).Trim('"').Split(parValueDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                                for (int part = 1; part < valueBlockParts.Length; part++)
                                                {
                                                    valueBlock.ValueList.Add(getObject(valueBlockParts[part]));
                                                }
                                                file.Values[valueBlock.Name] = valueBlock;
                                                break;
                                            // The X axis comes from the cells after the "x"
                                            // marker, and the curve waits in baseValue for its "w"
                                            // row; from:="x\t1\t2\t3 gives xCount 3.
                                            case mParCurve:
                                                valueIndex = line.LastIndexOf(parKeyValueDelimiter[0]);
                                                var curveParts = line.Substring(valueIndex + 3).Trim('"').Split(parValueDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                                int xCount = curveParts.Length - 1;
                                                CharCurve curve = new CharCurve(name, xCount);
                                                for (int i = 1; i < curveParts.Length; i++)
                                                {
                                                    curve.XAxis[i - 1] = getObject(curveParts[i]);
                                                }
                                                baseValue = curve;
                                                break;
                                            // Only the X axis is known at this point: for
                                            // from:="y\x\t100\t200 the marker y\x is skipped and
                                            // xCount is 2; the rows are collected until the
                                            // closing quote.
                                            case mParMap:
                                                valueIndex = line.LastIndexOf(parKeyValueDelimiter[0]);
                                                var mapParts = line.Substring(valueIndex + 3).Trim('"').Split(parValueDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                                int mapXCount = mapParts.Length - 1;
                                                CharMap map = new CharMap(name, mapXCount);
                                                for (int i = 1; i < mapParts.Length; i++)
                                                {
                                                    map.XAxis[i - 1] = getObject(mapParts[i]);
                                                }
                                                baseValue = map;
                                                mapValueRows.Clear();
                                                break;
                                        }
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Same handling as in the DCM reader; a statement without a key,
                                // for example, throws IndexOutOfRangeException on parts[1].
                                Trace.TraceError(string.Format("Caught parser exception in {0}({1}): {2}", Path.GetFileName(path), lineCount, ex));
                                continue;
                            }
                        }
                        break;
                    }
            }

            // A PAR file without an end line ends at EOF, and a curve or map still pending then is
            // not added.
            return file;
        }

        /// <summary>
        /// Parses an integer with the invariant culture; a leading "0x" switches to hex digits, so
        /// "0x1F" gives 31 and "12" gives 12. Invalid text throws FormatException and values beyond
        /// int range throw OverflowException, both left to the callers' catch.
        /// </summary>
        private static int getInt(string parameter)
        {
            NumberStyles nsDecimal = NumberStyles.Integer;
            if (parameter.StartsWith("0x"))
            {
                nsDecimal = NumberStyles.AllowHexSpecifier;
                parameter = parameter.Substring(2);
            }
            return int.Parse(parameter, nsDecimal, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Hex text goes through getInt and is widened, so "0x10" gives 16.0; otherwise Float style
        /// accepts a sign, decimal point and exponent, so "1.5e3" gives 1500.
        /// </summary>
        private static double getDouble(string parameter)
        {
            if (parameter.StartsWith("0x"))
            {
                return getInt(parameter);
            }
            return double.Parse(parameter, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Conversion used by the PAR reader: hex gives a boxed int, other numbers a boxed double,
        /// and anything else comes back unchanged as a string, so text axis labels survive.
        /// Malformed hex such as "0xZZ" still throws from getInt.
        /// </summary>
        private static object getObject(string parameter)
        {
            if (parameter.StartsWith("0x"))
            {
                return getInt(parameter);
            }
            if (double.TryParse(parameter, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
            {
                return result;
            }
            return parameter;
        }

        /// <summary>
        /// Tokens come from dcmParMatch with surrounding quotes stripped and escapes left as
        /// written: ST_TX/X "a b" "c" gives ST_TX/X, a b and c.
        /// </summary>
        private static string[] split2DCMParameter(string line)
        {
            List<string> parameters = new List<string>();
            MatchCollection parametersMatching = dcmParMatch.Matches(line);
            int paramCount = parametersMatching.Count;
            for (int parameterID = 0; parameterID < paramCount; parameterID++)
            {
                Match parameter = parametersMatching[parameterID];
                parameters.Add(parameter.Value.Trim('"'));
            }
            return parameters.ToArray();
        }

        /// <summary>
        /// Parsed parameters keyed by Name. The getter returns the live dictionary, so callers
        /// change the same set that save writes.
        /// </summary>
        private readonly Dictionary<string, BaseValue> mValues = new Dictionary<string, BaseValue>();
        public Dictionary<string, BaseValue> Values
        {
            get
            {
                return mValues;
            }
        }

        /// <summary>
        /// Integer part of the format-version line read from a DCM file; stays 0 for PAR files and
        /// new instances.
        /// </summary>
        private int mVersion = 0;
        public int Version
        {
            get
            {
                return mVersion;
            }
        }

        /// <summary>
        /// Saves the values to file.
        /// </summary>
        /// <param name="fileType">DCM or PAR</param>
        /// <param name="path">Path to file</param>
        /// <param name="epk">Part number of bin</param>
        /// <param name="dataset">DATASET string to write to the file header</param>
        /// <param name="description">DESCRIPTION string</param>
        public bool save(FileType fileType, string path, string epk, string dataset, string description)
        {
            // The message output of the full overload is discarded.
            return save(fileType, path, epk, dataset, description, false, out var _);
        }

        /// <summary>
        /// Saves the values to file.
        /// </summary>
        /// <param name="fileType">DCM or PAR</param>
        /// <param name="path">Path to file</param>
        /// <param name="epk">Part number of bin</param>
        /// <param name="dataset">DATASET string to write to the file header</param>
        /// <param name="description">DESCRIPTION string</param>
        public bool save(FileType fileType, string path, string epk, string dataset, string description, bool showDialog, out string message)
        {
            // Nothing in this method assigns message again, so it is null on return.
            message = null;

            // Any SystemException, which includes IOException, UnauthorizedAccessException and the
            // NotSupportedException thrown below, is traced and turns into false.
            try
            {
                switch (fileType)
                {
                    case FileType.DCM:
                        // One timestamp feeds both the date and the time in the header, each
                        // formatted with the current culture.
                        DateTime timestamp = DateTime.Now;
                        // false overwrites an existing file; Encoding.Default matches the reader,
                        // and its BodyName goes into the header.
                        using (StreamWriter sw = new StreamWriter(path, false, Encoding.Default))
                        {
                            // The epk argument fills the project placeholder.
                            sw.WriteLine(mDcmHeader, Encoding.Default.BodyName, Application.ProductName, Application.ProductVersion, timestamp.ToShortDateString(), timestamp.ToLongTimeString(), epk);
                            if (!string.IsNullOrEmpty(dataset))
                            {
                                sw.WriteLine("* Datensatz: {0}", dataset.Trim(' '));
                            }
                            if (!string.IsNullOrEmpty(description))
                            {
                                // Each non-empty description line becomes its own comment line.
                                string[] descments = description.Split(parDescDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                for (int descrent = 0; descrent < descments.Length; descrent++)
                                {
                                    sw.WriteLine("* {0}", descments[descrent].Trim(' '));
                                }
                            }
                            sw.WriteLine();
                            // The reader keeps 2 from this "2.0".
                            sw.WriteLine("{0} 2.0", mDcmFormatVersion);
                            sw.WriteLine();
                            // Each block ends with END and a line break, so blocks follow each
                            // other directly.
                            foreach (var value in Values)
                            {
                                sw.WriteLine(value.Value.toDCMString());
                            }
                        }
                        break;
                    case FileType.PAR:
                        timestamp = DateTime.Now;
                        using (StreamWriter sw = new StreamWriter(path, false, Encoding.Default))
                        {
                            // mParComment fills {0}, so every header line is a REM comment that
                            // the reader skips.
                            sw.WriteLine(mParHeader, mParComment, Encoding.Default.BodyName, Application.ProductName, Application.ProductVersion, timestamp.ToShortDateString(), timestamp.ToLongTimeString(), epk);
                            if (!string.IsNullOrEmpty(dataset))
                            {
                                sw.WriteLine("{0} Datensatz: {1}", mParComment, dataset.Trim(' '));
                            }
                            if (!string.IsNullOrEmpty(description))
                            {
                                string[] descments = description.Split(parDescDelimiter, StringSplitOptions.RemoveEmptyEntries);
                                for (int descrent = 0; descrent < descments.Length; descrent++)
                                {
                                    sw.WriteLine("{0} {1}", mParComment, descments[descrent].Trim(' '));
                                }
                            }
                            // The reader needs this start line to create its CharFile and stops at
                            // the end line.
                            sw.WriteLine(mParStartLine);
                            foreach (var value in Values)
                            {
                                // Write rather than WriteLine, because each toPARString already
                                // ends with a line break.
                                sw.Write(value.Value.toPARString());
                            }
                            sw.WriteLine(mParEndLine);
                        }
                        break;
                    default:
                        throw new NotSupportedException(fileType.ToString());
                }

                // A file that does not exist after writing counts as failure.
                if (!File.Exists(path))
                {
                    return false;
                }
                return true;
            }
            catch (SystemException ex)
            {
                Trace.TraceError(string.Format("Failed to create or write to file '{0}': {1}", Path.GetFileName(path), ex));
            }
            return false;
        }
        #endregion
        #region Internal classes

        #region Values
        public abstract partial class BaseValue
        {
            /// <summary>
            /// False when a stored number prints as "NaN"; the check compares strings, and null
            /// entries pass in the collection types.
            /// </summary>
            public abstract bool IsValueValid { get; }
            /// <summary>
            /// Each subclass renders one complete block in the target format, which save writes
            /// unchanged.
            /// </summary>
            internal abstract string toDCMString();
            internal abstract string toPARString();

            private string mFunctions = String.Empty;

            /// <summary>
            /// Fixed at construction; it is the key in CharFile.Values.
            /// </summary>
            private readonly string mName = String.Empty;
            public string Name
            {
                get
                {
                    return mName;
                }
            }

            /// <summary>
            /// Set by each subclass constructor; the parser switches on it and casts accordingly.
            /// </summary>
            protected ValueType mType;
            public ValueType Type
            {
                get
                {
                    return mType;
                }
            }

            /// <summary>
            /// Space-separated names from a FUNKTION line; the DCM writers emit the line when this
            /// is not empty.
            /// </summary>
            public string Functions
            {
                get
                {
                    return mFunctions;
                }
                internal set
                {
                    mFunctions = value;
                }
            }

            private string mDescription = String.Empty;
            /// <summary>
            /// Long name / title of parameter
            /// </summary>
            public string Description
            {
                get
                {
                    return mDescription;
                }
                internal set
                {
                    mDescription = value;
                }
            }

            private object mTag;
            public object Tag
            {
                get
                {
                    return mTag;
                }
                internal set
                {
                    mTag = value;
                }
            }

            private string mDisplayName = String.Empty;
            public string DisplayName
            {
                get
                {
                    return mDisplayName;
                }
                internal set
                {
                    mDisplayName = value;
                }
            }

            /// <summary>
            /// Unit of the stored values, written as EINHEIT_W; axis units live in the subclasses.
            /// </summary>
            private string mUnit = String.Empty;
            public string Unit
            {
                get
                {
                    return mUnit;
                }
                internal set
                {
                    mUnit = value;
                }
            }

            /// <summary>
            /// The other attributes have internal setters, so outside this assembly they are set by
            /// the parser.
            /// </summary>
            public BaseValue(string name)
            {
                mName = name;
            }
        }

        /// <summary>
        /// One parameter whose Value is a boxed double or int, or a string, depending on how it was
        /// read.
        /// </summary>
        public sealed class CharValue : BaseValue
        {
            private object mValue;
            public object Value
            {
                get
                {
                    return mValue;
                }
                internal set
                {
                    mValue = value;
                }
            }

            /// <summary>
            /// Null or "NaN" makes the value invalid.
            /// </summary>
            public override bool IsValueValid
            {
                get
                {
                    return ((mValue != null) && (!String.Equals(mValue.ToString(), "NaN")));
                }
            }

            public CharValue(string name)
                : base(name)
            {
                mType = ValueType.Value;
            }

            /// <summary>
            /// FESTWERT block: header, quoted long name, optional function line, quoted unit, then
            /// a TEXT line for a string value or a WERT line otherwise, then END.
            /// </summary>
            internal override string toDCMString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1}{2}", mDcmFixValue, Name, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmLongName, Description, Environment.NewLine);
                if (!string.IsNullOrEmpty(Functions))
                {
                    dcmParameter.AppendFormat("{0} {1}{2}", mDcmFunction, Functions, Environment.NewLine);
                }
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitW, Unit, Environment.NewLine);
                if (mValue is string)
                {
                    dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmText, mValue, Environment.NewLine);
                }
                else
                {
                    // Invariant culture prints 1.5 as "1.5" even where the decimal mark is a
                    // comma, matching getDouble.
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}{2}", mDcmValue, mValue, Environment.NewLine);
                }
                dcmParameter.AppendLine(mDcmEndLine);
                return dcmParameter.ToString();
            }

            /// <summary>
            /// One FillVariable line: name N and value 1.5 give Main.FillVariable name:="N"
            /// value:=1.5. Strings are written without quotes, and getObject reads them back as
            /// text.
            /// </summary>
            internal override string toPARString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} name:=\"{1}\" value:={2}", mParStartValue, Name, mValue));
                return dcmParameter.ToString();
            }
        }

        /// <summary>
        /// Text parameter held as a plain string; IsValueValid is true for any content.
        /// </summary>
        public sealed class CharString : BaseValue
        {
            private string mValue = string.Empty;
            public string Value
            {
                get
                {
                    return mValue;
                }
                internal set
                {
                    mValue = value;
                }
            }
            public override bool IsValueValid
            {
                get
                {
                    return true;
                }
            }

            public CharString(string name)
                : base(name)
            {
                mType = ValueType.String;
            }

            public override string ToString()
            {
                return mValue;
            }

            /// <summary>
            /// TEXTSTRING block with the text quoted on a TEXT line and no unit line; quotes inside
            /// the text are written as they are.
            /// </summary>
            internal override string toDCMString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1}{2}", mDcmTextString, Name, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmLongName, Description, Environment.NewLine);
                if (!string.IsNullOrEmpty(Functions))
                {
                    dcmParameter.AppendFormat("{0} {1}{2}", mDcmFunction, Functions, Environment.NewLine);
                }
                dcmParameter.AppendFormat("{0} \"{1}\"", mDcmText, mValue);
                dcmParameter.AppendFormat("{0}{1}{0}", Environment.NewLine, mDcmEndLine);

                return dcmParameter.ToString();
            }

            /// <summary>
            /// The text is written as character codes in a Vector row, so "AB" becomes w, 65 and 66
            /// separated by tabs; the byte cast keeps the low 8 bits of each char. The reader loads
            /// this as a CharValueBlock whose ToString turns the codes back into text.
            /// </summary>
            internal override string toPARString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1}:=\"{2}\" value:=\"{3}\t", mParStartMultiValues, mParValueBlock, Name, mParValues);
                for (int contentByteID = 0; contentByteID < mValue.Length; contentByteID++)
                {
                    dcmParameter.AppendFormat("{0}", (byte)(mValue[contentByteID]));
                    if (contentByteID < mValue.Length - 1)
                    {
                        dcmParameter.Append('\t');
                    }
                }
                dcmParameter.AppendLine("\"");
                return dcmParameter.ToString();
            }
        }

        public sealed class CharValueBlock : BaseValue
        {
            /// <summary>
            /// Backs both views: Values hands out a copy, ValueList the live list that the parser
            /// appends to.
            /// </summary>
            readonly List<object> mValues = new List<object>();
            public object[] Values
            {
                get
                {
                    return mValues.ToArray();
                }
            }

            internal List<object> ValueList
            {
                get
                {
                    return mValues;
                }
            }

            /// <summary>
            /// Any "NaN" entry invalidates the block; an empty block is valid.
            /// </summary>
            public override bool IsValueValid
            {
                get
                {
                    foreach (object value in mValues)
                    {
                        if (value != null)
                        {
                            if (String.Equals(value.ToString(), "NaN"))
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }

            public CharValueBlock(string name)
                : base(name)
            {
                mType = ValueType.ValueBlock;
            }

            /// <summary>
            /// Decodes the block as ASCII text: each entry is unboxed as a double and cast to a
            /// byte, then NUL characters are trimmed from both ends, so 72, 105, 0 gives "Hi". An
            /// entry that is not a boxed double throws InvalidCastException.
            /// </summary>
            public override string ToString()
            {
                byte[] value = Array.ConvertAll(mValues.ToArray(), d => (byte)(double)d);
                return Encoding.ASCII.GetString(value).Trim('\0');
            }

            /// <summary>
            /// FESTWERTEBLOCK block whose header carries the element count, followed by one TEXT or
            /// WERT line with all entries.
            /// </summary>
            internal override string toDCMString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1} {2}{3}", mDcmFixValueBlock, Name, mValues.Count, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmLongName, Description, Environment.NewLine);
                if (!string.IsNullOrEmpty(Functions))
                {
                    dcmParameter.AppendFormat("{0} {1}{2}", mDcmFunction, Functions, Environment.NewLine);
                }
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitW, Unit, Environment.NewLine);
                // The first element decides between TEXT and WERT for the whole block. An empty
                // block is written as WERT.
                bool isText = (mValues.Count > 0 && mValues[0] is string);
                dcmParameter.Append(isText ? "TEXT " : "WERT ");
                for (int contentByteID = 0; contentByteID < mValues.Count; contentByteID++)
                {
                    if (isText)
                    {
                        dcmParameter.AppendFormat("\"{0}\" ", mValues[contentByteID]);
                    }
                    else
                    {
                        // Numbers are printed with the invariant culture, each followed by a
                        // space.
                        dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0} ", mValues[contentByteID]);
                    }
                }
                dcmParameter.AppendFormat("{0}{1}{0}", Environment.NewLine, mDcmEndLine);

                return dcmParameter.ToString();
            }

            /// <summary>
            /// One Vector line: a "w" marker, then the values separated by tabs, then a closing
            /// quote; 1 and 2 give Main.Paste Vector:="N" from:="w\t1\t2". The reader skips the
            /// marker and stores the rest.
            /// </summary>
            internal override string toPARString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1}:=\"{2}\" from:=\"{3}\t", mParStartMultiValues, mParValueBlock, Name, mParValues);
                for (int contentByteID = 0; contentByteID < mValues.Count; contentByteID++)
                {
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}", mValues[contentByteID]);
                    if (contentByteID < mValues.Count - 1)
                    {
                        dcmParameter.Append('\t');
                    }
                }
                dcmParameter.AppendLine("\"");
                return dcmParameter.ToString();
            }
        }

        /// <summary>
        /// X axis alone; curves and maps inherit its XAxis, XUnit and the parser's ST/X handling.
        /// </summary>
        public class CharAxisPts : BaseValue
        {
            private string mXUnit;
            private object[] mXAxis;
            public string XUnit
            {
                get
                {
                    return mXUnit;
                }
                internal set
                {
                    mXUnit = value;
                }
            }
            public object[] XAxis
            {
                get
                {
                    return mXAxis;
                }
                internal set
                {
                    mXAxis = value;
                }
            }

            public override bool IsValueValid
            {
                get
                {
                    foreach (object value in mXAxis)
                    {
                        if (value != null)
                        {
                            if (String.Equals(value.ToString(), "NaN"))
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// The axis length is fixed here from the header count, and the DCM parser fills the
            /// array by index.
            /// </summary>
            public CharAxisPts(string name, int countXValues)
                : base(name)
            {
                mType = ValueType.AxisPts;
                mXAxis = new object[countXValues];
            }

            /// <summary>
            /// STUETZSTELLENVERTEILUNG block with the X count, the X unit and one ST or ST_TX line;
            /// the first point's type decides text or number for the whole line, so at least one
            /// point is expected.
            /// </summary>
            internal override string toDCMString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1} {2} {3}", mDcmAxisPoints, Name, mXAxis.Length, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmLongName, Description, Environment.NewLine);
                if (!string.IsNullOrEmpty(Functions))
                {
                    dcmParameter.AppendFormat("{0} {1}{2}", mDcmFunction, Functions, Environment.NewLine);
                }
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitX, XUnit, Environment.NewLine);
                bool isText = (mXAxis[0] is string);
                dcmParameter.Append(isText ? "ST_TX/X " : "ST/X ");
                for (int xCell = 0; xCell < mXAxis.Length; xCell++)
                {
                    if (isText)
                    {
                        dcmParameter.AppendFormat("\"{0}\" ", mXAxis[xCell]);
                    }
                    else
                    {
                        dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0} ", mXAxis[xCell]);
                    }
                }
                dcmParameter.AppendFormat("{0}{1}{0}", Environment.NewLine, mDcmEndLine);
                return dcmParameter.ToString();
            }

            /// <summary>
            /// Written as a Vector line, so the PAR reader brings it back as a value block rather
            /// than an axis.
            /// </summary>
            internal override string toPARString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1}:=\"{2}\" value:=\"{3}\t", mParStartMultiValues, mParValueBlock, Name, mParValues);
                for (int xCell = 0; xCell < mXAxis.Length; xCell++)
                {
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}", mXAxis[xCell]);
                    if (xCell < mXAxis.Length - 1)
                    {
                        dcmParameter.Append('\t');
                    }
                }
                dcmParameter.AppendLine("\"");
                return dcmParameter.ToString();
            }
        }

        /// <summary>
        /// One value per X point, held in an [x,1,1] array so that CharMap can reuse the same field
        /// with a real Y dimension.
        /// </summary>
        public class CharCurve : CharAxisPts
        {
            /// <summary>
            /// Protected so that CharMap can allocate it with its own Y size.
            /// </summary>
            protected object[,,] mValues;
            public object[,,] Values
            {
                get
                {
                    return mValues;
                }
                internal set
                {
                    mValues = value;
                }
            }

            /// <summary>
            /// Checks the single row of values; a null array passes.
            /// </summary>
            public override bool IsValueValid
            {
                get
                {
                    if (mValues != null)
                    {
                        for (int xCell = 0; xCell < XAxis.Length; xCell++)
                        {
                            object value = mValues[xCell, 0, 0];
                            if (value != null)
                            {
                                if (String.Equals(value.ToString(), "NaN"))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// Count 4 gives XAxis length 4 and Values sized [4,1,1].
            /// </summary>
            public CharCurve(string name, int countXValues)
                : base(name, countXValues)
            {
                mType = ValueType.Curve;
                mValues = new object[countXValues, 1, 1];
            }

            /// <summary>
            /// KENNLINIE block: X unit and value unit, one ST or ST_TX line, then one TEXT or WERT
            /// line; mValues.Length equals the X count because the other dimensions are 1.
            /// </summary>
            internal override string toDCMString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1} {2} {3}", mDcmCurve, Name, XAxis.Length, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmLongName, Description, Environment.NewLine);
                if (!string.IsNullOrEmpty(Functions))
                {
                    dcmParameter.AppendFormat("{0} {1}{2}", mDcmFunction, Functions, Environment.NewLine);
                }
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitX, XUnit, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitW, Unit, Environment.NewLine);
                bool isText = (XAxis[0] is string);
                dcmParameter.Append(isText ? "ST_TX/X " : "ST/X ");
                for (int xCell = 0; xCell < XAxis.Length; xCell++)
                {
                    if (isText)
                    {
                        dcmParameter.AppendFormat("\"{0}\" ", XAxis[xCell]);
                    }
                    else
                    {
                        dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0} ", XAxis[xCell]);
                    }
                }
                dcmParameter.AppendLine();
                // The first value decides text or number for the whole row.
                isText = (mValues[0, 0, 0] is string);
                dcmParameter.Append(isText ? "TEXT " : "WERT ");
                for (int xCell = 0; xCell < mValues.Length; xCell++)
                {
                    if (isText)
                    {
                        dcmParameter.AppendFormat("\"{0}\" ", mValues[xCell, 0, 0]);
                    }
                    else
                    {
                        dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0} ", mValues[xCell, 0, 0]);
                    }
                }
                dcmParameter.AppendFormat("{0}{1}{0}", Environment.NewLine, mDcmEndLine);
                return dcmParameter.ToString();
            }

            /// <summary>
            /// Kl statement: an "x" marker and the X points on the first line, a "w" marker and the
            /// values on the second, then a closing quote. X {1, 2} with values {10, 20} give
            /// from:="x\t1\t2, then w\t10\t20". The reader recognises the second line by its "w"
            /// prefix.
            /// </summary>
            internal override string toPARString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1}:=\"{2}\" from:=\"x\t", mParStartMultiValues, mParCurve, Name);
                for (int xCell = 0; xCell < XAxis.Length; xCell++)
                {
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}", XAxis[xCell]);
                    if (xCell < XAxis.Length - 1)
                    {
                        dcmParameter.Append('\t');
                    }
                }
                dcmParameter.AppendFormat("{0}{1}\t", Environment.NewLine, mParValues);
                for (int xCell = 0; xCell < XAxis.Length; xCell++)
                {
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}", mValues[xCell, 0, 0]);
                    if (xCell < XAxis.Length - 1)
                    {
                        dcmParameter.Append('\t');
                    }
                }
                dcmParameter.AppendLine("\"");
                return dcmParameter.ToString();
            }
        }

        /// <summary>
        /// Two-dimensional map: XAxis comes from CharAxisPts, YAxis is held here, and cell (x, y)
        /// sits in Values[x, y, 0].
        /// </summary>
        public sealed class CharMap : CharCurve
        {
            private string mYUnit;
            private object[] mYAxis;
            public string YUnit
            {
                get
                {
                    return mYUnit;
                }
                internal set
                {
                    mYUnit = value;
                }
            }
            public object[] YAxis
            {
                get
                {
                    return mYAxis;
                }
                internal set
                {
                    mYAxis = value;
                }
            }

            /// <summary>
            /// Walks every X×Y cell and expects YAxis to be set.
            /// </summary>
            public override bool IsValueValid
            {
                get
                {
                    for (int yCell = 0; yCell < YAxis.Length; yCell++)
                    {
                        for (int xCell = 0; xCell < XAxis.Length; xCell++)
                        {
                            object value = mValues[xCell, yCell, 0];
                            if (value != null)
                            {
                                if (String.Equals(value.ToString(), "NaN"))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// Used by the DCM reader, where the header gives both sizes.
            /// </summary>
            public CharMap(string name, int countXValues, int countYValues)
                : base(name, countXValues)
            {
                mType = ValueType.Map;
                mYAxis = new object[countYValues];
                mValues = new object[countXValues, countYValues, 1];
            }

            /// <summary>
            /// Used by the PAR reader: the Y count is unknown until the rows are read, so YAxis
            /// stays null and Values keeps the [x,1,1] array from CharCurve until the reader
            /// assigns both.
            /// </summary>
            public CharMap(string name, int countXValues)
                : base(name, countXValues)
            {
                mType = ValueType.Map;
            }

            /// <summary>
            /// KENNFELD block with X and Y counts and three units, an ST/X line, then for each Y
            /// point an ST/Y line followed by its value row; the reader's row check expects this
            /// order.
            /// </summary>
            internal override string toDCMString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1} {2} {3} {4}", mDcmMap, Name, XAxis.Length, YAxis.Length, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmLongName, Description, Environment.NewLine);
                if (!string.IsNullOrEmpty(Functions))
                {
                    dcmParameter.AppendFormat("{0} {1}{2}", mDcmFunction, Functions, Environment.NewLine);
                }
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitX, XUnit, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitY, YUnit, Environment.NewLine);
                dcmParameter.AppendFormat("{0} \"{1}\"{2}", mDcmUnitW, Unit, Environment.NewLine);
                bool isText = (XAxis[0] is string);
                dcmParameter.Append(isText ? "ST_TX/X " : "ST/X ");
                bool isYText;
                for (int xCell = 0; xCell < XAxis.Length; xCell++)
                {
                    if (isText)
                    {
                        dcmParameter.AppendFormat("\"{0}\" ", XAxis[xCell]);
                    }
                    else
                    {
                        dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0} ", XAxis[xCell]);
                    }
                }
                // Text or number is decided once, from the first cell and the first Y point, for
                // all rows.
                isText = (mValues[0, 0, 0] is string);
                isYText = (mYAxis[0] is string);
                for (int yCell = 0; yCell < mYAxis.Length; yCell++)
                {
                    dcmParameter.AppendLine();
                    // Y point 10 gives "ST/Y 10" and the label low gives ST_TX/Y "low"; the format
                    // ends with a newline so the value row starts on its own line.
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, isYText ? "{0} \"{1}\"{2}" : "{0} {1}{2}", isYText ? mDcmYAxisTexts : mDcmYAxisValues, mYAxis[yCell], Environment.NewLine);
                    dcmParameter.Append(isText ? "TEXT " : "WERT ");
                    for (int xCell = 0; xCell < XAxis.Length; xCell++)
                    {
                        if (isText)
                        {
                            dcmParameter.AppendFormat("\"{0}\" ", mValues[xCell, yCell, 0]);
                        }
                        else
                        {
                            dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0} ", mValues[xCell, yCell, 0]);
                        }
                    }
                }
                dcmParameter.AppendFormat("{0}{1}{0}", Environment.NewLine, mDcmEndLine);

                return dcmParameter.ToString();
            }

            /// <summary>
            /// Kf statement: a "y\x" marker and the X points, then one row per Y point led by that
            /// point, then a line holding only the closing quote, which ends the map for the
            /// reader. X {100, 200}, Y {10} and cells {1, 2} give from:="y\x\t100\t200, then
            /// 10\t1\t2, then ".
            /// </summary>
            internal override string toPARString()
            {
                StringBuilder dcmParameter = new StringBuilder();
                dcmParameter.AppendFormat("{0} {1}:=\"{2}\" from:=\"y\\x\t", mParStartMultiValues, mParMap, Name);
                for (int xCell = 0; xCell < XAxis.Length; xCell++)
                {
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}", XAxis[xCell]);
                    if (xCell < XAxis.Length - 1)
                    {
                        dcmParameter.Append('\t');
                    }
                }
                for (int yCell = 0; yCell < YAxis.Length; yCell++)
                {
                    dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}{1}\t", Environment.NewLine, YAxis[yCell]);
                    for (int xCell = 0; xCell < XAxis.Length; xCell++)
                    {
                        // No tab follows the last cell of a row.
                        if (xCell < XAxis.Length - 1)
                        {
                            dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}\t", mValues[xCell, yCell, 0]);
                        }
                        else
                        {
                            dcmParameter.AppendFormat(CultureInfo.InvariantCulture, "{0}", mValues[xCell, yCell, 0]);
                        }
                    }
                }
                dcmParameter.AppendLine(string.Format("{0}\"", Environment.NewLine));
                return dcmParameter.ToString();
            }
        }
        #endregion
        #endregion
    }
}
