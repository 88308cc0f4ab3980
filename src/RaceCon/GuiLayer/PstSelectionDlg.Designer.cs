namespace RaceCon.GuiLayer
{
    partial class PstSelectionDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            this.cbMergeCharacteristics = new System.Windows.Forms.CheckBox();
            this.cbPreserveDataset = new System.Windows.Forms.CheckBox();
            this.txtProgramArchive = new GardeVik.FileSelectTextBox();
            this.pnlInfo = new GardeVik.MSRInfoPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 308);
            // 
            // label1
            // 
            label1.AutoEllipsis = true;
            label1.AutoSize = true;
            tlpMain.SetColumnSpan(label1, 2);
            label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label1.Location = new System.Drawing.Point(13, 10);
            label1.Name = "lblProgramArchive";
            label1.Size = new System.Drawing.Size(87, 13);
            label1.TabIndex = 1;
            label1.Text = "&Program archive:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            tlpMain.SetColumnSpan(label5, 2);
            label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label5.Location = new System.Drawing.Point(13, 55);
            label5.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            label5.Name = "lblDescription";
            label5.Size = new System.Drawing.Size(63, 13);
            label5.TabIndex = 3;
            label5.Text = "Description:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(label1, 0, 0);
            tlpMain.Controls.Add(this.cbMergeCharacteristics, 0, 4);
            tlpMain.Controls.Add(this.cbPreserveDataset, 1, 4);
            tlpMain.Controls.Add(this.txtProgramArchive, 0, 1);
            tlpMain.Controls.Add(label5, 0, 2);
            tlpMain.Controls.Add(this.pnlInfo, 0, 3);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 59);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 5;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(464, 249);
            tlpMain.TabIndex = 0;
            // 
            // cbMergeCharacteristics
            // 
            this.cbMergeCharacteristics.AutoSize = true;
            this.cbMergeCharacteristics.Location = new System.Drawing.Point(13, 219);
            this.cbMergeCharacteristics.Name = "cbMergeCharacteristics";
            this.cbMergeCharacteristics.Size = new System.Drawing.Size(15, 14);
            this.cbMergeCharacteristics.TabIndex = 5;
            this.cbMergeCharacteristics.UseVisualStyleBackColor = true;
            this.cbMergeCharacteristics.Visible = false;
            // 
            // cbPreserveDataset
            // 
            this.cbPreserveDataset.AutoSize = true;
            this.cbPreserveDataset.Location = new System.Drawing.Point(61, 219);
            this.cbPreserveDataset.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
            this.cbPreserveDataset.Name = "cbPreserveDataset";
            this.cbPreserveDataset.Size = new System.Drawing.Size(117, 17);
            this.cbPreserveDataset.TabIndex = 5;
            this.cbPreserveDataset.Text = "&Preserve a Dataset";
            this.cbPreserveDataset.UseVisualStyleBackColor = true;
            this.cbPreserveDataset.Visible = false;
            // 
            // txtProgramArchive
            // 
            tlpMain.SetColumnSpan(this.txtProgramArchive, 2);
            this.txtProgramArchive.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtProgramArchive.Location = new System.Drawing.Point(10, 23);
            this.txtProgramArchive.Margin = new System.Windows.Forms.Padding(0);
            this.txtProgramArchive.Name = "txtProgramArchive";
            this.txtProgramArchive.PromptText = "Please specify a program archive...";
            this.txtProgramArchive.Size = new System.Drawing.Size(444, 22);
            this.txtProgramArchive.TabIndex = 2;
            this.txtProgramArchive.ButtonClick += new System.EventHandler(this.btnBrowse_Click);
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.Info;
            this.pnlInfo.BorderColor = System.Drawing.SystemColors.ControlDark;
            tlpMain.SetColumnSpan(this.pnlInfo, 2);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlInfo.Location = new System.Drawing.Point(13, 71);
            this.pnlInfo.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new System.Windows.Forms.Padding(1);
            this.pnlInfo.ShowInfoIcon = true;
            this.pnlInfo.Size = new System.Drawing.Size(438, 135);
            this.pnlInfo.TabIndex = 4;
            // 
            // PstSelectionDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 361);
            this.Controls.Add(tlpMain);
            this.DescriptionText = "Select a program archive for the ....";
            this.DisabledButtons = true;
            this.HeaderText = "Specify program archive";
            this.MinimumSize = new System.Drawing.Size(480, 400);
            this.Name = "PstSelectionDlg";
            this.Text = "Create a new ...";
            this.ButtonClicked += new System.EventHandler(this.PstSelectionDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private GardeVik.MSRInfoPanel pnlInfo;
        private System.Windows.Forms.CheckBox cbMergeCharacteristics;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox cbPreserveDataset;
        private GardeVik.FileSelectTextBox txtProgramArchive;
    }
}
