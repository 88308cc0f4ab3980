namespace RaceCon.GuiLayer
{
	partial class QuarterSuspensionPowerSupplySheet
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private GardeVik.HeaderPanel pnlHeader;
		private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
		private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
		private GardeVik.MSRToolStrip miniToolStrip;
		private System.Windows.Forms.ToolStripButton tsbAddMacro;
		private System.Windows.Forms.ToolStripButton tsbEditMacro;
		private System.Windows.Forms.ToolStripButton tsbDeleteMacro;
		private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
		private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
		private System.Windows.Forms.ToolStripContentPanel ContentPanel;
		private GardeVik.MSRToolStrip tsMain;

		private RaceCon.Model.Devices.Platform platformDevice => BoxElement as RaceCon.Model.Devices.Platform;
		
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


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlHeader = new GardeVik.HeaderPanel();
			this.tblLayout = new GardeVik.DoubleBufferedTableLayout();
			this.chkActivePwrSply6 = new System.Windows.Forms.CheckBox();
			this.chkActivePwrSply5 = new System.Windows.Forms.CheckBox();
			this.chkActivePwrSply4 = new System.Windows.Forms.CheckBox();
			this.chkActivePwrSply3 = new System.Windows.Forms.CheckBox();
			this.chkActivePwrSply2 = new System.Windows.Forms.CheckBox();
			this.cmbcondPowSply1 = new GardeVik.ComboBoxEdit();
			this.cmbcondPowSply2 = new GardeVik.ComboBoxEdit();
			this.cmbcondPowSply3 = new GardeVik.ComboBoxEdit();
			this.cmbcondPowSply4 = new GardeVik.ComboBoxEdit();
			this.cmbcondPowSply5 = new GardeVik.ComboBoxEdit();
			this.cmbcondPowSply6 = new GardeVik.ComboBoxEdit();
			this.chkActivePwrSply1 = new System.Windows.Forms.CheckBox();
			this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.miniToolStrip = new GardeVik.MSRToolStrip();
			this.tsbAddMacro = new System.Windows.Forms.ToolStripButton();
			this.tsbEditMacro = new System.Windows.Forms.ToolStripButton();
			this.tsbDeleteMacro = new System.Windows.Forms.ToolStripButton();
			this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
			this.tsMain = new GardeVik.MSRToolStrip();
			System.Windows.Forms.Label lblClmName = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblClmCondition = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblClmDefault = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPwrSply1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPwrSply2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPwrSply3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPwrSply4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPwrSply5 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label lblPwrSply6 = new System.Windows.Forms.Label();
			this.pnlHeader.SuspendLayout();
			this.tblLayout.SuspendLayout();
			this.tsMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblClmName
			// 
			lblClmName.BackColor = System.Drawing.SystemColors.ControlDark;
			lblClmName.Dock = System.Windows.Forms.DockStyle.Top;
			lblClmName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			lblClmName.Location = new System.Drawing.Point(1, 1);
			lblClmName.Margin = new System.Windows.Forms.Padding(0);
			lblClmName.Name = "lblClmName";
			lblClmName.Size = new System.Drawing.Size(100, 20);
			lblClmName.TabIndex = 0;
			lblClmName.Text = "Name";
			lblClmName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblClmCondition
			// 
			lblClmCondition.BackColor = System.Drawing.SystemColors.ControlDark;
			lblClmCondition.Dock = System.Windows.Forms.DockStyle.Top;
			lblClmCondition.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			lblClmCondition.Location = new System.Drawing.Point(102, 1);
			lblClmCondition.Margin = new System.Windows.Forms.Padding(0);
			lblClmCondition.Name = "lblClmCondition";
			lblClmCondition.Size = new System.Drawing.Size(234, 20);
			lblClmCondition.TabIndex = 1;
			lblClmCondition.Text = "Condition";
			lblClmCondition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblClmDefault
			// 
			lblClmDefault.BackColor = System.Drawing.SystemColors.ControlDark;
			lblClmDefault.Dock = System.Windows.Forms.DockStyle.Top;
			lblClmDefault.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			lblClmDefault.Location = new System.Drawing.Point(337, 1);
			lblClmDefault.Margin = new System.Windows.Forms.Padding(0);
			lblClmDefault.Name = "lblClmDefault";
			lblClmDefault.Size = new System.Drawing.Size(67, 20);
			lblClmDefault.TabIndex = 2;
			lblClmDefault.Text = "Default";
			lblClmDefault.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPwrSply1
			// 
			lblPwrSply1.AutoSize = true;
			lblPwrSply1.Dock = System.Windows.Forms.DockStyle.Top;
			lblPwrSply1.Location = new System.Drawing.Point(7, 34);
			lblPwrSply1.Margin = new System.Windows.Forms.Padding(6, 12, 0, 0);
			lblPwrSply1.Name = "lblPwrSply1";
			lblPwrSply1.Size = new System.Drawing.Size(94, 13);
			lblPwrSply1.TabIndex = 3;
			lblPwrSply1.Text = "Power Supply 1";
			// 
			// lblPwrSply2
			// 
			lblPwrSply2.AutoSize = true;
			lblPwrSply2.Dock = System.Windows.Forms.DockStyle.Top;
			lblPwrSply2.Location = new System.Drawing.Point(7, 75);
			lblPwrSply2.Margin = new System.Windows.Forms.Padding(6, 12, 0, 0);
			lblPwrSply2.Name = "lblPwrSply2";
			lblPwrSply2.Size = new System.Drawing.Size(94, 13);
			lblPwrSply2.TabIndex = 6;
			lblPwrSply2.Text = "Power Supply 2";
			// 
			// lblPwrSply3
			// 
			lblPwrSply3.AutoSize = true;
			lblPwrSply3.Dock = System.Windows.Forms.DockStyle.Top;
			lblPwrSply3.Location = new System.Drawing.Point(7, 116);
			lblPwrSply3.Margin = new System.Windows.Forms.Padding(6, 12, 0, 0);
			lblPwrSply3.Name = "lblPwrSply3";
			lblPwrSply3.Size = new System.Drawing.Size(94, 13);
			lblPwrSply3.TabIndex = 9;
			lblPwrSply3.Text = "Power Supply 3";
			// 
			// lblPwrSply4
			// 
			lblPwrSply4.AutoSize = true;
			lblPwrSply4.Dock = System.Windows.Forms.DockStyle.Top;
			lblPwrSply4.Location = new System.Drawing.Point(7, 157);
			lblPwrSply4.Margin = new System.Windows.Forms.Padding(6, 12, 0, 0);
			lblPwrSply4.Name = "lblPwrSply4";
			lblPwrSply4.Size = new System.Drawing.Size(94, 13);
			lblPwrSply4.TabIndex = 12;
			lblPwrSply4.Text = "Power Supply 4";
			// 
			// lblPwrSply5
			// 
			lblPwrSply5.AutoSize = true;
			lblPwrSply5.Dock = System.Windows.Forms.DockStyle.Top;
			lblPwrSply5.Location = new System.Drawing.Point(7, 198);
			lblPwrSply5.Margin = new System.Windows.Forms.Padding(6, 12, 0, 0);
			lblPwrSply5.Name = "lblPwrSply5";
			lblPwrSply5.Size = new System.Drawing.Size(94, 13);
			lblPwrSply5.TabIndex = 15;
			lblPwrSply5.Text = "Power Supply 5";
			// 
			// lblPwrSply6
			// 
			lblPwrSply6.AutoSize = true;
			lblPwrSply6.Dock = System.Windows.Forms.DockStyle.Top;
			lblPwrSply6.Location = new System.Drawing.Point(7, 239);
			lblPwrSply6.Margin = new System.Windows.Forms.Padding(6, 12, 0, 0);
			lblPwrSply6.Name = "lblPwrSply6";
			lblPwrSply6.Size = new System.Drawing.Size(94, 13);
			lblPwrSply6.TabIndex = 18;
			lblPwrSply6.Text = "Power Supply 6";
			// 
			// pnlHeader
			// 
			this.pnlHeader.Controls.Add(this.tblLayout);
			this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlHeader.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new System.Drawing.Size(405, 299);
			this.pnlHeader.TabIndex = 0;
			// 
			// tblLayout
			// 
			this.tblLayout.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.tblLayout.ColumnCount = 3;
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblLayout.Controls.Add(this.chkActivePwrSply6, 2, 6);
			this.tblLayout.Controls.Add(this.chkActivePwrSply5, 2, 5);
			this.tblLayout.Controls.Add(this.chkActivePwrSply4, 2, 4);
			this.tblLayout.Controls.Add(this.chkActivePwrSply3, 2, 3);
			this.tblLayout.Controls.Add(this.chkActivePwrSply2, 2, 2);
			this.tblLayout.Controls.Add(this.cmbcondPowSply1, 1, 1);
			this.tblLayout.Controls.Add(lblClmName, 0, 0);
			this.tblLayout.Controls.Add(lblClmCondition, 1, 0);
			this.tblLayout.Controls.Add(lblClmDefault, 2, 0);
			this.tblLayout.Controls.Add(lblPwrSply1, 0, 1);
			this.tblLayout.Controls.Add(lblPwrSply2, 0, 2);
			this.tblLayout.Controls.Add(lblPwrSply3, 0, 3);
			this.tblLayout.Controls.Add(lblPwrSply4, 0, 4);
			this.tblLayout.Controls.Add(lblPwrSply5, 0, 5);
			this.tblLayout.Controls.Add(lblPwrSply6, 0, 6);
			this.tblLayout.Controls.Add(this.cmbcondPowSply2, 1, 2);
			this.tblLayout.Controls.Add(this.cmbcondPowSply3, 1, 3);
			this.tblLayout.Controls.Add(this.cmbcondPowSply4, 1, 4);
			this.tblLayout.Controls.Add(this.cmbcondPowSply5, 1, 5);
			this.tblLayout.Controls.Add(this.cmbcondPowSply6, 1, 6);
			this.tblLayout.Controls.Add(this.chkActivePwrSply1, 2, 1);
			this.tblLayout.Dock = System.Windows.Forms.DockStyle.Top;
			this.tblLayout.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tblLayout.Location = new System.Drawing.Point(0, 20);
			this.tblLayout.Margin = new System.Windows.Forms.Padding(0, 12, 0, 0);
			this.tblLayout.Name = "tblLayout";
			this.tblLayout.RowCount = 7;
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tblLayout.Size = new System.Drawing.Size(405, 268);
			this.tblLayout.TabIndex = 0;
			// 
			// chkActivePwrSply6
			// 
			this.chkActivePwrSply6.AutoSize = true;
			this.chkActivePwrSply6.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkActivePwrSply6.Location = new System.Drawing.Point(340, 237);
			this.chkActivePwrSply6.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.chkActivePwrSply6.Name = "chkActivePwrSply6";
			this.chkActivePwrSply6.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.chkActivePwrSply6.Size = new System.Drawing.Size(61, 18);
			this.chkActivePwrSply6.TabIndex = 20;
			this.chkActivePwrSply6.Text = "On";
			this.chkActivePwrSply6.UseCompatibleTextRendering = true;
			this.chkActivePwrSply6.UseVisualStyleBackColor = true;
			this.chkActivePwrSply6.CheckedChanged += new System.EventHandler(this.ChkActivePwrSplyCheckedChanged);
			// 
			// chkActivePwrSply5
			// 
			this.chkActivePwrSply5.AutoSize = true;
			this.chkActivePwrSply5.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkActivePwrSply5.Location = new System.Drawing.Point(340, 196);
			this.chkActivePwrSply5.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.chkActivePwrSply5.Name = "chkActivePwrSply5";
			this.chkActivePwrSply5.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.chkActivePwrSply5.Size = new System.Drawing.Size(61, 18);
			this.chkActivePwrSply5.TabIndex = 17;
			this.chkActivePwrSply5.Text = "On";
			this.chkActivePwrSply5.UseCompatibleTextRendering = true;
			this.chkActivePwrSply5.UseVisualStyleBackColor = true;
			this.chkActivePwrSply5.CheckedChanged += new System.EventHandler(this.ChkActivePwrSplyCheckedChanged);
			// 
			// chkActivePwrSply4
			// 
			this.chkActivePwrSply4.AutoSize = true;
			this.chkActivePwrSply4.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkActivePwrSply4.Location = new System.Drawing.Point(340, 155);
			this.chkActivePwrSply4.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.chkActivePwrSply4.Name = "chkActivePwrSply4";
			this.chkActivePwrSply4.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.chkActivePwrSply4.Size = new System.Drawing.Size(61, 18);
			this.chkActivePwrSply4.TabIndex = 14;
			this.chkActivePwrSply4.Text = "On";
			this.chkActivePwrSply4.UseCompatibleTextRendering = true;
			this.chkActivePwrSply4.UseVisualStyleBackColor = true;
			this.chkActivePwrSply4.CheckedChanged += new System.EventHandler(this.ChkActivePwrSplyCheckedChanged);
			// 
			// chkActivePwrSply3
			// 
			this.chkActivePwrSply3.AutoSize = true;
			this.chkActivePwrSply3.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkActivePwrSply3.Location = new System.Drawing.Point(340, 114);
			this.chkActivePwrSply3.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.chkActivePwrSply3.Name = "chkActivePwrSply3";
			this.chkActivePwrSply3.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.chkActivePwrSply3.Size = new System.Drawing.Size(61, 18);
			this.chkActivePwrSply3.TabIndex = 11;
			this.chkActivePwrSply3.Text = "On";
			this.chkActivePwrSply3.UseCompatibleTextRendering = true;
			this.chkActivePwrSply3.UseVisualStyleBackColor = true;
			this.chkActivePwrSply3.CheckedChanged += new System.EventHandler(this.ChkActivePwrSplyCheckedChanged);
			// 
			// chkActivePwrSply2
			// 
			this.chkActivePwrSply2.AutoSize = true;
			this.chkActivePwrSply2.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkActivePwrSply2.Location = new System.Drawing.Point(340, 73);
			this.chkActivePwrSply2.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.chkActivePwrSply2.Name = "chkActivePwrSply2";
			this.chkActivePwrSply2.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.chkActivePwrSply2.Size = new System.Drawing.Size(61, 18);
			this.chkActivePwrSply2.TabIndex = 8;
			this.chkActivePwrSply2.Text = "On";
			this.chkActivePwrSply2.UseCompatibleTextRendering = true;
			this.chkActivePwrSply2.UseVisualStyleBackColor = true;
			this.chkActivePwrSply2.CheckedChanged += new System.EventHandler(this.ChkActivePwrSplyCheckedChanged);
			// 
			// cmbcondPowSply1
			// 
			this.cmbcondPowSply1.BackColor = System.Drawing.SystemColors.Window;
			this.cmbcondPowSply1.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbcondPowSply1.Location = new System.Drawing.Point(105, 25);
			this.cmbcondPowSply1.MnemonicControl = null;
			this.cmbcondPowSply1.Name = "cmbcondPowSply1";
			this.cmbcondPowSply1.Size = new System.Drawing.Size(228, 34);
			this.cmbcondPowSply1.TabIndex = 4;
			this.cmbcondPowSply1.UseLabelTooltip = true;
			this.cmbcondPowSply1.EditButton_Clicked += new System.EventHandler(this.CmbcondPowSplyEditButtonClicked);
			this.cmbcondPowSply1.ValueChanged += new System.EventHandler(this.CmbcondPowSplyValueChanged);
			// 
			// cmbcondPowSply2
			// 
			this.cmbcondPowSply2.BackColor = System.Drawing.SystemColors.Window;
			this.cmbcondPowSply2.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbcondPowSply2.Location = new System.Drawing.Point(105, 66);
			this.cmbcondPowSply2.MnemonicControl = null;
			this.cmbcondPowSply2.Name = "cmbcondPowSply2";
			this.cmbcondPowSply2.Size = new System.Drawing.Size(228, 34);
			this.cmbcondPowSply2.TabIndex = 7;
			this.cmbcondPowSply2.UseLabelTooltip = true;
			this.cmbcondPowSply2.EditButton_Clicked += new System.EventHandler(this.CmbcondPowSplyEditButtonClicked);
			this.cmbcondPowSply2.ValueChanged += new System.EventHandler(this.CmbcondPowSplyValueChanged);
			// 
			// cmbcondPowSply3
			// 
			this.cmbcondPowSply3.BackColor = System.Drawing.SystemColors.Window;
			this.cmbcondPowSply3.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbcondPowSply3.Location = new System.Drawing.Point(105, 107);
			this.cmbcondPowSply3.MnemonicControl = null;
			this.cmbcondPowSply3.Name = "cmbcondPowSply3";
			this.cmbcondPowSply3.Size = new System.Drawing.Size(228, 34);
			this.cmbcondPowSply3.TabIndex = 10;
			this.cmbcondPowSply3.UseLabelTooltip = true;
			this.cmbcondPowSply3.EditButton_Clicked += new System.EventHandler(this.CmbcondPowSplyEditButtonClicked);
			this.cmbcondPowSply3.ValueChanged += new System.EventHandler(this.CmbcondPowSplyValueChanged);
			// 
			// cmbcondPowSply4
			// 
			this.cmbcondPowSply4.BackColor = System.Drawing.SystemColors.Window;
			this.cmbcondPowSply4.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbcondPowSply4.Location = new System.Drawing.Point(105, 148);
			this.cmbcondPowSply4.MnemonicControl = null;
			this.cmbcondPowSply4.Name = "cmbcondPowSply4";
			this.cmbcondPowSply4.Size = new System.Drawing.Size(228, 34);
			this.cmbcondPowSply4.TabIndex = 13;
			this.cmbcondPowSply4.UseLabelTooltip = true;
			this.cmbcondPowSply4.EditButton_Clicked += new System.EventHandler(this.CmbcondPowSplyEditButtonClicked);
			this.cmbcondPowSply4.ValueChanged += new System.EventHandler(this.CmbcondPowSplyValueChanged);
			// 
			// cmbcondPowSply5
			// 
			this.cmbcondPowSply5.BackColor = System.Drawing.SystemColors.Window;
			this.cmbcondPowSply5.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbcondPowSply5.Location = new System.Drawing.Point(105, 189);
			this.cmbcondPowSply5.MnemonicControl = null;
			this.cmbcondPowSply5.Name = "cmbcondPowSply5";
			this.cmbcondPowSply5.Size = new System.Drawing.Size(228, 34);
			this.cmbcondPowSply5.TabIndex = 16;
			this.cmbcondPowSply5.UseLabelTooltip = true;
			this.cmbcondPowSply5.EditButton_Clicked += new System.EventHandler(this.CmbcondPowSplyEditButtonClicked);
			this.cmbcondPowSply5.ValueChanged += new System.EventHandler(this.CmbcondPowSplyValueChanged);
			// 
			// cmbcondPowSply6
			// 
			this.cmbcondPowSply6.BackColor = System.Drawing.SystemColors.Window;
			this.cmbcondPowSply6.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbcondPowSply6.Location = new System.Drawing.Point(105, 230);
			this.cmbcondPowSply6.MnemonicControl = null;
			this.cmbcondPowSply6.Name = "cmbcondPowSply6";
			this.cmbcondPowSply6.Size = new System.Drawing.Size(228, 34);
			this.cmbcondPowSply6.TabIndex = 19;
			this.cmbcondPowSply6.UseLabelTooltip = true;
			this.cmbcondPowSply6.EditButton_Clicked += new System.EventHandler(this.CmbcondPowSplyEditButtonClicked);
			this.cmbcondPowSply6.ValueChanged += new System.EventHandler(this.CmbcondPowSplyValueChanged);
			// 
			// chkActivePwrSply1
			// 
			this.chkActivePwrSply1.AutoSize = true;
			this.chkActivePwrSply1.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkActivePwrSply1.Location = new System.Drawing.Point(340, 32);
			this.chkActivePwrSply1.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.chkActivePwrSply1.Name = "chkActivePwrSply1";
			this.chkActivePwrSply1.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.chkActivePwrSply1.Size = new System.Drawing.Size(61, 18);
			this.chkActivePwrSply1.TabIndex = 5;
			this.chkActivePwrSply1.Text = "On";
			this.chkActivePwrSply1.UseCompatibleTextRendering = true;
			this.chkActivePwrSply1.UseVisualStyleBackColor = true;
			this.chkActivePwrSply1.CheckedChanged += new System.EventHandler(this.ChkActivePwrSplyCheckedChanged);
			// 
			// BottomToolStripPanel
			// 
			this.BottomToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.BottomToolStripPanel.Name = "BottomToolStripPanel";
			this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.BottomToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// TopToolStripPanel
			// 
			this.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.TopToolStripPanel.Name = "TopToolStripPanel";
			this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.TopToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// miniToolStrip
			// 
			this.miniToolStrip.AutoSize = false;
			this.miniToolStrip.CanOverflow = false;
			this.miniToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.miniToolStrip.Location = new System.Drawing.Point(0, 0);
			this.miniToolStrip.Name = "miniToolStrip";
			this.miniToolStrip.Size = new System.Drawing.Size(830, 25);
			this.miniToolStrip.Stretch = true;
			this.miniToolStrip.TabIndex = 9;
			// 
			// tsbAddMacro
			// 
			this.tsbAddMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbAddMacro.Name = "tsbAddMacro";
			this.tsbAddMacro.Size = new System.Drawing.Size(79, 22);
			this.tsbAddMacro.Text = "Add Macro...";
			this.tsbAddMacro.ToolTipText = "Add a new Macro";
			// 
			// tsbEditMacro
			// 
			this.tsbEditMacro.Enabled = false;
			this.tsbEditMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbEditMacro.Name = "tsbEditMacro";
			this.tsbEditMacro.Size = new System.Drawing.Size(77, 22);
			this.tsbEditMacro.Text = "Edit Macro...";
			this.tsbEditMacro.ToolTipText = "Edit the selected Macro";
			// 
			// tsbDeleteMacro
			// 
			this.tsbDeleteMacro.Enabled = false;
			this.tsbDeleteMacro.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDeleteMacro.Name = "tsbDeleteMacro";
			this.tsbDeleteMacro.Size = new System.Drawing.Size(90, 22);
			this.tsbDeleteMacro.Text = "Delete Macro...";
			this.tsbDeleteMacro.ToolTipText = "Delete the selected Macro";
			// 
			// RightToolStripPanel
			// 
			this.RightToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.RightToolStripPanel.Name = "RightToolStripPanel";
			this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.RightToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// LeftToolStripPanel
			// 
			this.LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.LeftToolStripPanel.Name = "LeftToolStripPanel";
			this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.LeftToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// ContentPanel
			// 
			this.ContentPanel.Size = new System.Drawing.Size(830, 441);
			// 
			// tsMain
			// 
			this.tsMain.Dock = System.Windows.Forms.DockStyle.None;
			this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddMacro,
            this.tsbEditMacro,
            this.tsbDeleteMacro});
			this.tsMain.Location = new System.Drawing.Point(0, 0);
			this.tsMain.Name = "tsMain";
			this.tsMain.Size = new System.Drawing.Size(830, 25);
			this.tsMain.Stretch = true;
			this.tsMain.TabIndex = 9;
			this.tsMain.Text = "toolStrip1";
			// 
			// QuarterSuspensionPowerSupplySheet
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.pnlHeader);
			this.Name = "QuarterSuspensionPowerSupplySheet";
			this.Size = new System.Drawing.Size(405, 299);
			this.pnlHeader.ResumeLayout(false);
			this.tblLayout.ResumeLayout(false);
			this.tblLayout.PerformLayout();
			this.tsMain.ResumeLayout(false);
			this.tsMain.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
		private GardeVik.ComboBoxEdit cmbcondPowSply1;
		private GardeVik.ComboBoxEdit cmbcondPowSply2;
		private GardeVik.ComboBoxEdit cmbcondPowSply3;
		private GardeVik.ComboBoxEdit cmbcondPowSply4;
		private GardeVik.ComboBoxEdit cmbcondPowSply5;
		private GardeVik.ComboBoxEdit cmbcondPowSply6;
		private System.Windows.Forms.CheckBox chkActivePwrSply1;
		private System.Windows.Forms.CheckBox chkActivePwrSply6;
		private System.Windows.Forms.CheckBox chkActivePwrSply5;
		private System.Windows.Forms.CheckBox chkActivePwrSply4;
		private System.Windows.Forms.CheckBox chkActivePwrSply3;
		private System.Windows.Forms.CheckBox chkActivePwrSply2;
		private GardeVik.DoubleBufferedTableLayout tblLayout;
	}
}
