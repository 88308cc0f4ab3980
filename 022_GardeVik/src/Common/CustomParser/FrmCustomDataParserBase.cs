/*
 * Shows a text-import dialog that previews delimited text in a grid and lets the user map each
 * grid column to a named target through a header context menu. The constructor stores the raw text
 * and picks the separator control from the given character. When the form is shown, and on every
 * separator, quote or start-row change, UpdateDataMappingTableOnCtrlEvent parses the text with
 * ClipboardParserBase and refills dgvDataMapping. Right-clicking a header stores its index in
 * cmsColumnHeader.Tag, and CmsColumnHeaderItemClick reads that index to rename the column. Derived
 * classes implement GetParserResult and can read mapped columns through IsHeaderMappedTo and
 * GetColumnDataOf.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common.Logging;

namespace Common.CustomParser
{
  public abstract class FrmCustomDataParserBase : GardeVik.DialogForm
  {
    protected const char TabulatorCharacter = '\t';
    protected const char SpaceCharacter = ' ';
    /// <summary>
    /// Ignored columns are drawn in these lightened system colours, and
    /// DgvDataMappingCellValueChanged switches a column back to the plain system colours once it is
    /// mapped.
    /// </summary>
    private static readonly Color UnusedForeColor = ControlPaint.LightLight(SystemColors.ControlText);
    private static readonly Color UnusedSelectionForeColor = ControlPaint.LightLight(SystemColors.HighlightText);
    private static readonly Color UnusedSelectionBackColor = ControlPaint.LightLight(SystemColors.Highlight);
    protected readonly string dataToParse;

    private IContainer components = null;
    private GroupBox grpColumnSeperator;
    private ComboBox cmbCustomSeperator;
    private RadioButton rbnCustomSeperator;
    private RadioButton rbnSpaceSeperator;
    private RadioButton rbnTabulatorSeperator;
    private GroupBox grpDataInterpretation;
    private NumericUpDown nudStartFromRow;
    private Label lblStartFromRow;
    private CheckBox chkValuesAreQuoted;
    private Label lblDataMapping;
    private GardeVik.MSRInfoPanel pnlDataMapping;
    private ComboBox cmbQuoteCharacter;
    protected ToolStripMenuItem cmsColumnHeaderIgnored;
    private ToolStripSeparator cmsColumnHeaderSeperator;
    protected DataGridView dgvDataMapping;
    public ContextMenuStrip cmsColumnHeader;

    #region Properties

    /// <summary>
    /// Tab or space comes from the radio buttons; otherwise the separator is the first character of
    /// the custom combo text.
    /// </summary>
    protected char ColumnSeparator
    {
      get
      {
        if (rbnTabulatorSeperator.Checked)
        {
          return TabulatorCharacter;
        }
        return rbnSpaceSeperator.Checked ? SpaceCharacter : cmbCustomSeperator.Text[0];
      }
    }

    #endregion

    public FrmCustomDataParserBase(string data, char columnSeparator)
      : this()
    {
      dataToParse = data;

      // The start row is 1-based and is capped at the number of pieces the text splits into at
      // RowSplitCharacters.
      nudStartFromRow.Minimum = 1;
      nudStartFromRow.Maximum =
        data.Split(ClipboardParserBase.RowSplitCharacters).Length;

      cmbQuoteCharacter.SelectedIndex = 0;

      // Tab and space select their radio buttons and reset the custom combo to its first item,
      // while any other character selects Custom and is written into the combo text.
      switch (columnSeparator)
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

      cmbCustomSeperator.SelectedIndexChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      cmbCustomSeperator.TextChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);

    }

    public FrmCustomDataParserBase()
    {
      InitializeComponent();
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // The grid is filled for the first time here, once the form is displayed, and later fills
      // come from the control events wired in InitializeComponent.
      UpdateDataMappingTableOnCtrlEvent(this, EventArgs.Empty);
    }

    /// <summary>
    /// The column is found by header text in dgvDataMapping, and its index is then used to read
    /// each row of sourceGrid. If no header matches, every entry stays null.
    /// </summary>
    protected string[] GetColumnDataOf(string columnName, DataGridView sourceGrid)
    {
      var results = new string[sourceGrid.RowCount];

      foreach (DataGridViewColumn column in dgvDataMapping.Columns)
      {
        if (column.HeaderText.Equals(columnName))
        {
          for (int i = 0; i < sourceGrid.RowCount; i++)
          {
            results[i] = sourceGrid.Rows[i].Cells[column.Index].Value?.ToString();
          }
          break;
        }
      }
      return results;
    }
	  
    public abstract string[,] GetParserResult();

    /// <summary>
    /// Enables the custom and quote combos to match their options. It returns early while the
    /// custom separator is empty or there is no text, and otherwise parses with the chosen
    /// separator and reloads the rows. Parse errors are logged, and the grid keeps whatever it held
    /// when the error occurred.
    /// </summary>
    private void UpdateDataMappingTableOnCtrlEvent(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        cmbCustomSeperator.Enabled = rbnCustomSeperator.Checked;
        cmbQuoteCharacter.Enabled = chkValuesAreQuoted.Checked;

        if (rbnCustomSeperator.Checked && string.IsNullOrEmpty(cmbCustomSeperator.Text))
        {
          return;
        }

        if (string.IsNullOrEmpty(dataToParse))
        {
          return;
        }

        char selectedColumnSeperator =
          rbnTabulatorSeperator.Checked ? TabulatorCharacter :
          rbnSpaceSeperator.Checked ? SpaceCharacter : cmbCustomSeperator.Text[0];

        try
        {
          var values = ClipboardParserBase.ConvertDataToValueMatrix(dataToParse, selectedColumnSeperator);
          dgvDataMapping.Rows.Clear();
          dgvDataMapping.SuspendLayout();

          int rowCount = values.GetLength(0);
          int colCount = values.GetLength(1);

          // Columns are recreated only when the column count changes, so header mappings survive a
          // re-parse that keeps the same number of columns.
          if (colCount != dgvDataMapping.ColumnCount)
          {
            dgvDataMapping.Columns.Clear();
            //We need to fill columns with ids since we might set column header Ignored more than once. 
            for (int i = 0; i < colCount; i++)
            {
              int columnIndex =
                dgvDataMapping.Columns.Add(i.ToString(), App.Properties.Resources.strIgnoredHeaderColumnText);
              dgvDataMapping.Columns[columnIndex].DefaultCellStyle.ForeColor = UnusedForeColor;
              dgvDataMapping.Columns[columnIndex].DefaultCellStyle.SelectionForeColor = UnusedSelectionForeColor;
              dgvDataMapping.Columns[columnIndex].DefaultCellStyle.SelectionBackColor = UnusedSelectionBackColor;

              // Starts at 2 to skip the Ignored item and the separator. A new column takes a
              // mapping's name when its value in the first parsed row equals that menu item's
              // text.
              for (int j = 2; j < cmsColumnHeader.Items.Count; j++)
              {
                if (Equals(cmsColumnHeader.Items[j].Text, values[0, columnIndex]))
                {
                  dgvDataMapping.Columns[columnIndex].HeaderText = cmsColumnHeader.Items[j].Text;
                  break;
                }
              }
            }
          }

          // Skips rows before the chosen start row: with Start from Row 3, i begins at 2, so
          // matrix rows 0 and 1 are left out of the grid.
          for (int i = (int)nudStartFromRow.Value - 1; i < rowCount; i++)
          {
            var rowValues = new object[colCount];
            for (int j = 0; j < colCount; j++)
            {
              rowValues[j] = values[i, j];
            }
            dgvDataMapping.Rows.Add(rowValues);
          }
        }
        catch (Exception ex)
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

    protected bool IsHeaderMappedTo(string mappingName)
    {
      foreach (DataGridViewColumn column in dgvDataMapping.Columns)
      {
        if (column.HeaderText.Equals(mappingName))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Any column that already has the clicked text is reset to the ignored text before the column
    /// stored in cmsColumnHeader.Tag takes that text. A mapping therefore moves from one column to
    /// another rather than being duplicated.
    /// </summary>
    protected void CmsColumnHeaderItemClick(object sender, EventArgs e)
    {
      string menuText = ((ToolStripMenuItem)sender).Text;
      //set previouse DataGrid to ignored since we can't excpect the user moves the column to a free column
      foreach (DataGridViewColumn each in dgvDataMapping.Columns)
      {
        if (each.HeaderText.Equals(menuText))
        {
          each.HeaderText = App.Properties.Resources.strIgnoredHeaderColumnText;
        }
      }
      //set new
      dgvDataMapping.Columns[(int)cmsColumnHeader.Tag].HeaderText = ((ToolStripMenuItem)sender).Text;
    }

    /// <summary>
    /// The menu opens only on a right-click over a column header (RowIndex -1). Menu items whose
    /// text equals that header are checked and all others are unchecked.
    /// </summary>
    private void DgvDataMappingMouseUp(object sender, MouseEventArgs e)
    {
      var hitTest = dgvDataMapping.HitTest(e.X, e.Y);
      if (hitTest.RowIndex == -1 && hitTest.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
      {
        //Check the menu item of the current column mapping.
        foreach (var control in cmsColumnHeader.Items)
        {
          var item = control as ToolStripMenuItem;
          if (item != null)
          {
            item.Checked = item.Text.Equals(dgvDataMapping.Columns[hitTest.ColumnIndex].HeaderText);
          }
        }
        //we will need the columnIndex to map the column
        cmsColumnHeader.Tag = hitTest.ColumnIndex;
        cmsColumnHeader.Show(dgvDataMapping, e.Location);
      }
    }

    /// <summary>
    /// Acts only on events with RowIndex -1, the header row, and recolours the column according to
    /// whether its header is the ignored text.
    /// </summary>
    private void DgvDataMappingCellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex > -1)
      {
        return;
      }   
      //Ignored columns will be inactive therefore the color is grey
      var column = dgvDataMapping.Columns[e.ColumnIndex];
      if (column.HeaderText.Equals(App.Properties.Resources.strIgnoredHeaderColumnText))
      {
        column.DefaultCellStyle.ForeColor = UnusedForeColor;
        column.DefaultCellStyle.SelectionForeColor = UnusedSelectionForeColor;
        column.DefaultCellStyle.SelectionBackColor = UnusedSelectionBackColor;
      }
      else
      {
        column.DefaultCellStyle.ForeColor = SystemColors.ControlText;
        column.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
        column.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer Code
		
    /// <summary>
    /// The separator, quote and start-row controls all send their change events to
    /// UpdateDataMappingTableOnCtrlEvent, and the context menu starts with just the Ignored item
    /// and a separator.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.grpColumnSeperator = new GroupBox();
      this.cmbCustomSeperator = new ComboBox();
      this.rbnCustomSeperator = new RadioButton();
      this.rbnSpaceSeperator = new RadioButton();
      this.rbnTabulatorSeperator = new RadioButton();
      this.grpDataInterpretation = new GroupBox();
      this.cmbQuoteCharacter = new ComboBox();
      this.nudStartFromRow = new NumericUpDown();
      this.lblStartFromRow = new Label();
      this.chkValuesAreQuoted = new CheckBox();
      this.lblDataMapping = new Label();
      this.dgvDataMapping = new DataGridView();
      this.pnlDataMapping = new GardeVik.MSRInfoPanel();
      this.cmsColumnHeader = new ContextMenuStrip(this.components);
      this.cmsColumnHeaderIgnored = new ToolStripMenuItem();
      this.cmsColumnHeaderSeperator = new ToolStripSeparator();
      this.grpColumnSeperator.SuspendLayout();
      this.grpDataInterpretation.SuspendLayout();
      ((ISupportInitialize)(this.nudStartFromRow)).BeginInit();
      ((ISupportInitialize)(this.dgvDataMapping)).BeginInit();
      this.pnlDataMapping.SuspendLayout();
      this.cmsColumnHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpColumnSeperator
      // 
      this.grpColumnSeperator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.grpColumnSeperator.Controls.Add(this.cmbCustomSeperator);
      this.grpColumnSeperator.Controls.Add(this.rbnCustomSeperator);
      this.grpColumnSeperator.Controls.Add(this.rbnSpaceSeperator);
      this.grpColumnSeperator.Controls.Add(this.rbnTabulatorSeperator);
      this.grpColumnSeperator.Location = new Point(13, 71);
      this.grpColumnSeperator.Name = "grpColumnSeperator";
      this.grpColumnSeperator.Size = new Size(761, 91);
      this.grpColumnSeperator.TabIndex = 1;
      this.grpColumnSeperator.TabStop = false;
      this.grpColumnSeperator.Text = "Column Seperator";
      // 
      // cmbCustomSeperator
      // 
      this.cmbCustomSeperator.MaxLength = 1;
      this.cmbCustomSeperator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.cmbCustomSeperator.Enabled = false;
      this.cmbCustomSeperator.FlatStyle = FlatStyle.System;
      this.cmbCustomSeperator.FormattingEnabled = true;
      this.cmbCustomSeperator.Items.AddRange(new object[] { ";", ",", });
      this.cmbCustomSeperator.Location = new Point(126, 62);
      this.cmbCustomSeperator.Name = "cmbCustomSeperator";
      this.cmbCustomSeperator.Size = new Size(629, 21);
      this.cmbCustomSeperator.TabIndex = 3;
      this.cmbCustomSeperator.SelectedIndexChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      this.cmbCustomSeperator.TextChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      // 
      // rbnCustomSeperator
      // 
      this.rbnCustomSeperator.AutoSize = true;
      this.rbnCustomSeperator.Location = new Point(6, 65);
      this.rbnCustomSeperator.Name = "rbnCustomSeperator";
      this.rbnCustomSeperator.Size = new Size(60, 17);
      this.rbnCustomSeperator.TabIndex = 2;
      this.rbnCustomSeperator.Text = "&Custom";
      this.rbnCustomSeperator.UseVisualStyleBackColor = true;
      this.rbnCustomSeperator.CheckedChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      // 
      // rbnSpaceSeperator
      // 
      this.rbnSpaceSeperator.AutoSize = true;
      this.rbnSpaceSeperator.Location = new Point(6, 42);
      this.rbnSpaceSeperator.Name = "rbnSpaceSeperator";
      this.rbnSpaceSeperator.Size = new Size(56, 17);
      this.rbnSpaceSeperator.TabIndex = 1;
      this.rbnSpaceSeperator.Text = "&Space";
      this.rbnSpaceSeperator.UseVisualStyleBackColor = true;
      this.rbnSpaceSeperator.CheckedChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      // 
      // rbnTabulatorSeperator
      // 
      this.rbnTabulatorSeperator.AutoSize = true;
      this.rbnTabulatorSeperator.Checked = true;
      this.rbnTabulatorSeperator.Location = new Point(6, 19);
      this.rbnTabulatorSeperator.Name = "rbnTabulatorSeperator";
      this.rbnTabulatorSeperator.Size = new Size(70, 17);
      this.rbnTabulatorSeperator.TabIndex = 0;
      this.rbnTabulatorSeperator.TabStop = true;
      this.rbnTabulatorSeperator.Text = "&Tabulator";
      this.rbnTabulatorSeperator.UseVisualStyleBackColor = true;
      this.rbnTabulatorSeperator.CheckedChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      // 
      // grpDataInterpretation
      // 
      this.grpDataInterpretation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.grpDataInterpretation.Controls.Add(this.cmbQuoteCharacter);
      this.grpDataInterpretation.Controls.Add(this.nudStartFromRow);
      this.grpDataInterpretation.Controls.Add(this.lblStartFromRow);
      this.grpDataInterpretation.Controls.Add(this.chkValuesAreQuoted);
      this.grpDataInterpretation.Location = new Point(13, 168);
      this.grpDataInterpretation.Name = "grpDataInterpretation";
      this.grpDataInterpretation.Size = new Size(761, 71);
      this.grpDataInterpretation.TabIndex = 2;
      this.grpDataInterpretation.TabStop = false;
      this.grpDataInterpretation.Text = "Data Interpretation";
      // 
      // cmbQuoteCharacter
      // 
      this.cmbQuoteCharacter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.cmbQuoteCharacter.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbQuoteCharacter.Enabled = false;
      this.cmbQuoteCharacter.FlatStyle = FlatStyle.System;
      this.cmbQuoteCharacter.FormattingEnabled = true;
      this.cmbQuoteCharacter.Items.AddRange(new object[] { "\"", "'", });
      this.cmbQuoteCharacter.Location = new Point(126, 17);
      this.cmbQuoteCharacter.Name = "cmbQuoteCharacter";
      this.cmbQuoteCharacter.Size = new Size(629, 21);
      this.cmbQuoteCharacter.TabIndex = 1;
      this.cmbQuoteCharacter.SelectedIndexChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      // 
      // nudStartFromRow
      // 
      this.nudStartFromRow.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.nudStartFromRow.Location = new Point(126, 44);
      this.nudStartFromRow.Name = "nudStartFromRow";
      this.nudStartFromRow.Size = new Size(629, 20);
      this.nudStartFromRow.TabIndex = 3;
      this.nudStartFromRow.ValueChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      // 
      // lblStartFromRow
      // 
      this.lblStartFromRow.AutoSize = true;
      this.lblStartFromRow.Location = new Point(6, 46);
      this.lblStartFromRow.Name = "lblStartFromRow";
      this.lblStartFromRow.Size = new Size(80, 13);
      this.lblStartFromRow.TabIndex = 2;
      this.lblStartFromRow.Text = "Start from Row:";
      // 
      // chkValuesAreQuoted
      // 
      this.chkValuesAreQuoted.AutoSize = true;
      this.chkValuesAreQuoted.Location = new Point(6, 19);
      this.chkValuesAreQuoted.Name = "chkValuesAreQuoted";
      this.chkValuesAreQuoted.Size = new Size(114, 17);
      this.chkValuesAreQuoted.TabIndex = 0;
      this.chkValuesAreQuoted.Text = "Values are &Quoted";
      this.chkValuesAreQuoted.UseVisualStyleBackColor = true;
      this.chkValuesAreQuoted.CheckedChanged += new EventHandler(UpdateDataMappingTableOnCtrlEvent);
      // 
      // lblDataMapping
      // 
      this.lblDataMapping.AutoSize = true;
      this.lblDataMapping.Location = new Point(10, 248);
      this.lblDataMapping.Name = "lblDataMapping";
      this.lblDataMapping.Size = new Size(77, 13);
      this.lblDataMapping.TabIndex = 3;
      this.lblDataMapping.Text = "Data Mapping:";
      // 
      // dgvDataMapping
      // 
      this.dgvDataMapping.AllowUserToAddRows = false;
      this.dgvDataMapping.AllowUserToDeleteRows = false;
      this.dgvDataMapping.AllowUserToOrderColumns = true;
      this.dgvDataMapping.AllowUserToResizeRows = false;
      this.dgvDataMapping.BackgroundColor = SystemColors.Control;
      this.dgvDataMapping.BorderStyle = BorderStyle.None;
      this.dgvDataMapping.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dgvDataMapping.Dock = DockStyle.Fill;
      this.dgvDataMapping.EditMode = DataGridViewEditMode.EditProgrammatically;
      this.dgvDataMapping.Location = new Point(1, 1);
      this.dgvDataMapping.MultiSelect = false;
      this.dgvDataMapping.Name = "dgvDataMapping";
      this.dgvDataMapping.ReadOnly = true;
      this.dgvDataMapping.RowHeadersVisible = false;
      this.dgvDataMapping.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dgvDataMapping.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dgvDataMapping.ShowCellErrors = false;
      this.dgvDataMapping.ShowEditingIcon = false;
      this.dgvDataMapping.ShowRowErrors = false;
      this.dgvDataMapping.Size = new Size(759, 236);
      this.dgvDataMapping.TabIndex = 0;
      this.dgvDataMapping.CellValueChanged += new DataGridViewCellEventHandler(DgvDataMappingCellValueChanged);
      this.dgvDataMapping.MouseUp += new MouseEventHandler(DgvDataMappingMouseUp);
      // 
      // pnlDataMapping
      // 
      this.pnlDataMapping.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.pnlDataMapping.BackColor = SystemColors.Control;
      this.pnlDataMapping.BorderColor = SystemColors.ControlDark;
      this.pnlDataMapping.Controls.Add(this.dgvDataMapping);
      this.pnlDataMapping.ForeColor = SystemColors.InfoText;
      this.pnlDataMapping.Location = new Point(13, 264);
      this.pnlDataMapping.Name = "pnlDataMapping";
      this.pnlDataMapping.Padding = new Padding(1);
      this.pnlDataMapping.Size = new Size(761, 238);
      this.pnlDataMapping.TabIndex = 4;
      this.pnlDataMapping.TextPadding = new Padding(0, 0, 0, 0);
      // 
      // cmsColumnHeader
      // 
      this.cmsColumnHeader.Items.AddRange(new ToolStripItem[] { this.cmsColumnHeaderIgnored, this.cmsColumnHeaderSeperator, });
      this.cmsColumnHeader.Name = "cmsColumnHaeder";
      this.cmsColumnHeader.RenderMode = ToolStripRenderMode.Professional;
      this.cmsColumnHeader.Size = new Size(155, 296);
      // 
      // cmsColumnHeaderIgnored
      // 
      this.cmsColumnHeaderIgnored.Name = "cmsColumnHeaderIgnored";
      this.cmsColumnHeaderIgnored.Size = new Size(154, 22);
      this.cmsColumnHeaderIgnored.Text = "Ignored";
      this.cmsColumnHeaderIgnored.Click += new EventHandler(CmsColumnHeaderItemClick);
      // 
      // cmsColumnHeaderSeperator
      // 
      this.cmsColumnHeaderSeperator.Name = "cmsColumnHeaderSeperator";
      this.cmsColumnHeaderSeperator.Size = new Size(151, 6);
      // 
      // FrmCustomDataParserBase
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(784, 561);
      this.Controls.Add(this.pnlDataMapping);
      this.Controls.Add(this.lblDataMapping);
      this.Controls.Add(this.grpDataInterpretation);
      this.Controls.Add(this.grpColumnSeperator);
      this.FocusedButton = GardeVik.DialogForm.ButtonsType.Ok;
      this.HeaderText = "Text import Wizard";
      this.MinimumSize = new Size(640, 480);
      this.Name = "FrmCustomDataParserBase";
      this.Text = "Text import Wizard";
      this.Controls.SetChildIndex(this.grpColumnSeperator, 0);
      this.Controls.SetChildIndex(this.grpDataInterpretation, 0);
      this.Controls.SetChildIndex(this.lblDataMapping, 0);
      this.Controls.SetChildIndex(this.pnlDataMapping, 0);
      this.grpColumnSeperator.ResumeLayout(false);
      this.grpColumnSeperator.PerformLayout();
      this.grpDataInterpretation.ResumeLayout(false);
      this.grpDataInterpretation.PerformLayout();
      ((ISupportInitialize)(this.nudStartFromRow)).EndInit();
      ((ISupportInitialize)(this.dgvDataMapping)).EndInit();
      this.pnlDataMapping.ResumeLayout(false);
      this.cmsColumnHeader.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
		
    #endregion
  }
}
