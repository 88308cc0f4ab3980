/*
 * Runs a dialog for editing a list of tick marks in a grid, laid out from entry definitions held
 * by the button's tick section. Init reads those entries: the combo-box entry fills the mode
 * selector and the grid entry sets the table's columns, validation patterns, default rows and row
 * limits. Then it builds the initial TickType. Changing the mode, pasting with Ctrl+V or setting
 * TicksType rebuilds the table through initDataGridView, which carries the existing cell values
 * over into the new layout. Closing with OK is blocked while any cell fails its column's pattern.
 */
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static RaceCon.Common.Extensions;

namespace RaceCon.GuiLayer
{
    /// <summary>
    ///  FrmTickMarks dialog.
    /// </summary>
    internal sealed partial class FrmTickMarks : DialogForm
    {
        #region Fields(11)

        /// <summary>
        /// Maps each grid column alias to its validation pattern, filled in initDataGridView with
        /// Add. Every rebuild must clear it first, or the repeated aliases throw on the duplicate
        /// key.
        /// </summary>
        private readonly Dictionary<string, string> regExOfDataTableValues;

        /// <summary>
        /// Maps the column type names from the grid definition to DataTable column types. All
        /// integer widths, signed or not, become int, and any name not listed becomes string.
        /// </summary>
        private readonly Dictionary<string, Type> toolBoxTypeMap = new Dictionary<string, Type>
            {
                { "uint8", typeof(int) }, 
                { "uint16", typeof(int) }, 
                { "uint32", typeof(int) }, 
                { "int8", typeof(int) }, 
                { "int16", typeof(int) }, 
                { "int32", typeof(int) }, 
                { "float", typeof(float) }, 
                { "string", typeof(string) }
            };

        /// <summary>
        /// Holds the section that carries the mode and grid entries. Only the second constructor
        /// sets it.
        /// </summary>
        private readonly MxaEditTypeTicDialogButton tickItems;
        /// <summary>
        /// Keeps the last tick data and mode. The TicksType getter refreshes its table from the
        /// grid, and the mode handler swaps in a new mode.
        /// </summary>
        private DraroTorRaceCon.DDUXEditor.Model.Types.TickType ticksType = DraroTorRaceCon.DDUXEditor.Model.Types.TickType.Empty;

        /// <summary>
        /// Maps each mode number, as text, to its display name in the combo. It stays empty when
        /// the combo is filled from the channel source.
        /// </summary>
        private Dictionary<string, string> tickModes = new Dictionary<string, string>();

        /// <summary>
        /// modBit is the zero-based bit of a column's visibility byte that is read for the current
        /// mode (mode number minus one). minRows and maxRows bound the grid's row count and stay 0
        /// until the first grid build.
        /// </summary>
        private int modBit,
                    minRows,
                    maxRows;

        #endregion Fields

        #region Constructors(2)

        /// <summary>
        /// Builds only the controls. tickItems and the pattern map stay null here, so Init from
        /// this constructor fails at its first access and returns false.
        /// </summary>
        public FrmTickMarks()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the designer constructor so the controls exist before any field that refers to
        /// them is used.
        /// </summary>
        public FrmTickMarks(MxaEditTypeTicDialogButton tickItems)
            : this()
        {
            this.tickItems = tickItems;
            minRows = 0;
            maxRows = 0;
            modBit = 0;
            regExOfDataTableValues = new Dictionary<string, string>();
        }

        #endregion Constructors

        #region Protected Methods(2)

