namespace RaceCon.GuiLayer
{
    partial class CANSendCfgDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.lvDefinedMessages = new RaceCon.GuiLayer.MSRListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.gbMessage = new System.Windows.Forms.GroupBox();
            this.pnlFixedValue = new System.Windows.Forms.Panel();
            this.nudValue = new GardeVik.MSRNumericUpDown();
            this.pnlVariableValue = new System.Windows.Forms.Panel();
            this.nudVariableOffset = new GardeVik.MSRNumericUpDown();
            this.nudVariableFactor = new GardeVik.MSRNumericUpDown();
            this.cbVariableValueTpe = new System.Windows.Forms.ComboBox();
            this.cbValue = new System.Windows.Forms.ComboBox();
            this.cbTiming = new System.Windows.Forms.ComboBox();
            this.pnlEndianess = new System.Windows.Forms.Panel();
            this.rbLittleEndian = new System.Windows.Forms.RadioButton();
            this.rbBigEndian = new System.Windows.Forms.RadioButton();
            this.pnlBitOrByte = new System.Windows.Forms.Panel();
            this.rbByte = new System.Windows.Forms.RadioButton();
            this.rbBit = new System.Windows.Forms.RadioButton();
            this.cbExtendedId = new System.Windows.Forms.CheckBox();
            this.cbCtrVal = new System.Windows.Forms.ComboBox();
            this.cbRowCtr = new System.Windows.Forms.ComboBox();
            this.cbStart = new System.Windows.Forms.ComboBox();
            this.ctrlCanCfg = new GraphicalCanControl();
            this.cbLength = new System.Windows.Forms.ComboBox();
            this.tbLabel = new System.Windows.Forms.TextBox();
            this.nudId = new GardeVik.MSRNumericUpDown();
            System.Windows.Forms.Panel pnlMain = new System.Windows.Forms.Panel();
            System.Windows.Forms.GroupBox gbDefined = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox gbValue = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox gbData = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            pnlMain.SuspendLayout();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            gbDefined.SuspendLayout();
            this.gbMessage.SuspendLayout();
            gbValue.SuspendLayout();
            this.pnlFixedValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
            this.pnlVariableValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVariableOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVariableFactor)).BeginInit();
            this.pnlEndianess.SuspendLayout();
            gbData.SuspendLayout();
            this.pnlBitOrByte.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudId)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            pnlMain.Controls.Add(this.scMain);
            pnlMain.Location = new System.Drawing.Point(12, 67);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new System.Drawing.Size(764, 385);
            pnlMain.TabIndex = 3;
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(gbDefined);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.gbMessage);
            this.scMain.Size = new System.Drawing.Size(764, 385);
            this.scMain.SplitterDistance = 253;
            this.scMain.TabIndex = 0;
            this.scMain.TabStop = false;
            // 
            // gbDefined
            // 
            gbDefined.Controls.Add(this.lvDefinedMessages);
            gbDefined.Dock = System.Windows.Forms.DockStyle.Fill;
            gbDefined.Location = new System.Drawing.Point(0, 0);
            gbDefined.Name = "gbDefined";
            gbDefined.Size = new System.Drawing.Size(253, 385);
            gbDefined.TabIndex = 0;
            gbDefined.TabStop = false;
            gbDefined.Text = "Defined messages";
            // 
            // lvDefinedMessages
            // 
            this.lvDefinedMessages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvDefinedMessages.CheckBoxes = true;
            this.lvDefinedMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvDefinedMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDefinedMessages.FullRowSelect = true;
            this.lvDefinedMessages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDefinedMessages.HideSelection = false;
            this.lvDefinedMessages.Location = new System.Drawing.Point(3, 16);
            this.lvDefinedMessages.MultiSelect = false;
            this.lvDefinedMessages.Name = "lvDefinedMessages";
            this.lvDefinedMessages.Size = new System.Drawing.Size(247, 366);
            this.lvDefinedMessages.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvDefinedMessages.TabIndex = 1;
            this.lvDefinedMessages.UseCompatibleStateImageBehavior = false;
            this.lvDefinedMessages.View = System.Windows.Forms.View.Details;
            this.lvDefinedMessages.SelectedIndexChanged += new System.EventHandler(this.lvDefinedMessages_SelectedIndexChanged);
            this.lvDefinedMessages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvDefinedMessages_ItemCheck);
            this.lvDefinedMessages.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.lvDefinedMessages_PreviewKeyDown);
            // 
            // gbMessage
            // 
            this.gbMessage.Controls.Add(gbValue);
            this.gbMessage.Controls.Add(gbData);
            this.gbMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMessage.Location = new System.Drawing.Point(0, 0);
            this.gbMessage.Name = "gbMessage";
            this.gbMessage.Size = new System.Drawing.Size(507, 385);
            this.gbMessage.TabIndex = 0;
            this.gbMessage.TabStop = false;
            this.gbMessage.Text = "Message";
            // 
            // gbValue
            // 
            gbValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            gbValue.Controls.Add(this.pnlFixedValue);
            gbValue.Controls.Add(this.pnlVariableValue);
            gbValue.Controls.Add(this.cbValue);
            gbValue.Controls.Add(label8);
            gbValue.Controls.Add(this.cbTiming);
            gbValue.Controls.Add(label7);
            gbValue.Controls.Add(this.pnlEndianess);
            gbValue.Location = new System.Drawing.Point(6, 196);
            gbValue.Name = "gbValue";
            gbValue.Size = new System.Drawing.Size(495, 184);
            gbValue.TabIndex = 1;
            gbValue.TabStop = false;
            gbValue.Text = "Value && timing";
            // 
            // pnlFixedValue
            // 
            this.pnlFixedValue.Controls.Add(this.nudValue);
            this.pnlFixedValue.Controls.Add(label12);
            this.pnlFixedValue.Location = new System.Drawing.Point(189, 50);
            this.pnlFixedValue.Name = "pnlFixedValue";
            this.pnlFixedValue.Size = new System.Drawing.Size(192, 21);
            this.pnlFixedValue.TabIndex = 35;
            // 
            // nudValue
            // 
            this.nudValue.Location = new System.Drawing.Point(77, 0);
            this.nudValue.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudValue.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudValue.Name = "nudValue";
            this.nudValue.Size = new System.Drawing.Size(100, 20);
            this.nudValue.TabIndex = 2;
            this.nudValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudValue.ValueChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(23, 2);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(37, 13);
            label12.TabIndex = 34;
            label12.Text = "Value:";
            // 
            // pnlVariableValue
            // 
            this.pnlVariableValue.Controls.Add(this.nudVariableOffset);
            this.pnlVariableValue.Controls.Add(this.nudVariableFactor);
            this.pnlVariableValue.Controls.Add(label11);
            this.pnlVariableValue.Controls.Add(label10);
            this.pnlVariableValue.Controls.Add(this.cbVariableValueTpe);
            this.pnlVariableValue.Controls.Add(label9);
            this.pnlVariableValue.Location = new System.Drawing.Point(189, 50);
            this.pnlVariableValue.Name = "pnlVariableValue";
            this.pnlVariableValue.Size = new System.Drawing.Size(192, 76);
            this.pnlVariableValue.TabIndex = 33;
            // 
            // nudVariableOffset
            // 
            this.nudVariableOffset.Location = new System.Drawing.Point(77, 53);
            this.nudVariableOffset.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudVariableOffset.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudVariableOffset.Name = "nudVariableOffset";
            this.nudVariableOffset.Size = new System.Drawing.Size(100, 20);
            this.nudVariableOffset.TabIndex = 35;
            this.nudVariableOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudVariableOffset.ValueChanged += new System.EventHandler(this.onUIChanged);
            // 
            // nudVariableFactor
            // 
            this.nudVariableFactor.Location = new System.Drawing.Point(77, 27);
            this.nudVariableFactor.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudVariableFactor.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudVariableFactor.Name = "nudVariableFactor";
            this.nudVariableFactor.Size = new System.Drawing.Size(100, 20);
            this.nudVariableFactor.TabIndex = 34;
            this.nudVariableFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudVariableFactor.ValueChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(19, 55);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(38, 13);
            label11.TabIndex = 34;
            label11.Text = "Offset:";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(19, 29);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(40, 13);
            label10.TabIndex = 33;
            label10.Text = "Factor:";
            // 
            // cbVariableValueTpe
            // 
            this.cbVariableValueTpe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVariableValueTpe.Location = new System.Drawing.Point(77, 0);
            this.cbVariableValueTpe.Name = "cbVariableValueTpe";
            this.cbVariableValueTpe.Size = new System.Drawing.Size(100, 21);
            this.cbVariableValueTpe.TabIndex = 32;
            this.cbVariableValueTpe.SelectedIndexChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(19, 3);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(34, 13);
            label9.TabIndex = 31;
            label9.Text = "Type:";
            // 
            // cbValue
            // 
            this.cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValue.Location = new System.Drawing.Point(80, 50);
            this.cbValue.Name = "cbValue";
            this.cbValue.Size = new System.Drawing.Size(100, 21);
            this.cbValue.TabIndex = 1;
            this.cbValue.SelectedIndexChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(22, 52);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(57, 13);
            label8.TabIndex = 30;
            label8.Text = "Valuetype:";
            // 
            // cbTiming
            // 
            this.cbTiming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTiming.Location = new System.Drawing.Point(80, 23);
            this.cbTiming.Name = "cbTiming";
            this.cbTiming.Size = new System.Drawing.Size(100, 21);
            this.cbTiming.TabIndex = 0;
            this.cbTiming.SelectedIndexChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(22, 26);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(41, 13);
            label7.TabIndex = 29;
            label7.Text = "Timing:";
            // 
            // pnlEndianess
            // 
            this.pnlEndianess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlEndianess.Controls.Add(this.rbLittleEndian);
            this.pnlEndianess.Controls.Add(this.rbBigEndian);
            this.pnlEndianess.Location = new System.Drawing.Point(392, 19);
            this.pnlEndianess.Name = "pnlEndianess";
            this.pnlEndianess.Size = new System.Drawing.Size(97, 46);
            this.pnlEndianess.TabIndex = 3;
            // 
            // rbLittleEndian
            // 
            this.rbLittleEndian.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbLittleEndian.AutoSize = true;
            this.rbLittleEndian.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbLittleEndian.Checked = true;
            this.rbLittleEndian.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbLittleEndian.Location = new System.Drawing.Point(12, 3);
            this.rbLittleEndian.Name = "rbLittleEndian";
            this.rbLittleEndian.Size = new System.Drawing.Size(82, 17);
            this.rbLittleEndian.TabIndex = 0;
            this.rbLittleEndian.TabStop = true;
            this.rbLittleEndian.Text = "&Little endian";
            this.rbLittleEndian.UseVisualStyleBackColor = true;
            this.rbLittleEndian.CheckedChanged += new System.EventHandler(this.onUIChanged);
            // 
            // rbBigEndian
            // 
            this.rbBigEndian.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbBigEndian.AutoSize = true;
            this.rbBigEndian.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbBigEndian.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbBigEndian.Location = new System.Drawing.Point(19, 26);
            this.rbBigEndian.Name = "rbBigEndian";
            this.rbBigEndian.Size = new System.Drawing.Size(75, 17);
            this.rbBigEndian.TabIndex = 1;
            this.rbBigEndian.TabStop = true;
            this.rbBigEndian.Text = "&Big endian";
            this.rbBigEndian.UseVisualStyleBackColor = true;
            this.rbBigEndian.CheckedChanged += new System.EventHandler(this.onUIChanged);
            // 
            // gbData
            // 
            gbData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            gbData.Controls.Add(this.pnlBitOrByte);
            gbData.Controls.Add(this.cbExtendedId);
            gbData.Controls.Add(label6);
            gbData.Controls.Add(this.cbCtrVal);
            gbData.Controls.Add(this.cbRowCtr);
            gbData.Controls.Add(label5);
            gbData.Controls.Add(this.cbStart);
            gbData.Controls.Add(this.ctrlCanCfg);
            gbData.Controls.Add(label1);
            gbData.Controls.Add(this.cbLength);
            gbData.Controls.Add(this.tbLabel);
            gbData.Controls.Add(label4);
            gbData.Controls.Add(label2);
            gbData.Controls.Add(this.nudId);
            gbData.Controls.Add(label3);
            gbData.Location = new System.Drawing.Point(6, 19);
            gbData.Name = "gbData";
            gbData.Size = new System.Drawing.Size(495, 171);
            gbData.TabIndex = 0;
            gbData.TabStop = false;
            gbData.Text = "CAN Id, position && size";
            // 
            // pnlBitOrByte
            // 
            this.pnlBitOrByte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBitOrByte.Controls.Add(this.rbByte);
            this.pnlBitOrByte.Controls.Add(this.rbBit);
            this.pnlBitOrByte.Location = new System.Drawing.Point(392, 19);
            this.pnlBitOrByte.Name = "pnlBitOrByte";
            this.pnlBitOrByte.Size = new System.Drawing.Size(97, 46);
            this.pnlBitOrByte.TabIndex = 30;
            // 
            // rbByte
            // 
            this.rbByte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbByte.AutoSize = true;
            this.rbByte.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbByte.Checked = true;
            this.rbByte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbByte.Location = new System.Drawing.Point(48, 3);
            this.rbByte.Name = "rbByte";
            this.rbByte.Size = new System.Drawing.Size(46, 17);
            this.rbByte.TabIndex = 0;
            this.rbByte.TabStop = true;
            this.rbByte.Text = "B&yte";
            this.rbByte.UseVisualStyleBackColor = true;
            this.rbByte.CheckedChanged += new System.EventHandler(this.onUIChanged);
            // 
            // rbBit
            // 
            this.rbBit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbBit.AutoSize = true;
            this.rbBit.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbBit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbBit.Location = new System.Drawing.Point(55, 26);
            this.rbBit.Name = "rbBit";
            this.rbBit.Size = new System.Drawing.Size(37, 17);
            this.rbBit.TabIndex = 1;
            this.rbBit.TabStop = true;
            this.rbBit.Text = "B&it";
            this.rbBit.UseVisualStyleBackColor = true;
            this.rbBit.CheckedChanged += new System.EventHandler(this.onUIChanged);
            // 
            // cbExtendedId
            // 
            this.cbExtendedId.AutoSize = true;
            this.cbExtendedId.Location = new System.Drawing.Point(189, 54);
            this.cbExtendedId.Name = "cbExtendedId";
            this.cbExtendedId.Size = new System.Drawing.Size(85, 17);
            this.cbExtendedId.TabIndex = 29;
            this.cbExtendedId.Text = "E&xtended ID";
            this.cbExtendedId.UseVisualStyleBackColor = true;
            this.cbExtendedId.CheckedChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(232, 109);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(38, 13);
            label6.TabIndex = 28;
            label6.Text = "CtrVal:";
            // 
            // cbCtrVal
            // 
            this.cbCtrVal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCtrVal.Location = new System.Drawing.Point(281, 105);
            this.cbCtrVal.Name = "cbCtrVal";
            this.cbCtrVal.Size = new System.Drawing.Size(100, 21);
            this.cbCtrVal.TabIndex = 6;
            this.cbCtrVal.SelectedIndexChanged += new System.EventHandler(this.onUIChanged);
            // 
            // cbRowCtr
            // 
            this.cbRowCtr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRowCtr.Location = new System.Drawing.Point(80, 106);
            this.cbRowCtr.Name = "cbRowCtr";
            this.cbRowCtr.Size = new System.Drawing.Size(100, 21);
            this.cbRowCtr.TabIndex = 5;
            this.cbRowCtr.SelectedIndexChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(22, 109);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(45, 13);
            label5.TabIndex = 25;
            label5.Text = "RowCtr:";
            // 
            // cbStart
            // 
            this.cbStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStart.Location = new System.Drawing.Point(80, 79);
            this.cbStart.Name = "cbStart";
            this.cbStart.Size = new System.Drawing.Size(100, 21);
            this.cbStart.TabIndex = 3;
            this.cbStart.SelectedIndexChanged += new System.EventHandler(this.onUIChanged);
            // 
            // ctrlCanCfg
            // 
            this.ctrlCanCfg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlCanCfg.ByteMode = true;
            this.ctrlCanCfg.Location = new System.Drawing.Point(6, 133);
            this.ctrlCanCfg.Name = "ctrlCanCfg";
            this.ctrlCanCfg.RowCtrByteMode = false;
            this.ctrlCanCfg.Size = new System.Drawing.Size(474, 23);
            this.ctrlCanCfg.TabIndex = 7;
            this.ctrlCanCfg.TabStop = false;
            this.ctrlCanCfg.onDataChanged += new System.EventHandler(this.ctrlCanCfg_onDataChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(22, 29);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(36, 13);
            label1.TabIndex = 0;
            label1.Text = "Label:";
            // 
            // cbLength
            // 
            this.cbLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLength.Location = new System.Drawing.Point(281, 78);
            this.cbLength.Name = "cbLength";
            this.cbLength.Size = new System.Drawing.Size(100, 21);
            this.cbLength.TabIndex = 4;
            this.cbLength.SelectedIndexChanged += new System.EventHandler(this.onUIChanged);
            // 
            // tbLabel
            // 
            this.tbLabel.Location = new System.Drawing.Point(80, 27);
            this.tbLabel.Name = "tbLabel";
            this.tbLabel.Size = new System.Drawing.Size(100, 20);
            this.tbLabel.TabIndex = 1;
            this.tbLabel.TextChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(232, 82);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(43, 13);
            label4.TabIndex = 5;
            label4.Text = "Length:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(22, 54);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(21, 13);
            label2.TabIndex = 2;
            label2.Text = "ID:";
            // 
            // nudId
            // 
            this.nudId.Hexadecimal = true;
            this.nudId.Location = new System.Drawing.Point(80, 53);
            this.nudId.Maximum = new decimal(new int[] {
            536870911,
            0,
            0,
            0});
            this.nudId.Name = "nudId";
            this.nudId.Size = new System.Drawing.Size(100, 20);
            this.nudId.TabIndex = 2;
            this.nudId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudId.ValueChanged += new System.EventHandler(this.onUIChanged);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(22, 82);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(32, 13);
            label3.TabIndex = 0;
            label3.Text = "Start:";
            // 
            // CANSendCfgDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Buttons = GardeVik.DialogForm.ButtonsType.Help;
            this.ClientSize = new System.Drawing.Size(788, 512);
            this.Controls.Add(pnlMain);
            this.DescriptionText = "Check messages in the \'defined messages\' box to get them working.";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HeaderText = "Configure CAN messages to be sent on the CAN Bus.";
            this.Name = "CANSendCfgDlg";
            this.ShowFooter = true;
            this.ShowHeader = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CAN send configuration";
            this.ButtonClicked += new System.EventHandler(this.CANSendCfgDlg_ButtonClicked);
            this.Controls.SetChildIndex(pnlMain, 0);
            pnlMain.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            gbDefined.ResumeLayout(false);
            this.gbMessage.ResumeLayout(false);
            gbValue.ResumeLayout(false);
            gbValue.PerformLayout();
            this.pnlFixedValue.ResumeLayout(false);
            this.pnlFixedValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
            this.pnlVariableValue.ResumeLayout(false);
            this.pnlVariableValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVariableOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVariableFactor)).EndInit();
            this.pnlEndianess.ResumeLayout(false);
            this.pnlEndianess.PerformLayout();
            gbData.ResumeLayout(false);
            gbData.PerformLayout();
            this.pnlBitOrByte.ResumeLayout(false);
            this.pnlBitOrByte.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudId)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.GroupBox gbMessage;
        private System.Windows.Forms.TextBox tbLabel;
        private GardeVik.MSRNumericUpDown nudId;
        private System.Windows.Forms.ComboBox cbLength;
        private GraphicalCanControl ctrlCanCfg;
        private System.Windows.Forms.ComboBox cbStart;
        private System.Windows.Forms.ComboBox cbCtrVal;
        private System.Windows.Forms.ComboBox cbRowCtr;
        private System.Windows.Forms.RadioButton rbLittleEndian;
        private System.Windows.Forms.RadioButton rbBigEndian;
        private System.Windows.Forms.ComboBox cbTiming;
        private GardeVik.MSRNumericUpDown nudValue;
        private System.Windows.Forms.ComboBox cbValue;
        private RaceCon.GuiLayer.MSRListView lvDefinedMessages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ComboBox cbVariableValueTpe;
        private System.Windows.Forms.Panel pnlVariableValue;
        private GardeVik.MSRNumericUpDown nudVariableOffset;
        private GardeVik.MSRNumericUpDown nudVariableFactor;
        private System.Windows.Forms.Panel pnlFixedValue;
        private System.Windows.Forms.CheckBox cbExtendedId;
        private System.Windows.Forms.Panel pnlEndianess;
        private System.Windows.Forms.Panel pnlBitOrByte;
        private System.Windows.Forms.RadioButton rbByte;
        private System.Windows.Forms.RadioButton rbBit;
    }
}
