namespace Common.CustomParser
{
    partial class FrmCustomDataParserBase
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpColumnSeperator = new System.Windows.Forms.GroupBox();
            this.cmbCustomSeperator = new System.Windows.Forms.ComboBox();
            this.rbnCustomSeperator = new System.Windows.Forms.RadioButton();
            this.rbnSpaceSeperator = new System.Windows.Forms.RadioButton();
            this.rbnTabulatorSeperator = new System.Windows.Forms.RadioButton();
            this.grpDataInterpretation = new System.Windows.Forms.GroupBox();
            this.cmbQuoteCharacter = new System.Windows.Forms.ComboBox();
            this.nudStartFromRow = new System.Windows.Forms.NumericUpDown();
            this.lblStartFromRow = new System.Windows.Forms.Label();
            this.chkValuesAreQuoted = new System.Windows.Forms.CheckBox();
            this.lblDataMapping = new System.Windows.Forms.Label();
            this.dgvDataMapping = new System.Windows.Forms.DataGridView();
            this.pnlDataMapping = new GardeVik.MSRInfoPanel();
            this.cmsColumnHeader = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsColumnHeaderIgnored = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsColumnHeaderSeperator = new System.Windows.Forms.ToolStripSeparator();
            this.grpColumnSeperator.SuspendLayout();
            this.grpDataInterpretation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartFromRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataMapping)).BeginInit();
            this.pnlDataMapping.SuspendLayout();
            this.cmsColumnHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpColumnSeperator
            // 
            this.grpColumnSeperator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpColumnSeperator.Controls.Add(this.cmbCustomSeperator);
            this.grpColumnSeperator.Controls.Add(this.rbnCustomSeperator);
            this.grpColumnSeperator.Controls.Add(this.rbnSpaceSeperator);
            this.grpColumnSeperator.Controls.Add(this.rbnTabulatorSeperator);
            this.grpColumnSeperator.Location = new System.Drawing.Point(13, 71);
            this.grpColumnSeperator.Name = "grpColumnSeperator";
            this.grpColumnSeperator.Size = new System.Drawing.Size(761, 91);
            this.grpColumnSeperator.TabIndex = 1;
            this.grpColumnSeperator.TabStop = false;
            this.grpColumnSeperator.Text = "Column Seperator";
            // 
            // cmbCustomSeperator
            // 
            this.cmbCustomSeperator.MaxLength = 1;
            this.cmbCustomSeperator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCustomSeperator.Enabled = false;
            this.cmbCustomSeperator.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbCustomSeperator.FormattingEnabled = true;
            this.cmbCustomSeperator.Items.AddRange(new object[] {
            ";",
            ","});
            this.cmbCustomSeperator.Location = new System.Drawing.Point(126, 62);
            this.cmbCustomSeperator.Name = "cmbCustomSeperator";
            this.cmbCustomSeperator.Size = new System.Drawing.Size(629, 21);
            this.cmbCustomSeperator.TabIndex = 3;
            this.cmbCustomSeperator.SelectedIndexChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            this.cmbCustomSeperator.TextChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            // 
            // rbnCustomSeperator
            // 
            this.rbnCustomSeperator.AutoSize = true;
            this.rbnCustomSeperator.Location = new System.Drawing.Point(6, 65);
            this.rbnCustomSeperator.Name = "rbnCustomSeperator";
            this.rbnCustomSeperator.Size = new System.Drawing.Size(60, 17);
            this.rbnCustomSeperator.TabIndex = 2;
            this.rbnCustomSeperator.Text = "&Custom";
            this.rbnCustomSeperator.UseVisualStyleBackColor = true;
            this.rbnCustomSeperator.CheckedChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            // 
            // rbnSpaceSeperator
            // 
            this.rbnSpaceSeperator.AutoSize = true;
            this.rbnSpaceSeperator.Location = new System.Drawing.Point(6, 42);
            this.rbnSpaceSeperator.Name = "rbnSpaceSeperator";
            this.rbnSpaceSeperator.Size = new System.Drawing.Size(56, 17);
            this.rbnSpaceSeperator.TabIndex = 1;
            this.rbnSpaceSeperator.Text = "&Space";
            this.rbnSpaceSeperator.UseVisualStyleBackColor = true;
            this.rbnSpaceSeperator.CheckedChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            // 
            // rbnTabulatorSeperator
            // 
            this.rbnTabulatorSeperator.AutoSize = true;
            this.rbnTabulatorSeperator.Checked = true;
            this.rbnTabulatorSeperator.Location = new System.Drawing.Point(6, 19);
            this.rbnTabulatorSeperator.Name = "rbnTabulatorSeperator";
            this.rbnTabulatorSeperator.Size = new System.Drawing.Size(70, 17);
            this.rbnTabulatorSeperator.TabIndex = 0;
            this.rbnTabulatorSeperator.TabStop = true;
            this.rbnTabulatorSeperator.Text = "&Tabulator";
            this.rbnTabulatorSeperator.UseVisualStyleBackColor = true;
            this.rbnTabulatorSeperator.CheckedChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            // 
            // grpDataInterpretation
            // 
            this.grpDataInterpretation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDataInterpretation.Controls.Add(this.cmbQuoteCharacter);
            this.grpDataInterpretation.Controls.Add(this.nudStartFromRow);
            this.grpDataInterpretation.Controls.Add(this.lblStartFromRow);
            this.grpDataInterpretation.Controls.Add(this.chkValuesAreQuoted);
            this.grpDataInterpretation.Location = new System.Drawing.Point(13, 168);
            this.grpDataInterpretation.Name = "grpDataInterpretation";
            this.grpDataInterpretation.Size = new System.Drawing.Size(761, 71);
            this.grpDataInterpretation.TabIndex = 2;
            this.grpDataInterpretation.TabStop = false;
            this.grpDataInterpretation.Text = "Data Interpretation";
            // 
            // cmbQuoteCharacter
            // 
            this.cmbQuoteCharacter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbQuoteCharacter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbQuoteCharacter.Enabled = false;
            this.cmbQuoteCharacter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbQuoteCharacter.FormattingEnabled = true;
            this.cmbQuoteCharacter.Items.AddRange(new object[] {
            "\"",
            "\'"});
            this.cmbQuoteCharacter.Location = new System.Drawing.Point(126, 17);
            this.cmbQuoteCharacter.Name = "cmbQuoteCharacter";
            this.cmbQuoteCharacter.Size = new System.Drawing.Size(629, 21);
            this.cmbQuoteCharacter.TabIndex = 1;
            this.cmbQuoteCharacter.SelectedIndexChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            // 
            // nudStartFromRow
            // 
            this.nudStartFromRow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudStartFromRow.Location = new System.Drawing.Point(126, 44);
            this.nudStartFromRow.Name = "nudStartFromRow";
            this.nudStartFromRow.Size = new System.Drawing.Size(629, 20);
            this.nudStartFromRow.TabIndex = 3;
            this.nudStartFromRow.ValueChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            // 
            // lblStartFromRow
            // 
            this.lblStartFromRow.AutoSize = true;
            this.lblStartFromRow.Location = new System.Drawing.Point(6, 46);
            this.lblStartFromRow.Name = "lblStartFromRow";
            this.lblStartFromRow.Size = new System.Drawing.Size(80, 13);
            this.lblStartFromRow.TabIndex = 2;
            this.lblStartFromRow.Text = "Start from Row:";
            // 
            // chkValuesAreQuoted
            // 
            this.chkValuesAreQuoted.AutoSize = true;
            this.chkValuesAreQuoted.Location = new System.Drawing.Point(6, 19);
            this.chkValuesAreQuoted.Name = "chkValuesAreQuoted";
            this.chkValuesAreQuoted.Size = new System.Drawing.Size(114, 17);
            this.chkValuesAreQuoted.TabIndex = 0;
            this.chkValuesAreQuoted.Text = "Values are &Quoted";
            this.chkValuesAreQuoted.UseVisualStyleBackColor = true;
            this.chkValuesAreQuoted.CheckedChanged += new System.EventHandler(this.UpdateDataMappingTableOnCtrlEvent);
            // 
            // lblDataMapping
            // 
            this.lblDataMapping.AutoSize = true;
            this.lblDataMapping.Location = new System.Drawing.Point(10, 248);
            this.lblDataMapping.Name = "lblDataMapping";
            this.lblDataMapping.Size = new System.Drawing.Size(77, 13);
            this.lblDataMapping.TabIndex = 3;
            this.lblDataMapping.Text = "Data Mapping:";
            // 
            // dgvDataMapping
            // 
            this.dgvDataMapping.AllowUserToAddRows = false;
            this.dgvDataMapping.AllowUserToDeleteRows = false;
            this.dgvDataMapping.AllowUserToOrderColumns = true;
            this.dgvDataMapping.AllowUserToResizeRows = false;
            this.dgvDataMapping.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvDataMapping.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDataMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvDataMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDataMapping.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvDataMapping.Location = new System.Drawing.Point(1, 1);
            this.dgvDataMapping.MultiSelect = false;
            this.dgvDataMapping.Name = "dgvDataMapping";
            this.dgvDataMapping.ReadOnly = true;
            this.dgvDataMapping.RowHeadersVisible = false;
            this.dgvDataMapping.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvDataMapping.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataMapping.ShowCellErrors = false;
            this.dgvDataMapping.ShowEditingIcon = false;
            this.dgvDataMapping.ShowRowErrors = false;
            this.dgvDataMapping.Size = new System.Drawing.Size(759, 236);
            this.dgvDataMapping.TabIndex = 0;
            this.dgvDataMapping.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvDataMappingCellValueChanged);
            this.dgvDataMapping.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DgvDataMappingMouseUp);
            // 
            // pnlDataMapping
            // 
            this.pnlDataMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDataMapping.BackColor = System.Drawing.SystemColors.Control;
            this.pnlDataMapping.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlDataMapping.Controls.Add(this.dgvDataMapping);
            this.pnlDataMapping.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlDataMapping.Location = new System.Drawing.Point(13, 264);
            this.pnlDataMapping.Name = "pnlDataMapping";
            this.pnlDataMapping.Padding = new System.Windows.Forms.Padding(1);
            this.pnlDataMapping.Size = new System.Drawing.Size(761, 238);
            this.pnlDataMapping.TabIndex = 4;
            this.pnlDataMapping.TextPadding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            // 
            // cmsColumnHeader
            // 
            this.cmsColumnHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsColumnHeaderIgnored,
            this.cmsColumnHeaderSeperator});
            this.cmsColumnHeader.Name = "cmsColumnHaeder";
            this.cmsColumnHeader.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.cmsColumnHeader.Size = new System.Drawing.Size(155, 296);
            // 
            // cmsColumnHeaderIgnored
            // 
            this.cmsColumnHeaderIgnored.Name = "cmsColumnHeaderIgnored";
            this.cmsColumnHeaderIgnored.Size = new System.Drawing.Size(154, 22);
            this.cmsColumnHeaderIgnored.Text = "Ignored";
            this.cmsColumnHeaderIgnored.Click += new System.EventHandler(this.CmsColumnHeaderItemClick);
            // 
            // cmsColumnHeaderSeperator
            // 
            this.cmsColumnHeaderSeperator.Name = "cmsColumnHeaderSeperator";
            this.cmsColumnHeaderSeperator.Size = new System.Drawing.Size(151, 6);
            // 
            // FrmCustomDataParserBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.pnlDataMapping);
            this.Controls.Add(this.lblDataMapping);
            this.Controls.Add(this.grpDataInterpretation);
            this.Controls.Add(this.grpColumnSeperator);
            this.FocusedButton = GardeVik.DialogForm.ButtonsType.Ok;
            this.HeaderText = "Text import Wizard";
            this.MinimumSize = new System.Drawing.Size(640, 480);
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
            ((System.ComponentModel.ISupportInitialize)(this.nudStartFromRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataMapping)).EndInit();
            this.pnlDataMapping.ResumeLayout(false);
            this.cmsColumnHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox grpColumnSeperator;
        private System.Windows.Forms.ComboBox cmbCustomSeperator;
        private System.Windows.Forms.RadioButton rbnCustomSeperator;
        private System.Windows.Forms.RadioButton rbnSpaceSeperator;
        private System.Windows.Forms.RadioButton rbnTabulatorSeperator;
        private System.Windows.Forms.GroupBox grpDataInterpretation;
        private System.Windows.Forms.NumericUpDown nudStartFromRow;
        private System.Windows.Forms.Label lblStartFromRow;
        private System.Windows.Forms.CheckBox chkValuesAreQuoted;
        private System.Windows.Forms.Label lblDataMapping;
        private GardeVik.MSRInfoPanel pnlDataMapping;
        private System.Windows.Forms.ComboBox cmbQuoteCharacter;
        protected System.Windows.Forms.ToolStripMenuItem cmsColumnHeaderIgnored;
        private System.Windows.Forms.ToolStripSeparator cmsColumnHeaderSeperator;
        protected System.Windows.Forms.DataGridView dgvDataMapping;
        public System.Windows.Forms.ContextMenuStrip cmsColumnHeader;
    }
}
