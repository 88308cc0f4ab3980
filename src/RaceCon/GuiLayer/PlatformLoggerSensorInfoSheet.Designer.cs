using System.Windows.Forms;
using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    ///     Editor for the sensor informaiton sheet for platforms and loggers
    /// </summary>
    partial class PlatformLoggerSensorInfoSheet
    # region Member variables

    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Member variables

        #region Component Designer generated code

        private GardeVik.MSRVirtualDataGridView dgvChannels;
        private GardeVik.HeaderPanel pnlFixedHeader;
        private GardeVik.HeaderPanel pnlVarHeader;
        private System.Windows.Forms.Label tbxDeviceVoltage;
        private System.Windows.Forms.Label tbxDeviceCurrency;
        private GardeVik.FilteredTextBoxColumn colName;
        private GardeVik.FilteredTextBoxColumn colPin;
        private GardeVik.FilteredTextBoxColumn colConnector;
        private GardeVik.FilteredTextBoxColumn colType;
        private GardeVik.FilteredTextBoxColumn colRangeMonType;
        private GardeVik.FilteredTextBoxColumn colEvalModule;
        private GardeVik.FilteredTextBoxColumn colValue;
        private GardeVik.FilteredTextBoxColumn colUnit;

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.SplitContainer scMain;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label11;
            System.Windows.Forms.Label label16;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tbxDeviceVoltage = new System.Windows.Forms.Label();
            this.tbxDeviceCurrency = new System.Windows.Forms.Label();
            this.dgvChannels = new GardeVik.MSRVirtualDataGridView();
            this.colName = new GardeVik.FilteredTextBoxColumn();
            this.colPin = new GardeVik.FilteredTextBoxColumn();
            this.colConnector = new GardeVik.FilteredTextBoxColumn();
            this.colType = new GardeVik.FilteredTextBoxColumn();
            this.colRangeMonType = new GardeVik.FilteredTextBoxColumn();
            this.colEvalModule = new GardeVik.FilteredTextBoxColumn();
            this.colValue = new GardeVik.FilteredTextBoxColumn();
            this.colUnit = new GardeVik.FilteredTextBoxColumn();
            this.pnlVarHeader = new GardeVik.HeaderPanel();
            this.pnlFixedHeader = new GardeVik.HeaderPanel();
            scMain = new System.Windows.Forms.SplitContainer();
            label1 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(scMain)).BeginInit();
            scMain.Panel1.SuspendLayout();
            scMain.Panel2.SuspendLayout();
            scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.pnlVarHeader.SuspendLayout();
            this.pnlFixedHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // scMain
            // 
            scMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            scMain.IsSplitterFixed = true;
            scMain.Location = new System.Drawing.Point(0, 65);
            scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            scMain.Panel1.Controls.Add(label1);
            scMain.Panel1.Controls.Add(label4);
            scMain.Panel1.Controls.Add(this.tbxDeviceVoltage);
            // 
            // scMain.Panel2
            // 
            scMain.Panel2.Controls.Add(label11);
            scMain.Panel2.Controls.Add(this.tbxDeviceCurrency);
            scMain.Panel2.Controls.Add(label16);
            scMain.Size = new System.Drawing.Size(596, 26);
            scMain.SplitterDistance = 298;
            scMain.SplitterWidth = 1;
            scMain.TabIndex = 87;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(23, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(79, 13);
            label1.TabIndex = 51;
            label1.Text = "Device voltage";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(282, 6);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(14, 13);
            label4.TabIndex = 53;
            label4.Text = "V";
            // 
            // tbxDeviceVoltage
            // 
            this.tbxDeviceVoltage.BackColor = System.Drawing.SystemColors.Info;
            this.tbxDeviceVoltage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxDeviceVoltage.ForeColor = System.Drawing.SystemColors.InfoText;
            this.tbxDeviceVoltage.Location = new System.Drawing.Point(146, 1);
            this.tbxDeviceVoltage.Name = "tbxDeviceVoltage";
            this.tbxDeviceVoltage.Size = new System.Drawing.Size(130, 23);
            this.tbxDeviceVoltage.TabIndex = 79;
            this.tbxDeviceVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(29, 6);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(77, 13);
            label11.TabIndex = 54;
            label11.Text = "Device current";
            // 
            // tbxDeviceCurrency
            // 
            this.tbxDeviceCurrency.BackColor = System.Drawing.SystemColors.Info;
            this.tbxDeviceCurrency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxDeviceCurrency.ForeColor = System.Drawing.SystemColors.InfoText;
            this.tbxDeviceCurrency.Location = new System.Drawing.Point(117, 1);
            this.tbxDeviceCurrency.Name = "tbxDeviceCurrency";
            this.tbxDeviceCurrency.Size = new System.Drawing.Size(130, 23);
            this.tbxDeviceCurrency.TabIndex = 82;
            this.tbxDeviceCurrency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(253, 6);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(22, 13);
            label16.TabIndex = 71;
            label16.Text = "mA";
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToResizeRows = false;
            this.dgvChannels.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvChannels.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dgvChannels.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvChannels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colPin,
            this.colConnector,
            this.colType,
            this.colRangeMonType,
            this.colEvalModule,
            this.colValue,
            this.colUnit});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvChannels.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChannels.EnableHeadersVisualStyles = false;
            this.dgvChannels.GridColor = System.Drawing.SystemColors.Window;
            this.dgvChannels.Location = new System.Drawing.Point(0, 20);
            this.dgvChannels.MultiSelect = false;
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ReadOnly = true;
            this.dgvChannels.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvChannels.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvChannels.RowHeadersVisible = false;
            this.dgvChannels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvChannels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvChannels.ShowCellErrors = false;
            this.dgvChannels.ShowCellToolTips = false;
            this.dgvChannels.ShowEditingIcon = false;
            this.dgvChannels.ShowRowErrors = false;
            this.dgvChannels.Size = new System.Drawing.Size(596, 46);
            this.dgvChannels.TabIndex = 0;
            this.dgvChannels.VirtualMode = true;
            this.dgvChannels.GetFilterContents += new System.EventHandler<MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvChannels_GetFilterContents);
            this.dgvChannels.FilterUpdate += new System.EventHandler(this.dgvChannels_FilterUpdate);
            this.dgvChannels.OnSearchForItem += this.OnSearchForItem;
            this.dgvChannels.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_CellMouseDoubleClick);
            this.dgvChannels.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvChannels_CellValueNeeded);
            this.dgvChannels.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_ColumnHeaderMouseClick);
            this.dgvChannels.SelectionChanged += new System.EventHandler(this.dgvChannels_SelectionChanged);
            // 
            // colName
            // 
            this.colName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colName.HeaderText = "Name";
            this.colName.MinimumWidth = 100;
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colPin
            // 
            this.colPin.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colPin.HeaderText = "Pin";
            this.colPin.MinimumWidth = 90;
            this.colPin.Name = "colPin";
            this.colPin.ReadOnly = true;
            this.colPin.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colPin.Width = 90;
            // 
            // colConnector
            // 
            this.colConnector.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colConnector.HeaderText = "Connector";
            this.colConnector.MinimumWidth = 85;
            this.colConnector.Name = "colConnector";
            this.colConnector.ReadOnly = true;
            this.colConnector.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colConnector.Width = 85;
            // 
            // colType
            // 
            this.colType.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colType.HeaderText = "Type";
            this.colType.MinimumWidth = 65;
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colType.Width = 65;
            // 
            // colRangeMonType
            // 
            this.colRangeMonType.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colRangeMonType.HeaderText = "Diagnosis";
            this.colRangeMonType.MinimumWidth = 82;
            this.colRangeMonType.Name = "colRangeMonType";
            this.colRangeMonType.ReadOnly = true;
            this.colRangeMonType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colRangeMonType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colRangeMonType.Width = 82;
            // 
            // colEvalModule
            // 
            this.colEvalModule.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEvalModule.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colEvalModule.HeaderText = "Evaluation module";
            this.colEvalModule.MinimumWidth = 10;
            this.colEvalModule.Name = "colEvalModule";
            this.colEvalModule.ReadOnly = true;
            this.colEvalModule.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colValue
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colValue.DefaultCellStyle = dataGridViewCellStyle4;
            this.colValue.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colValue.HeaderText = "Value";
            this.colValue.MinimumWidth = 100;
            this.colValue.Name = "colValue";
            this.colValue.ReadOnly = true;
            this.colValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // colUnit
            // 
            this.colUnit.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            this.colUnit.HeaderText = "Unit";
            this.colUnit.MinimumWidth = 65;
            this.colUnit.Name = "colUnit";
            this.colUnit.ReadOnly = true;
            this.colUnit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colUnit.Width = 65;
            // 
            // pnlVarHeader
            // 
            this.pnlVarHeader.Controls.Add(this.dgvChannels);
            this.pnlVarHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlVarHeader.Location = new System.Drawing.Point(0, 111);
            this.pnlVarHeader.Name = "pnlVarHeader";
            this.pnlVarHeader.Size = new System.Drawing.Size(596, 66);
            this.pnlVarHeader.TabIndex = 52;
            // 
            // pnlFixedHeader
            // 
            this.pnlFixedHeader.Controls.Add(scMain);
            this.pnlFixedHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFixedHeader.IsCollapsible = true;
            this.pnlFixedHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlFixedHeader.Name = "pnlFixedHeader";
            this.pnlFixedHeader.Size = new System.Drawing.Size(596, 111);
            this.pnlFixedHeader.SmoothExpansion = true;
            this.pnlFixedHeader.TabIndex = 53;
            // 
            // PlatformLoggerSensorInfoSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlVarHeader);
            this.Controls.Add(this.pnlFixedHeader);
            this.MinimumSize = new System.Drawing.Size(596, 177);
            this.Name = "PlatformLoggerSensorInfoSheet";
            this.Size = new System.Drawing.Size(596, 177);
            scMain.Panel1.ResumeLayout(false);
            scMain.Panel1.PerformLayout();
            scMain.Panel2.ResumeLayout(false);
            scMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(scMain)).EndInit();
            scMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
            this.pnlVarHeader.ResumeLayout(false);
            this.pnlFixedHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code
    }
}
