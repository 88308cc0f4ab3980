namespace RaceCon.GuiLayer
{
    sealed partial class LoggingChannelC60Dlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox cmbTeleMode;
        private System.Windows.Forms.Label lblTeleMode;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ComboBox cmbTrueRate;
        private System.Windows.Forms.Label lblTrueRate;
        private GardeVik.ComboBoxEdit cmbCondition;
        private System.Windows.Forms.ComboBox cmbRate;
        private GardeVik.ComboBoxEdit cmbChannel;
        private System.Windows.Forms.Label lblGroup;
        private System.Windows.Forms.ComboBox cmbGroup;
        private System.Windows.Forms.Label lblPretrigger;
        private System.Windows.Forms.NumericUpDown nudPretrigger;
        private System.Windows.Forms.CheckBox chkNotLogged;
        private System.Windows.Forms.Label lblCondition;
        private System.Windows.Forms.GroupBox grpRecording;
        private System.Windows.Forms.Label lblRateRedFactor;
        private System.Windows.Forms.NumericUpDown nudRateRedFactor;
        private System.Windows.Forms.Label lblRateRedFactorPreview;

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
            this.cmbRate = new System.Windows.Forms.ComboBox();
            this.lblCondition = new System.Windows.Forms.Label();
            this.cmbCondition = new GardeVik.ComboBoxEdit();
            this.lblTrueRate = new System.Windows.Forms.Label();
            this.lblRateRedFactor = new System.Windows.Forms.Label();
            this.lblPretrigger = new System.Windows.Forms.Label();
            this.cmbTrueRate = new System.Windows.Forms.ComboBox();
            this.nudRateRedFactor = new System.Windows.Forms.NumericUpDown();
            this.nudPretrigger = new System.Windows.Forms.NumericUpDown();
            this.lblRateRedFactorPreview = new System.Windows.Forms.Label();
            this.cmbChannel = new GardeVik.ComboBoxEdit();
            this.cmbGroup = new System.Windows.Forms.ComboBox();
            this.lblGroup = new System.Windows.Forms.Label();
            this.chkNotLogged = new System.Windows.Forms.CheckBox();
            this.grpRecording = new System.Windows.Forms.GroupBox();
            this.lblTeleMode = new System.Windows.Forms.Label();
            this.cmbTeleMode = new System.Windows.Forms.ComboBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            System.Windows.Forms.Label lblRate = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblChannel = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpRateRecording;
            System.Windows.Forms.TableLayoutPanel tlpMain;
            tlpRateRecording = new System.Windows.Forms.TableLayoutPanel();
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpRateRecording.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRateRedFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPretrigger)).BeginInit();
            tlpMain.SuspendLayout();
            this.grpRecording.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 330);
            // 
            // lblRate
            // 
            lblRate.AutoSize = true;
            lblRate.ForeColor = System.Drawing.SystemColors.ControlText;
            lblRate.Location = new System.Drawing.Point(3, 5);
            lblRate.Margin = new System.Windows.Forms.Padding(3, 5, 90, 0);
            lblRate.Name = "lblRate";
            lblRate.Size = new System.Drawing.Size(33, 13);
            lblRate.TabIndex = 0;
            lblRate.Text = "&Rate:";
            // 
            // lblChannel
            // 
            lblChannel.AutoSize = true;
            lblChannel.ForeColor = System.Drawing.SystemColors.ControlText;
            lblChannel.Location = new System.Drawing.Point(13, 15);
            lblChannel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblChannel.Name = "lblChannel";
            lblChannel.Size = new System.Drawing.Size(49, 13);
            lblChannel.TabIndex = 0;
            lblChannel.Text = "&Channel:";
            // 
            // tlpRateRecording
            // 
            tlpRateRecording.AutoSize = true;
            tlpRateRecording.ColumnCount = 3;
            tlpRateRecording.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpRateRecording.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpRateRecording.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpRateRecording.Controls.Add(lblRate, 0, 0);
            tlpRateRecording.Controls.Add(this.cmbRate, 1, 0);
            tlpRateRecording.Controls.Add(this.lblCondition, 0, 1);
            tlpRateRecording.Controls.Add(this.cmbCondition, 1, 1);
            tlpRateRecording.Controls.Add(this.lblTrueRate, 0, 2);
            tlpRateRecording.Controls.Add(this.lblRateRedFactor, 0, 3);
            tlpRateRecording.Controls.Add(this.lblPretrigger, 0, 4);
            tlpRateRecording.Controls.Add(this.cmbTrueRate, 1, 2);
            tlpRateRecording.Controls.Add(this.nudRateRedFactor, 1, 3);
            tlpRateRecording.Controls.Add(this.nudPretrigger, 1, 4);
            tlpRateRecording.Controls.Add(this.lblRateRedFactorPreview, 2, 3);
            tlpRateRecording.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpRateRecording.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpRateRecording.Location = new System.Drawing.Point(3, 16);
            tlpRateRecording.Name = "tlpRecording";
            tlpRateRecording.RowCount = 5;
            tlpRateRecording.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpRateRecording.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpRateRecording.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpRateRecording.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpRateRecording.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpRateRecording.Size = new System.Drawing.Size(434, 122);
            tlpRateRecording.TabIndex = 0;
            // 
            // cmbRate
            // 
            this.cmbRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRate.Location = new System.Drawing.Point(129, 3);
            this.cmbRate.Name = "cmbRate";
            this.cmbRate.Size = new System.Drawing.Size(89, 21);
            this.cmbRate.TabIndex = 1;
            this.cmbRate.SelectedIndexChanged += new System.EventHandler(this.cmbRate_SelectedIndexChanged);
            // 
            // lblCondition
            // 
            this.lblCondition.AutoSize = true;
            this.lblCondition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCondition.Location = new System.Drawing.Point(3, 32);
            this.lblCondition.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Size = new System.Drawing.Size(54, 13);
            this.lblCondition.TabIndex = 2;
            this.lblCondition.Text = "C&ondition:";
            // 
            // cmbCondition
            // 
            this.cmbCondition.BackColor = System.Drawing.SystemColors.Window;
            tlpRateRecording.SetColumnSpan(this.cmbCondition, 2);
            this.cmbCondition.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbCondition.Location = new System.Drawing.Point(129, 30);
            this.cmbCondition.MnemonicControl = this.lblCondition;
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(302, 21);
            this.cmbCondition.TabIndex = 3;
            this.cmbCondition.EditButton_Clicked += new System.EventHandler(this.CmbChannel_EditButton_Clicked);
            this.cmbCondition.ValueChanged += new System.EventHandler(this.cmbCondition_ValueChanged);
            // 
            // lblTrueRate
            // 
            this.lblTrueRate.AutoSize = true;
            this.lblTrueRate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTrueRate.Location = new System.Drawing.Point(3, 59);
            this.lblTrueRate.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblTrueRate.Name = "lblTrueRate";
            this.lblTrueRate.Size = new System.Drawing.Size(53, 13);
            this.lblTrueRate.TabIndex = 4;
            this.lblTrueRate.Text = "Tr&ue rate:";
            // 
            // lblRateRedFactor
            // 
            this.lblRateRedFactor.AutoSize = true;
            this.lblRateRedFactor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRateRedFactor.Location = new System.Drawing.Point(3, 86);
            this.lblRateRedFactor.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblRateRedFactor.Name = "lblRateRedFactor";
            this.lblRateRedFactor.Size = new System.Drawing.Size(110, 13);
            this.lblRateRedFactor.TabIndex = 6;
            this.lblRateRedFactor.Text = "Rate reduction &factor:";
            // 
            // lblPretrigger
            // 
            this.lblPretrigger.AutoSize = true;
            this.lblPretrigger.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPretrigger.Location = new System.Drawing.Point(3, 112);
            this.lblPretrigger.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblPretrigger.Name = "lblPretrigger";
            this.lblPretrigger.Size = new System.Drawing.Size(77, 13);
            this.lblPretrigger.TabIndex = 9;
            this.lblPretrigger.Text = "&Pretrigger (ms):";
            // 
            // cmbTrueRate
            // 
            this.cmbTrueRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTrueRate.Location = new System.Drawing.Point(129, 57);
            this.cmbTrueRate.Name = "cmbTrueRate";
            this.cmbTrueRate.Size = new System.Drawing.Size(89, 21);
            this.cmbTrueRate.TabIndex = 5;
            this.cmbTrueRate.SelectedIndexChanged += new System.EventHandler(this.cmbTrueRate_SelectedIndexChanged);
            // 
            // nudRateRedFactor
            // 
            this.nudRateRedFactor.Location = new System.Drawing.Point(129, 84);
            this.nudRateRedFactor.Name = "nudRateRedFactor";
            this.nudRateRedFactor.Size = new System.Drawing.Size(89, 20);
            this.nudRateRedFactor.TabIndex = 7;
            this.nudRateRedFactor.ValueChanged += new System.EventHandler(this.nudRateRedFactor_ValueChanged);
            // 
            // nudPretrigger
            // 
            this.nudPretrigger.Location = new System.Drawing.Point(129, 110);
            this.nudPretrigger.Name = "nudPretrigger";
            this.nudPretrigger.Size = new System.Drawing.Size(89, 20);
            this.nudPretrigger.TabIndex = 10;
            // 
            // lblRateRedFactorPreview
            // 
            this.lblRateRedFactorPreview.AutoSize = true;
            this.lblRateRedFactorPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRateRedFactorPreview.Location = new System.Drawing.Point(224, 86);
            this.lblRateRedFactorPreview.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblRateRedFactorPreview.Name = "lblRateRedFactorPreview";
            this.lblRateRedFactorPreview.Size = new System.Drawing.Size(45, 13);
            this.lblRateRedFactorPreview.TabIndex = 8;
            this.lblRateRedFactorPreview.Text = "Preview";
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(lblChannel, 0, 0);
            tlpMain.Controls.Add(this.cmbChannel, 1, 0);
            tlpMain.Controls.Add(this.cmbGroup, 1, 1);
            tlpMain.Controls.Add(this.lblGroup, 0, 1);
            tlpMain.Controls.Add(this.chkNotLogged, 0, 3);
            tlpMain.Controls.Add(this.grpRecording, 0, 4);
            tlpMain.Controls.Add(this.lblTeleMode, 0, 2);
            tlpMain.Controls.Add(this.cmbTeleMode, 1, 2);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 42);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 5;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(466, 288);
            tlpMain.TabIndex = 0;
            // 
            // cmbChannel
            // 
            this.cmbChannel.BackColor = System.Drawing.SystemColors.Window;
            this.cmbChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbChannel.Location = new System.Drawing.Point(145, 13);
            this.cmbChannel.MnemonicControl = lblChannel;
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.Size = new System.Drawing.Size(308, 21);
            this.cmbChannel.TabIndex = 1;
            this.cmbChannel.EditButton_Clicked += new System.EventHandler(this.CmbChannel_EditButton_Clicked);
            this.cmbChannel.ValueChanged += new System.EventHandler(this.cmbChannel_ValueChanged);
            // 
            // cmbGroup
            // 
            this.cmbGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGroup.Location = new System.Drawing.Point(145, 40);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.Size = new System.Drawing.Size(308, 21);
            this.cmbGroup.Sorted = true;
            this.cmbGroup.TabIndex = 3;
            this.cmbGroup.Visible = false;
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblGroup.Location = new System.Drawing.Point(13, 42);
            this.lblGroup.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(39, 13);
            this.lblGroup.TabIndex = 2;
            this.lblGroup.Text = "&Group:";
            this.lblGroup.Visible = false;
            // 
            // chkNotLogged
            // 
            this.chkNotLogged.AutoSize = true;
            this.chkNotLogged.Location = new System.Drawing.Point(13, 104);
            this.chkNotLogged.Margin = new System.Windows.Forms.Padding(3, 13, 53, 3);
            this.chkNotLogged.Name = "chkNotLogged";
            this.chkNotLogged.Size = new System.Drawing.Size(76, 17);
            this.chkNotLogged.TabIndex = 6;
            this.chkNotLogged.Text = "&not logged";
            this.chkNotLogged.UseVisualStyleBackColor = true;
            this.chkNotLogged.CheckedChanged += new System.EventHandler(this.chkNotLogged_CheckedChanged);
            // 
            // grpRecording
            // 
            this.grpRecording.AutoSize = true;
            tlpMain.SetColumnSpan(this.grpRecording, 2);
            this.grpRecording.Controls.Add(tlpRateRecording);
            this.grpRecording.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpRecording.Location = new System.Drawing.Point(13, 127);
            this.grpRecording.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.grpRecording.Name = "grpRecording";
            this.grpRecording.Size = new System.Drawing.Size(440, 141);
            this.grpRecording.TabIndex = 7;
            this.grpRecording.TabStop = false;
            this.grpRecording.Text = "Recording";
            // 
            // lblTeleMode
            // 
            this.lblTeleMode.AutoSize = true;
            this.lblTeleMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTeleMode.Location = new System.Drawing.Point(13, 69);
            this.lblTeleMode.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblTeleMode.Name = "lblTeleMode";
            this.lblTeleMode.Size = new System.Drawing.Size(0, 13);
            this.lblTeleMode.TabIndex = 4;
            // 
            // cmbTeleMode
            // 
            this.cmbTeleMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTeleMode.Location = new System.Drawing.Point(145, 67);
            this.cmbTeleMode.Name = "cmbTeleMode";
            this.cmbTeleMode.Size = new System.Drawing.Size(89, 21);
            this.cmbTeleMode.TabIndex = 5;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            this.errorProvider.RightToLeft = true;
            // 
            // LoggingChannelC60Dlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 383);
            this.Controls.Add(tlpMain);
            this.DescriptionText = "";
            this.MinimumSize = new System.Drawing.Size(482, 422);
            this.Name = "LoggingChannelC60Dlg";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpRateRecording.ResumeLayout(false);
            tlpRateRecording.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRateRedFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPretrigger)).EndInit();
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.grpRecording.ResumeLayout(false);
            this.grpRecording.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
