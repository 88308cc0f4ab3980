namespace RaceCon.GuiLayer
{
    sealed partial class FlashInputCtrl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblSelectFile = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblType = new System.Windows.Forms.Label();
            this.btnLocation = new System.Windows.Forms.Button();
            this.infoPanel = new GardeVik.MSRInfoPanel();
            this.tbFilename = new GardeVik.FileSelectTextBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.cbMerge = new System.Windows.Forms.CheckBox();
            this.cbPreserve = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSelectFile
            // 
            lblSelectFile.AutoSize = true;
            tlpMain.SetColumnSpan(lblSelectFile, 2);
            lblSelectFile.Location = new System.Drawing.Point(13, 62);
            lblSelectFile.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            lblSelectFile.Name = "lblSelectFile";
            lblSelectFile.Size = new System.Drawing.Size(165, 13);
            lblSelectFile.TabIndex = 4;
            lblSelectFile.Text = "&Select program archive (PST) file:";
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 3;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.Controls.Add(this.lblType, 0, 0);
            tlpMain.Controls.Add(this.btnLocation, 2, 1);
            tlpMain.Controls.Add(this.infoPanel, 0, 4);
            tlpMain.Controls.Add(lblSelectFile, 0, 2);
            tlpMain.Controls.Add(this.tbFilename, 0, 3);
            tlpMain.Controls.Add(this.lblLocation, 2, 0);
            tlpMain.Controls.Add(this.cbType, 0, 1);
            tlpMain.Controls.Add(this.cbMerge, 0, 5);
            tlpMain.Controls.Add(this.cbPreserve, 1, 5);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 6;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(375, 295);
            tlpMain.TabIndex = 0;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            tlpMain.SetColumnSpan(this.lblType, 2);
            this.lblType.Location = new System.Drawing.Point(13, 10);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(59, 13);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "ECU &Type:";
            // 
            // btnLocation
            // 
            this.btnLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLocation.Location = new System.Drawing.Point(278, 26);
            this.btnLocation.Name = "btnLocation";
            this.btnLocation.Size = new System.Drawing.Size(84, 23);
            this.btnLocation.TabIndex = 3;
            this.btnLocation.Text = "Default...";
            this.btnLocation.UseVisualStyleBackColor = true;
            this.btnLocation.Click += new System.EventHandler(this.btnLocation_Click);
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.SystemColors.Info;
            this.infoPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            tlpMain.SetColumnSpan(this.infoPanel, 3);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoPanel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.infoPanel.Location = new System.Drawing.Point(13, 111);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Padding = new System.Windows.Forms.Padding(1);
            this.infoPanel.ShowInfoIcon = true;
            this.infoPanel.Size = new System.Drawing.Size(349, 148);
            this.infoPanel.TabIndex = 6;
            // 
            // tbFilename
            // 
            this.tbFilename.AutoSize = true;
            tlpMain.SetColumnSpan(this.tbFilename, 3);
            this.tbFilename.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbFilename.Location = new System.Drawing.Point(13, 78);
            this.tbFilename.Name = "tbFilename";
            this.tbFilename.Size = new System.Drawing.Size(349, 27);
            this.tbFilename.TabIndex = 5;
            this.tbFilename.ButtonClick += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblLocation.Location = new System.Drawing.Point(281, 10);
            this.lblLocation.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(51, 13);
            this.lblLocation.TabIndex = 1;
            this.lblLocation.Text = "&Location:";
            // 
            // cbType
            // 
            tlpMain.SetColumnSpan(this.cbType, 2);
            this.cbType.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.Location = new System.Drawing.Point(13, 27);
            this.cbType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(259, 21);
            this.cbType.TabIndex = 2;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // cbMerge
            // 
            this.cbMerge.AutoSize = true;
            this.cbMerge.Checked = true;
            this.cbMerge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMerge.Location = new System.Drawing.Point(13, 265);
            this.cbMerge.Name = "cbMerge";
            this.cbMerge.Size = new System.Drawing.Size(15, 14);
            this.cbMerge.TabIndex = 7;
            this.cbMerge.UseVisualStyleBackColor = true;
            this.cbMerge.Visible = false;
            // 
            // cbPreserve
            // 
            this.cbPreserve.AutoSize = true;
            this.cbPreserve.Location = new System.Drawing.Point(34, 265);
            this.cbPreserve.Name = "cbPreserve";
            this.cbPreserve.Size = new System.Drawing.Size(117, 17);
            this.cbPreserve.TabIndex = 8;
            this.cbPreserve.Text = "&Preserve a Dataset";
            this.cbPreserve.UseVisualStyleBackColor = true;
            this.cbPreserve.Visible = false;
            // 
            // FlashInputCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpMain);
            this.Name = "FlashInputCtrl";
            this.Size = new System.Drawing.Size(375, 295);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private GardeVik.FileSelectTextBox tbFilename;
        private System.Windows.Forms.ComboBox cbType;
        private GardeVik.MSRInfoPanel infoPanel;
        private System.Windows.Forms.CheckBox cbPreserve;
        private System.Windows.Forms.CheckBox cbMerge;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnLocation;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblType;
    }
}
