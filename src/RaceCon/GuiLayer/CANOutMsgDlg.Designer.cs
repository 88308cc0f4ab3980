namespace RaceCon.GuiLayer
{
    partial class CANOutMsgDlg
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.GroupBox gbSignals;
            System.Windows.Forms.GroupBox gbLayout;
            System.Windows.Forms.Panel pnlLayout;
            System.Windows.Forms.TableLayoutPanel tlpSignal;
            System.Windows.Forms.Label label20;
            System.Windows.Forms.Label label21;
            System.Windows.Forms.Label label22;
            System.Windows.Forms.TableLayoutPanel tlpMux;
            System.Windows.Forms.Label label24;
            System.Windows.Forms.Label label23;
            this.btnAdd = new wyDay.Controls.SplitButton();
            this.cmsAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAddConst = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddCnt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddMux = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lbSignals = new RaceCon.GuiLayer.CANBaseMsgDlg.SignalsListBox();
            this.ctrlMsg = new GardeVik.CANMsgCtrl();
            this.pnlCfg = new System.Windows.Forms.Panel();
            this.cmbRepresentation = new System.Windows.Forms.ComboBox();
            this.cmbEndian = new System.Windows.Forms.ComboBox();
            this.gbMux = new GardeVik.CheckGroupBox();
            this.nudMuxValue = new GardeVik.NumericUpDownEx();
            this.nudStart = new System.Windows.Forms.NumericUpDown();
            this.nudLen = new System.Windows.Forms.NumericUpDown();
            this.lblFrameType = new System.Windows.Forms.Label();
            this.gbSignal = new System.Windows.Forms.GroupBox();
            this.page2 = new System.Windows.Forms.TableLayoutPanel();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.nudId = new RaceCon.GuiLayer.CANBaseMsgDlg.ExNumericUpDown();
            this.tbName = new GardeVik.MSRTextBox();
            this.cmbTrigger = new GardeVik.ComboBoxEdit();
            this.chkExtended = new System.Windows.Forms.CheckBox();
            this.cmbGrid = new System.Windows.Forms.ComboBox();
            this.lblTrigger = new System.Windows.Forms.Label();
            this.lblDLCU = new System.Windows.Forms.Label();
            this.cmbDLC = new System.Windows.Forms.ComboBox();
            this.lblDLC = new System.Windows.Forms.Label();
            this.cmbEdge = new System.Windows.Forms.ComboBox();
            this.page1 = new System.Windows.Forms.TableLayoutPanel();
            this.cmbBus = new GardeVik.ComboBoxImage();
            this.cmbFrameType = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            gbSignals = new System.Windows.Forms.GroupBox();
            var tlpSignals = new System.Windows.Forms.TableLayoutPanel();
            gbLayout = new System.Windows.Forms.GroupBox();
            pnlLayout = new System.Windows.Forms.Panel();
            tlpSignal = new System.Windows.Forms.TableLayoutPanel();
            label20 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            tlpMux = new System.Windows.Forms.TableLayoutPanel();
            label24 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.epr)).BeginInit();
            gbSignals.SuspendLayout();
            tlpSignals.SuspendLayout();
            this.cmsAdd.SuspendLayout();
            gbLayout.SuspendLayout();
            pnlLayout.SuspendLayout();
            tlpSignal.SuspendLayout();
            this.gbMux.SuspendLayout();
            tlpMux.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMuxValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLen)).BeginInit();
            this.gbSignal.SuspendLayout();
            this.page2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudId)).BeginInit();
            this.page1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 458);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            label3.Location = new System.Drawing.Point(13, 90);
            label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(46, 13);
            label3.TabIndex = 7;
            label3.Text = "CAN &ID:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(13, 143);
            label5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(29, 13);
            label5.TabIndex = 14;
            label5.Text = "&Grid:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(13, 11);
            label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 13);
            label1.TabIndex = 0;
            label1.Text = "&Name:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(13, 37);
            label2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(63, 13);
            label2.TabIndex = 2;
            label2.Text = "&Description:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(174, 90);
            label4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(24, 13);
            label4.TabIndex = 9;
            label4.Text = "hex";
            // 
            // gbSignals
            // 
            gbSignals.Controls.Add(tlpSignals);
            gbSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            gbSignals.Location = new System.Drawing.Point(13, 9);
            gbSignals.Name = "gbSignals";
            gbSignals.Size = new System.Drawing.Size(182, 426);
            gbSignals.TabIndex = 0;
            gbSignals.TabStop = false;
            gbSignals.Text = "Signals";
            // 
            // tlpSignals
            // 
            tlpSignals.AutoSize = true;
            tlpSignals.ColumnCount = 2;
            tlpSignals.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            tlpSignals.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSignals.Controls.Add(this.btnAdd, 0, 0);
            tlpSignals.Controls.Add(this.btnRemove, 1, 0);
            tlpSignals.Controls.Add(this.lbSignals, 0, 1);
            tlpSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpSignals.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpSignals.Location = new System.Drawing.Point(3, 16);
            tlpSignals.Name = "tlpSignals";
            tlpSignals.RowCount = 2;
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignals.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSignals.Size = new System.Drawing.Size(176, 407);
            tlpSignals.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.ContextMenuStrip = this.cmsAdd;
            this.btnAdd.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(3, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(114, 23);
            this.btnAdd.SplitMenuStrip = this.cmsAdd;
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "&Add Channel";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cmsAdd
            // 
            this.cmsAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddConst,
            this.tsmiAddCnt,
            this.tsmiAddCheck,
            this.tsmiAddMux});
            this.cmsAdd.Name = "cmsAdd";
            this.cmsAdd.Size = new System.Drawing.Size(160, 92);
            this.cmsAdd.Opening += new System.ComponentModel.CancelEventHandler(this.cmsAdd_Opening);
            // 
            // tsmiAddConst
            // 
            this.tsmiAddConst.Name = "tsmiAddConst";
            this.tsmiAddConst.Size = new System.Drawing.Size(159, 22);
            this.tsmiAddConst.Text = "Add Constant";
            this.tsmiAddConst.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tsmiAddCnt
            // 
            this.tsmiAddCnt.Name = "tsmiAddCnt";
            this.tsmiAddCnt.Size = new System.Drawing.Size(159, 22);
            this.tsmiAddCnt.Text = "Add Counter";
            this.tsmiAddCnt.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tsmiAddCheck
            // 
            this.tsmiAddCheck.Name = "tsmiAddCheck";
            this.tsmiAddCheck.Size = new System.Drawing.Size(159, 22);
            this.tsmiAddCheck.Text = "Add Checksum";
            this.tsmiAddCheck.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tsmiAddMux
            // 
            this.tsmiAddMux.Name = "tsmiAddMux";
            this.tsmiAddMux.Size = new System.Drawing.Size(159, 22);
            this.tsmiAddMux.Text = "Add Multiplexer";
            this.tsmiAddMux.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.AutoSize = true;
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(123, 3);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(50, 23);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lbSignals
            // 
            this.lbSignals.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tlpSignals.SetColumnSpan(this.lbSignals, 2);
            this.lbSignals.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbSignals.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbSignals.HorizontalScrollbar = true;
            this.lbSignals.IntegralHeight = false;
            this.lbSignals.ItemHeight = 17;
            this.lbSignals.Location = new System.Drawing.Point(3, 32);
            this.lbSignals.Name = "lbSignals";
            this.lbSignals.Size = new System.Drawing.Size(170, 372);
            this.lbSignals.TabIndex = 2;
            this.lbSignals.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbSignals_DrawItem);
            this.lbSignals.SelectedIndexChanged += new System.EventHandler(this.lbSignals_SelectedIndexChanged);
            // 
            // gbLayout
            // 
            tlpSignal.SetColumnSpan(gbLayout, 3);
            gbLayout.Controls.Add(pnlLayout);
            gbLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            gbLayout.Location = new System.Drawing.Point(3, 209);
            gbLayout.Name = "gbLayout";
            gbLayout.Padding = new System.Windows.Forms.Padding(0);
            gbLayout.Size = new System.Drawing.Size(421, 195);
            gbLayout.TabIndex = 10;
            gbLayout.TabStop = false;
            gbLayout.Text = "Layout";
            // 
            // pnlLayout
            // 
            pnlLayout.AutoScroll = true;
            pnlLayout.Controls.Add(this.ctrlMsg);
            pnlLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlLayout.Location = new System.Drawing.Point(0, 13);
            pnlLayout.Name = "pnlLayout";
            pnlLayout.Size = new System.Drawing.Size(421, 182);
            pnlLayout.TabIndex = 0;
            // 
            // ctrlMsg
            // 
            this.ctrlMsg.AllowDrop = true;
            this.ctrlMsg.Location = new System.Drawing.Point(0, 0);
            this.ctrlMsg.Name = "ctrlMsg";
            this.ctrlMsg.Size = new System.Drawing.Size(404, 281);
            this.ctrlMsg.TabIndex = 0;
            this.ctrlMsg.SignalChanged += new System.EventHandler<GardeVik.CANMsgCtrl.SignalEventArgs>(this.ctrlMsg_SignalChanged);
            this.ctrlMsg.SignalSelected += new System.EventHandler<GardeVik.CANMsgCtrl.SignalEventArgs>(this.ctrlMsg_SignalSelected);
            this.ctrlMsg.TooltipTextNeeded += new System.EventHandler<GardeVik.CANMsgCtrl.TooltipEventArgs>(this.ctrlMsg_TooltipTextNeeded);
            this.ctrlMsg.OverlappedChanged += new System.EventHandler<System.EventArgs>(this.ctrlMsg_OverlappedChanged);
            // 
            // tlpSignal
            // 
            tlpSignal.ColumnCount = 3;
            tlpSignal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpSignal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSignal.Controls.Add(this.pnlCfg, 2, 0);
            tlpSignal.Controls.Add(label20, 0, 0);
            tlpSignal.Controls.Add(this.cmbRepresentation, 1, 0);
            tlpSignal.Controls.Add(gbLayout, 0, 5);
            tlpSignal.Controls.Add(label21, 0, 1);
            tlpSignal.Controls.Add(this.cmbEndian, 1, 1);
            tlpSignal.Controls.Add(label22, 0, 2);
            tlpSignal.Controls.Add(this.gbMux, 0, 4);
            tlpSignal.Controls.Add(this.nudStart, 1, 2);
            tlpSignal.Controls.Add(label23, 0, 3);
            tlpSignal.Controls.Add(this.nudLen, 1, 3);
            tlpSignal.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpSignal.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpSignal.Location = new System.Drawing.Point(3, 16);
            tlpSignal.Name = "tlpSignal";
            tlpSignal.RowCount = 6;
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            tlpSignal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpSignal.Size = new System.Drawing.Size(427, 407);
            tlpSignal.TabIndex = 0;
            // 
            // pnlCfg
            // 
            this.pnlCfg.AutoScroll = true;
            this.pnlCfg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCfg.Location = new System.Drawing.Point(189, 3);
            this.pnlCfg.Name = "pnlCfg";
            tlpSignal.SetRowSpan(this.pnlCfg, 5);
            this.pnlCfg.Size = new System.Drawing.Size(235, 200);
            this.pnlCfg.TabIndex = 0;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(3, 5);
            label20.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(82, 13);
            label20.TabIndex = 0;
            label20.Text = "Re&presentation:";
            // 
            // cmbRepresentation
            // 
            this.cmbRepresentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRepresentation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbRepresentation.FormattingEnabled = true;
            this.cmbRepresentation.Location = new System.Drawing.Point(91, 3);
            this.cmbRepresentation.Name = "cmbRepresentation";
            this.cmbRepresentation.Size = new System.Drawing.Size(92, 21);
            this.cmbRepresentation.TabIndex = 1;
            this.cmbRepresentation.SelectionChangeCommitted += new System.EventHandler(this.cmbRepresentation_SelectionChangeCommitted);
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(3, 32);
            label21.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(65, 13);
            label21.TabIndex = 3;
            label21.Text = "&Endianness:";
            // 
            // cmbEndian
            // 
            this.cmbEndian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEndian.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbEndian.FormattingEnabled = true;
            this.cmbEndian.Location = new System.Drawing.Point(91, 30);
            this.cmbEndian.Name = "cmbEndian";
            this.cmbEndian.Size = new System.Drawing.Size(92, 21);
            this.cmbEndian.TabIndex = 4;
            this.cmbEndian.SelectionChangeCommitted += new System.EventHandler(this.UpdateMessageView);
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(3, 59);
            label22.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(32, 13);
            label22.TabIndex = 5;
            label22.Text = "&Start:";
            // 
            // gbMux
            // 
            this.gbMux.AutoSize = true;
            this.gbMux.Checked = false;
            tlpSignal.SetColumnSpan(this.gbMux, 2);
            this.gbMux.Controls.Add(tlpMux);
            this.gbMux.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbMux.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbMux.Location = new System.Drawing.Point(3, 109);
            this.gbMux.Name = "gbMux";
            this.gbMux.Size = new System.Drawing.Size(180, 45);
            this.gbMux.TabIndex = 9;
            this.gbMux.TabStop = false;
            this.gbMux.Text = "Use Multiplexer";
            this.gbMux.CheckedChanged += new System.EventHandler(this.mux_Changed);
            // 
            // tlpMux
            // 
            tlpMux.AutoSize = true;
            tlpMux.ColumnCount = 2;
            tlpMux.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMux.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMux.Controls.Add(label24, 0, 0);
            tlpMux.Controls.Add(this.nudMuxValue, 1, 0);
            tlpMux.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMux.Location = new System.Drawing.Point(3, 16);
            tlpMux.Name = "tlpMux";
            tlpMux.RowCount = 1;
            tlpMux.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMux.Size = new System.Drawing.Size(174, 26);
            tlpMux.TabIndex = 0;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(3, 0);
            label24.Name = "label24";
            label24.Padding = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label24.Size = new System.Drawing.Size(43, 18);
            label24.TabIndex = 0;
            label24.Text = "&Value:";
            // 
            // nudMuxValue
            // 
            this.nudMuxValue.GroupMouseWheelNotifications = true;
            this.nudMuxValue.Location = new System.Drawing.Point(52, 3);
            this.nudMuxValue.Name = "nudMuxValue";
            this.nudMuxValue.Size = new System.Drawing.Size(91, 20);
            this.nudMuxValue.TabIndex = 1;
            this.nudMuxValue.ValueChanged += new System.EventHandler(this.mux_Changed);
            // 
            // nudStart
            // 
            this.nudStart.Location = new System.Drawing.Point(91, 57);
            this.nudStart.Name = "nudStart";
            this.nudStart.Size = new System.Drawing.Size(92, 20);
            this.nudStart.TabIndex = 6;
            this.nudStart.ValueChanged += new System.EventHandler(this.nudStart_ValueChanged);
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(3, 85);
            label23.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(43, 13);
            label23.TabIndex = 7;
            label23.Text = "&Length:";
            // 
            // nudLen
            // 
            this.nudLen.Location = new System.Drawing.Point(91, 83);
            this.nudLen.Name = "nudLen";
            this.nudLen.Size = new System.Drawing.Size(92, 20);
            this.nudLen.TabIndex = 8;
            this.nudLen.ValueChanged += new System.EventHandler(this.nudLen_ValueChanged);
            // 
            // lblFrameType
            // 
            this.lblFrameType.AutoSize = true;
            this.lblFrameType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblFrameType.Location = new System.Drawing.Point(13, 63);
            this.lblFrameType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblFrameType.Name = "lblFrameType";
            this.lblFrameType.Size = new System.Drawing.Size(34, 13);
            this.lblFrameType.TabIndex = 5;
            this.lblFrameType.Text = "&Type:";
            // 
            // gbSignal
            // 
            this.gbSignal.Controls.Add(tlpSignal);
            this.gbSignal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSignal.Location = new System.Drawing.Point(201, 9);
            this.gbSignal.Name = "gbSignal";
            this.gbSignal.Size = new System.Drawing.Size(433, 426);
            this.gbSignal.TabIndex = 1;
            this.gbSignal.TabStop = false;
            this.gbSignal.Text = "Signal configuration";
            // 
            // page2
            // 
            this.page2.ColumnCount = 2;
            this.page2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.page2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.page2.Controls.Add(gbSignals, 0, 0);
            this.page2.Controls.Add(this.gbSignal, 1, 0);
            this.page2.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.page2.Location = new System.Drawing.Point(313, 3);
            this.page2.Name = "page2";
            this.page2.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.page2.RowCount = 1;
            this.page2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.page2.Size = new System.Drawing.Size(647, 444);
            this.page2.TabIndex = 1;
            // 
            // tbDescription
            // 
            this.page1.SetColumnSpan(this.tbDescription, 4);
            this.tbDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbDescription.Location = new System.Drawing.Point(82, 35);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(209, 20);
            this.tbDescription.TabIndex = 3;
            // 
            // nudId
            // 
            this.nudId.Hexadecimal = true;
            this.nudId.Location = new System.Drawing.Point(82, 88);
            this.nudId.Name = "nudId";
            this.nudId.Size = new System.Drawing.Size(86, 20);
            this.nudId.TabIndex = 8;
            this.nudId.ValueChanged += new System.EventHandler(this.Id_Changed);
            // 
            // tbName
            // 
            this.page1.SetColumnSpan(this.tbName, 4);
            this.tbName.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbName.Location = new System.Drawing.Point(82, 9);
            this.tbName.Name = "tbName";
            this.tbName.PromptText = "Please enter a CAN-Out message name";
            this.tbName.Size = new System.Drawing.Size(209, 20);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // cmbTrigger
            // 
            this.cmbTrigger.BackColor = System.Drawing.Color.Transparent;
            this.page1.SetColumnSpan(this.cmbTrigger, 3);
            this.cmbTrigger.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbTrigger.Enabled = false;
            this.cmbTrigger.Location = new System.Drawing.Point(82, 168);
            this.cmbTrigger.MnemonicControl = null;
            this.cmbTrigger.Name = "cmbTrigger";
            this.cmbTrigger.Size = new System.Drawing.Size(60, 21);
            this.cmbTrigger.TabIndex = 17;
            this.cmbTrigger.EditButton_Clicked += new System.EventHandler(this.cmbTrigger_EditButtonClicked);
            this.cmbTrigger.ValueChanged += new System.EventHandler(this.cmbGrid_SelectionChangeCommitted);
            this.cmbTrigger.DropDown += new System.EventHandler(this.cmbTrigger_DropDown);
            // 
            // chkExtended
            // 
            this.chkExtended.AutoSize = true;
            this.chkExtended.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkExtended.Location = new System.Drawing.Point(212, 88);
            this.chkExtended.Name = "chkExtended";
            this.chkExtended.Size = new System.Drawing.Size(1, 18);
            this.chkExtended.TabIndex = 10;
            this.chkExtended.Text = "E&xtended";
            this.chkExtended.UseVisualStyleBackColor = true;
            this.chkExtended.CheckedChanged += new System.EventHandler(this.Id_Changed);
            // 
            // cmbGrid
            // 
            this.page1.SetColumnSpan(this.cmbGrid, 4);
            this.cmbGrid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGrid.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbGrid.FormattingEnabled = true;
            this.cmbGrid.Location = new System.Drawing.Point(82, 141);
            this.cmbGrid.Name = "cmbGrid";
            this.cmbGrid.Size = new System.Drawing.Size(106, 21);
            this.cmbGrid.TabIndex = 15;
            this.cmbGrid.SelectionChangeCommitted += new System.EventHandler(this.cmbGrid_SelectionChangeCommitted);
            // 
            // lblTrigger
            // 
            this.lblTrigger.AutoSize = true;
            this.lblTrigger.Enabled = false;
            this.lblTrigger.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTrigger.Location = new System.Drawing.Point(13, 170);
            this.lblTrigger.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblTrigger.Name = "lblTrigger";
            this.lblTrigger.Size = new System.Drawing.Size(43, 13);
            this.lblTrigger.TabIndex = 16;
            this.lblTrigger.Text = "&Trigger:";
            // 
            // lblDLCU
            // 
            this.lblDLCU.AutoSize = true;
            this.lblDLCU.Location = new System.Drawing.Point(174, 116);
            this.lblDLCU.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblDLCU.Name = "lblDLCU";
            this.lblDLCU.Size = new System.Drawing.Size(32, 13);
            this.lblDLCU.TabIndex = 13;
            this.lblDLCU.Text = "bytes";
            // 
            // cmbDLC
            // 
            this.cmbDLC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDLC.Location = new System.Drawing.Point(82, 114);
            this.cmbDLC.Name = "cmbDLC";
            this.cmbDLC.Size = new System.Drawing.Size(86, 21);
            this.cmbDLC.TabIndex = 12;
            // 
            // lblDLC
            // 
            this.lblDLC.AutoSize = true;
            this.lblDLC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblDLC.Location = new System.Drawing.Point(13, 116);
            this.lblDLC.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblDLC.Name = "lblDLC";
            this.lblDLC.Size = new System.Drawing.Size(31, 13);
            this.lblDLC.TabIndex = 11;
            this.lblDLC.Text = "D&LC:";
            // 
            // cmbEdge
            // 
            this.cmbEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEdge.Enabled = false;
            this.cmbEdge.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbEdge.Location = new System.Drawing.Point(148, 168);
            this.cmbEdge.Name = "cmbEdge";
            this.cmbEdge.Size = new System.Drawing.Size(143, 21);
            this.cmbEdge.TabIndex = 18;
            // 
            // page1
            // 
            this.page1.ColumnCount = 5;
            this.page1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.page1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.page1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.page1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.page1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.page1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.page1.Controls.Add(this.cmbBus, 0, 2);
            this.page1.Controls.Add(this.cmbFrameType, 1, 3);
            this.page1.Controls.Add(this.lblFrameType, 0, 3);
            this.page1.Controls.Add(label1, 0, 0);
            this.page1.Controls.Add(this.tbName, 1, 0);
            this.page1.Controls.Add(label2, 0, 1);
            this.page1.Controls.Add(this.cmbGrid, 1, 6);
            this.page1.Controls.Add(label5, 0, 6);
            this.page1.Controls.Add(this.lblDLCU, 2, 5);
            this.page1.Controls.Add(this.tbDescription, 1, 1);
            this.page1.Controls.Add(this.cmbDLC, 1, 5);
            this.page1.Controls.Add(this.lblDLC, 0, 5);
            this.page1.Controls.Add(this.lblTrigger, 0, 7);
            this.page1.Controls.Add(this.cmbTrigger, 1, 7);
            this.page1.Controls.Add(this.cmbEdge, 4, 7);
            this.page1.Controls.Add(label3, 0, 4);
            this.page1.Controls.Add(this.nudId, 1, 4);
            this.page1.Controls.Add(label4, 2, 4);
            this.page1.Controls.Add(this.chkExtended, 3, 4);
            // rows may grow: Mono's error provider puts its icon into the table of the control it marks
            this.page1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddRows;
            this.page1.Location = new System.Drawing.Point(3, 3);
            this.page1.Name = "page1";
            this.page1.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.page1.RowCount = 8;
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.page1.Size = new System.Drawing.Size(304, 228);
            this.page1.TabIndex = 0;
            // 
            // cmbBus
            // 
            this.page1.SetColumnSpan(this.cmbBus, 5);
            this.cmbBus.SelectionChangeCommitted += new System.EventHandler(this.cmbBus_SelectionChangeCommitted);
            this.cmbBus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBus.FormattingEnabled = true;
            this.cmbBus.Location = new System.Drawing.Point(13, 61);
            this.cmbBus.Name = "cmbBus";
            this.cmbBus.Size = new System.Drawing.Size(155, 21);
            this.cmbBus.TabIndex = 4;
            // 
            // cmbFrameType
            // 
            this.page1.SetColumnSpan(this.cmbFrameType, 4);
            this.cmbFrameType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFrameType.FormattingEnabled = true;
            this.cmbFrameType.Location = new System.Drawing.Point(82, 88);
            this.cmbFrameType.Name = "cmbFrameType";
            this.cmbFrameType.Size = new System.Drawing.Size(106, 21);
            this.cmbFrameType.TabIndex = 6;
            this.cmbFrameType.SelectionChangeCommitted += new System.EventHandler(this.cmbFrameType_SelectionChangeCommitted);
            // 
            // CANOutMsgDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Buttons = GardeVik.DialogForm.ButtonsType.Cancel | GardeVik.DialogForm.ButtonsType.Previous | GardeVik.DialogForm.ButtonsType.Next | GardeVik.DialogForm.ButtonsType.OK;
            this.ClientSize = new System.Drawing.Size(970, 511);
            this.Controls.Add(this.page1);
            this.Controls.Add(this.page2);
            this.HeaderText = "";
            this.MaximizeBox = true;
            this.Name = "CANOutMsgDlg";
            this.ShowHeader = false;
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.page2, 0);
            this.Controls.SetChildIndex(this.page1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.epr)).EndInit();
            gbSignals.ResumeLayout(false);
            gbSignals.PerformLayout();
            tlpSignals.ResumeLayout(false);
            tlpSignals.PerformLayout();
            this.cmsAdd.ResumeLayout(false);
            gbLayout.ResumeLayout(false);
            pnlLayout.ResumeLayout(false);
            tlpSignal.ResumeLayout(false);
            tlpSignal.PerformLayout();
            this.gbMux.ResumeLayout(false);
            this.gbMux.PerformLayout();
            tlpMux.ResumeLayout(false);
            tlpMux.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMuxValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLen)).EndInit();
            this.gbSignal.ResumeLayout(false);
            this.page2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudId)).EndInit();
            this.page1.ResumeLayout(false);
            this.page1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbDescription;
        private GardeVik.MSRTextBox tbName;
        private System.Windows.Forms.CheckBox chkExtended;
        private RaceCon.GuiLayer.CANBaseMsgDlg.ExNumericUpDown nudId;
        private System.Windows.Forms.ComboBox cmbGrid;
        private GardeVik.ComboBoxEdit cmbTrigger;
        private System.Windows.Forms.ComboBox cmbEdge;
        private System.Windows.Forms.Label lblDLC;
        private System.Windows.Forms.ComboBox cmbDLC;
        private System.Windows.Forms.Label lblDLCU;
        private System.Windows.Forms.Label lblTrigger;
        private System.Windows.Forms.TableLayoutPanel page1;
        private System.Windows.Forms.TableLayoutPanel page2;
        private System.Windows.Forms.Button btnRemove;
        private GardeVik.CANMsgCtrl ctrlMsg;
        private wyDay.Controls.SplitButton btnAdd;
        private System.Windows.Forms.ContextMenuStrip cmsAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddConst;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddCnt;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddCheck;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddMux;
        private RaceCon.GuiLayer.CANBaseMsgDlg.SignalsListBox lbSignals;
        private System.Windows.Forms.ComboBox cmbRepresentation;
        private System.Windows.Forms.ComboBox cmbEndian;
        private System.Windows.Forms.NumericUpDown nudStart;
        private System.Windows.Forms.NumericUpDown nudLen;
        private GardeVik.CheckGroupBox gbMux;
        private GardeVik.NumericUpDownEx nudMuxValue;
        private System.Windows.Forms.GroupBox gbSignal;
        private System.Windows.Forms.ComboBox cmbFrameType;
        private System.Windows.Forms.Panel pnlCfg;
        private System.Windows.Forms.Label lblFrameType;
        private GardeVik.ComboBoxImage cmbBus;
    }
}
