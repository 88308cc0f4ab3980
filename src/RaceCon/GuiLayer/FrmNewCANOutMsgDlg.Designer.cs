namespace RaceCon.GuiLayer
{
    partial class FrmNewCANOutMsgDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            this.dgvCanOutTable.OnChannelSelect -= CanOutTableOnChannelSelect;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblCanId;
            System.Windows.Forms.Label lblGrid;
            System.Windows.Forms.Label lblChannelName;
            System.Windows.Forms.Label lblChannelDescription;
            System.Windows.Forms.ToolStripSeparator tss1;
            System.Windows.Forms.ToolStripSeparator tss2;
            System.Windows.Forms.TableLayoutPanel tblLayoutMultiplexer;
            System.Windows.Forms.Label lblMultiplexerRepresentation;
            System.Windows.Forms.Label lblMultiplexerEndian;
            System.Windows.Forms.Label lblMultiplexerLength;
            System.Windows.Forms.Label lblMultiplexerStart;
            System.Windows.Forms.Label lblMultiplexerValue;
            System.Windows.Forms.Label lblCanIdUnit;
            System.Windows.Forms.TableLayoutPanel tblCondiguration;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmbMultiplexerRepresentation = new System.Windows.Forms.ComboBox();
            this.cmbMultiplexerEndian = new System.Windows.Forms.ComboBox();
            this.nudMultiplexerLength = new System.Windows.Forms.NumericUpDown();
            this.nudMultiplexerStart = new System.Windows.Forms.NumericUpDown();
            this.nudMultiplexerValue = new System.Windows.Forms.NumericUpDown();
            this.lblTriggerChannel = new System.Windows.Forms.Label();
            this.lblTriggerOn = new System.Windows.Forms.Label();
            this.lblTriggerOnUnit = new System.Windows.Forms.Label();
            this.tsCanAction = new GardeVik.MSRToolStrip();
            this.tsbAddRow = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteRows = new System.Windows.Forms.ToolStripButton();
            this.tssbAddChannel = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiAddConstant = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddCounter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddChecksum = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbBitIndexInverted = new System.Windows.Forms.ToolStripButton();
            this.grpMultiplexer = new GardeVik.CheckGroupBox();
            this.txtChannelDescription = new System.Windows.Forms.TextBox();
            this.txtChannelName = new GardeVik.MSRTextBox();
            this.dgvCanOutTable = new CanOutTable();
            this.chkExtended = new System.Windows.Forms.CheckBox();
            this.nudCanId = new GardeVik.MSRNumericUpDown();
            this.cmbTriggerChannel = new GardeVik.ComboBoxEdit();
            this.cmbEdge = new System.Windows.Forms.ComboBox();
            this.cmbGrid = new System.Windows.Forms.ComboBox();
            this.lblDLC = new System.Windows.Forms.Label();
            this.nudDLC = new System.Windows.Forms.NumericUpDown();
            this.lblDLCUnits = new System.Windows.Forms.Label();
            this.eprCanOutMsg = new GardeVik.MSRErrorProvider(this.components);
            lblCanId = new System.Windows.Forms.Label();
            lblGrid = new System.Windows.Forms.Label();
            lblChannelName = new System.Windows.Forms.Label();
            lblChannelDescription = new System.Windows.Forms.Label();
            tss1 = new System.Windows.Forms.ToolStripSeparator();
            tss2 = new System.Windows.Forms.ToolStripSeparator();
            tblLayoutMultiplexer = new System.Windows.Forms.TableLayoutPanel();
            lblMultiplexerRepresentation = new System.Windows.Forms.Label();
            lblMultiplexerEndian = new System.Windows.Forms.Label();
            lblMultiplexerLength = new System.Windows.Forms.Label();
            lblMultiplexerStart = new System.Windows.Forms.Label();
            lblMultiplexerValue = new System.Windows.Forms.Label();
            lblCanIdUnit = new System.Windows.Forms.Label();
            tblCondiguration = new System.Windows.Forms.TableLayoutPanel();
            tblLayoutMultiplexer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerValue)).BeginInit();
            this.tsCanAction.SuspendLayout();
            this.grpMultiplexer.SuspendLayout();
            tblCondiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCanOutTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCanId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDLC)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 508);
            // 
            // lblCanId
            // 
            lblCanId.AutoSize = true;
            lblCanId.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            lblCanId.Location = new System.Drawing.Point(13, 67);
            lblCanId.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            lblCanId.Name = "lblCanId";
            lblCanId.Size = new System.Drawing.Size(46, 13);
            lblCanId.TabIndex = 4;
            lblCanId.Text = "CAN &ID:";
            // 
            // lblGrid
            // 
            lblGrid.AutoSize = true;
            lblGrid.Location = new System.Drawing.Point(13, 120);
            lblGrid.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            lblGrid.Name = "lblGrid";
            lblGrid.Size = new System.Drawing.Size(29, 13);
            lblGrid.TabIndex = 13;
            lblGrid.Text = "&Grid:";
            // 
            // lblChannelName
            // 
            lblChannelName.AutoSize = true;
            lblChannelName.Location = new System.Drawing.Point(13, 15);
            lblChannelName.Margin = new System.Windows.Forms.Padding(3, 5, 54, 0);
            lblChannelName.Name = "lblChannelName";
            lblChannelName.Size = new System.Drawing.Size(38, 13);
            lblChannelName.TabIndex = 0;
            lblChannelName.Text = "&Name:";
            // 
            // lblChannelDescription
            // 
            lblChannelDescription.AutoSize = true;
            lblChannelDescription.Location = new System.Drawing.Point(13, 41);
            lblChannelDescription.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblChannelDescription.Name = "lblChannelDescription";
            lblChannelDescription.Size = new System.Drawing.Size(63, 13);
            lblChannelDescription.TabIndex = 2;
            lblChannelDescription.Text = "&Description:";
            // 
            // tss1
            // 
            tss1.Name = "tss1";
            tss1.Size = new System.Drawing.Size(6, 25);
            // 
            // tss2
            // 
            tss2.Name = "tss2";
            tss2.Size = new System.Drawing.Size(6, 25);
            // 
            // tblLayoutMultiplexer
            // 
            tblLayoutMultiplexer.AutoSize = true;
            tblLayoutMultiplexer.ColumnCount = 6;
            tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tblLayoutMultiplexer.Controls.Add(this.cmbMultiplexerRepresentation, 1, 0);
            tblLayoutMultiplexer.Controls.Add(lblMultiplexerRepresentation, 0, 0);
            tblLayoutMultiplexer.Controls.Add(lblMultiplexerEndian, 2, 0);
            tblLayoutMultiplexer.Controls.Add(this.cmbMultiplexerEndian, 3, 0);
            tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerLength, 5, 1);
            tblLayoutMultiplexer.Controls.Add(lblMultiplexerLength, 4, 1);
            tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerStart, 3, 1);
            tblLayoutMultiplexer.Controls.Add(lblMultiplexerStart, 2, 1);
            tblLayoutMultiplexer.Controls.Add(lblMultiplexerValue, 0, 1);
            tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerValue, 1, 1);
            tblLayoutMultiplexer.Dock = System.Windows.Forms.DockStyle.Fill;
            tblLayoutMultiplexer.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tblLayoutMultiplexer.Location = new System.Drawing.Point(3, 16);
            tblLayoutMultiplexer.Name = "tblLayoutMultiplexer";
            tblLayoutMultiplexer.RowCount = 2;
            tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tblLayoutMultiplexer.Size = new System.Drawing.Size(752, 53);
            tblLayoutMultiplexer.TabIndex = 0;
            // 
            // cmbMultiplexerRepresentation
            // 
            this.cmbMultiplexerRepresentation.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbMultiplexerRepresentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMultiplexerRepresentation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbMultiplexerRepresentation.FormattingEnabled = true;
            this.cmbMultiplexerRepresentation.Items.AddRange(new object[] {
            "Byte",
            "Bit"});
            this.cmbMultiplexerRepresentation.Location = new System.Drawing.Point(91, 3);
            this.cmbMultiplexerRepresentation.Name = "cmbMultiplexerRepresentation";
            this.cmbMultiplexerRepresentation.Size = new System.Drawing.Size(164, 21);
            this.cmbMultiplexerRepresentation.TabIndex = 1;
            this.cmbMultiplexerRepresentation.SelectedIndexChanged += new System.EventHandler(this.CmbMultiplexerRepresentationSelectedIndexChanged);
            // 
            // lblMultiplexerRepresentation
            // 
            lblMultiplexerRepresentation.AutoSize = true;
            lblMultiplexerRepresentation.Location = new System.Drawing.Point(3, 5);
            lblMultiplexerRepresentation.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            lblMultiplexerRepresentation.Name = "lblMultiplexerRepresentation";
            lblMultiplexerRepresentation.Size = new System.Drawing.Size(82, 13);
            lblMultiplexerRepresentation.TabIndex = 0;
            lblMultiplexerRepresentation.Text = "&Representation:";
            // 
            // lblMultiplexerEndian
            // 
            lblMultiplexerEndian.AutoSize = true;
            lblMultiplexerEndian.Location = new System.Drawing.Point(278, 5);
            lblMultiplexerEndian.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            lblMultiplexerEndian.Name = "lblMultiplexerEndian";
            lblMultiplexerEndian.Size = new System.Drawing.Size(65, 13);
            lblMultiplexerEndian.TabIndex = 2;
            lblMultiplexerEndian.Text = "&Endianness:";
            // 
            // cmbMultiplexerEndian
            // 
            this.cmbMultiplexerEndian.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbMultiplexerEndian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMultiplexerEndian.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbMultiplexerEndian.FormattingEnabled = true;
            this.cmbMultiplexerEndian.Items.AddRange(new object[] {
            "Big",
            "Little"});
            this.cmbMultiplexerEndian.Location = new System.Drawing.Point(349, 3);
            this.cmbMultiplexerEndian.Name = "cmbMultiplexerEndian";
            this.cmbMultiplexerEndian.Size = new System.Drawing.Size(164, 21);
            this.cmbMultiplexerEndian.TabIndex = 3;
            this.cmbMultiplexerEndian.SelectedIndexChanged += new System.EventHandler(this.CmbMultiplexerEndian_SelectedIndexChanged);
            // 
            // nudMultiplexerLength
            // 
            this.nudMultiplexerLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMultiplexerLength.Location = new System.Drawing.Point(585, 30);
            this.nudMultiplexerLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMultiplexerLength.Name = "nudMultiplexerLength";
            this.nudMultiplexerLength.Size = new System.Drawing.Size(164, 20);
            this.nudMultiplexerLength.TabIndex = 9;
            this.nudMultiplexerLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMultiplexerLength.ValueChanged += new System.EventHandler(this.NudMultiplexerLength_ValueChanged);
            // 
            // lblMultiplexerLength
            // 
            lblMultiplexerLength.AutoSize = true;
            lblMultiplexerLength.Location = new System.Drawing.Point(536, 32);
            lblMultiplexerLength.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            lblMultiplexerLength.Name = "lblMultiplexerLength";
            lblMultiplexerLength.Size = new System.Drawing.Size(43, 13);
            lblMultiplexerLength.TabIndex = 8;
            lblMultiplexerLength.Text = "&Length:";
            // 
            // nudMultiplexerStart
            // 
            this.nudMultiplexerStart.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMultiplexerStart.Location = new System.Drawing.Point(349, 30);
            this.nudMultiplexerStart.Name = "nudMultiplexerStart";
            this.nudMultiplexerStart.Size = new System.Drawing.Size(164, 20);
            this.nudMultiplexerStart.TabIndex = 7;
            this.nudMultiplexerStart.ValueChanged += new System.EventHandler(this.NudMultiplexerStart_ValueChanged);
            // 
            // lblMultiplexerStart
            // 
            lblMultiplexerStart.AutoSize = true;
            lblMultiplexerStart.Location = new System.Drawing.Point(278, 32);
            lblMultiplexerStart.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            lblMultiplexerStart.Name = "lblMultiplexerStart";
            lblMultiplexerStart.Size = new System.Drawing.Size(32, 13);
            lblMultiplexerStart.TabIndex = 6;
            lblMultiplexerStart.Text = "&Start:";
            // 
            // lblMultiplexerValue
            // 
            lblMultiplexerValue.AutoSize = true;
            lblMultiplexerValue.Location = new System.Drawing.Point(3, 32);
            lblMultiplexerValue.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            lblMultiplexerValue.Name = "lblMultiplexerValue";
            lblMultiplexerValue.Size = new System.Drawing.Size(37, 13);
            lblMultiplexerValue.TabIndex = 4;
            lblMultiplexerValue.Text = "&Value:";
            // 
            // nudMultiplexerValue
            // 
            this.nudMultiplexerValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudMultiplexerValue.Location = new System.Drawing.Point(91, 30);
            this.nudMultiplexerValue.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudMultiplexerValue.Name = "nudMultiplexerValue";
            this.nudMultiplexerValue.Size = new System.Drawing.Size(164, 20);
            this.nudMultiplexerValue.TabIndex = 5;
            this.nudMultiplexerValue.ValueChanged += new System.EventHandler(this.NudMultiplexerValue_ValueChanged);
            // 
            // lblCanIdUnit
            // 
            lblCanIdUnit.AutoSize = true;
            lblCanIdUnit.Location = new System.Drawing.Point(360, 67);
            lblCanIdUnit.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            lblCanIdUnit.Name = "lblCanIdUnit";
            lblCanIdUnit.Size = new System.Drawing.Size(24, 13);
            lblCanIdUnit.TabIndex = 6;
            lblCanIdUnit.Text = "hex";
            // 
            // lblTriggerChannel
            // 
            this.lblTriggerChannel.AutoSize = true;
            this.lblTriggerChannel.Enabled = false;
            this.lblTriggerChannel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTriggerChannel.Location = new System.Drawing.Point(398, 93);
            this.lblTriggerChannel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblTriggerChannel.Name = "lblTriggerChannel";
            this.lblTriggerChannel.Size = new System.Drawing.Size(84, 13);
            this.lblTriggerChannel.TabIndex = 11;
            this.lblTriggerChannel.Text = "Trigger channel:";
            // 
            // lblTriggerOn
            // 
            this.lblTriggerOn.AutoSize = true;
            this.lblTriggerOn.Enabled = false;
            this.lblTriggerOn.Location = new System.Drawing.Point(398, 120);
            this.lblTriggerOn.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblTriggerOn.Name = "lblTriggerOn";
            this.lblTriggerOn.Size = new System.Drawing.Size(58, 13);
            this.lblTriggerOn.TabIndex = 15;
            this.lblTriggerOn.Text = "Trigger on:";
            // 
            // lblTriggerOnUnit
            // 
            this.lblTriggerOnUnit.AutoSize = true;
            this.lblTriggerOnUnit.Enabled = false;
            this.lblTriggerOnUnit.Location = new System.Drawing.Point(740, 120);
            this.lblTriggerOnUnit.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblTriggerOnUnit.Name = "lblTriggerOnUnit";
            this.lblTriggerOnUnit.Size = new System.Drawing.Size(31, 13);
            this.lblTriggerOnUnit.TabIndex = 17;
            this.lblTriggerOnUnit.Text = "edge";
            // 
            // tsCanAction
            // 
            tblCondiguration.SetColumnSpan(this.tsCanAction, 6);
            this.tsCanAction.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsCanAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddRow,
            this.tsbDeleteRows,
            tss1,
            this.tssbAddChannel,
            this.tsbEdit,
            this.tsbDelete,
            tss2,
            this.tsbBitIndexInverted});
            this.tsCanAction.Location = new System.Drawing.Point(10, 229);
            this.tsCanAction.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.tsCanAction.Name = "tsCanAction";
            this.tsCanAction.Size = new System.Drawing.Size(764, 25);
            this.tsCanAction.TabIndex = 19;
            this.tsCanAction.Text = "CAN Action";
            // 
            // tsbAddRow
            // 
            this.tsbAddRow.AutoToolTip = false;
            this.tsbAddRow.Enabled = false;
            this.tsbAddRow.Name = "tsbAddRow";
            this.tsbAddRow.Size = new System.Drawing.Size(65, 22);
            this.tsbAddRow.Text = "Add row...";
            this.tsbAddRow.Click += new System.EventHandler(this.TsbAddRowClick);
            // 
            // tsbDeleteRows
            // 
            this.tsbDeleteRows.Enabled = false;
            this.tsbDeleteRows.Name = "tsbDeleteRows";
            this.tsbDeleteRows.Size = new System.Drawing.Size(80, 22);
            this.tsbDeleteRows.Text = "Delete row(s)";
            this.tsbDeleteRows.ToolTipText = "Delete selected rows";
            this.tsbDeleteRows.Click += new System.EventHandler(this.TsbDeleteRowsClick);
            // 
            // tssbAddChannel
            // 
            this.tssbAddChannel.AutoToolTip = false;
            this.tssbAddChannel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddConstant,
            this.tsmiAddCounter,
            this.tsmiAddChecksum});
            this.tssbAddChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tssbAddChannel.Name = "tssbAddChannel";
            this.tssbAddChannel.Size = new System.Drawing.Size(99, 22);
            this.tssbAddChannel.Text = "Add channel...";
            this.tssbAddChannel.ButtonClick += new System.EventHandler(this.tsbAddCanOut_Click);
            // 
            // tsmiAddConstant
            // 
            this.tsmiAddConstant.Name = "tsmiAddConstant";
            this.tsmiAddConstant.Size = new System.Drawing.Size(162, 22);
            this.tsmiAddConstant.Text = "Add constant...";
            this.tsmiAddConstant.Click += new System.EventHandler(this.tsbAddCanOut_Click);
            // 
            // tsmiAddCounter
            // 
            this.tsmiAddCounter.Name = "tsmiAddCounter";
            this.tsmiAddCounter.Size = new System.Drawing.Size(162, 22);
            this.tsmiAddCounter.Text = "Add counter...";
            this.tsmiAddCounter.Click += new System.EventHandler(this.tsbAddCanOut_Click);
            // 
            // tsmiAddChecksum
            // 
            this.tsmiAddChecksum.Name = "tsmiAddChecksum";
            this.tsmiAddChecksum.Size = new System.Drawing.Size(162, 22);
            this.tsmiAddChecksum.Text = "Add checksum...";
            this.tsmiAddChecksum.Click += new System.EventHandler(this.tsbAddCanOut_Click);
            // 
            // tsbEdit
            // 
            this.tsbEdit.AutoToolTip = false;
            this.tsbEdit.Enabled = false;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new System.Drawing.Size(40, 22);
            this.tsbEdit.Text = "Edit...";
            this.tsbEdit.Click += new System.EventHandler(this.TsbEdit_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.AutoToolTip = false;
            this.tsbDelete.Enabled = false;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(44, 22);
            this.tsbDelete.Text = "Delete";
            this.tsbDelete.Click += new System.EventHandler(this.TsbDelete_Click);
            // 
            // tsbBitIndexInverted
            // 
            this.tsbBitIndexInverted.AutoToolTip = false;
            this.tsbBitIndexInverted.CheckOnClick = true;
            this.tsbBitIndexInverted.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbBitIndexInverted.Name = "tsbBitIndexInverted";
            this.tsbBitIndexInverted.Size = new System.Drawing.Size(103, 22);
            this.tsbBitIndexInverted.Text = "Bit index inverted";
            this.tsbBitIndexInverted.Click += new System.EventHandler(this.TsbBitIndexInvertedClick);
            // 
            // grpMultiplexer
            // 
            this.grpMultiplexer.AutoSize = true;
            this.grpMultiplexer.Checked = false;
            tblCondiguration.SetColumnSpan(this.grpMultiplexer, 6);
            this.grpMultiplexer.Controls.Add(tblLayoutMultiplexer);
            this.grpMultiplexer.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpMultiplexer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpMultiplexer.Location = new System.Drawing.Point(13, 148);
            this.grpMultiplexer.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.grpMultiplexer.Name = "grpMultiplexer";
            this.grpMultiplexer.Size = new System.Drawing.Size(758, 72);
            this.grpMultiplexer.TabIndex = 18;
            this.grpMultiplexer.TabStop = false;
            this.grpMultiplexer.Text = "Use Multiplexer";
            // 
            // txtChannelDescription
            // 
            tblCondiguration.SetColumnSpan(this.txtChannelDescription, 5);
            this.txtChannelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtChannelDescription.Location = new System.Drawing.Point(108, 39);
            this.txtChannelDescription.Name = "txtChannelDescription";
            this.txtChannelDescription.Size = new System.Drawing.Size(663, 20);
            this.txtChannelDescription.TabIndex = 3;
            // 
            // txtChannelName
            // 
            tblCondiguration.SetColumnSpan(this.txtChannelName, 5);
            this.txtChannelName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtChannelName.Location = new System.Drawing.Point(108, 13);
            this.txtChannelName.Name = "txtChannelName";
            this.txtChannelName.PromptText = "Please enter a CAN-Out message name";
            this.txtChannelName.Size = new System.Drawing.Size(663, 20);
            this.txtChannelName.TabIndex = 1;
            this.txtChannelName.Leave += new System.EventHandler(this.txtChannelName_Leave);
            // 
            // tblCondiguration
            // 
            tblCondiguration.AutoSize = true;
            tblCondiguration.ColumnCount = 6;
            tblCondiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblCondiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblCondiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblCondiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblCondiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tblCondiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblCondiguration.Controls.Add(this.dgvCanOutTable, 0, 7);
            tblCondiguration.Controls.Add(this.grpMultiplexer, 0, 5);
            tblCondiguration.Controls.Add(this.tsCanAction, 0, 6);
            tblCondiguration.Controls.Add(lblChannelName, 0, 0);
            tblCondiguration.Controls.Add(lblCanId, 0, 2);
            tblCondiguration.Controls.Add(lblCanIdUnit, 2, 2);
            tblCondiguration.Controls.Add(this.chkExtended, 3, 2);
            tblCondiguration.Controls.Add(this.txtChannelDescription, 1, 1);
            tblCondiguration.Controls.Add(this.nudCanId, 1, 2);
            tblCondiguration.Controls.Add(this.lblTriggerChannel, 3, 3);
            tblCondiguration.Controls.Add(this.txtChannelName, 1, 0);
            tblCondiguration.Controls.Add(this.lblTriggerOn, 3, 4);
            tblCondiguration.Controls.Add(this.lblTriggerOnUnit, 5, 4);
            tblCondiguration.Controls.Add(this.cmbTriggerChannel, 4, 3);
            tblCondiguration.Controls.Add(this.cmbEdge, 4, 4);
            tblCondiguration.Controls.Add(lblGrid, 0, 4);
            tblCondiguration.Controls.Add(this.cmbGrid, 1, 4);
            tblCondiguration.Controls.Add(this.lblDLC, 0, 3);
            tblCondiguration.Controls.Add(this.nudDLC, 1, 3);
            tblCondiguration.Controls.Add(this.lblDLCUnits, 2, 3);
            tblCondiguration.Controls.Add(lblChannelDescription, 0, 1);
            tblCondiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            tblCondiguration.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tblCondiguration.Location = new System.Drawing.Point(0, 37);
            tblCondiguration.Name = "tblCondiguration";
            tblCondiguration.Padding = new System.Windows.Forms.Padding(10, 10, 10, 6);
            tblCondiguration.RowCount = 8;
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblCondiguration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblCondiguration.Size = new System.Drawing.Size(784, 471);
            tblCondiguration.TabIndex = 0;
            // 
            // dgvCanOutTable
            // 
            this.dgvCanOutTable.AllowDrop = true;
            this.dgvCanOutTable.AllowUserToAddRows = false;
            this.dgvCanOutTable.AllowUserToDeleteRows = false;
            this.dgvCanOutTable.AllowUserToResizeColumns = false;
            this.dgvCanOutTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCanOutTable.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvCanOutTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvCanOutTable.CausesValidation = false;
            this.dgvCanOutTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCanOutTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCanOutTable.ColumnHeadersHeight = 26;
            this.dgvCanOutTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            tblCondiguration.SetColumnSpan(this.dgvCanOutTable, 6);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCanOutTable.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCanOutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCanOutTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvCanOutTable.EnableHeadersVisualStyles = false;
            this.dgvCanOutTable.GridColor = System.Drawing.Color.White;
            this.dgvCanOutTable.Location = new System.Drawing.Point(13, 257);
            this.dgvCanOutTable.Name = "dgvCanOutTable";
            this.dgvCanOutTable.ReadOnly = true;
            this.dgvCanOutTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCanOutTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvCanOutTable.RowHeadersWidth = 50;
            this.dgvCanOutTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvCanOutTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvCanOutTable.SelectedElement = null;
            this.dgvCanOutTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCanOutTable.ShowCellErrors = false;
            this.dgvCanOutTable.ShowCellToolTips = false;
            this.dgvCanOutTable.ShowEditingIcon = false;
            this.dgvCanOutTable.ShowRowErrors = false;
            this.dgvCanOutTable.Size = new System.Drawing.Size(758, 205);
            this.dgvCanOutTable.StandardTab = true;
            this.dgvCanOutTable.TabIndex = 20;
            this.dgvCanOutTable.TabStop = false;
            this.dgvCanOutTable.VirtualMode = true;
            this.dgvCanOutTable.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvCanOutTable_CellDoubleClick);
            this.dgvCanOutTable.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DgvCanOutTable_CellPainting);
            this.dgvCanOutTable.SelectionChanged += new System.EventHandler(this.DgvCanOutTableSelectionChanged);
            // 
            // chkExtended
            // 
            this.chkExtended.AutoSize = true;
            this.chkExtended.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkExtended.Location = new System.Drawing.Point(398, 65);
            this.chkExtended.Name = "chkExtended";
            this.chkExtended.Size = new System.Drawing.Size(77, 18);
            this.chkExtended.TabIndex = 7;
            this.chkExtended.Text = "&Extended";
            this.chkExtended.UseVisualStyleBackColor = true;
            // 
            // nudCanId
            // 
            this.nudCanId.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudCanId.Hexadecimal = true;
            this.nudCanId.Location = new System.Drawing.Point(108, 65);
            this.nudCanId.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudCanId.MnemonicControl = lblCanId;
            this.nudCanId.Name = "nudCanId";
            this.nudCanId.Size = new System.Drawing.Size(246, 20);
            this.nudCanId.TabIndex = 5;
            // 
            // cmbTriggerChannel
            // 
            this.cmbTriggerChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbTriggerChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbTriggerChannel.Enabled = false;
            this.cmbTriggerChannel.Location = new System.Drawing.Point(488, 91);
            this.cmbTriggerChannel.MnemonicControl = null;
            this.cmbTriggerChannel.Name = "cmbTriggerChannel";
            this.cmbTriggerChannel.Size = new System.Drawing.Size(246, 21);
            this.cmbTriggerChannel.TabIndex = 12;
            this.cmbTriggerChannel.EditButton_Clicked += new System.EventHandler(this.CmbTriggerChannelEditButtonClicked);
            // 
            // cmbEdge
            // 
            this.cmbEdge.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEdge.Enabled = false;
            this.cmbEdge.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbEdge.Location = new System.Drawing.Point(488, 118);
            this.cmbEdge.Name = "cmbEdge";
            this.cmbEdge.Size = new System.Drawing.Size(246, 21);
            this.cmbEdge.TabIndex = 16;
            // 
            // cmbGrid
            // 
            this.cmbGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbGrid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrid.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbGrid.FormattingEnabled = true;
            this.cmbGrid.Location = new System.Drawing.Point(108, 118);
            this.cmbGrid.Name = "cmbGrid";
            this.cmbGrid.Size = new System.Drawing.Size(246, 21);
            this.cmbGrid.TabIndex = 14;
            this.cmbGrid.SelectedIndexChanged += new System.EventHandler(this.CmbGridSelectedIndexChanged);
            // 
            // lblDLC
            // 
            this.lblDLC.AutoSize = true;
            this.lblDLC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblDLC.Location = new System.Drawing.Point(13, 93);
            this.lblDLC.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblDLC.Name = "lblDLC";
            this.lblDLC.Size = new System.Drawing.Size(31, 13);
            this.lblDLC.TabIndex = 8;
            this.lblDLC.Text = "D&LC:";
            // 
            // nudDLC
            // 
            this.nudDLC.Dock = System.Windows.Forms.DockStyle.Top;
            this.nudDLC.Location = new System.Drawing.Point(108, 91);
            this.nudDLC.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudDLC.Name = "nudDLC";
            this.nudDLC.Size = new System.Drawing.Size(246, 20);
            this.nudDLC.TabIndex = 9;
            // 
            // lblDLCUnits
            // 
            this.lblDLCUnits.AutoSize = true;
            this.lblDLCUnits.Location = new System.Drawing.Point(360, 93);
            this.lblDLCUnits.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblDLCUnits.Name = "lblDLCUnits";
            this.lblDLCUnits.Size = new System.Drawing.Size(32, 13);
            this.lblDLCUnits.TabIndex = 10;
            this.lblDLCUnits.Text = "bytes";
            // 
            // FrmNewCANOutMsgDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(tblCondiguration);
            this.DescriptionText = "Configure the CAN-OUT message and an optional multiplexer.";
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "FrmNewCANOutMsgDlg";
            this.Text = "New CAN-OUT message";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tblCondiguration, 0);
            tblLayoutMultiplexer.ResumeLayout(false);
            tblLayoutMultiplexer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerValue)).EndInit();
            this.tsCanAction.ResumeLayout(false);
            this.tsCanAction.PerformLayout();
            this.grpMultiplexer.ResumeLayout(false);
            this.grpMultiplexer.PerformLayout();
            tblCondiguration.ResumeLayout(false);
            tblCondiguration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCanOutTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCanId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDLC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private GardeVik.CheckGroupBox grpMultiplexer;
        private System.Windows.Forms.ComboBox cmbMultiplexerRepresentation;
        private System.Windows.Forms.NumericUpDown nudMultiplexerValue;
        private System.Windows.Forms.NumericUpDown nudMultiplexerStart;
        private System.Windows.Forms.NumericUpDown nudMultiplexerLength;
        private System.Windows.Forms.ComboBox cmbMultiplexerEndian;
        private System.Windows.Forms.TextBox txtChannelDescription;
        private GardeVik.MSRTextBox txtChannelName;
        private System.Windows.Forms.CheckBox chkExtended;
        private GardeVik.MSRNumericUpDown nudCanId;
        private System.Windows.Forms.ComboBox cmbGrid;
        private GardeVik.ComboBoxEdit cmbTriggerChannel;
        private System.Windows.Forms.ComboBox cmbEdge;
        private System.Windows.Forms.ToolStripButton tsbAddRow;
        private System.Windows.Forms.ToolStripButton tsbDeleteRows;
        private System.Windows.Forms.ToolStripButton tsbEdit;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripButton tsbBitIndexInverted;
        private CanOutTable dgvCanOutTable;
        private GardeVik.MSRErrorProvider eprCanOutMsg;
        private System.Windows.Forms.ToolStripSplitButton tssbAddChannel;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddConstant;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddCounter;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddChecksum;
        private System.Windows.Forms.Label lblDLC;
        private System.Windows.Forms.NumericUpDown nudDLC;
        private System.Windows.Forms.Label lblDLCUnits;
        private System.Windows.Forms.Label lblTriggerChannel;
        private System.Windows.Forms.Label lblTriggerOn;
        private System.Windows.Forms.Label lblTriggerOnUnit;
        private GardeVik.MSRToolStrip tsCanAction;
    }
}
