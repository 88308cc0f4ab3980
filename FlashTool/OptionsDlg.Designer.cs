namespace FlashTool
{
	partial class OptionsDlg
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gbCANCfg = new System.Windows.Forms.GroupBox();
			this.cmbLicense = new System.Windows.Forms.ComboBox();
			this.nudTTL = new System.Windows.Forms.NumericUpDown();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			tlpMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTTL)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new System.Drawing.Point(0, 174);
			// 
			// tlpMain
			// 
			tlpMain.AutoSize = true;
			tlpMain.ColumnCount = 2;
			tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tlpMain.Controls.Add(label2, 0, 1);
			tlpMain.Controls.Add(this.gbCANCfg, 0, 2);
			tlpMain.Controls.Add(this.cmbLicense, 1, 0);
			tlpMain.Controls.Add(label1, 0, 0);
			tlpMain.Controls.Add(this.nudTTL, 1, 1);
			tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			tlpMain.Location = new System.Drawing.Point(0, 0);
			tlpMain.Name = "tlpMain";
			tlpMain.Padding = new System.Windows.Forms.Padding(6);
			tlpMain.RowCount = 3;
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tlpMain.Size = new System.Drawing.Size(407, 174);
			tlpMain.TabIndex = 0;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(9, 38);
			label2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(96, 13);
			label2.TabIndex = 2;
			label2.Text = "Ping Time To &Live:";
			// 
			// gbCANCfg
			// 
			this.gbCANCfg.AutoSize = true;
			tlpMain.SetColumnSpan(this.gbCANCfg, 2);
			this.gbCANCfg.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbCANCfg.Location = new System.Drawing.Point(9, 62);
			this.gbCANCfg.Name = "gbCANCfg";
			this.gbCANCfg.Size = new System.Drawing.Size(389, 5);
			this.gbCANCfg.TabIndex = 4;
			this.gbCANCfg.TabStop = false;
			this.gbCANCfg.Text = "CAN configuration";
			// 
			// cmbLicense
			// 
			this.cmbLicense.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmbLicense.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLicense.FormattingEnabled = true;
			this.cmbLicense.Location = new System.Drawing.Point(111, 9);
			this.cmbLicense.Name = "cmbLicense";
			this.cmbLicense.Size = new System.Drawing.Size(287, 21);
			this.cmbLicense.Sorted = true;
			this.cmbLicense.TabIndex = 1;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(9, 11);
			label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(47, 13);
			label1.TabIndex = 0;
			label1.Text = "&License:";
			// 
			// nudTTL
			// 
			this.nudTTL.Location = new System.Drawing.Point(111, 36);
			this.nudTTL.Name = "nudTTL";
			this.nudTTL.Size = new System.Drawing.Size(49, 20);
			this.nudTTL.TabIndex = 3;
			// 
			// OptionsDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(407, 227);
			this.Controls.Add(tlpMain);
			this.MinimumSize = new System.Drawing.Size(423, 266);
			this.Name = "OptionsDlg";
			this.ShowHeader = false;
			this.ShowIcon = true;
			this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(tlpMain, 0);
			tlpMain.ResumeLayout(false);
			tlpMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTTL)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ComboBox cmbLicense;
		private System.Windows.Forms.GroupBox gbCANCfg;
		private System.Windows.Forms.NumericUpDown nudTTL;
		private System.Windows.Forms.ToolTip toolTip;
	}
}
