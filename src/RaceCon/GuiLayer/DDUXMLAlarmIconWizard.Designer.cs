namespace RaceCon.GuiLayer
{
	partial class DDUXMLAlarmIconWizard
	{
		///<summary>
		/// Required designer variable.
		///</summary>
		private System.ComponentModel.IContainer components = null;

		///<summary>
		/// Clean up any resources being used.
		///</summary>
		///<param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label label2;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DDUXMLAlarmIconWizard));
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.wizardTabCtrl = new System.Windows.Forms.TabControl();
			this.tabCommon = new System.Windows.Forms.TabPage();
			this.tblLayoutGrid = new System.Windows.Forms.TableLayoutPanel();
			this.pnlTransparency = new RaceCon.GuiLayer.DDUXMLTransparencyCtrl();
			this.cbxConditionChannel = new GardeVik.ComboBoxEdit();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.tabAlarmRepresentation = new System.Windows.Forms.TabPage();
			this.tblLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.pnlAlertChannelInfo = new GardeVik.MSRInfoPanel();
			this.alarmRepresCtrl = new RaceCon.GuiLayer.DDUXMLAlarmRepresentationCtrl();
			this.cmbAlarmResetChannel = new GardeVik.ComboBoxEdit();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			label2 = new System.Windows.Forms.Label();
			this.wizardTabCtrl.SuspendLayout();
			this.tabCommon.SuspendLayout();
			this.tblLayoutGrid.SuspendLayout();
			this.tabAlarmRepresentation.SuspendLayout();
			this.tblLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(3, 0);
			label2.Name = "label2";
			label2.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
			label2.Size = new System.Drawing.Size(75, 19);
			label2.TabIndex = 0;
			label2.Text = "&Select picture:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 32);
			this.label3.Name = "label3";
			this.label3.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
			this.label3.Size = new System.Drawing.Size(54, 19);
			this.label3.TabIndex = 2;
			this.label3.Text = "C&ondition:";
			this.label3.UseWaitCursor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 157);
			this.label4.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(103, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "&Alarm reset channel:";
			// 
			// wizardTabCtrl
			// 
			this.wizardTabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.wizardTabCtrl.Controls.Add(this.tabCommon);
			this.wizardTabCtrl.Controls.Add(this.tabAlarmRepresentation);
			this.wizardTabCtrl.Location = new System.Drawing.Point(13, 68);
			this.wizardTabCtrl.MinimumSize = new System.Drawing.Size(412, 180);
			this.wizardTabCtrl.Name = "wizardTabCtrl";
			this.wizardTabCtrl.SelectedIndex = 0;
			this.wizardTabCtrl.Size = new System.Drawing.Size(509, 234);
			this.wizardTabCtrl.TabIndex = 1;
			// 
			// tabCommon
			// 
			this.tabCommon.AutoScroll = true;
			this.tabCommon.BackColor = System.Drawing.Color.Transparent;
			this.tabCommon.Controls.Add(this.tblLayoutGrid);
			this.tabCommon.Location = new System.Drawing.Point(4, 22);
			this.tabCommon.Name = "tabCommon";
			this.tabCommon.Padding = new System.Windows.Forms.Padding(3);
			this.tabCommon.Size = new System.Drawing.Size(501, 208);
			this.tabCommon.TabIndex = 0;
			this.tabCommon.Text = "General";
			this.tabCommon.UseVisualStyleBackColor = true;
			// 
			// tblLayoutGrid
			// 
			this.tblLayoutGrid.ColumnCount = 2;
			this.tblLayoutGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblLayoutGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutGrid.Controls.Add(label2, 0, 0);
			this.tblLayoutGrid.Controls.Add(this.pnlTransparency, 0, 2);
			this.tblLayoutGrid.Controls.Add(this.label3, 0, 1);
			this.tblLayoutGrid.Controls.Add(this.cbxConditionChannel, 1, 1);
			this.tblLayoutGrid.Controls.Add(this.btnBrowse, 1, 0);
			this.tblLayoutGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutGrid.Location = new System.Drawing.Point(3, 3);
			this.tblLayoutGrid.Name = "tblLayoutGrid";
			this.tblLayoutGrid.RowCount = 3;
			this.tblLayoutGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tblLayoutGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tblLayoutGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutGrid.Size = new System.Drawing.Size(495, 202);
			this.tblLayoutGrid.TabIndex = 0;
			// 
			// pnlTransparency
			// 
			this.pnlTransparency.AutoSize = true;
			this.tblLayoutGrid.SetColumnSpan(this.pnlTransparency, 2);
			this.pnlTransparency.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTransparency.Location = new System.Drawing.Point(18, 63);
			this.pnlTransparency.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
			this.pnlTransparency.Name = "pnlTransparency";
			this.pnlTransparency.Size = new System.Drawing.Size(474, 136);
			this.pnlTransparency.TabIndex = 4;
			// 
			// cbxConditionChannel
			// 
			this.cbxConditionChannel.BackColor = System.Drawing.Color.Transparent;
			this.cbxConditionChannel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbxConditionChannel.Location = new System.Drawing.Point(84, 35);
			this.cbxConditionChannel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
			this.cbxConditionChannel.MnemonicControl = null;
			this.cbxConditionChannel.Name = "cbxConditionChannel";
			this.cbxConditionChannel.Size = new System.Drawing.Size(408, 19);
			this.cbxConditionChannel.TabIndex = 3;
			this.cbxConditionChannel.EditButton_Clicked += new System.EventHandler(this.cbxChannel_EditButton_Clicked);
			this.cbxConditionChannel.ValueChanged += new System.EventHandler(this.cbxConditionChannel_ValueChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.AutoSize = true;
			this.btnBrowse.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnBrowse.Location = new System.Drawing.Point(84, 3);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.btnBrowse.Size = new System.Drawing.Size(42, 22);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// tabAlarmRepresentation
			// 
			this.tabAlarmRepresentation.BackColor = System.Drawing.Color.Transparent;
			this.tabAlarmRepresentation.Controls.Add(this.tblLayoutPanel);
			this.tabAlarmRepresentation.Location = new System.Drawing.Point(4, 22);
			this.tabAlarmRepresentation.Name = "tabAlarmRepresentation";
			this.tabAlarmRepresentation.Size = new System.Drawing.Size(501, 208);
			this.tabAlarmRepresentation.TabIndex = 1;
			this.tabAlarmRepresentation.Text = "Alarm representation";
			this.tabAlarmRepresentation.UseVisualStyleBackColor = true;
			// 
			// tblLayoutPanel
			// 
			this.tblLayoutPanel.ColumnCount = 2;
			this.tblLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutPanel.Controls.Add(this.pnlAlertChannelInfo, 0, 2);
			this.tblLayoutPanel.Controls.Add(this.alarmRepresCtrl, 0, 0);
			this.tblLayoutPanel.Controls.Add(this.label4, 0, 1);
			this.tblLayoutPanel.Controls.Add(this.cmbAlarmResetChannel, 1, 1);
			this.tblLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tblLayoutPanel.Name = "tblLayoutPanel";
			this.tblLayoutPanel.RowCount = 4;
			this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutPanel.Size = new System.Drawing.Size(501, 208);
			this.tblLayoutPanel.TabIndex = 0;
			// 
			// pnlAlertChannelInfo
			// 
			this.pnlAlertChannelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlAlertChannelInfo.BackColor = System.Drawing.SystemColors.Info;
			this.pnlAlertChannelInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.tblLayoutPanel.SetColumnSpan(this.pnlAlertChannelInfo, 2);
			this.pnlAlertChannelInfo.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlAlertChannelInfo.Location = new System.Drawing.Point(3, 181);
			this.pnlAlertChannelInfo.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
			this.pnlAlertChannelInfo.Name = "pnlAlertChannelInfo";
			this.pnlAlertChannelInfo.ShowInfoIcon = true;
			this.pnlAlertChannelInfo.Size = new System.Drawing.Size(492, 24);
			this.pnlAlertChannelInfo.TabIndex = 3;
			this.pnlAlertChannelInfo.Text = "Note: The reset channel will be set for all alarms.";
			// 
			// alarmRepresCtrl
			// 
			this.tblLayoutPanel.SetColumnSpan(this.alarmRepresCtrl, 2);
			this.alarmRepresCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.alarmRepresCtrl.Location = new System.Drawing.Point(3, 3);
			this.alarmRepresCtrl.Name = "alarmRepresCtrl";
			this.alarmRepresCtrl.Size = new System.Drawing.Size(495, 142);
			this.alarmRepresCtrl.TabIndex = 0;
			// 
			// cmbAlarmResetChannel
			// 
			this.cmbAlarmResetChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbAlarmResetChannel.BackColor = System.Drawing.Color.Transparent;
			this.cmbAlarmResetChannel.Location = new System.Drawing.Point(112, 154);
			this.cmbAlarmResetChannel.Margin = new System.Windows.Forms.Padding(3, 6, 6, 3);
			this.cmbAlarmResetChannel.MnemonicControl = null;
			this.cmbAlarmResetChannel.Name = "cmbAlarmResetChannel";
			this.cmbAlarmResetChannel.Size = new System.Drawing.Size(383, 20);
			this.cmbAlarmResetChannel.TabIndex = 2;
			this.cmbAlarmResetChannel.EditButton_Clicked += new System.EventHandler(this.cbxChannel_EditButton_Clicked);
			// 
			// DDUXMLAlarmIconWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(524, 361);
			this.Controls.Add(this.wizardTabCtrl);
			this.DescriptionText = "Enable \'Use transparency\' to define parts of the image as tranparent.";
			this.HeaderText = "Configure the alarm icon element...";
			this.MinimumSize = new System.Drawing.Size(540, 400);
			this.Name = "DDUXMLAlarmIconWizard";
			this.Text = "Alarmicon Wizard";
			this.ButtonClicked += new System.EventHandler(this.DDUXMLAlarmIconWizard_ButtonClicked);
			this.Controls.SetChildIndex(this.wizardTabCtrl, 0);
			this.wizardTabCtrl.ResumeLayout(false);
			this.tabCommon.ResumeLayout(false);
			this.tblLayoutGrid.ResumeLayout(false);
			this.tblLayoutGrid.PerformLayout();
			this.tabAlarmRepresentation.ResumeLayout(false);
			this.tblLayoutPanel.ResumeLayout(false);
			this.tblLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.TabControl wizardTabCtrl;
		private System.Windows.Forms.TabPage tabCommon;
		private GardeVik.ComboBoxEdit cbxConditionChannel;
		private System.Windows.Forms.Button btnBrowse;
		private DDUXMLTransparencyCtrl pnlTransparency;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TabPage tabAlarmRepresentation;
		private DDUXMLAlarmRepresentationCtrl alarmRepresCtrl;
		private System.Windows.Forms.TableLayoutPanel tblLayoutPanel;
		private GardeVik.ComboBoxEdit cmbAlarmResetChannel;
		private GardeVik.MSRInfoPanel pnlAlertChannelInfo;
		private System.Windows.Forms.TableLayoutPanel tblLayoutGrid;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
	}
}
