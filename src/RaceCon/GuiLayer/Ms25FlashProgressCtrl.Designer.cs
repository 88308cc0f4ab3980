namespace RaceCon.GuiLayer
{
    partial class Ms25FlashProgressCtrl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.PictureBox pbFinished;

        private void InitializeComponent()
        {
            this.lblPercent = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.pbFinished = new System.Windows.Forms.PictureBox();
            var tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbFinished)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.lblPercent, 0, 0);
            tlpMain.Controls.Add(this.pbProgress, 0, 1);
            tlpMain.Controls.Add(this.pbFinished, 0, 2);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(535, 360);
            tlpMain.TabIndex = 0;
            // 
            // lblPercent
            // 
            this.lblPercent.AutoEllipsis = true;
            this.lblPercent.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPercent.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblPercent.Location = new System.Drawing.Point(13, 10);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(509, 13);
            this.lblPercent.TabIndex = 0;
            // 
            // pbProgress
            // 
            this.pbProgress.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbProgress.Location = new System.Drawing.Point(13, 26);
            this.pbProgress.MarqueeAnimationSpeed = 50;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(509, 23);
            this.pbProgress.TabIndex = 1;
            // 
            // pbFinished
            // 
            this.pbFinished.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbFinished.Location = new System.Drawing.Point(13, 55);
            this.pbFinished.Name = "pbFinished";
            this.pbFinished.Size = new System.Drawing.Size(509, 292);
            this.pbFinished.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbFinished.TabIndex = 14;
            this.pbFinished.TabStop = false;
            // 
            // Ms25FlashProgressCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpMain);
            this.Name = "Ms25FlashProgressCtrl";
            this.Size = new System.Drawing.Size(535, 360);
            tlpMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbFinished)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
