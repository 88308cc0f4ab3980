namespace RaceCon.GuiLayer
{
    partial class UploadSyslogDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UploadSyslogCtrl uploadSyslogCtrl;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.uploadSyslogCtrl = new RaceCon.GuiLayer.UploadSyslogCtrl();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 348);
            // 
            // uploadSyslogCtrl
            // 
            this.uploadSyslogCtrl.BackColor = System.Drawing.SystemColors.Control;
            this.uploadSyslogCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uploadSyslogCtrl.Location = new System.Drawing.Point(0, 20);
            this.uploadSyslogCtrl.Name = "uploadSyslogCtrl";
            this.uploadSyslogCtrl.Padding = new System.Windows.Forms.Padding(10);
            this.uploadSyslogCtrl.Size = new System.Drawing.Size(561, 328);
            this.uploadSyslogCtrl.TabIndex = 0;
            // 
            // UploadSyslogDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(561, 401);
            this.Controls.Add(this.uploadSyslogCtrl);
            this.DescriptionText = "";
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(558, 440);
            this.Name = "UploadSyslogDlg";
            this.ButtonClicked += UploadSyslogDlgButtonClicked;
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.uploadSyslogCtrl, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
