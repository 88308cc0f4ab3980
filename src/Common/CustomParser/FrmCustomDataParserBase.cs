/*
 * Shows pasted text as a grid so the user can choose how it is split into columns and which column
 * feeds which target field. The constructor stores the text and presets the separator controls.
 * Each control change, and the first showing of the form, runs UpdateDataMappingTableOnCtrlEvent,
 * which parses the text again and refills the grid. Right-clicking a column header opens the
 * header menu, and the chosen item's text becomes that column's header and so its mapping. Derived
 * forms implement GetParserResult and can read mapped columns through GetColumnDataOf and
 * IsHeaderMappedTo.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Logging;
using GardeVik;

namespace Common.CustomParser
{
    public abstract partial class FrmCustomDataParserBase : DialogForm
    {
        #region Declarations

        /// <summary>
        /// These lightened text and selection colors mark columns whose header is still the ignored
        /// text; DgvDataMappingCellValueChanged swaps them for the system colors once a mapping is
        /// set.
        /// </summary>
        private static readonly Color UnusedForeColor = ControlPaint.LightLight(SystemColors.ControlText);
        private static readonly Color UnusedSelectionForeColor = ControlPaint.LightLight(SystemColors.HighlightText);
        private static readonly Color UnusedSelectionBackColor = ControlPaint.LightLight(SystemColors.Highlight);
        protected const char TabulatorCharacter = '\t';
        protected const char SpaceCharacter = ' ';
        /// <summary>
        /// Raw text handed to the constructor; every refresh parses it again from the start.
        /// </summary>
        protected readonly string dataToParse;

        #endregion

        /// <summary>
        /// The separator comes from the radio buttons, checked in the order tab, space, custom.
        /// With Custom checked the combo text must not be empty, since its first character is read;
        /// any further characters are ignored.
        /// </summary>
        protected char ColumnSeparator
        {
            get
            {
                if(rbnTabulatorSeperator.Checked) return TabulatorCharacter;
                if(rbnSpaceSeperator.Checked) return SpaceCharacter;
                return cmbCustomSeperator.Text[0];
            }
        }


        #region CTors

        /// <summary>
        /// Presets the controls from the given separator. Tab or space checks the matching radio
        /// button and preselects the first custom entry, so the combo holds a value if the user
        /// later picks Custom. Any other character checks Custom and becomes the combo text.
        /// dataToParse is assigned first because the handlers wired in InitializeComponent can fire
        /// as these controls change, and they read it.
        /// </summary>
        public FrmCustomDataParserBase(string data, char columnSeparator)
            : this()
        {
            dataToParse = data;
            nudStartFromRow.Minimum = 1;
            // The start row can range over every piece the row split characters produce; for
            // example, three pieces allow values 1 to 3.
            nudStartFromRow.Maximum = data.Split(ClipboardParserBase.RowSplitCharacters).Length;
            cmbQuoteCharacter.SelectedIndex = 0;
            switch(columnSeparator)
            {
                case TabulatorCharacter:
                    rbnTabulatorSeperator.Checked = true;
                    cmbCustomSeperator.SelectedIndex = 0;
                    break;
                case SpaceCharacter:
                    rbnSpaceSeperator.Checked = true;
                    cmbCustomSeperator.SelectedIndex = 0;
                    break;
                default:
                    rbnCustomSeperator.Checked = true;
                    cmbCustomSeperator.Text = columnSeparator.ToString();
                    break;
            }
            cmbCustomSeperator.SelectedIndexChanged += UpdateDataMappingTableOnCtrlEvent;
            cmbCustomSeperator.TextChanged += UpdateDataMappingTableOnCtrlEvent;
        }

        public FrmCustomDataParserBase()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Fills the grid when the form first appears, using the settings the constructor left in
        /// the controls.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            UpdateDataMappingTableOnCtrlEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Derived forms supply the parsed result as a two-dimensional string array.
        /// </summary>
        public abstract string[,] GetParserResult();


        #region Helper Functions

        /// <summary>
        /// Finds the first column of dgvDataMapping whose header equals columnName and copies the
        /// values at that column index from sourceGrid, one entry per sourceGrid row. If no header
        /// matches, the array stays all null; an empty cell also gives null.
        /// </summary>
        protected string[] GetColumnDataOf(string columnName, DataGridView sourceGrid)
        {
            var result = new string[sourceGrid.RowCount];
            foreach(DataGridViewColumn gridColumn in dgvDataMapping.Columns)
            {
                if(!gridColumn.HeaderText.Equals(columnName)) continue;
                for(int row = 0; row < sourceGrid.RowCount; row++)
                {
                    result[row] =
                        sourceGrid[gridColumn.Index, row].Value?.ToString();
                }
                break;
            }
            return result;
        }

        /// <summary>
        /// Parses dataToParse again with the current separator and refills the grid. The outer
        /// finally resets the wait cursor, including on the early returns below.
        /// </summary>
        private void UpdateDataMappingTableOnCtrlEvent(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The dependent inputs are usable only while their option is on. This runs before
                // the guards, so the enabling changes even when no parse happens.
                cmbCustomSeperator.Enabled = rbnCustomSeperator.Checked;
                cmbQuoteCharacter.Enabled = chkValuesAreQuoted.Checked;

                // ReSharper disable once RedundantJumpStatement
                if(rbnCustomSeperator.Checked && String.IsNullOrEmpty(cmbCustomSeperator.Text)) return;
                // ReSharper disable once RedundantJumpStatement
                if(String.IsNullOrEmpty(dataToParse)) return;


                // Same choice as ColumnSeparator, made only after the guard above has ensured the
                // custom text has a first character.
                char seperator = rbnTabulatorSeperator.Checked
                                         ? TabulatorCharacter
                                         : rbnSpaceSeperator.Checked
                                               ? SpaceCharacter
                                               : cmbCustomSeperator.Text[0];
                try
                {
                    // A failure here is logged below and leaves the previous grid rows in place; a
                    // failure later in the block can leave the grid partly filled.
                    var matrix = ClipboardParserBase.ConvertDataToValueMatrix(dataToParse, seperator);
                    dgvDataMapping.Rows.Clear();

                    dgvDataMapping.SuspendLayout();

                    // Dimension 0 counts parsed rows and dimension 1 counts columns.
                    int rowCount = matrix.GetLength(0);
                    int columnCount = matrix.GetLength(1);

                    //Check if we already have the same number of columns
                    if(columnCount != dgvDataMapping.ColumnCount)
                    {
                        // Columns are rebuilt only when the column count changes. Header mappings
                        // the user chose therefore survive a new parse that yields the same count.
                        // Each new column starts as ignored and greyed.
                        dgvDataMapping.Columns.Clear();
                        for(int i = 0; i < columnCount; i++)
                        {
                            int columnIndex =
                                dgvDataMapping.Columns.Add(
                                    i.ToString(), App.Properties.Resources.strIgnoredHeaderColumnText);
                            dgvDataMapping.Columns[columnIndex].DefaultCellStyle.ForeColor = UnusedForeColor;
                            dgvDataMapping.Columns[columnIndex].DefaultCellStyle.SelectionForeColor =
                                UnusedSelectionForeColor;
                            dgvDataMapping.Columns[columnIndex].DefaultCellStyle.SelectionBackColor =
                                UnusedSelectionBackColor;

                            // try to find column with a valid value (exclude the ignored field
                            for(int j = 2; j < cmsColumnHeader.Items.Count; j++)
                            {
                                // compare with the first content line (column header must be on line one)
                                if(string.Equals(cmsColumnHeader.Items[j].Text, matrix[0,columnIndex]))
                                {
                                    // Menu items 0 and 1 are the Ignored item and the separator,
                                    // so matching starts at index 2. A column whose value in the
                                    // first parsed row equals a menu item's text is mapped to that
                                    // item automatically. The first row is used here whatever the
                                    // start row is.
                                    dgvDataMapping.Columns[columnIndex].HeaderText = cmsColumnHeader.Items[j].Text;
                                    break;
                                }
                            }
                        }
                    }

                    // The start row is 1-based in the control, so a value of 2 skips matrix row 0
                    // and adds rows 1 to rowCount - 1.
                    for(int i = (int) nudStartFromRow.Value - 1; i < rowCount; i++)
                    {
                        // ReSharper disable once RedundantExplicitArraySize
                        var newRow = new object[columnCount];

                        for(int j = 0; j < columnCount; j++)
                        {
                            newRow[j] = matrix[i, j];
                        }

                        dgvDataMapping.Rows.Add(newRow);
                    }
                }
                catch(Exception ex)
                {
                    RcLogger.Error(this, "Error while parsing CSV data", ex);
                }
                finally
                {
                    dgvDataMapping.ResumeLayout();
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// True when any column header equals mappingName, meaning that mapping is assigned to some
        /// column.
        /// </summary>
        protected bool IsHeaderMappedTo(string mappingName)
        {
            foreach(DataGridViewColumn clm in dgvDataMapping.Columns)
            {
                if(clm.HeaderText.Equals(mappingName)) return true;
            }
            return false;
        }


        #endregion

        #region Events

        #region Context Menu

        /// <summary>
        /// Assigns the clicked item's text to the column whose index DgvDataMappingMouseUp stored
        /// in the menu's Tag. Any column already carrying that text is first reset to the ignored
        /// text, so this click leaves the text on the target column only. Choosing Ignored marks
        /// the target column as ignored.
        /// </summary>
        protected void CmsColumnHeaderItemClick(object sender, EventArgs e)
        {
            string newHeaderText = ((ToolStripMenuItem) sender).Text;

            foreach(DataGridViewColumn gridColumn in dgvDataMapping.Columns)
            {
                if(gridColumn.HeaderText.Equals(newHeaderText)) gridColumn.HeaderText =
                    App.Properties.Resources.strIgnoredHeaderColumnText;
            }

            dgvDataMapping.Columns[(int) cmsColumnHeader.Tag].HeaderText = ((ToolStripMenuItem) sender).Text;
        }

        #endregion

        #region Data mapping grid

        /// <summary>
        /// Opens the header menu only for a right-click on a column header cell, that is row index
        /// -1 with a column index of 0 or more. The item matching the current header is checked,
        /// and the column index is kept in Tag for CmsColumnHeaderItemClick.
        /// </summary>
        private void DgvDataMappingMouseUp(object sender, MouseEventArgs e)
        {
            var pos = dgvDataMapping.HitTest(e.X, e.Y);

            if(pos.RowIndex != -1 || pos.ColumnIndex < 0 || e.Button != MouseButtons.Right) return;

            foreach(ToolStripItem item in cmsColumnHeader.Items)
            {
                var temp = item as ToolStripMenuItem;
                if(temp == null) continue;

                temp.Checked = temp.Text.Equals(dgvDataMapping.Columns[pos.ColumnIndex].HeaderText);
            }
            cmsColumnHeader.Tag = pos.ColumnIndex;

            cmsColumnHeader.Show(dgvDataMapping, e.Location);
        }

        /// <summary>
        /// Restyles a column when its header cell value changes; events for data rows (index 0 and
        /// up) are skipped. Ignored columns get the lightened colors and mapped ones the system
        /// colors.
        /// </summary>
        private void DgvDataMappingCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if(e.RowIndex > -1) return;

            DataGridViewColumn clm = dgvDataMapping.Columns[e.ColumnIndex];
            if(clm.HeaderText.Equals(App.Properties.Resources.strIgnoredHeaderColumnText))
            {
                clm.DefaultCellStyle.ForeColor = UnusedForeColor;
                clm.DefaultCellStyle.SelectionForeColor = UnusedSelectionForeColor;
                clm.DefaultCellStyle.SelectionBackColor = UnusedSelectionBackColor;
            }
            else
            {
                clm.DefaultCellStyle.ForeColor = SystemColors.ControlText;
                clm.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
                clm.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            }
        }

        #endregion

        #endregion
    }
}
