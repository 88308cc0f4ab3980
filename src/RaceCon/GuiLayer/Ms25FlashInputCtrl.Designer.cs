namespace RaceCon.GuiLayer
{
    partial class Ms25FlashInputCtrl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblPstFile;
        private System.Windows.Forms.Button btnPstFile;
        private System.Windows.Forms.TextBox txtPstFile;
        private GardeVik.MSRInfoPanel pnlInfo;
        private System.Windows.Forms.ToolTip toolTip;
        internal System.Windows.Forms.CheckBox cbMerge;
        internal System.Windows.Forms.CheckBox cbPreserve;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblPstFile = new System.Windows.Forms.Label();
            this.pnlInfo = new GardeVik.MSRInfoPanel();
            this.btnPstFile = new System.Windows.Forms.Button();
            this.txtPstFile = new System.Windows.Forms.TextBox();
            this.cbMerge = new System.Windows.Forms.CheckBox();
            this.cbPreserve = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            var tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.Controls.Add(this.lblPstFile, 0, 0);
            tlpMain.Controls.Add(this.pnlInfo, 0, 4);
            tlpMain.Controls.Add(this.btnPstFile, 1, 1);
            tlpMain.Controls.Add(this.txtPstFile, 0, 1);
            tlpMain.Controls.Add(this.cbMerge, 0, 2);
            tlpMain.Controls.Add(this.cbPreserve, 0, 3);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Top;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 5;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(294, 180);
            tlpMain.TabIndex = 0;
            // 
            // lblPstFile
            // 
            this.lblPstFile.AutoSize = true;
            tlpMain.SetColumnSpan(this.lblPstFile, 2);
            this.lblPstFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblPstFile.Location = new System.Drawing.Point(13, 10);
            this.lblPstFile.Name = "lblPstFile";
            this.lblPstFile.Size = new System.Drawing.Size(165, 13);
            this.lblPstFile.TabIndex = 0;
            this.lblPstFile.Text = "&Select program archive (PST) file:";
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
            tlpMain.SetColumnSpan(this.pnlInfo, 2);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlInfo.Location = new System.Drawing.Point(13, 98);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
            this.pnlInfo.ShowInfoIcon = true;
            this.pnlInfo.Size = new System.Drawing.Size(268, 69);
            this.pnlInfo.TabIndex = 5;
            this.pnlInfo.Visible = false;
            // 
            // btnPstFile
            // 
            this.btnPstFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnPstFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPstFile.Location = new System.Drawing.Point(249, 26);
            this.btnPstFile.Name = "btnPstFile";
            this.btnPstFile.Size = new System.Drawing.Size(32, 23);
            this.btnPstFile.TabIndex = 2;
            this.btnPstFile.Text = "...";
            this.btnPstFile.UseVisualStyleBackColor = true;
            this.btnPstFile.Click += new System.EventHandler(this.btnPstFile_Click);
            // 
            // txtPstFile
            // 
            this.txtPstFile.BackColor = System.Drawing.SystemColors.Window;
            this.txtPstFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtPstFile.Location = new System.Drawing.Point(13, 28);
            this.txtPstFile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.txtPstFile.Name = "txtPstFile";
            this.txtPstFile.ReadOnly = true;
            this.txtPstFile.Size = new System.Drawing.Size(230, 20);
            this.txtPstFile.TabIndex = 1;
            // 
            // cbMerge
            // 
            this.cbMerge.AutoSize = true;
            tlpMain.SetColumnSpan(this.cbMerge, 2);
            this.cbMerge.Location = new System.Drawing.Point(13, 55);
            this.cbMerge.Name = "cbMerge";
            this.cbMerge.Size = new System.Drawing.Size(15, 14);
            this.cbMerge.TabIndex = 3;
            this.cbMerge.UseVisualStyleBackColor = true;
            // 
            // cbPreserve
            // 
            this.cbPreserve.AutoSize = true;
            tlpMain.SetColumnSpan(this.cbPreserve, 2);
            this.cbPreserve.Location = new System.Drawing.Point(13, 75);
            this.cbPreserve.Name = "cbPreserve";
            this.cbPreserve.Size = new System.Drawing.Size(108, 17);
            this.cbPreserve.TabIndex = 4;
            this.cbPreserve.Text = "&Preserve Dataset";
            this.cbPreserve.UseVisualStyleBackColor = true;
            // 
            // Ms25FlashInputCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpMain);
            this.Name = "Ms25FlashInputCtrl";
            this.Size = new System.Drawing.Size(294, 223);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
