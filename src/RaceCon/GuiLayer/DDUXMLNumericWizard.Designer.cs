namespace RaceCon.GuiLayer
{
    partial class DDUXMLNumericWizard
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
            System.Windows.Forms.Label lblBorderStyle;
            System.Windows.Forms.Label lblAlign;
            System.Windows.Forms.Label lblFontSize;
            System.Windows.Forms.Label lblText;
            System.Windows.Forms.Label lblInputChannel;
            System.Windows.Forms.Label lblTitle;
            this.lblDecimalPlaces = new System.Windows.Forms.Label();
            this.lblDisplayType = new System.Windows.Forms.Label();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpCommon = new System.Windows.Forms.TabPage();
            this.tbxValueText = new GardeVik.ASCIITextBox();
            this.grBxFormat = new System.Windows.Forms.GroupBox();
            this.cbxAlignment = new System.Windows.Forms.ComboBox();
            this.cbxBorderStyle = new System.Windows.Forms.ComboBox();
            this.cbxFontSize = new System.Windows.Forms.ComboBox();
            this.tbxTitle = new GardeVik.ASCIITextBox();
            this.cbxDisplayType = new System.Windows.Forms.ComboBox();
            this.nudDecimalPlaces = new GardeVik.MSRNumericUpDown();
            this.cbxInputChannel = new GardeVik.ComboBoxEdit();
            this.tpLimits = new System.Windows.Forms.TabPage();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tblLayout = new System.Windows.Forms.TableLayoutPanel();
            this.dduxmlColorCtrl1 = new RaceCon.GuiLayer.DDUXMLColorCtrl();
            this.dduxmlLimitCtrl1 = new RaceCon.GuiLayer.DDUXMLLimitCtrl();
            lblBorderStyle = new System.Windows.Forms.Label();
            lblAlign = new System.Windows.Forms.Label();
            lblFontSize = new System.Windows.Forms.Label();
            lblText = new System.Windows.Forms.Label();
            lblInputChannel = new System.Windows.Forms.Label();
            lblTitle = new System.Windows.Forms.Label();
            this.tcMain.SuspendLayout();
            this.tpCommon.SuspendLayout();
            this.grBxFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimalPlaces)).BeginInit();
            this.tpLimits.SuspendLayout();
            this.tblLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblBorderStyle
            // 
            lblBorderStyle.AutoSize = true;
            lblBorderStyle.Location = new System.Drawing.Point(16, 75);
            lblBorderStyle.Name = "label1";
            lblBorderStyle.Size = new System.Drawing.Size(62, 13);
            lblBorderStyle.TabIndex = 4;
            lblBorderStyle.Text = "&Borderstyle:";
            // 
            // lblAlign
            // 
            lblAlign.AutoSize = true;
            lblAlign.Location = new System.Drawing.Point(16, 45);
            lblAlign.Name = "lblAlign";
            lblAlign.Size = new System.Drawing.Size(56, 13);
            lblAlign.TabIndex = 2;
            lblAlign.Text = "&Alignment:";
            // 
            // lblFontSize
            // 
            lblFontSize.AutoSize = true;
            lblFontSize.Location = new System.Drawing.Point(16, 21);
            lblFontSize.Name = "lblFontSize";
            lblFontSize.Size = new System.Drawing.Size(52, 13);
            lblFontSize.TabIndex = 0;
            lblFontSize.Text = "&Font size:";
            // 
            // lblText
            // 
            lblText.AutoSize = true;
            lblText.Location = new System.Drawing.Point(3, 39);
            lblText.Name = "label2";
            lblText.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            lblText.Size = new System.Drawing.Size(31, 19);
            lblText.TabIndex = 2;
            lblText.Text = "Te&xt:";
            // 
            // lblInputChannel
            // 
            lblInputChannel.AutoSize = true;
            lblInputChannel.Location = new System.Drawing.Point(3, 84);
            lblInputChannel.Name = "lblInputChannel";
            lblInputChannel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            lblInputChannel.Size = new System.Drawing.Size(49, 19);
            lblInputChannel.TabIndex = 4;
            lblInputChannel.Text = "&Channel:";
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Location = new System.Drawing.Point(3, 0);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(30, 13);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "&Title:";
            // 
            // lblDecimalPlaces
            // 
            this.lblDecimalPlaces.AutoSize = true;
            this.lblDecimalPlaces.Enabled = false;
            this.lblDecimalPlaces.Location = new System.Drawing.Point(3, 176);
            this.lblDecimalPlaces.Name = "lblDecimalPlaces";
            this.lblDecimalPlaces.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.lblDecimalPlaces.Size = new System.Drawing.Size(82, 19);
            this.lblDecimalPlaces.TabIndex = 8;
            this.lblDecimalPlaces.Text = "&Decimal places:";
            // 
            // lblDisplayType
            // 
            this.lblDisplayType.AutoSize = true;
            this.lblDisplayType.Enabled = false;
            this.lblDisplayType.Location = new System.Drawing.Point(3, 130);
            this.lblDisplayType.Name = "lblDisplayType";
            this.lblDisplayType.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.lblDisplayType.Size = new System.Drawing.Size(67, 19);
            this.lblDisplayType.TabIndex = 6;
            this.lblDisplayType.Text = "Display t&ype:";
            // 
            // tcMain
            // 
            this.tcMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcMain.Controls.Add(this.tpCommon);
            this.tcMain.Controls.Add(this.tpLimits);
            this.tcMain.Location = new System.Drawing.Point(13, 68);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(700, 264);
            this.tcMain.TabIndex = 1;
            this.tcMain.Tag = "ConditionalFormatting";
            this.tcMain.Selected += new System.Windows.Forms.TabControlEventHandler(this.wizardTabCtrl_Selected);
            // 
            // tpCommon
            // 
            this.tpCommon.AutoScroll = true;
            this.tpCommon.BackColor = System.Drawing.Color.Transparent;
            this.tpCommon.Controls.Add(this.tblLayout);
            this.tpCommon.Location = new System.Drawing.Point(4, 22);
            this.tpCommon.Name = "tpCommon";
            this.tpCommon.Padding = new System.Windows.Forms.Padding(3);
            this.tpCommon.Size = new System.Drawing.Size(692, 238);
            this.tpCommon.TabIndex = 0;
            this.tpCommon.Text = "General";
            this.tpCommon.UseVisualStyleBackColor = true;
            // 
            // tbxValueText
            // 
            this.tbxValueText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxValueText.Location = new System.Drawing.Point(3, 61);
            this.tbxValueText.MaxLength = 200;
            this.tbxValueText.Name = "tbxValueText";
            this.tbxValueText.Size = new System.Drawing.Size(337, 20);
            this.tbxValueText.TabIndex = 3;
            // 
            // grBxFormat
            // 
            this.grBxFormat.Controls.Add(this.cbxAlignment);
            this.grBxFormat.Controls.Add(this.dduxmlColorCtrl1);
            this.grBxFormat.Controls.Add(lblBorderStyle);
            this.grBxFormat.Controls.Add(lblAlign);
            this.grBxFormat.Controls.Add(this.cbxBorderStyle);
            this.grBxFormat.Controls.Add(lblFontSize);
            this.grBxFormat.Controls.Add(this.cbxFontSize);
            this.grBxFormat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grBxFormat.Location = new System.Drawing.Point(346, 3);
            this.grBxFormat.Name = "grBxFormat";
            this.tblLayout.SetRowSpan(this.grBxFormat, 10);
            this.grBxFormat.Size = new System.Drawing.Size(337, 218);
            this.grBxFormat.TabIndex = 9;
            this.grBxFormat.TabStop = false;
            this.grBxFormat.Text = "Format";
            // 
            // cbxAlignment
            // 
            this.cbxAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAlignment.Location = new System.Drawing.Point(104, 45);
            this.cbxAlignment.Name = "cbxAlignment";
            this.cbxAlignment.Size = new System.Drawing.Size(219, 21);
            this.cbxAlignment.TabIndex = 3;
            // 
            // cbxBorderStyle
            // 
            this.cbxBorderStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBorderStyle.Location = new System.Drawing.Point(104, 72);
            this.cbxBorderStyle.Name = "cbxBorderStyle";
            this.cbxBorderStyle.Size = new System.Drawing.Size(219, 21);
            this.cbxBorderStyle.TabIndex = 5;
            // 
            // cbxFontSize
            // 
            this.cbxFontSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFontSize.Location = new System.Drawing.Point(104, 18);
            this.cbxFontSize.Name = "cbxFontSize";
            this.cbxFontSize.Size = new System.Drawing.Size(219, 21);
            this.cbxFontSize.TabIndex = 1;
            // 
            // tbxTitle
            // 
            this.tbxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxTitle.Location = new System.Drawing.Point(3, 16);
            this.tbxTitle.MaxLength = 200;
            this.tbxTitle.Name = "tbxTitle";
            this.tbxTitle.Size = new System.Drawing.Size(337, 20);
            this.tbxTitle.TabIndex = 1;
            // 
            // cbxDisplayType
            // 
            this.cbxDisplayType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDisplayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDisplayType.Enabled = false;
            this.cbxDisplayType.Location = new System.Drawing.Point(3, 152);
            this.cbxDisplayType.Name = "cbxDisplayType";
            this.cbxDisplayType.Size = new System.Drawing.Size(337, 21);
            this.cbxDisplayType.TabIndex = 7;
            // 
            // nudDecimalPlaces
            // 
            this.nudDecimalPlaces.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudDecimalPlaces.Enabled = false;
            this.nudDecimalPlaces.Location = new System.Drawing.Point(3, 198);
            this.nudDecimalPlaces.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudDecimalPlaces.Name = "nudDecimalPlaces";
            this.nudDecimalPlaces.Size = new System.Drawing.Size(337, 20);
            this.nudDecimalPlaces.TabIndex = 10;
            this.nudDecimalPlaces.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudDecimalPlaces.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // cbxInputChannel
            // 
            this.cbxInputChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxInputChannel.BackColor = System.Drawing.Color.Transparent;
            this.cbxInputChannel.Location = new System.Drawing.Point(3, 106);
            this.cbxInputChannel.MnemonicControl = null;
            this.cbxInputChannel.Name = "cbxInputChannel";
            this.cbxInputChannel.Size = new System.Drawing.Size(337, 21);
            this.cbxInputChannel.TabIndex = 5;
            this.cbxInputChannel.EditButton_Clicked += new System.EventHandler(this.cbxInputChannel_EditButton_Clicked);
            // 
            // tpLimits
            // 
            this.tpLimits.AutoScroll = true;
            this.tpLimits.BackColor = System.Drawing.Color.Transparent;
            this.tpLimits.Controls.Add(this.dduxmlLimitCtrl1);
            this.tpLimits.Location = new System.Drawing.Point(4, 22);
            this.tpLimits.Name = "tpLimits";
            this.tpLimits.Size = new System.Drawing.Size(692, 238);
            this.tpLimits.TabIndex = 1;
            this.tpLimits.Text = "Conditional Formatting";
            this.tpLimits.UseVisualStyleBackColor = true;
            // 
            // tblLayout
            // 
            this.tblLayout.AutoSize = true;
            this.tblLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblLayout.ColumnCount = 2;
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblLayout.Controls.Add(this.tbxValueText, 0, 3);
            this.tblLayout.Controls.Add(this.grBxFormat, 1, 0);
            this.tblLayout.Controls.Add(this.nudDecimalPlaces, 0, 9);
            this.tblLayout.Controls.Add(this.lblDecimalPlaces, 0, 8);
            this.tblLayout.Controls.Add(lblText, 0, 2);
            this.tblLayout.Controls.Add(this.cbxDisplayType, 0, 7);
            this.tblLayout.Controls.Add(this.lblDisplayType, 0, 6);
            this.tblLayout.Controls.Add(this.tbxTitle, 0, 1);
            this.tblLayout.Controls.Add(lblInputChannel, 0, 4);
            this.tblLayout.Controls.Add(this.cbxInputChannel, 0, 5);
            this.tblLayout.Controls.Add(lblTitle, 0, 0);
            this.tblLayout.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblLayout.Location = new System.Drawing.Point(3, 3);
            this.tblLayout.Name = "tblLayout";
            this.tblLayout.RowCount = 11;
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayout.Size = new System.Drawing.Size(686, 224);
            this.tblLayout.TabIndex = 11;
            // 
            // dduxmlColorCtrl1
            // 
            this.dduxmlColorCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dduxmlColorCtrl1.Location = new System.Drawing.Point(9, 102);
            this.dduxmlColorCtrl1.Name = "dduxmlColorCtrl1";
            this.dduxmlColorCtrl1.Size = new System.Drawing.Size(322, 78);
            this.dduxmlColorCtrl1.TabIndex = 6;
            // 
            // dduxmlLimitCtrl1
            // 
            this.dduxmlLimitCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dduxmlLimitCtrl1.Location = new System.Drawing.Point(3, 0);
            this.dduxmlLimitCtrl1.Name = "dduxmlLimitCtrl1";
            this.dduxmlLimitCtrl1.Size = new System.Drawing.Size(686, 235);
            this.dduxmlLimitCtrl1.TabIndex = 0;
            // 
            // DDUXMLNumericWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(724, 391);
            this.Controls.Add(this.tcMain);
            this.DescriptionText = "See configuration changes live on the display behind...";
            this.DoubleBuffered = true;
            this.HeaderImage = null;
            this.HeaderText = "Configure the numeric element...";
            this.MinimumSize = new System.Drawing.Size(740, 430);
            this.Name = "DDUXMLNumericWizard";
            this.Text = "Numeric Wizard";
            this.ButtonClicked += new System.EventHandler(this.DDUXMLNumericWizard_ButtonClicked);
            this.Controls.SetChildIndex(this.tcMain, 0);
            this.tcMain.ResumeLayout(false);
            this.tpCommon.ResumeLayout(false);
            this.tpCommon.PerformLayout();
            this.grBxFormat.ResumeLayout(false);
            this.grBxFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimalPlaces)).EndInit();
            this.tpLimits.ResumeLayout(false);
            this.tblLayout.ResumeLayout(false);
            this.tblLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpCommon;
        private GardeVik.ASCIITextBox tbxValueText;
        private System.Windows.Forms.GroupBox grBxFormat;
        private System.Windows.Forms.ComboBox cbxBorderStyle;
        private System.Windows.Forms.ComboBox cbxFontSize;
        private System.Windows.Forms.ComboBox cbxDisplayType;
        private GardeVik.MSRNumericUpDown nudDecimalPlaces;
        private GardeVik.ComboBoxEdit cbxInputChannel;
        private GardeVik.ASCIITextBox tbxTitle;
        private System.Windows.Forms.TabPage tpLimits;
        private DDUXMLLimitCtrl dduxmlLimitCtrl1;
        private DDUXMLColorCtrl dduxmlColorCtrl1;
        private System.Windows.Forms.ComboBox cbxAlignment;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblDecimalPlaces;
        private System.Windows.Forms.Label lblDisplayType;
        private System.Windows.Forms.TableLayoutPanel tblLayout;
    }
}
