namespace RaceCon.GuiLayer
{
    partial class PanelGPSTriggerSource
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Komponenten-Designer generierter Code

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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblInputChannel;
            System.Windows.Forms.Label lblMeasurementSheet;
            System.Windows.Forms.TabControl tabControl1;
            System.Windows.Forms.TabPage tabPage1;
            System.Windows.Forms.TabPage tabPage2;
            this.dgvGpsPositions = new GardeVik.MSRCopyPasteDataGrid();
            this.clmLatitude = new System.Windows.Forms.DataGridViewNumericBoxColumn();
            this.clmLongitude = new System.Windows.Forms.DataGridViewNumericBoxColumn();
            this.clmDetectionRange = new System.Windows.Forms.DataGridViewNumericBoxColumn();
            this.dgvDetectionRange = new GardeVik.MSRCopyPasteDataGrid();
            this.clmRange = new System.Windows.Forms.DataGridViewNumericBoxColumn();
            this.clmUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nudFudgeFactor = new GardeVik.MSRNumericUpDown();
            this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
            lblInputChannel = new System.Windows.Forms.Label();
            lblMeasurementSheet = new System.Windows.Forms.Label();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            tabPage2 = new System.Windows.Forms.TabPage();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGpsPositions)).BeginInit();
            tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDetectionRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFudgeFactor)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInputChannel
            // 
            lblInputChannel.AutoSize = true;
            lblInputChannel.Location = new System.Drawing.Point(13, 10);
            lblInputChannel.Name = "lblInputChannel";
            lblInputChannel.Size = new System.Drawing.Size(73, 13);
            lblInputChannel.TabIndex = 0;
            lblInputChannel.Text = "&Correction Factor:";
            // 
            // lblMeasurementSheet
            // 
            lblMeasurementSheet.AutoSize = true;
            lblMeasurementSheet.Location = new System.Drawing.Point(13, 55);
            lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            lblMeasurementSheet.Name = "lblMeasurementSheet";
            lblMeasurementSheet.Size = new System.Drawing.Size(100, 13);
            lblMeasurementSheet.TabIndex = 2;
            lblMeasurementSheet.Text = "&Measurement sheet";
            // 
            // tabControl1
            // 
            tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Location = new System.Drawing.Point(191, 13);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(376, 329);
            tabControl1.TabIndex = 4;
            // 
            // tabPage1
            // 
            tabPage1.BackColor = System.Drawing.SystemColors.Window;
            tabPage1.Controls.Add(this.dgvGpsPositions);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(368, 303);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "GPS positions (Parameter based)";
            // 
            // dgvGpsPositions
            // 
            this.dgvGpsPositions.AllowUserToAddRows = false;
            this.dgvGpsPositions.AllowUserToDeleteRows = false;
            this.dgvGpsPositions.AllowUserToResizeColumns = false;
            this.dgvGpsPositions.AllowUserToResizeRows = false;
            this.dgvGpsPositions.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvGpsPositions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvGpsPositions.CanPasteFromExcel = true;
            this.dgvGpsPositions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvGpsPositions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmLatitude,
            this.clmLongitude,
            this.clmDetectionRange});
            this.dgvGpsPositions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvGpsPositions.Location = new System.Drawing.Point(3, 3);
            this.dgvGpsPositions.Name = "dgvGpsPositions";
            this.dgvGpsPositions.RowHeadersVisible = false;
            this.dgvGpsPositions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvGpsPositions.ShowCellErrors = false;
            this.dgvGpsPositions.ShowCellToolTips = false;
            this.dgvGpsPositions.ShowEditingIcon = false;
            this.dgvGpsPositions.ShowRowErrors = false;
            this.dgvGpsPositions.Size = new System.Drawing.Size(362, 297);
            this.dgvGpsPositions.TabIndex = 0;
            this.dgvGpsPositions.OnPasteFromClipboard += new System.EventHandler<GardeVik.PasteFromClipboardEventArgs>(this.Dgv_OnPasteFromClipboard);
            // 
            // clmLatitude
            // 
            this.clmLatitude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmLatitude.FillWeight = 33F;
            this.clmLatitude.HeaderText = "Latitude [DD]";
            this.clmLatitude.Name = "clmLatitude";
            this.clmLatitude.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // clmLongitude
            // 
            this.clmLongitude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmLongitude.FillWeight = 33F;
            this.clmLongitude.HeaderText = "Longitude [DD]";
            this.clmLongitude.Name = "clmLongitude";
            this.clmLongitude.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // clmDetectionRange
            // 
            this.clmDetectionRange.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmDetectionRange.FillWeight = 33F;
            this.clmDetectionRange.HeaderText = "Detection range [m]";
            this.clmDetectionRange.Name = "clmDetectionRange";
            this.clmDetectionRange.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // tabPage2
            // 
            tabPage2.BackColor = System.Drawing.SystemColors.Window;
            tabPage2.Controls.Add(this.dgvDetectionRange);
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(368, 303);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Detection range (Macro based)";
            // 
            // dgvDetectionRange
            // 
            this.dgvDetectionRange.AllowUserToAddRows = false;
            this.dgvDetectionRange.AllowUserToDeleteRows = false;
            this.dgvDetectionRange.AllowUserToResizeColumns = false;
            this.dgvDetectionRange.AllowUserToResizeRows = false;
            this.dgvDetectionRange.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvDetectionRange.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDetectionRange.CanPasteFromExcel = true;
            this.dgvDetectionRange.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDetectionRange.ColumnHeadersVisible = false;
            this.dgvDetectionRange.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmRange,
            this.clmUnit});
            this.dgvDetectionRange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDetectionRange.Location = new System.Drawing.Point(3, 3);
            this.dgvDetectionRange.Name = "dgvDetectionRange";
            this.dgvDetectionRange.RowHeadersVisible = false;
            this.dgvDetectionRange.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvDetectionRange.ShowCellErrors = false;
            this.dgvDetectionRange.ShowCellToolTips = false;
            this.dgvDetectionRange.ShowEditingIcon = false;
            this.dgvDetectionRange.ShowRowErrors = false;
            this.dgvDetectionRange.Size = new System.Drawing.Size(362, 297);
            this.dgvDetectionRange.TabIndex = 0;
            this.dgvDetectionRange.OnPasteFromClipboard += new System.EventHandler<GardeVik.PasteFromClipboardEventArgs>(this.Dgv_OnPasteFromClipboard);
            // 
            // clmRange
            // 
            this.clmRange.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmRange.HeaderText = "Range";
            this.clmRange.Name = "clmRange";
            this.clmRange.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmRange.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // clmUnit
            // 
            this.clmUnit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.clmUnit.HeaderText = "Unit";
            this.clmUnit.MinimumWidth = 24;
            this.clmUnit.Name = "clmUnit";
            this.clmUnit.ReadOnly = true;
            this.clmUnit.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clmUnit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clmUnit.Width = 24;
            // 
            // nudFudgeFactor
            // 
            this.nudFudgeFactor.Location = new System.Drawing.Point(16, 26);
            this.nudFudgeFactor.Name = "nudFudgeFactor";
            this.nudFudgeFactor.Size = new System.Drawing.Size(152, 20);
            this.nudFudgeFactor.TabIndex = 1;
            this.nudFudgeFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbMeasurementSheet
            // 
            this.cmbMeasurementSheet.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbMeasurementSheet.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbMeasurementSheet.Location = new System.Drawing.Point(13, 71);
            this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
            this.cmbMeasurementSheet.Size = new System.Drawing.Size(155, 21);
            this.cmbMeasurementSheet.TabIndex = 3;
            // 
            // PanelGPSTriggerSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tabControl1);
            this.Controls.Add(lblMeasurementSheet);
            this.Controls.Add(this.cmbMeasurementSheet);
            this.Controls.Add(this.nudFudgeFactor);
            this.Controls.Add(lblInputChannel);
            this.Description = "Specify GPS Trigger configuration.";
            this.Headline = "GPS Trigger configuration";
            this.Name = "PanelGPSTriggerSource";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(580, 355);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGpsPositions)).EndInit();
            tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDetectionRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFudgeFactor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion
        private GardeVik.MSRNumericUpDown nudFudgeFactor;
        private System.Windows.Forms.ComboBox cmbMeasurementSheet;
        private GardeVik.MSRCopyPasteDataGrid dgvGpsPositions;
        private System.Windows.Forms.DataGridViewNumericBoxColumn clmLatitude;
        private System.Windows.Forms.DataGridViewNumericBoxColumn clmLongitude;
        private System.Windows.Forms.DataGridViewNumericBoxColumn clmDetectionRange;
        private GardeVik.MSRCopyPasteDataGrid dgvDetectionRange;
        private System.Windows.Forms.DataGridViewNumericBoxColumn clmRange;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmUnit;
    }
}
