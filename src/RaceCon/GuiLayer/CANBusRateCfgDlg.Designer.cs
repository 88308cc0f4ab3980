using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    partial class CANBusRateCfgDlg
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbData = new GroupBox();
            this.nudSJWData = new NumericUpDown();
            this.nudTseg2Data = new NumericUpDown();
            this.cmbData = new ComboBox();
            this.nudTseg1Data = new NumericUpDown();

            this.nudSJWNom = new NumericUpDown();
            this.nudTseg2Nom = new NumericUpDown();
            this.cmbNom = new ComboBox();
            this.nudTseg1Nom = new NumericUpDown();

            var tlpMain = new TableLayoutPanel();
            var tlpData = new TableLayoutPanel();
            var label4 = new Label();
            var label5 = new Label();
            var label6 = new Label();
            var gbNom = new GroupBox();
            var tlpNom = new TableLayoutPanel();
            var label1 = new Label();
            var label2 = new Label();
            var label3 = new Label();
            tlpMain.SuspendLayout();
            this.gbData.SuspendLayout();
            tlpData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSJWData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg2Data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg1Data)).BeginInit();
            gbNom.SuspendLayout();
            tlpNom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSJWNom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg2Nom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg1Nom)).BeginInit();
            this.SuspendLayout();

            this.pnlBottom.Location = new System.Drawing.Point(0, 154);

            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpMain.Controls.Add(this.gbData, 1, 0);
            tlpMain.Controls.Add(gbNom, 0, 0);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new Padding(6);
            tlpMain.RowCount = 1;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 142F));
            tlpMain.Size = new System.Drawing.Size(304, 154);
            tlpMain.TabIndex = 0;
            // 
            // gbData
            // 
            this.gbData.Controls.Add(tlpData);
            this.gbData.Dock = DockStyle.Fill;
            this.gbData.Location = new System.Drawing.Point(158, 9);
            this.gbData.Margin = new Padding(6, 3, 3, 3);
            this.gbData.Name = "gbData";
            this.gbData.Size = new System.Drawing.Size(137, 136);
            this.gbData.TabIndex = 1;
            this.gbData.TabStop = false;
            this.gbData.Text = "Data Bitrate";
            // 
            // tlpData
            // 
            tlpData.AutoSize = true;
            tlpData.ColumnCount = 2;
            tlpData.ColumnStyles.Add(new ColumnStyle());
            tlpData.ColumnStyles.Add(new ColumnStyle());
            tlpData.Controls.Add(this.nudSJWData, 1, 3);
            tlpData.Controls.Add(this.nudTseg2Data, 1, 2);
            tlpData.Controls.Add(this.cmbData, 0, 0);
            tlpData.Controls.Add(label4, 0, 1);
            tlpData.Controls.Add(label5, 0, 2);
            tlpData.Controls.Add(label6, 0, 3);
            tlpData.Controls.Add(this.nudTseg1Data, 1, 1);
            tlpData.Dock = DockStyle.Fill;
            tlpData.Location = new System.Drawing.Point(3, 16);
            tlpData.Name = "tlpData";
            tlpData.RowCount = 4;
            tlpData.RowStyles.Add(new RowStyle());
            tlpData.RowStyles.Add(new RowStyle());
            tlpData.RowStyles.Add(new RowStyle());
            tlpData.RowStyles.Add(new RowStyle());
            tlpData.Size = new System.Drawing.Size(131, 117);
            tlpData.TabIndex = 1;
            // 
            // nudSJWData
            // 
            this.nudSJWData.Location = new System.Drawing.Point(51, 82);
            this.nudSJWData.Name = "nudSJWData";
            this.nudSJWData.Size = new System.Drawing.Size(60, 20);
            this.nudSJWData.TabIndex = 6;
            // 
            // nudTseg2Data
            // 
            this.nudTseg2Data.Location = new System.Drawing.Point(51, 56);
            this.nudTseg2Data.Name = "nudTseg2Data";
            this.nudTseg2Data.Size = new System.Drawing.Size(60, 20);
            this.nudTseg2Data.TabIndex = 4;
            // 
            // cmbData
            // 
            tlpData.SetColumnSpan(this.cmbData, 2);
            this.cmbData.Dock = DockStyle.Top;
            this.cmbData.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbData.FormattingEnabled = true;
            this.cmbData.Location = new System.Drawing.Point(3, 3);
            this.cmbData.Name = "cmbData";
            this.cmbData.Size = new System.Drawing.Size(125, 21);
            this.cmbData.TabIndex = 0;
            this.cmbData.SelectionChangeCommitted += this.UpdateStates;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 32);
            label4.Margin = new Padding(3, 5, 3, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(42, 13);
            label4.TabIndex = 1;
            label4.Text = "TSeg1:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 58);
            label5.Margin = new Padding(3, 5, 3, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(42, 13);
            label5.TabIndex = 3;
            label5.Text = "TSeg2:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(3, 84);
            label6.Margin = new Padding(3, 5, 3, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(33, 13);
            label6.TabIndex = 5;
            label6.Text = "SJW:";
            // 
            // nudTseg1Data
            // 
            this.nudTseg1Data.Location = new System.Drawing.Point(51, 30);
            this.nudTseg1Data.Name = "nudTseg1Data";
            this.nudTseg1Data.Size = new System.Drawing.Size(60, 20);
            this.nudTseg1Data.TabIndex = 2;
            // 
            // gbNom
            // 
            gbNom.Controls.Add(tlpNom);
            gbNom.Dock = DockStyle.Fill;
            gbNom.Location = new System.Drawing.Point(9, 9);
            gbNom.Margin = new Padding(3, 3, 6, 3);
            gbNom.Name = "gbNom";
            gbNom.Size = new System.Drawing.Size(137, 136);
            gbNom.TabIndex = 0;
            gbNom.TabStop = false;
            gbNom.Text = "Nominal Bitrate";
            // 
            // tlpNom
            // 
            tlpNom.AutoSize = true;
            tlpNom.ColumnCount = 2;
            tlpNom.ColumnStyles.Add(new ColumnStyle());
            tlpNom.ColumnStyles.Add(new ColumnStyle());
            tlpNom.Controls.Add(this.nudSJWNom, 1, 3);
            tlpNom.Controls.Add(this.nudTseg2Nom, 1, 2);
            tlpNom.Controls.Add(this.cmbNom, 0, 0);
            tlpNom.Controls.Add(label1, 0, 1);
            tlpNom.Controls.Add(label2, 0, 2);
            tlpNom.Controls.Add(label3, 0, 3);
            tlpNom.Controls.Add(this.nudTseg1Nom, 1, 1);
            tlpNom.Dock = DockStyle.Fill;
            tlpNom.Location = new System.Drawing.Point(3, 16);
            tlpNom.Name = "tlpNom";
            tlpNom.RowCount = 4;
            tlpNom.RowStyles.Add(new RowStyle());
            tlpNom.RowStyles.Add(new RowStyle());
            tlpNom.RowStyles.Add(new RowStyle());
            tlpNom.RowStyles.Add(new RowStyle());
            tlpNom.Size = new System.Drawing.Size(131, 117);
            tlpNom.TabIndex = 0;
            // 
            // nudSJWNom
            // 
            this.nudSJWNom.Location = new System.Drawing.Point(51, 82);
            this.nudSJWNom.Name = "nudSJWNom";
            this.nudSJWNom.Size = new System.Drawing.Size(60, 20);
            this.nudSJWNom.TabIndex = 6;
            // 
            // nudTseg2Nom
            // 
            this.nudTseg2Nom.Location = new System.Drawing.Point(51, 56);
            this.nudTseg2Nom.Name = "nudTseg2Nom";
            this.nudTseg2Nom.Size = new System.Drawing.Size(60, 20);
            this.nudTseg2Nom.TabIndex = 4;
            // 
            // cmbNom
            // 
            tlpNom.SetColumnSpan(this.cmbNom, 2);
            this.cmbNom.Dock = DockStyle.Top;
            this.cmbNom.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbNom.FormattingEnabled = true;
            this.cmbNom.Location = new System.Drawing.Point(3, 3);
            this.cmbNom.Name = "cmbNom";
            this.cmbNom.Size = new System.Drawing.Size(125, 21);
            this.cmbNom.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 32);
            label1.Margin = new Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(42, 13);
            label1.TabIndex = 1;
            label1.Text = "TSeg1:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 58);
            label2.Margin = new Padding(3, 5, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(42, 13);
            label2.TabIndex = 3;
            label2.Text = "TSeg2:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 84);
            label3.Margin = new Padding(3, 5, 3, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(33, 13);
            label3.TabIndex = 5;
            label3.Text = "SJW:";
            // 
            // nudTseg1Nom
            // 
            this.nudTseg1Nom.Location = new System.Drawing.Point(51, 30);
            this.nudTseg1Nom.Name = "nudTseg1Nom";
            this.nudTseg1Nom.Size = new System.Drawing.Size(60, 20);
            this.nudTseg1Nom.TabIndex = 2;
            
            // 
            // CANBusRateCfgDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(304, 207);
            this.Controls.Add(tlpMain);
            this.MinimumSize = new System.Drawing.Size(320, 246);
            this.Name = "CANBusRateCfgDlg";
            this.ShowHeader = false;
            this.ButtonClicked += this.Dlg_ButtonClicked;
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            
            tlpMain.ResumeLayout(false);
            this.gbData.ResumeLayout(false);
            this.gbData.PerformLayout();
            tlpData.ResumeLayout(false);
            tlpData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSJWData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg2Data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg1Data)).EndInit();
            gbNom.ResumeLayout(false);
            gbNom.PerformLayout();
            tlpNom.ResumeLayout(false);
            tlpNom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSJWNom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg2Nom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTseg1Nom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GroupBox gbData;
        private NumericUpDown nudSJWNom;
        private NumericUpDown nudTseg2Nom;
        private NumericUpDown nudTseg1Nom;
        private NumericUpDown nudSJWData;
        private NumericUpDown nudTseg2Data;
        private ComboBox cmbData;
        private NumericUpDown nudTseg1Data;
        private ComboBox cmbNom;

    }
}
