namespace RaceCon.GuiLayer {
	partial class KWPFlashInputCtrl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.label2 = new System.Windows.Forms.Label();
			this.btnSelectFWFile = new System.Windows.Forms.Button();
			this.txtBoxFWFile = new System.Windows.Forms.TextBox();
			this.chkBoxDataFile = new System.Windows.Forms.CheckBox();
			this.chkBoxA2l = new System.Windows.Forms.CheckBox();
			this.btnSelectDataFile = new System.Windows.Forms.Button();
			this.txtBoxDataFile = new System.Windows.Forms.TextBox();
			this.btnSelectA2l = new System.Windows.Forms.Button();
			this.txtBoxA2l = new System.Windows.Forms.TextBox();
			this.labelCNF = new System.Windows.Forms.Label();
			this.btnSelectCNFFile = new System.Windows.Forms.Button();
			this.txtBoxCNFFile = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnSelectDLL = new System.Windows.Forms.Button();
			this.txtBoxSeedKeyDLL = new System.Windows.Forms.TextBox();
			this.cbBaudRate = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.infoPanel = new GardeVik.MSRInfoPanel();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(23, 119);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(139, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Select &program firmware file:";
			// 
			// btnSelectFWFile
			// 
			this.btnSelectFWFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectFWFile.Location = new System.Drawing.Point(479, 133);
			this.btnSelectFWFile.Name = "btnSelectFWFile";
			this.btnSelectFWFile.Size = new System.Drawing.Size(32, 23);
			this.btnSelectFWFile.TabIndex = 6;
			this.btnSelectFWFile.Text = "...";
			this.btnSelectFWFile.UseVisualStyleBackColor = true;
			this.btnSelectFWFile.Click += new System.EventHandler(this.btnSelectFWFile_Click);
			// 
			// txtBoxFWFile
			// 
			this.txtBoxFWFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBoxFWFile.BackColor = System.Drawing.SystemColors.Window;
			this.txtBoxFWFile.Location = new System.Drawing.Point(26, 135);
			this.txtBoxFWFile.Name = "txtBoxFWFile";
			this.txtBoxFWFile.ReadOnly = true;
			this.txtBoxFWFile.Size = new System.Drawing.Size(447, 20);
			this.txtBoxFWFile.TabIndex = 5;
			this.txtBoxFWFile.TextChanged += new System.EventHandler(this.txtBoxFWFile_TextChanged);
			this.txtBoxFWFile.Leave += new System.EventHandler(this.txtBox_Leave);
			// 
			// chkBoxDataFile
			// 
			this.chkBoxDataFile.AutoSize = true;
			this.chkBoxDataFile.Enabled = false;
			this.chkBoxDataFile.Location = new System.Drawing.Point(25, 257);
			this.chkBoxDataFile.Name = "chkBoxDataFile";
			this.chkBoxDataFile.Size = new System.Drawing.Size(120, 17);
			this.chkBoxDataFile.TabIndex = 14;
			this.chkBoxDataFile.Text = "Use a new &data file:";
			this.chkBoxDataFile.UseVisualStyleBackColor = true;
			this.chkBoxDataFile.Visible = false;
			this.chkBoxDataFile.Click += new System.EventHandler(this.chkBoxDataFile_Click);
			// 
			// chkBoxA2l
			// 
			this.chkBoxA2l.AutoSize = true;
			this.chkBoxA2l.Location = new System.Drawing.Point(25, 208);
			this.chkBoxA2l.Name = "chkBoxA2l";
			this.chkBoxA2l.Size = new System.Drawing.Size(114, 17);
			this.chkBoxA2l.TabIndex = 10;
			this.chkBoxA2l.Text = "Use a new &A2l file:";
			this.chkBoxA2l.UseVisualStyleBackColor = true;
			this.chkBoxA2l.Click += new System.EventHandler(this.chkBoxA2l_Click);
			// 
			// btnSelectDataFile
			// 
			this.btnSelectDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectDataFile.Enabled = false;
			this.btnSelectDataFile.Location = new System.Drawing.Point(478, 274);
			this.btnSelectDataFile.Name = "btnSelectDataFile";
			this.btnSelectDataFile.Size = new System.Drawing.Size(32, 23);
			this.btnSelectDataFile.TabIndex = 16;
			this.btnSelectDataFile.Text = "...";
			this.btnSelectDataFile.UseVisualStyleBackColor = true;
			this.btnSelectDataFile.Visible = false;
			this.btnSelectDataFile.Click += new System.EventHandler(this.btnSelectDataFile_Click);
			// 
			// txtBoxDataFile
			// 
			this.txtBoxDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBoxDataFile.BackColor = System.Drawing.SystemColors.Window;
			this.txtBoxDataFile.Enabled = false;
			this.txtBoxDataFile.Location = new System.Drawing.Point(25, 276);
			this.txtBoxDataFile.Name = "txtBoxDataFile";
			this.txtBoxDataFile.ReadOnly = true;
			this.txtBoxDataFile.Size = new System.Drawing.Size(447, 20);
			this.txtBoxDataFile.TabIndex = 15;
			this.txtBoxDataFile.Visible = false;
			this.txtBoxDataFile.TextChanged += new System.EventHandler(this.txtBoxDataFile_TextChanged);
			this.txtBoxDataFile.Leave += new System.EventHandler(this.txtBox_Leave);
			// 
			// btnSelectA2l
			// 
			this.btnSelectA2l.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectA2l.Enabled = false;
			this.btnSelectA2l.Location = new System.Drawing.Point(478, 225);
			this.btnSelectA2l.Name = "btnSelectA2l";
			this.btnSelectA2l.Size = new System.Drawing.Size(32, 23);
			this.btnSelectA2l.TabIndex = 13;
			this.btnSelectA2l.Text = "...";
			this.btnSelectA2l.UseVisualStyleBackColor = true;
			this.btnSelectA2l.Click += new System.EventHandler(this.btnSelectA2l_Click);
			// 
			// txtBoxA2l
			// 
			this.txtBoxA2l.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBoxA2l.BackColor = System.Drawing.SystemColors.Window;
			this.txtBoxA2l.Enabled = false;
			this.txtBoxA2l.Location = new System.Drawing.Point(25, 227);
			this.txtBoxA2l.Name = "txtBoxA2l";
			this.txtBoxA2l.ReadOnly = true;
			this.txtBoxA2l.Size = new System.Drawing.Size(447, 20);
			this.txtBoxA2l.TabIndex = 12;
			this.txtBoxA2l.TextChanged += new System.EventHandler(this.txtBoxA2l_TextChanged);
			this.txtBoxA2l.Leave += new System.EventHandler(this.txtBox_Leave);
			// 
			// labelCNF
			// 
			this.labelCNF.AutoSize = true;
			this.labelCNF.Location = new System.Drawing.Point(22, 75);
			this.labelCNF.Name = "labelCNF";
			this.labelCNF.Size = new System.Drawing.Size(201, 13);
			this.labelCNF.TabIndex = 1;
			this.labelCNF.Text = "Select MSx.x &CNF flash configuration file:";
			// 
			// btnSelectCNFFile
			// 
			this.btnSelectCNFFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectCNFFile.Location = new System.Drawing.Point(478, 89);
			this.btnSelectCNFFile.Name = "btnSelectCNFFile";
			this.btnSelectCNFFile.Size = new System.Drawing.Size(32, 23);
			this.btnSelectCNFFile.TabIndex = 3;
			this.btnSelectCNFFile.Text = "...";
			this.btnSelectCNFFile.UseVisualStyleBackColor = true;
			this.btnSelectCNFFile.Click += new System.EventHandler(this.btnSelectCNFFile_Click);
			// 
			// txtBoxCNFFile
			// 
			this.txtBoxCNFFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBoxCNFFile.BackColor = System.Drawing.SystemColors.Window;
			this.txtBoxCNFFile.Location = new System.Drawing.Point(25, 91);
			this.txtBoxCNFFile.Name = "txtBoxCNFFile";
			this.txtBoxCNFFile.ReadOnly = true;
			this.txtBoxCNFFile.Size = new System.Drawing.Size(447, 20);
			this.txtBoxCNFFile.TabIndex = 2;
			this.txtBoxCNFFile.TextChanged += new System.EventHandler(this.txtBoxCNFFile_TextChanged);
			this.txtBoxCNFFile.Leave += new System.EventHandler(this.txtBox_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(23, 163);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(137, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Select &Seed && Key DLL file:";
			// 
			// btnSelectDLL
			// 
			this.btnSelectDLL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectDLL.Location = new System.Drawing.Point(479, 177);
			this.btnSelectDLL.Name = "btnSelectDLL";
			this.btnSelectDLL.Size = new System.Drawing.Size(32, 23);
			this.btnSelectDLL.TabIndex = 9;
			this.btnSelectDLL.Text = "...";
			this.btnSelectDLL.UseVisualStyleBackColor = true;
			this.btnSelectDLL.Click += new System.EventHandler(this.btnSelectDLL_Click);
			// 
			// txtBoxSeedKeyDLL
			// 
			this.txtBoxSeedKeyDLL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBoxSeedKeyDLL.BackColor = System.Drawing.SystemColors.Window;
			this.txtBoxSeedKeyDLL.Location = new System.Drawing.Point(26, 179);
			this.txtBoxSeedKeyDLL.Name = "txtBoxSeedKeyDLL";
			this.txtBoxSeedKeyDLL.ReadOnly = true;
			this.txtBoxSeedKeyDLL.Size = new System.Drawing.Size(447, 20);
			this.txtBoxSeedKeyDLL.TabIndex = 8;
			this.txtBoxSeedKeyDLL.TextChanged += new System.EventHandler(this.txtBoxSeedKeyDLL_TextChanged);
			this.txtBoxSeedKeyDLL.Leave += new System.EventHandler(this.txtBox_Leave);
			// 
			// cbBaudRate
			// 
			this.cbBaudRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbBaudRate.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.cbBaudRate.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBaudRate.Enabled = false;
			this.cbBaudRate.Location = new System.Drawing.Point(75, 315);
			this.cbBaudRate.Name = "cbBaudRate";
			this.cbBaudRate.Size = new System.Drawing.Size(121, 21);
			this.cbBaudRate.TabIndex = 18;
			this.cbBaudRate.SelectionChangeCommitted += new System.EventHandler(this.cbBaudRate_SelectionChangeCommitted);
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(23, 318);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(50, 13);
			this.label4.TabIndex = 17;
			this.label4.Text = "&Baudrate";
			// 
			// infoPanel
			// 
			this.infoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.infoPanel.BackColor = System.Drawing.SystemColors.Info;
			this.infoPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.infoPanel.ForeColor = System.Drawing.SystemColors.InfoText;
			this.infoPanel.Location = new System.Drawing.Point(25, 208);
			this.infoPanel.Name = "infoPanel";
			this.infoPanel.ShowInfoIcon = true;
			this.infoPanel.Size = new System.Drawing.Size(485, 101);
			this.infoPanel.TabIndex = 11;
			this.infoPanel.Text = "msrInfoPanel1";
			this.infoPanel.Visible = false;
			// 
			// KWPFlashInputCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.infoPanel);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbBaudRate);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnSelectDLL);
			this.Controls.Add(this.txtBoxSeedKeyDLL);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnSelectFWFile);
			this.Controls.Add(this.txtBoxFWFile);
			this.Controls.Add(this.chkBoxDataFile);
			this.Controls.Add(this.chkBoxA2l);
			this.Controls.Add(this.btnSelectDataFile);
			this.Controls.Add(this.txtBoxDataFile);
			this.Controls.Add(this.btnSelectA2l);
			this.Controls.Add(this.txtBoxA2l);
			this.Controls.Add(this.labelCNF);
			this.Controls.Add(this.btnSelectCNFFile);
			this.Controls.Add(this.txtBoxCNFFile);
			this.Name = "KWPFlashInputCtrl";
			this.Size = new System.Drawing.Size(535, 403);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnSelectFWFile;
		private System.Windows.Forms.TextBox txtBoxFWFile;
		private System.Windows.Forms.CheckBox chkBoxDataFile;
		private System.Windows.Forms.CheckBox chkBoxA2l;
		private System.Windows.Forms.Button btnSelectDataFile;
		private System.Windows.Forms.TextBox txtBoxDataFile;
		private System.Windows.Forms.Button btnSelectA2l;
		private System.Windows.Forms.TextBox txtBoxA2l;
		private System.Windows.Forms.Label labelCNF;
		private System.Windows.Forms.Button btnSelectCNFFile;
		private System.Windows.Forms.TextBox txtBoxCNFFile;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnSelectDLL;
		private System.Windows.Forms.TextBox txtBoxSeedKeyDLL;
		private System.Windows.Forms.ComboBox cbBaudRate;
		private System.Windows.Forms.Label label4;
		private GardeVik.MSRInfoPanel infoPanel;
	}
}