        /// <summary>
        /// Only an OK close is checked. If any cell fails its pattern, the dialog stays open with
        /// those cells painted red.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                e.Cancel = !ValidationOfDataTableValues();
            }
        }

        /// <summary>
        /// Ctrl+V is taken over only when the clipboard does not hold the application's own
        /// ClipboardData format. Plain text then goes through a parser dialog that is matched
        /// against a copy of the current table.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.V | Keys.Control) && !SafeClipboard.GetDataPresent<ClipboardData>())
            {
                var clipboardText = SafeClipboard.GetText(TextDataFormat.Text);
                if (!string.IsNullOrEmpty(clipboardText))
                {
                    // A copy, so the parser dialog and the merge step read the pre-paste values
                    // while the grid's own table stays untouched.
                    DataTable templateTable = ((DataTable)dgvTickMarks.DataSource).Copy();
                    using (var frm = new FrmCustomDataParserTicks(templateTable, clipboardText))
                    {
                        if (frm.ShowDialog(TaskDialog.TopmostFormHandle) == DialogResult.OK)
                        {
                            // Returns null when any pasted cell fails to parse, and the grid then
                            // keeps its old table.
                            DataTable parsedData = GetParsedDataFromClipboard(templateTable, frm.GetParserResult());
                            if (parsedData != null)
                            {
                                dgvTickMarks.DataSource = parsedData;
                            }
                        }
                        // Runs whether or not the paste was accepted. initDataGridView treats the
                        // current DataSource as the stored data and merges it into a fresh layout,
                        // so pasted values are moved into the current mode's columns, and its
                        // pattern map must be empty first.
                        regExOfDataTableValues.Clear();
                        initDataGridView();
                    }
                }
            }
            // The key is still passed on to the base handler after the custom paste.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion Protected Methods

        #region Public Properties(2)

        /// <summary>
        /// The entry whose editor is a combo box. It is set by InitControl and read by
        /// InitTicksType.
        /// </summary>
        public MxeEntry GetTickMode { get; private set; }

        /// <summary>
        /// The entry whose editor is a grid. initDataGridView needs it set and does nothing while
        /// it is null.
        /// </summary>
        public MxeEntry GetTickList { get; private set; }

        public DraroTorRaceCon.DDUXEditor.Model.Types.TickType TicksType
        {
            get
            {
                // Writes the grid's current table into the stored tick data, so the returned value
                // reflects unsaved edits.
                ticksType = ticksType.SetTics((DataTable)dgvTickMarks.DataSource);
                return ticksType;
            }

            set
            {
                // The value is cloned before the grid is bound to its Tics table, so the caller's
                // instance is not edited through the grid.
                ticksType = value.Clone();
                dgvTickMarks.DataSource = ticksType.Tics;
                string tickModeNumber = ticksType.TickMarkMode.ModeNumber.ToString();
                // Changing SelectedItem fires the mode handler, which rebuilds the grid. The
                // equality guard avoids a rebuild when the mode is already shown, and a mode
                // number with no name leaves the combo as it is.
                if (tickModes.TryGetValue(tickModeNumber, out string tickModeName)
                    && !Equals(cmbTickMarkMode.SelectedItem, tickModeName))
                {
                    cmbTickMarkMode.SelectedItem = tickModeName;
                }
                // Applies the row limits to the newly bound table. The null event arguments are
                // never read.
                DataGridViewTickList_RowCountChange(dgvTickMarks, null);
            }
        }

        #endregion Public Properties

        #region Public Methods(3)

        /// <summary>
        /// The order matters: InitTickList sets GetTickMode and GetTickList and builds the grid,
        /// and InitTicksType needs all three. Any exception, such as a duplicate enum value in the
        /// combo definition, is logged and turns into false.
        /// </summary>
        public bool Init()
        {
            try
            {
                InitTickList();
                InitTicksType();
                return true;
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "Initialization failed", e);
            }
            return false;
        }

        /// <summary>
        /// Visits every entry in every row of every group of every section. Entries are handled in
        /// this order, so a grid entry that comes before the combo entry is built while modBit is
        /// still 0.
        /// </summary>
        private void InitTickList()
        {
            foreach (MxeSection section in tickItems.InnerTicksSection.Values)
            {
                foreach (KeyValuePair<string, MxeSectionBasis> group in section.Groups)
                {
                    foreach (MxeRow row in group.Value.Rows)
                    {
                        foreach (MxeEntry entry in row.Entries)
                        {
                            InitControl(entry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks every cell from column 1 on, since column 0 is the hidden TicId. A cell that
        /// passes has its colors reset, and one that fails is painted red and makes the result
        /// false.
        /// </summary>
        public bool ValidationOfDataTableValues()
        {
            bool retVal = true;
            for (int i = 0; i < dgvTickMarks.Rows.Count; i++)
            {
                // A null cell ends the check for the rest of that row.
                for (int j = 1; j < dgvTickMarks.Columns.Count; j++)
                {
                    if (dgvTickMarks.Rows[i].Cells[j].Value == null)
                    {
                        break;
                    }

                    string headerCellValue = dgvTickMarks.Columns[j].HeaderCell.Value.ToString();
                    // A pattern of ".*" accepts anything, so such columns are neither tested nor
                    // recolored.
                    if (regExOfDataTableValues[headerCellValue] != @".*")
                    {
                        if (regExOfDataTableValues.ContainsKey(headerCellValue))
                        {
                            var cellValue = dgvTickMarks.Rows[i].Cells[j].Value.ToString();
                            // A non-empty match result counts as valid, and IgnoreCase applies to
                            // every pattern.
                            if (!string.IsNullOrEmpty(cellValue.GetRegexMatchResult(regExOfDataTableValues[headerCellValue], RegexOptions.IgnoreCase)))
                            {
                                dgvTickMarks.Rows[i].Cells[j].Style.BackColor = Color.Empty;
                                dgvTickMarks.Rows[i].Cells[j].Style.SelectionBackColor = SystemColors.MenuHighlight;
                            }
                            else
                            {
                                dgvTickMarks.Rows[i].Cells[j].Style.BackColor = Color.Red;
                                dgvTickMarks.Rows[i].Cells[j].Style.SelectionBackColor = Color.DarkRed;
                                retVal = false;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        #endregion Public Methods

        #region Private Methods(7)

        /// <summary>
        /// Also called directly by the TicksType setter with null arguments. Rows.Count includes
        /// the new-row placeholder while adding is on: with maxRows 4, four data rows plus the
        /// placeholder count 5, which turns adding off until a delete brings the count back into
        /// range.
        /// </summary>
        private void DataGridViewTickList_RowCountChange(object sender, DataGridViewRowEventArgs e)
        {
            if (dgvTickMarks.Rows.Count > maxRows || dgvTickMarks.Rows.Count < minRows)
            {
                dgvTickMarks.AllowUserToAddRows = false;
            }
            else
            {
                if (!dgvTickMarks.AllowUserToAddRows)
                {
                    dgvTickMarks.AllowUserToAddRows = true;
                }
            }
        }

        private void DgvTickMarksCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Clears any error text left on the row once an edit ends.
            dgvTickMarks.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        private void DgvTickMarksDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Having a handler at all stops the grid from showing its default error dialog for bad
            // cell input.
            e.Cancel = false;
        }

        /// <summary>
        /// Row 0 of parsedResults is the header. Only columns whose header exactly matches a
        /// template column name are kept, typed like that column, and the rest of the paste is
        /// discarded.
        /// </summary>
        private DataTable GetParsedDataFromClipboard(DataTable template, string[,] parsedResults)
        {
            var parsedData = new DataTable();
            var matchedColumns = new List<int>();

            for (int col = 0; col < parsedResults.GetLength(1); col++)
            {
                foreach (DataColumn templateCol in template.Columns)
                {
                    if (templateCol.ColumnName.Equals(parsedResults[0, col]))
                    {
                        parsedData.Columns.Add(parsedResults[0, col], templateCol.DataType);
                        matchedColumns.Add(col);
                        break;
                    }
                }
            }

            var matchedResults = new string[parsedResults.GetLength(0), matchedColumns.Count];
            for (int row = 0; row < parsedResults.GetLength(0); row++)
            {
                for (int col = 0; col < matchedColumns.Count; col++)
                {
                    matchedResults[row, col] = parsedResults[row, matchedColumns[col]];
                }
            }
            parsedResults = matchedResults;

            int destinationRowCount = parsedResults.GetLength(0);
            destinationRowCount = destinationRowCount > maxRows ? maxRows + 1 : destinationRowCount;
            int destinationColumnCount = parsedResults.GetLength(1);

            // The flag carries over from cell to cell. Empty cells and column types with no case
            // leave it unchanged, so a paste with no data row, no matched column or only empty
            // leading cells ends as a failure.
            bool isSuccessfulParsing = false;
            for (int rowNumber = 1; rowNumber < destinationRowCount; rowNumber++)
            {
                var newRow = parsedData.NewRow();
                for (int colNumber = 0; colNumber < destinationColumnCount; colNumber++)
                {
                    if (!string.IsNullOrEmpty(parsedResults[rowNumber, colNumber]))
                    {
                        // Each cell is parsed to the type of its template column after trimming.
                        // float.TryParse follows the current culture's number format.
                        TypeCode dataType = Type.GetTypeCode(parsedData.Columns[colNumber].DataType);
                        switch (dataType)
                        {
                            case TypeCode.Byte:
                                isSuccessfulParsing = byte.TryParse(parsedResults[rowNumber, colNumber].Trim(), out byte resultByte);
                                if (isSuccessfulParsing)
                                {
                                    newRow[colNumber] = resultByte;
                                }
                                break;
                            case TypeCode.UInt16:
                                isSuccessfulParsing = ushort.TryParse(parsedResults[rowNumber, colNumber].Trim(), out ushort resultUint16);
                                if (isSuccessfulParsing)
                                {
                                    newRow[colNumber] = resultUint16;
                                }
                                break;
                            case TypeCode.UInt32:
                                isSuccessfulParsing = uint.TryParse(parsedResults[rowNumber, colNumber].Trim(), out uint resultUint32);
                                if (isSuccessfulParsing)
                                {
                                    newRow[colNumber] = resultUint32;
                                }
                                break;
                            case TypeCode.SByte:
                                isSuccessfulParsing = sbyte.TryParse(parsedResults[rowNumber, colNumber].Trim(), out sbyte resultSbyte);
                                if (isSuccessfulParsing)
                                {
                                    newRow[colNumber] = resultSbyte;
                                }
                                break;
                            case TypeCode.Int16:
                                isSuccessfulParsing = short.TryParse(parsedResults[rowNumber, colNumber].Trim(), out short resultInt16);
                                if (isSuccessfulParsing)
                                {
                                    newRow[colNumber] = resultInt16;
                                }
                                break;
                            case TypeCode.Int32:
                                isSuccessfulParsing = int.TryParse(parsedResults[rowNumber, colNumber].Trim(), out int resultInt);
                                if (isSuccessfulParsing)
                                {
                                    newRow[colNumber] = resultInt;
                                }
                                break;
                            case TypeCode.Single:
                                isSuccessfulParsing = float.TryParse(parsedResults[rowNumber, colNumber].Trim(), out float resultFloat);
                                if (isSuccessfulParsing)
                                {
                                    newRow[colNumber] = resultFloat;
                                }
                                break;
                            case TypeCode.String:
                                newRow[colNumber] = parsedResults[rowNumber, colNumber];
                                isSuccessfulParsing = true;
                                break;
                            default:
                                break;
                        }
                        // The first unparsable cell stops the whole paste, and no partial data is
                        // kept.
                        if (!isSuccessfulParsing)
                        {
                            break;
                        }
                    }
                }
                if (!isSuccessfulParsing)
                {
                    break;
                }
                parsedData.Rows.Add(newRow);
            }

            if (!isSuccessfulParsing)
            {
                // Reports the failed paste in a modal message, and the null result leaves the
                // grid's current table in place.
                TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strCannotParseDataCaption, App.Properties.Resources.strCannotParseDataText, TaskDialogButtons.Ok, SysIcons.Error, false);
                parsedData = null;
            }
            else
            {
                // Only runs on success. It fills the empty parsed cells from the current grid data
                // at the same row index, in the column of the same name.
                ParsedDataMerging(parsedData, template);
            }

            return parsedData;
        }

        /// <summary>
        /// Only combo-box and grid editors are handled; any other entry is ignored.
        /// </summary>
        private void InitControl(MxeEntry entry)
        {
            switch (entry.MxeEdit?.MxaType)
            {
                case MxaEditTypeComboBox mxaEditTypeComboBox:
                {
                    var dictItems = new Dictionary<string, string>();
                    // The tooltip is set on the mode combo whether or not the entry's source is
                    // recognized.
                    toolTip1.SetToolTip(cmbTickMarkMode, entry.MxeTooltip);

                    switch (mxaEditTypeComboBox.MxaSource)
                    {
                        case "channel":
                            foreach (string mxeFilter in mxaEditTypeComboBox.MxeFilter)
                            {
                                cmbTickMarkMode.Items.Add(mxeFilter);
                            }
                            break;
                        case "enum":
                        {
                            foreach (MxeEntryEditItem item in mxaEditTypeComboBox.MxeItem)
                            {
                                // Keys are mode numbers and values are display names. A repeated
                                // mode number throws here.
                                dictItems.Add(item.MxaValue, item.Value);
                            }
                            cmbTickMarkMode.Items.AddRange(dictItems.Values.ToArray());
                            tickModes = dictItems;
                            // The default is selected before the change handler is attached below,
                            // so this selection does not rebuild the grid. modBit follows the
                            // default: a default of "2" gives bit 1.
                            cmbTickMarkMode.SelectedItem = dictItems[mxaEditTypeComboBox.MxaDefaultValue];
                            modBit = Convert.ToInt32(mxaEditTypeComboBox.MxaDefaultValue) - 1;
                            break;
                        }

                        default:
                            break;
                    }
                    var tagOfControl = new TagOfControl(new EventHandler(delegate (object sender, EventArgs e)
                    {
                        // A combo filled from the channel source has no mode numbers, so
                        // choosing in it changes no mode.
                        if (sender is ComboBox cbe && dictItems.Count > 0)
                        {
                            regExOfDataTableValues.Clear();
                            // Picks the first mode whose display name contains the selected text
                            // and uses its number. With modes {"1":"Linear","2":"Log"}, choosing
                            // "Log" gives 2, so modBit becomes 1.
                            byte key = Convert.ToByte(dictItems.FirstOrDefault(d => d.Value.Contains(cbe.SelectedItem.ToString())).Key);
                            TickMarkMode newTickMarkMode = ticksType.TickMarkMode.SetModeNumber(key);
                            ticksType = ticksType.SetTickMarkMode(newTickMarkMode);

                            modBit = key - 1;
                            initDataGridView();
                        }
                    }), entry.MxaParam, entry.MxaType);

                    cmbTickMarkMode.Tag = tagOfControl;
                    // The handler is attached through the tag object, which also carries the
                    // entry's parameter and type.
                    cmbTickMarkMode.SelectedIndexChanged += tagOfControl.DelegateValueChanged.Invoke;

                    lblTickMarkMode.Text = entry.MxaAlias;
                    // Remembered so InitTicksType can read the mode function and its default
                    // value.
                    GetTickMode = entry;
                    break;
                }

                case MxaEditTypeGrid _:
                    GetTickList = entry;
                    // Builds the grid as soon as its definition is known, using whatever modBit
                    // the entries so far have set.
                    initDataGridView();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the table for the current mode. It makes a TicId column plus one column per
        /// grid column, registers each column's pattern and hides columns whose visibility bit for
        /// the mode is off. It adds one default row per item id, then merges in the values of the
        /// table currently bound.
        /// </summary>
        private void initDataGridView()
        {
            var dtTicks = new DataTable { TableName = "Tics" };
            // Column 0 always holds the row's item id. It is filled first in each default row and
            // hidden from the grid.
            dtTicks.Columns.Add("TicId", typeof(string));

            if (!(GetTickList?.MxeEdit.MxaType is MxaEditTypeGrid mxaEditTypeGrid))
            {
                return;
            }

            // Groups item values by item id across columns, so each id becomes a default row whose
            // values appear in column order.
            var ticIDs = new Dictionary<string, List<string>>();
            foreach (var mxeColumn in mxaEditTypeGrid.MxeColumns.Values)
            {
                dtTicks.Columns.Add(mxeColumn.MxaAlias, toolBoxTypeMap.ContainsKey(mxeColumn.MxaType)
                    ? toolBoxTypeMap[mxeColumn.MxaType]
                    : typeof(string));
                regExOfDataTableValues.Add(mxeColumn.MxaAlias, mxeColumn.MxeValidation.Value);
                foreach (MxeEntryEditItem item in mxeColumn.MxeItem)
                {
                    if (!ticIDs.ContainsKey(item.MxaId))
                    {
                        ticIDs.Add(item.MxaId, new List<string> { item.MxaValue });
                    }
                    else
                    {
                        var items = ticIDs[item.MxaId];
                        items.Add(item.MxaValue);
                    }
                }

                byte val = Convert.ToByte(mxeColumn.MxaVisibility);
                // Bit n of the visibility value decides whether the column is shown for mode n+1.
                // Value 5 sets bits 0 and 2, so on a little-endian machine the column shows in
                // modes 1 and 3 and hides in mode 2. modBit must lie between 0 and 15, or the
                // BitArray indexer throws.
                var bits = new BitArray(BitConverter.GetBytes((short)val));
                if (!bits[modBit])
                {
                    // A hidden mapping keeps the column in the DataTable, so its values survive
                    // the rebuild, but the bound grid shows no column for it.
                    dtTicks.Columns[mxeColumn.MxaAlias].ColumnMapping = MappingType.Hidden;
                }
            }
            foreach (var pair in ticIDs)
            {
                var newRow = dtTicks.NewRow();
                bool isTableID = false;
                int i = 0;
                // The first column takes the id and each later column takes the next value of that
                // id.
                foreach (DataColumn col in dtTicks.Columns)
                {
                    if (!isTableID)
                    {
                        newRow[col.ColumnName] = pair.Key;
                        isTableID = true;
                    }
                    else
                    {
                        newRow[col.ColumnName] = pair.Value[i];
                        i++;
                    }
                }
                dtTicks.Rows.Add(newRow);
            }

            // When a table is already bound, its rows are the stored data. This happens after a
            // mode change or paste, or when TicksType was set.
            if (dgvTickMarks.DataSource != null)
            {
                var storedData = (DataTable)dgvTickMarks.DataSource;

                // align row count
                while (dtTicks.Rows.Count != storedData.Rows.Count)
                {
                    // Blank rows are added, or rows are dropped from the end, until the new table
                    // has as many rows as the stored data.
                    if (dtTicks.Rows.Count < storedData.Rows.Count)
                    {
                        dtTicks.Rows.Add();
                    }
                    else if (dtTicks.Rows.Count > storedData.Rows.Count)
                    {
                        dtTicks.Rows.RemoveAt(dtTicks.Rows.Count - 1);
                    }
                }

                for (int rowNumber = 0, count = storedData.Rows.Count; rowNumber < count; rowNumber++)
                {
                    object[] values1 = dtTicks.Rows[rowNumber].ItemArray;
                    object[] values2 = storedData.Rows[rowNumber].ItemArray;

                    // Rows that already match the stored values are left as built.
                    if (!values1.SequenceEqual(values2))
                    {
                        for (int colNumber = 0; colNumber < dtTicks.Columns.Count; colNumber++)
                        {
                            // Where the cell types match, the stored value wins.
                            if (dtTicks.Rows[rowNumber][colNumber].GetType() == storedData.Rows[rowNumber][colNumber].GetType())
                            {
                                // When the stored row has no id, the first same-typed column of
                                // that row is set to the row index in both tables. From there on,
                                // each non-empty stored cell is copied and the row is finished.
                                if (string.IsNullOrEmpty(storedData.Rows[rowNumber][0].ToString()))
                                {
                                    storedData.Rows[rowNumber][colNumber] = rowNumber;
                                    dtTicks.Rows[rowNumber][colNumber] = rowNumber;
                                    for (; colNumber < dtTicks.Columns.Count; colNumber++)
                                    {
                                        if (!string.IsNullOrEmpty(storedData.Rows[rowNumber][colNumber].ToString()))
                                        {
                                            dtTicks.Rows[rowNumber][colNumber] = storedData.Rows[rowNumber][colNumber];
                                        }
                                    }
                                    break;
                                }
                                dtTicks.Rows[rowNumber][colNumber] = storedData.Rows[rowNumber][colNumber];
                            }
                            else
                            {
                                // Where the types differ, such as a DBNull cell against a value,
                                // the stored value only fills a cell that is still empty.
                                if (string.IsNullOrEmpty(dtTicks.Rows[rowNumber][colNumber].ToString()))
                                {
                                    dtTicks.Rows[rowNumber][colNumber] = storedData.Rows[rowNumber][colNumber];
                                }
                            }
                        }
                    }
                }
            }

            // Unbinding first makes the grid drop the previous table's columns before it generates
            // those of the new one.
            dgvTickMarks.DataSource = null;
            dgvTickMarks.DataSource = dtTicks;
            dgvTickMarks.Columns[0].Visible = false;
            for (int i = 0; i < dgvTickMarks.Columns.Count; i++)
            {
                dgvTickMarks.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvTickMarks.Columns[i].MinimumWidth = 100;
            }
            // The limits are set only after the table is bound, so RowCountChange checks the new
            // row count against them the next time it runs.
            minRows = Convert.ToInt32(mxaEditTypeGrid.MxaMin);
            maxRows = Convert.ToInt32(mxaEditTypeGrid.MxaMax);
        }

        /// <summary>
        /// Needs both entries with the right editor types. Otherwise it falls back to an empty
        /// TickType and logs the failure without throwing, so Init still returns true.
        /// </summary>
        private void InitTicksType()
        {
            var comparer = GetTickMode?.MxeEdit.MxaType as MxaEditTypeComboBox;
            var editGrid = GetTickList?.MxeEdit.MxaType as MxaEditTypeGrid;
            if (GetTickList == null || GetTickMode == null || comparer == null || editGrid == null)
            {
                TicksType = DraroTorRaceCon.DDUXEditor.Model.Types.TickType.Empty;
                RcLogger.Error(this, "Initialization failed");
                return;
            }
            // Assigning through the property clones the new value, rebinds its table and
            // re-applies the row limits.
            TicksType = new DraroTorRaceCon.DDUXEditor.Model.Types.TickType(editGrid.MxaMin, editGrid.MxaMax, (DataTable)dgvTickMarks.DataSource,
                new TickMarkMode(GetTickMode.MxeFunc, Convert.ToByte(comparer.MxaDefaultValue)));
        }

        /// <summary>
        /// Fills each empty cell of the parsed rows from the row with the same index in the
        /// template. The lookup is by column name, because the parsed table may hold fewer columns
        /// or a different order. Rows past the shorter table's count are left as they are.
        /// </summary>
        private void ParsedDataMerging(DataTable parsedData, DataTable dataToMerge)
        {
            int dataCount = parsedData.Rows.Count > dataToMerge.Rows.Count ? dataToMerge.Rows.Count : parsedData.Rows.Count;
            for (int rowNumber = 0; rowNumber < dataCount; rowNumber++)
            {
                object[] values1 = dataToMerge.Rows[rowNumber].ItemArray;
                object[] values2 = parsedData.Rows[rowNumber].ItemArray;

                if (!values1.SequenceEqual(values2))
                {
                    for (int colNumber = 0; colNumber < parsedData.Columns.Count; colNumber++)
                    {
                        if (string.IsNullOrEmpty(parsedData.Rows[rowNumber][colNumber].ToString()))
                        {
                            parsedData.Rows[rowNumber][colNumber] = dataToMerge.Rows[rowNumber][parsedData.Columns[colNumber].ColumnName];
                        }
                    }
                }
            }
        }

        #endregion Private Methods
    }
}
