using GardeVik;

namespace RaceCon.GuiLayer
{
    partial class CloneEcuInputCtrl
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
            this.lblSelectCloneFile = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblDevice = new System.Windows.Forms.Label();
            this.btnLocation = new System.Windows.Forms.Button();
            this.txtFileName = new GardeVik.FileSelectTextBox();
            this.cmbEcuType = new System.Windows.Forms.ComboBox();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSelectCloneFile
            // 
            this.lblSelectCloneFile.AutoSize = true;
            this.lblSelectCloneFile.Location = new System.Drawing.Point(13, 61);
            this.lblSelectCloneFile.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblSelectCloneFile.Name = "lblSelectCloneFile";
            this.lblSelectCloneFile.Size = new System.Drawing.Size(139, 13);
            this.lblSelectCloneFile.TabIndex = 4;
            this.lblSelectCloneFile.Text = "&Select clone file (bmsclone):";
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Enabled = false;
            this.lblLocation.Location = new System.Drawing.Point(288, 10);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(51, 13);
            this.lblLocation.TabIndex = 1;
            this.lblLocation.Text = "&Location:";
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.Controls.Add(this.lblDevice, 0, 0);
            this.tlpMain.Controls.Add(this.btnLocation, 1, 1);
            this.tlpMain.Controls.Add(this.lblSelectCloneFile, 0, 2);
            this.tlpMain.Controls.Add(this.txtFileName, 0, 3);
            this.tlpMain.Controls.Add(this.cmbEcuType, 0, 1);
            this.tlpMain.Controls.Add(this.lblLocation, 1, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(10);
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(365, 119);
            this.tlpMain.TabIndex = 0;
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Location = new System.Drawing.Point(13, 10);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(67, 13);
            this.lblDevice.TabIndex = 0;
            this.lblDevice.Text = "&Device type:";
            // 
            // btnLocation
            // 
            this.btnLocation.AutoSize = true;
            this.btnLocation.Enabled = false;
            this.btnLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLocation.Location = new System.Drawing.Point(288, 26);
            this.btnLocation.Name = "btnLocation";
            this.btnLocation.Size = new System.Drawing.Size(64, 22);
            this.btnLocation.TabIndex = 3;
            this.btnLocation.Text = "Default...";
            this.btnLocation.UseVisualStyleBackColor = true;
            this.btnLocation.Click += new System.EventHandler(this.btnLocation_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.AutoSize = true;
            this.tlpMain.SetColumnSpan(this.txtFileName, 2);
            this.txtFileName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtFileName.Location = new System.Drawing.Point(13, 79);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(339, 27);
            this.txtFileName.TabIndex = 5;
            this.txtFileName.ButtonClick += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // cmbEcuType
            // 
            this.cmbEcuType.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbEcuType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEcuType.Enabled = false;
            this.cmbEcuType.Location = new System.Drawing.Point(13, 26);
            this.cmbEcuType.Name = "cmbEcuType";
            this.cmbEcuType.Size = new System.Drawing.Size(269, 21);
            this.cmbEcuType.TabIndex = 2;
            this.cmbEcuType.SelectedIndexChanged += new System.EventHandler(this.cmbEcuType_SelectedIndexChanged);
            // 
            // CloneEcuInputCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Name = "CloneEcuInputCtrl";
            this.Size = new System.Drawing.Size(365, 121);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FileSelectTextBox txtFileName;
        private System.Windows.Forms.ComboBox cmbEcuType;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.Button btnLocation;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblSelectCloneFile;
    }
}
