namespace RaceCon.GuiLayer
{
    partial class CloneEcuProgressCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal System.Windows.Forms.Label lblCancelMsg;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && mBoldFont != null)
                mBoldFont.Dispose();
            if (disposing && components != null)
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
            this.lblCancelMsg = new System.Windows.Forms.Label();
            this.flpProgress = new System.Windows.Forms.FlowLayoutPanel();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.lblCancelMsg, 0, 2);
            tlpMain.Controls.Add(this.flpProgress, 0, 0);
            tlpMain.Controls.Add(this.pbProgress, 0, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(455, 256);
            tlpMain.TabIndex = 0;
            // 
            // lblCancelMsg
            // 
            this.lblCancelMsg.AutoSize = true;
            this.lblCancelMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCancelMsg.ForeColor = System.Drawing.Color.Red;
            this.lblCancelMsg.Location = new System.Drawing.Point(13, 233);
            this.lblCancelMsg.Name = "lblCancelMsg";
            this.lblCancelMsg.Size = new System.Drawing.Size(69, 13);
            this.lblCancelMsg.TabIndex = 6;
            this.lblCancelMsg.Text = "CancelMsg";
            this.lblCancelMsg.Visible = false;
            // 
            // flpProgress
            // 
            this.flpProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpProgress.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpProgress.Location = new System.Drawing.Point(13, 13);
            this.flpProgress.Name = "flpProgress";
            this.flpProgress.Size = new System.Drawing.Size(429, 188);
            this.flpProgress.TabIndex = 7;
            // 
            // pbProgress
            // 
            this.pbProgress.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbProgress.Location = new System.Drawing.Point(13, 207);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(429, 23);
            this.pbProgress.TabIndex = 8;
            // 
            // CloneEcuProgressCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(tlpMain);
            this.Name = "CloneEcuProgressCtrl";
            this.Size = new System.Drawing.Size(455, 256);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.FlowLayoutPanel flpProgress;
        private System.Windows.Forms.ProgressBar pbProgress;
    }
}
