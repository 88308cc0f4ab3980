namespace FlashTool
{
	partial class FlashDlg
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
			this.tsbOptions = new System.Windows.Forms.ToolStripButton();
			this.tslCAN = new System.Windows.Forms.ToolStripLabel();
			this.tslLicense = new System.Windows.Forms.ToolStripLabel();
			this.tcMain = new System.Windows.Forms.TabControl();
			this.tss1 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStrip tsMain = new System.Windows.Forms.ToolStrip();
			System.Windows.Forms.ToolStripSeparator tss2 = new System.Windows.Forms.ToolStripSeparator();
			tsMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new System.Drawing.Point(0, 448);
			// 
			// tsMain
			// 
			tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			tsMain.ImageScalingSize = new System.Drawing.Size(20, 20);
			tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbOptions,
			this.tss1,
			this.tslCAN,
			tss2,
			this.tslLicense});
			tsMain.Location = new System.Drawing.Point(0, 0);
			tsMain.Name = "tsMain";
			tsMain.Padding = new System.Windows.Forms.Padding(8, 2, 1, 2);
			tsMain.Size = new System.Drawing.Size(644, 25);
			tsMain.TabIndex = 257;
			// 
			// tsbOptions
			// 
			this.tsbOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbOptions.Name = "tsbOptions";
			this.tsbOptions.Size = new System.Drawing.Size(23, 22);
			this.tsbOptions.ToolTipText = "Options...";
			this.tsbOptions.Click += new System.EventHandler(this.tsbOptions_Click);
			// 
			// tslCAN
			// 
			this.tslCAN.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
			this.tslCAN.Name = "tslCAN";
			this.tslCAN.Size = new System.Drawing.Size(0, 22);
			// 
			// tslLicense
			// 
			this.tslLicense.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
			this.tslLicense.Name = "tslLicense";
			this.tslLicense.Size = new System.Drawing.Size(0, 22);
			// 
			// tcMain
			// 
			this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcMain.Location = new System.Drawing.Point(0, 25);
			this.tcMain.Name = "tcMain";
			this.tcMain.SelectedIndex = 0;
			this.tcMain.ShowToolTips = true;
			this.tcMain.Size = new System.Drawing.Size(644, 423);
			this.tcMain.TabIndex = 2;
			this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
			this.tcMain.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tcMain_Selecting);
			// 
			// tss1
			// 
			this.tss1.Name = "tss1";
			this.tss1.Size = new System.Drawing.Size(6, 25);
			// 
			// tss2
			// 
			tss2.Name = "tss2";
			tss2.Size = new System.Drawing.Size(6, 25);
			// 
			// FlashDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Buttons = ((GardeVik.DialogForm.ButtonsType)((((GardeVik.DialogForm.ButtonsType.Ok | GardeVik.DialogForm.ButtonsType.Cancel) 
			| GardeVik.DialogForm.ButtonsType.Help) 
			| GardeVik.DialogForm.ButtonsType.Customized1)));
			this.ClientSize = new System.Drawing.Size(644, 501);
			this.Controls.Add(this.tcMain);
			this.Controls.Add(tsMain);
			this.DisabledButtons = true;
			this.MinimumSize = new System.Drawing.Size(660, 540);
			this.Name = "FlashDlg";
			this.ShowHeader = false;
			this.ShowIcon = true;
			this.ShowInTaskbar = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
			this.Controls.SetChildIndex(tsMain, 0);
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.tcMain, 0);
			tsMain.ResumeLayout(false);
			tsMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TabControl tcMain;
		private System.Windows.Forms.ToolStripButton tsbOptions;
		private System.Windows.Forms.ToolStripLabel tslLicense;
		private System.Windows.Forms.ToolStripLabel tslCAN;
		private System.Windows.Forms.ToolStripSeparator tss1;
	}
}
