namespace RaceCon.GuiLayer
{
    sealed partial class RacetrackDlg
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSetDataFromLaptrigger = new System.Windows.Forms.Button();
            this.tbName = new System.Windows.Forms.TextBox();
            this.nudTrackLength = new GardeVik.MSRNumericUpDown();
            this.nudLatitude = new GardeVik.MSRNumericUpDown();
            this.nudLongitude = new GardeVik.MSRNumericUpDown();
            this.btnGetDataFromLaptrigger = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain;
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrackLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLatitude)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLongitude)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 219);
            // 
            // label1
            // 
            label1.Dock = System.Windows.Forms.DockStyle.Fill;
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label1.Size = new System.Drawing.Size(100, 26);
            label1.TabIndex = 1;
            label1.Text = "Track &Name:";
            // 
            // label2
            // 
            label2.Dock = System.Windows.Forms.DockStyle.Fill;
            label2.Location = new System.Drawing.Point(3, 26);
            label2.Name = "label2";
            label2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label2.Size = new System.Drawing.Size(100, 26);
            label2.TabIndex = 3;
            label2.Text = "&Track length:";
            // 
            // label3
            // 
            label3.Dock = System.Windows.Forms.DockStyle.Fill;
            label3.Location = new System.Drawing.Point(3, 52);
            label3.Name = "label3";
            label3.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label3.Size = new System.Drawing.Size(100, 26);
            label3.TabIndex = 6;
            label3.Text = "GPS L&atitude:";
            // 
            // label4
            // 
            label4.Dock = System.Windows.Forms.DockStyle.Fill;
            label4.Location = new System.Drawing.Point(3, 78);
            label4.Name = "label4";
            label4.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label4.Size = new System.Drawing.Size(100, 80);
            label4.TabIndex = 9;
            label4.Text = "GPS L&ongitude:";
            // 
            // label5
            // 
            label5.Dock = System.Windows.Forms.DockStyle.Fill;
            label5.Location = new System.Drawing.Point(276, 26);
            label5.Name = "label5";
            label5.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label5.Size = new System.Drawing.Size(57, 26);
            label5.TabIndex = 5;
            label5.Text = "m";
            // 
            // label6
            // 
            label6.Dock = System.Windows.Forms.DockStyle.Fill;
            label6.Location = new System.Drawing.Point(276, 52);
            label6.Name = "label6";
            label6.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label6.Size = new System.Drawing.Size(57, 26);
            label6.TabIndex = 8;
            label6.Text = "DD";
            // 
            // label7
            // 
            label7.Dock = System.Windows.Forms.DockStyle.Fill;
            label7.Location = new System.Drawing.Point(276, 78);
            label7.Name = "label7";
            label7.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label7.Size = new System.Drawing.Size(57, 80);
            label7.TabIndex = 11;
            label7.Text = "DD";
            // 
            // tlpMain
            // 
            tlpMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            tlpMain.ColumnCount = 4;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            tlpMain.Controls.Add(this.btnSetDataFromLaptrigger, 3, 3);
            tlpMain.Controls.Add(label1, 0, 0);
            tlpMain.Controls.Add(label2, 0, 1);
            tlpMain.Controls.Add(label3, 0, 2);
            tlpMain.Controls.Add(label4, 0, 3);
            tlpMain.Controls.Add(label5, 2, 1);
            tlpMain.Controls.Add(label6, 2, 2);
            tlpMain.Controls.Add(label7, 2, 3);
            tlpMain.Controls.Add(this.tbName, 1, 0);
            tlpMain.Controls.Add(this.nudTrackLength, 1, 1);
            tlpMain.Controls.Add(this.nudLatitude, 1, 2);
            tlpMain.Controls.Add(this.nudLongitude, 1, 3);
            tlpMain.Controls.Add(this.btnGetDataFromLaptrigger, 3, 0);
            tlpMain.Location = new System.Drawing.Point(13, 77);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 4;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(496, 136);
            tlpMain.TabIndex = 0;
            // 
            // btnSetDataFromLaptrigger
            // 
            this.btnSetDataFromLaptrigger.AutoSize = true;
            this.btnSetDataFromLaptrigger.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSetDataFromLaptrigger.Location = new System.Drawing.Point(339, 81);
            this.btnSetDataFromLaptrigger.Name = "btnSetDataFromLaptrigger";
            tlpMain.SetRowSpan(this.btnSetDataFromLaptrigger, 2);
            this.btnSetDataFromLaptrigger.Size = new System.Drawing.Size(154, 46);
            this.btnSetDataFromLaptrigger.TabIndex = 13;
            this.btnSetDataFromLaptrigger.Text = "Set values to Laptrigger\'s\r\nGPS definition";
            this.btnSetDataFromLaptrigger.UseVisualStyleBackColor = true;
            this.btnSetDataFromLaptrigger.Click += new System.EventHandler(this.btnSetDataFromLaptrigger_Click);
            // 
            // tbName
            // 
            this.tbName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbName.Location = new System.Drawing.Point(109, 3);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(161, 20);
            this.tbName.TabIndex = 2;
            this.tbName.Text = "Hockenheim";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // nudTrackLength
            // 
            this.nudTrackLength.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudTrackLength.Location = new System.Drawing.Point(109, 29);
            this.nudTrackLength.Name = "nudTrackLength";
            this.nudTrackLength.Size = new System.Drawing.Size(161, 20);
            this.nudTrackLength.TabIndex = 4;
            this.nudTrackLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudLatitude
            // 
            this.nudLatitude.DecimalPlaces = 8;
            this.nudLatitude.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudLatitude.Location = new System.Drawing.Point(109, 55);
            this.nudLatitude.Name = "nudLatitude";
            this.nudLatitude.Size = new System.Drawing.Size(161, 20);
            this.nudLatitude.TabIndex = 7;
            this.nudLatitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudLongitude
            // 
            this.nudLongitude.DecimalPlaces = 8;
            this.nudLongitude.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudLongitude.Location = new System.Drawing.Point(109, 81);
            this.nudLongitude.Name = "nudLongitude";
            this.nudLongitude.Size = new System.Drawing.Size(161, 20);
            this.nudLongitude.TabIndex = 10;
            this.nudLongitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnGetDataFromLaptrigger
            // 
            this.btnGetDataFromLaptrigger.AutoSize = true;
            this.btnGetDataFromLaptrigger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnGetDataFromLaptrigger.Location = new System.Drawing.Point(339, 3);
            this.btnGetDataFromLaptrigger.Name = "btnGetDataFromLaptrigger";
            tlpMain.SetRowSpan(this.btnGetDataFromLaptrigger, 2);
            this.btnGetDataFromLaptrigger.Size = new System.Drawing.Size(154, 46);
            this.btnGetDataFromLaptrigger.TabIndex = 12;
            this.btnGetDataFromLaptrigger.Text = "Get values from Laptrigger\'s\r\nGPS definition";
            this.btnGetDataFromLaptrigger.UseVisualStyleBackColor = true;
            this.btnGetDataFromLaptrigger.Click += new System.EventHandler(this.btnGetDataFromLaptrigger_Click);
            // 
            // RacetrackDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(525, 272);
            this.Controls.Add(tlpMain);
            this.DescriptionText = "The GPS position indicates the position of the start-finish line.";
            this.DisabledButtons = true;
            this.HeaderText = "Specify Racetrack properties";
            this.MinimumSize = new System.Drawing.Size(541, 311);
            this.Name = "RacetrackDlg";
            this.Text = "Add/Edit Racetrack";
            this.ButtonClicked += new System.EventHandler(this.RacetrackDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrackLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLatitude)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLongitude)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbName;
        private GardeVik.MSRNumericUpDown nudTrackLength;
        private GardeVik.MSRNumericUpDown nudLatitude;
        private GardeVik.MSRNumericUpDown nudLongitude;
        private System.Windows.Forms.Button btnGetDataFromLaptrigger;
        private System.Windows.Forms.Button btnSetDataFromLaptrigger;
    }
}
