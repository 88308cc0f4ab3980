namespace RaceCon.GuiLayer
{
    partial class XCPFlashCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.TableLayoutPanel tlpMain;
            System.Windows.Forms.Label lblSelectFile;
            this.cbPreserveDataset = new System.Windows.Forms.CheckBox();
            this.infoPanel = new GardeVik.MSRInfoPanel();
            this.txtBoxFilename = new GardeVik.FileSelectTextBox();
            this.lblProgress = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.cbMergeCharacteristics = new System.Windows.Forms.CheckBox();
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            lblSelectFile = new System.Windows.Forms.Label();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(this.cbPreserveDataset, 1, 3);
            tlpMain.Controls.Add(this.infoPanel, 0, 2);
            tlpMain.Controls.Add(this.txtBoxFilename, 0, 1);
            tlpMain.Controls.Add(lblSelectFile, 0, 0);
            tlpMain.Controls.Add(this.lblProgress, 0, 4);
            tlpMain.Controls.Add(this.pbProgress, 0, 5);
            tlpMain.Controls.Add(this.cbMergeCharacteristics, 0, 3);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 6;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(358, 241);
            tlpMain.TabIndex = 0;
            // 
            // cbPreserveDataset
            // 
            this.cbPreserveDataset.AutoSize = true;
            this.cbPreserveDataset.Location = new System.Drawing.Point(44, 159);
            this.cbPreserveDataset.Margin = new System.Windows.Forms.Padding(13, 3, 3, 3);
            this.cbPreserveDataset.Name = "cbPreserveDataset";
            this.cbPreserveDataset.Size = new System.Drawing.Size(117, 17);
            this.cbPreserveDataset.TabIndex = 5;
            this.cbPreserveDataset.Text = "&Preserve a Dataset";
            this.cbPreserveDataset.UseVisualStyleBackColor = true;
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.SystemColors.Info;
            this.infoPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            tlpMain.SetColumnSpan(this.infoPanel, 2);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoPanel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.infoPanel.Location = new System.Drawing.Point(13, 71);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Padding = new System.Windows.Forms.Padding(1);
            this.infoPanel.ShowInfoIcon = true;
            this.infoPanel.Size = new System.Drawing.Size(332, 82);
            this.infoPanel.TabIndex = 3;
            // 
            // txtBoxFilename
            // 
            this.txtBoxFilename.AutoSize = true;
            tlpMain.SetColumnSpan(this.txtBoxFilename, 2);
            this.txtBoxFilename.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtBoxFilename.Location = new System.Drawing.Point(13, 38);
            this.txtBoxFilename.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.txtBoxFilename.Name = "txtBoxFilename";
            this.txtBoxFilename.Size = new System.Drawing.Size(332, 27);
            this.txtBoxFilename.TabIndex = 1;
            this.txtBoxFilename.ButtonClick += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // lblSelectFile
            // 
            lblSelectFile.AutoSize = true;
            tlpMain.SetColumnSpan(lblSelectFile, 2);
            lblSelectFile.Location = new System.Drawing.Point(13, 20);
            lblSelectFile.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            lblSelectFile.Name = "lblSelectFile";
            lblSelectFile.Size = new System.Drawing.Size(165, 13);
            lblSelectFile.TabIndex = 0;
            lblSelectFile.Text = "&Select program archive (PST) file:";
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            tlpMain.SetColumnSpan(this.lblProgress, 2);
            this.lblProgress.Location = new System.Drawing.Point(13, 189);
            this.lblProgress.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(0, 13);
            this.lblProgress.TabIndex = 6;
            // 
            // pbProgress
            // 
            tlpMain.SetColumnSpan(this.pbProgress, 2);
            this.pbProgress.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbProgress.Location = new System.Drawing.Point(13, 205);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(332, 23);
            this.pbProgress.TabIndex = 7;
            // 
            // cbMergeCharacteristics
            // 
            this.cbMergeCharacteristics.AutoSize = true;
            this.cbMergeCharacteristics.Location = new System.Drawing.Point(13, 159);
            this.cbMergeCharacteristics.Name = "cbMergeCharacteristics";
            this.cbMergeCharacteristics.Size = new System.Drawing.Size(15, 14);
            this.cbMergeCharacteristics.TabIndex = 4;
            this.cbMergeCharacteristics.UseVisualStyleBackColor = true;
            // 
            // XCPFlashCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(tlpMain);
            this.Name = "XCPFlashCtrl";
            this.Size = new System.Drawing.Size(358, 241);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GardeVik.FileSelectTextBox txtBoxFilename;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar pbProgress;
        private GardeVik.MSRInfoPanel infoPanel;
        private System.Windows.Forms.CheckBox cbMergeCharacteristics;
        private System.Windows.Forms.CheckBox cbPreserveDataset;
    }
}
