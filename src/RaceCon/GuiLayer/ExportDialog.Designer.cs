namespace RaceCon.GuiLayer
{
    partial class ExportDialog
    {
        private System.ComponentModel.IContainer components;
        private ExTreeView tvExport;
        private System.Windows.Forms.CheckBox chkExportAsPatchFile;
        private System.Windows.Forms.LinkLabel lblSelectAll;
        private System.Windows.Forms.ToolTip patchFileTooltip;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvExport = new ExTreeView();
            this.lblSelectAll = new System.Windows.Forms.LinkLabel();
            this.chkExportAsPatchFile = new System.Windows.Forms.CheckBox();
            this.patchFileTooltip = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.LinkLabel lblDeselectAll = new System.Windows.Forms.LinkLabel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 410);
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 4;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.Controls.Add(this.tvExport, 0, 0);
            tlpMain.Controls.Add(this.lblSelectAll, 0, 1);
            tlpMain.Controls.Add(lblDeselectAll, 1, 1);
            tlpMain.Controls.Add(this.chkExportAsPatchFile, 3, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 37);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(6);
            tlpMain.RowCount = 2;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(556, 373);
            tlpMain.TabIndex = 0;
            // 
            // tvExport
            // 
            this.tvExport.CheckBoxes = true;
            tlpMain.SetColumnSpan(this.tvExport, 4);
            this.tvExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvExport.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvExport.Location = new System.Drawing.Point(9, 9);
            this.tvExport.Name = "tvExport";
            this.tvExport.Size = new System.Drawing.Size(538, 332);
            this.tvExport.TabIndex = 1;
            // 
            // lblSelectAll
            // 
            this.lblSelectAll.AutoSize = true;
            this.lblSelectAll.Location = new System.Drawing.Point(9, 344);
            this.lblSelectAll.Name = "lblSelectAll";
            this.lblSelectAll.Size = new System.Drawing.Size(50, 13);
            this.lblSelectAll.TabIndex = 2;
            this.lblSelectAll.TabStop = true;
            this.lblSelectAll.Text = "Select all";
            this.lblSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblSelect_LinkClicked);
            // 
            // lblDeselectAll
            // 
            lblDeselectAll.AutoSize = true;
            lblDeselectAll.Location = new System.Drawing.Point(65, 344);
            lblDeselectAll.Name = "lblDeselectAll";
            lblDeselectAll.Size = new System.Drawing.Size(62, 13);
            lblDeselectAll.TabIndex = 3;
            lblDeselectAll.TabStop = true;
            lblDeselectAll.Text = "Deselect all";
            lblDeselectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblSelect_LinkClicked);
            // 
            // chkExportAsPatchFile
            // 
            this.chkExportAsPatchFile.AutoSize = true;
            this.chkExportAsPatchFile.Location = new System.Drawing.Point(431, 347);
            this.chkExportAsPatchFile.Name = "chkExportAsPatchFile";
            this.chkExportAsPatchFile.Size = new System.Drawing.Size(116, 17);
            this.chkExportAsPatchFile.TabIndex = 4;
            this.chkExportAsPatchFile.Text = "Export as &patch file";
            this.chkExportAsPatchFile.UseVisualStyleBackColor = true;
            // 
            // ExportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 463);
            this.Controls.Add(tlpMain);
            this.DescriptionText = "Selected items below will be exported. Please click 'Export' to select a destination to store to.";
            this.HeaderText = "";
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(572, 502);
            this.Name = "ExportDialog";
            this.Text = "Export displayed content to...";
            this.ButtonClicked += new System.EventHandler(this.ExportDialog_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
