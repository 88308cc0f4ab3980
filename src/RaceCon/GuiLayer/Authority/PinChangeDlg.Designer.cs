namespace RaceCon.GuiLayer.Authority
{
    partial class PinChangeDlg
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
            this.pnlLayerButtons = new System.Windows.Forms.Panel();
            this.ipnlSavePin = new GardeVik.MSRInfoPanel();
            this.chkSavePins = new System.Windows.Forms.CheckBox();
            this.chkPlaintext = new System.Windows.Forms.CheckBox();
            this.chkOnePassword = new System.Windows.Forms.CheckBox();
            this.tlpLayerContent = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLayerPins = new System.Windows.Forms.Panel();
            this.pnlLayerOnePin = new System.Windows.Forms.Panel();
            this.gbxLayerPinsCOMMON = new System.Windows.Forms.GroupBox();
            this.pinALL = new RaceCon.GuiLayer.Authority.PinChangeCtrl();
            this.pnlLayerAllPins = new System.Windows.Forms.Panel();
            this.gbxLayerPinsPGM = new System.Windows.Forms.GroupBox();
            this.pinPGM = new RaceCon.GuiLayer.Authority.PinChangeCtrl();
            this.gbxLayerPinsCAL = new System.Windows.Forms.GroupBox();
            this.pinCAL = new RaceCon.GuiLayer.Authority.PinChangeCtrl();
            this.gbxLayerPinsDAQ = new System.Windows.Forms.GroupBox();
            this.pinDAQ = new RaceCon.GuiLayer.Authority.PinChangeCtrl();
            this.gbxLayerSuperPin = new System.Windows.Forms.GroupBox();
            this.lblHintUnprotected = new GardeVik.LabelOverlay();
            this.pinSuperPin = new RaceCon.GuiLayer.Authority.PinCtrl();
            this.pnlLayerButtons.SuspendLayout();
            this.tlpLayerContent.SuspendLayout();
            this.pnlLayerPins.SuspendLayout();
            this.pnlLayerOnePin.SuspendLayout();
            this.gbxLayerPinsCOMMON.SuspendLayout();
            this.pnlLayerAllPins.SuspendLayout();
            this.gbxLayerPinsPGM.SuspendLayout();
            this.gbxLayerPinsCAL.SuspendLayout();
            this.gbxLayerPinsDAQ.SuspendLayout();
            this.gbxLayerSuperPin.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLayerButtons
            // 
            this.pnlLayerButtons.AutoSize = true;
            this.pnlLayerButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLayerButtons.Controls.Add(this.ipnlSavePin);
            this.pnlLayerButtons.Controls.Add(this.chkSavePins);
            this.pnlLayerButtons.Controls.Add(this.chkPlaintext);
            this.pnlLayerButtons.Location = new System.Drawing.Point(3, 464);
            this.pnlLayerButtons.Name = "pnlLayerButtons";
            this.pnlLayerButtons.Size = new System.Drawing.Size(372, 116);
            this.pnlLayerButtons.TabIndex = 17;
            // 
            // ipnlSavePin
            // 
            this.ipnlSavePin.BackColor = System.Drawing.SystemColors.Info;
            this.ipnlSavePin.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.ipnlSavePin.InfoIcon = global::App.Properties.Resources.messages;
            this.ipnlSavePin.Location = new System.Drawing.Point(0, 46);
            this.ipnlSavePin.Name = "ipnlSavePin";
            this.ipnlSavePin.ShowInfoIcon = true;
            this.ipnlSavePin.Size = new System.Drawing.Size(369, 67);
            this.ipnlSavePin.TabIndex = 20;
            this.ipnlSavePin.TabStop = false;
            this.ipnlSavePin.Text = "Save PIN(s) at project.\n\nIt\'s not recommended to save PIN(s) at project.\nHereby " +
    "it\'s simple to crack the password and unlock ECU.";
            // 
            // chkSavePins
            // 
            this.chkSavePins.AutoSize = true;
            this.chkSavePins.Location = new System.Drawing.Point(0, 23);
            this.chkSavePins.Name = "chkSavePins";
            this.chkSavePins.Size = new System.Drawing.Size(83, 17);
            this.chkSavePins.TabIndex = 19;
            this.chkSavePins.Text = "Save PIN(s)";
            this.chkSavePins.UseVisualStyleBackColor = true;
            this.chkSavePins.CheckedChanged += new System.EventHandler(this.chkSavePins_CheckedChanged);
            // 
            // chkPlaintext
            // 
            this.chkPlaintext.AutoSize = true;
            this.chkPlaintext.Location = new System.Drawing.Point(0, 0);
            this.chkPlaintext.Name = "chkPlaintext";
            this.chkPlaintext.Size = new System.Drawing.Size(95, 17);
            this.chkPlaintext.TabIndex = 18;
            this.chkPlaintext.Text = "Show plaintext";
            this.chkPlaintext.UseVisualStyleBackColor = true;
            this.chkPlaintext.CheckedChanged += new System.EventHandler(this.chkPlaintext_CheckedChanged);
            // 
            // chkOnePassword
            // 
            this.chkOnePassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkOnePassword.AutoSize = true;
            this.chkOnePassword.Checked = true;
            this.chkOnePassword.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOnePassword.Location = new System.Drawing.Point(3, 90);
            this.chkOnePassword.Name = "chkOnePassword";
            this.chkOnePassword.Size = new System.Drawing.Size(114, 17);
            this.chkOnePassword.TabIndex = 5;
            this.chkOnePassword.Text = "Use one password";
            this.chkOnePassword.UseVisualStyleBackColor = true;
            this.chkOnePassword.CheckedChanged += new System.EventHandler(this.chkOnePassword_CheckedChanged);
            // 
            // tlpLayerContent
            // 
            this.tlpLayerContent.AutoSize = true;
            this.tlpLayerContent.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpLayerContent.ColumnCount = 1;
            this.tlpLayerContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLayerContent.Controls.Add(this.chkOnePassword, 0, 1);
            this.tlpLayerContent.Controls.Add(this.pnlLayerPins, 0, 2);
            this.tlpLayerContent.Controls.Add(this.gbxLayerSuperPin, 0, 0);
            this.tlpLayerContent.Controls.Add(this.pnlLayerButtons, 0, 3);
            this.tlpLayerContent.Location = new System.Drawing.Point(10, 70);
            this.tlpLayerContent.Name = "tlpLayerContent";
            this.tlpLayerContent.RowCount = 4;
            this.tlpLayerContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayerContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tlpLayerContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayerContent.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayerContent.Size = new System.Drawing.Size(378, 583);
            this.tlpLayerContent.TabIndex = 1;
            this.tlpLayerContent.SizeChanged += new System.EventHandler(this.tlpLayerContent_SizeChanged);
            // 
            // pnlLayerPins
            // 
            this.pnlLayerPins.AutoSize = true;
            this.pnlLayerPins.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLayerPins.Controls.Add(this.pnlLayerOnePin);
            this.pnlLayerPins.Controls.Add(this.pnlLayerAllPins);
            this.pnlLayerPins.Location = new System.Drawing.Point(3, 113);
            this.pnlLayerPins.Name = "pnlLayerPins";
            this.pnlLayerPins.Size = new System.Drawing.Size(372, 345);
            this.pnlLayerPins.TabIndex = 6;
            // 
            // pnlLayerOnePin
            // 
            this.pnlLayerOnePin.AutoSize = true;
            this.pnlLayerOnePin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLayerOnePin.Controls.Add(this.gbxLayerPinsCOMMON);
            this.pnlLayerOnePin.Location = new System.Drawing.Point(0, 0);
            this.pnlLayerOnePin.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLayerOnePin.Name = "pnlLayerOnePin";
            this.pnlLayerOnePin.Size = new System.Drawing.Size(372, 109);
            this.pnlLayerOnePin.TabIndex = 7;
            // 
            // gbxLayerPinsCOMMON
            // 
            this.gbxLayerPinsCOMMON.AutoSize = true;
            this.gbxLayerPinsCOMMON.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxLayerPinsCOMMON.Controls.Add(this.pinALL);
            this.gbxLayerPinsCOMMON.Location = new System.Drawing.Point(0, 0);
            this.gbxLayerPinsCOMMON.Margin = new System.Windows.Forms.Padding(0);
            this.gbxLayerPinsCOMMON.Name = "gbxLayerPinsCOMMON";
            this.gbxLayerPinsCOMMON.Padding = new System.Windows.Forms.Padding(10, 20, 10, 0);
            this.gbxLayerPinsCOMMON.Size = new System.Drawing.Size(372, 109);
            this.gbxLayerPinsCOMMON.TabIndex = 8;
            this.gbxLayerPinsCOMMON.TabStop = false;
            this.gbxLayerPinsCOMMON.Text = "PIN (all sections)";
            // 
            // pinALL
            // 
            this.pinALL.AutoSize = true;
            this.pinALL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinALL.ExistingPinValue = "";
            this.pinALL.ExistingPinVisible = false;
            this.pinALL.Location = new System.Drawing.Point(13, 20);
            this.pinALL.Margin = new System.Windows.Forms.Padding(0);
            this.pinALL.Name = "pinALL";
            this.pinALL.NewPinValue = "";
            this.pinALL.Plaintext = false;
            this.pinALL.Size = new System.Drawing.Size(349, 76);
            this.pinALL.TabIndex = 9;
            // 
            // pnlLayerAllPins
            // 
            this.pnlLayerAllPins.AutoSize = true;
            this.pnlLayerAllPins.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLayerAllPins.Controls.Add(this.gbxLayerPinsPGM);
            this.pnlLayerAllPins.Controls.Add(this.gbxLayerPinsCAL);
            this.pnlLayerAllPins.Controls.Add(this.gbxLayerPinsDAQ);
            this.pnlLayerAllPins.Location = new System.Drawing.Point(0, 0);
            this.pnlLayerAllPins.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLayerAllPins.Name = "pnlLayerAllPins";
            this.pnlLayerAllPins.Size = new System.Drawing.Size(372, 345);
            this.pnlLayerAllPins.TabIndex = 10;
            this.pnlLayerAllPins.Visible = false;
            // 
            // gbxLayerPinsPGM
            // 
            this.gbxLayerPinsPGM.AutoSize = true;
            this.gbxLayerPinsPGM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxLayerPinsPGM.Controls.Add(this.pinPGM);
            this.gbxLayerPinsPGM.Location = new System.Drawing.Point(0, 234);
            this.gbxLayerPinsPGM.Margin = new System.Windows.Forms.Padding(0, 5, 0, 2);
            this.gbxLayerPinsPGM.Name = "gbxLayerPinsPGM";
            this.gbxLayerPinsPGM.Padding = new System.Windows.Forms.Padding(10, 20, 10, 0);
            this.gbxLayerPinsPGM.Size = new System.Drawing.Size(372, 109);
            this.gbxLayerPinsPGM.TabIndex = 15;
            this.gbxLayerPinsPGM.TabStop = false;
            this.gbxLayerPinsPGM.Text = "PIN Flash (PGM)";
            // 
            // pinPGM
            // 
            this.pinPGM.AutoSize = true;
            this.pinPGM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinPGM.ExistingPinValue = "";
            this.pinPGM.ExistingPinVisible = false;
            this.pinPGM.Location = new System.Drawing.Point(13, 20);
            this.pinPGM.Margin = new System.Windows.Forms.Padding(0);
            this.pinPGM.Name = "pinPGM";
            this.pinPGM.NewPinValue = "";
            this.pinPGM.Plaintext = false;
            this.pinPGM.Size = new System.Drawing.Size(349, 76);
            this.pinPGM.TabIndex = 16;
            // 
            // gbxLayerPinsCAL
            // 
            this.gbxLayerPinsCAL.AutoSize = true;
            this.gbxLayerPinsCAL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxLayerPinsCAL.Controls.Add(this.pinCAL);
            this.gbxLayerPinsCAL.Location = new System.Drawing.Point(0, 117);
            this.gbxLayerPinsCAL.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.gbxLayerPinsCAL.Name = "gbxLayerPinsCAL";
            this.gbxLayerPinsCAL.Padding = new System.Windows.Forms.Padding(10, 20, 10, 0);
            this.gbxLayerPinsCAL.Size = new System.Drawing.Size(372, 109);
            this.gbxLayerPinsCAL.TabIndex = 13;
            this.gbxLayerPinsCAL.TabStop = false;
            this.gbxLayerPinsCAL.Text = "PIN Calibration (CAL)";
            // 
            // pinCAL
            // 
            this.pinCAL.AutoSize = true;
            this.pinCAL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinCAL.ExistingPinValue = "";
            this.pinCAL.ExistingPinVisible = false;
            this.pinCAL.Location = new System.Drawing.Point(13, 20);
            this.pinCAL.Margin = new System.Windows.Forms.Padding(0);
            this.pinCAL.Name = "pinCAL";
            this.pinCAL.NewPinValue = "";
            this.pinCAL.Plaintext = false;
            this.pinCAL.Size = new System.Drawing.Size(349, 76);
            this.pinCAL.TabIndex = 14;
            // 
            // gbxLayerPinsDAQ
            // 
            this.gbxLayerPinsDAQ.AutoSize = true;
            this.gbxLayerPinsDAQ.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxLayerPinsDAQ.Controls.Add(this.pinDAQ);
            this.gbxLayerPinsDAQ.Location = new System.Drawing.Point(0, 0);
            this.gbxLayerPinsDAQ.Margin = new System.Windows.Forms.Padding(0);
            this.gbxLayerPinsDAQ.Name = "gbxLayerPinsDAQ";
            this.gbxLayerPinsDAQ.Padding = new System.Windows.Forms.Padding(10, 20, 10, 0);
            this.gbxLayerPinsDAQ.Size = new System.Drawing.Size(372, 109);
            this.gbxLayerPinsDAQ.TabIndex = 11;
            this.gbxLayerPinsDAQ.TabStop = false;
            this.gbxLayerPinsDAQ.Text = "PIN Measurement (DAQ)";
            // 
            // pinDAQ
            // 
            this.pinDAQ.AutoSize = true;
            this.pinDAQ.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinDAQ.ExistingPinValue = "";
            this.pinDAQ.ExistingPinVisible = false;
            this.pinDAQ.Location = new System.Drawing.Point(13, 20);
            this.pinDAQ.Margin = new System.Windows.Forms.Padding(0);
            this.pinDAQ.Name = "pinDAQ";
            this.pinDAQ.NewPinValue = "";
            this.pinDAQ.Plaintext = false;
            this.pinDAQ.Size = new System.Drawing.Size(349, 76);
            this.pinDAQ.TabIndex = 12;
            // 
            // gbxLayerSuperPin
            // 
            this.gbxLayerSuperPin.AutoSize = true;
            this.gbxLayerSuperPin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxLayerSuperPin.Controls.Add(this.lblHintUnprotected);
            this.gbxLayerSuperPin.Controls.Add(this.pinSuperPin);
            this.gbxLayerSuperPin.Location = new System.Drawing.Point(3, 3);
            this.gbxLayerSuperPin.Name = "gbxLayerSuperPin";
            this.gbxLayerSuperPin.Padding = new System.Windows.Forms.Padding(10, 20, 10, 0);
            this.gbxLayerSuperPin.Size = new System.Drawing.Size(372, 69);
            this.gbxLayerSuperPin.TabIndex = 2;
            this.gbxLayerSuperPin.TabStop = false;
            this.gbxLayerSuperPin.Text = "SuperPIN";
            // 
            // lblHintUnprotected
            // 
            this.lblHintUnprotected.AutoSize = true;
            this.lblHintUnprotected.BorderColor = System.Drawing.Color.Gray;
            this.lblHintUnprotected.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHintUnprotected.ForeColor = System.Drawing.Color.Gray;
            this.lblHintUnprotected.Location = new System.Drawing.Point(110, 20);
            this.lblHintUnprotected.Name = "lblHintUnprotected";
            this.lblHintUnprotected.Size = new System.Drawing.Size(152, 29);
            this.lblHintUnprotected.TabIndex = 4;
            this.lblHintUnprotected.Text = "Not activated";
            // 
            // pinSuperPin
            // 
            this.pinSuperPin.AutoSize = true;
            this.pinSuperPin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinSuperPin.Location = new System.Drawing.Point(13, 20);
            this.pinSuperPin.Margin = new System.Windows.Forms.Padding(0);
            this.pinSuperPin.Name = "pinSuperPin";
            this.pinSuperPin.PinName = "Existing:";
            this.pinSuperPin.PinValue = "";
            this.pinSuperPin.Plaintext = false;
            this.pinSuperPin.Size = new System.Drawing.Size(349, 36);
            this.pinSuperPin.TabIndex = 3;
            // 
            // PinChangeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(398, 709);
            this.Controls.Add(this.tlpLayerContent);
            this.DescriptionText = "Empty field(s) will RESET PIN(s)! ";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HeaderText = "Modify PIN(s) that protect ECU sections.";
            this.MinimumSize = new System.Drawing.Size(201, 100);
            this.Name = "PinChangeDlg";
            this.ShowFooter = true;
            this.ShowHeader = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ECU Protection";
            this.ButtonClicked += new System.EventHandler(this.PinChangeDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.tlpLayerContent, 0);
            this.pnlLayerButtons.ResumeLayout(false);
            this.pnlLayerButtons.PerformLayout();
            this.tlpLayerContent.ResumeLayout(false);
            this.tlpLayerContent.PerformLayout();
            this.pnlLayerPins.ResumeLayout(false);
            this.pnlLayerPins.PerformLayout();
            this.pnlLayerOnePin.ResumeLayout(false);
            this.pnlLayerOnePin.PerformLayout();
            this.gbxLayerPinsCOMMON.ResumeLayout(false);
            this.gbxLayerPinsCOMMON.PerformLayout();
            this.pnlLayerAllPins.ResumeLayout(false);
            this.pnlLayerAllPins.PerformLayout();
            this.gbxLayerPinsPGM.ResumeLayout(false);
            this.gbxLayerPinsPGM.PerformLayout();
            this.gbxLayerPinsCAL.ResumeLayout(false);
            this.gbxLayerPinsCAL.PerformLayout();
            this.gbxLayerPinsDAQ.ResumeLayout(false);
            this.gbxLayerPinsDAQ.PerformLayout();
            this.gbxLayerSuperPin.ResumeLayout(false);
            this.gbxLayerSuperPin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlLayerButtons;
        private GardeVik.MSRInfoPanel ipnlSavePin;
        private System.Windows.Forms.CheckBox chkSavePins;
        private System.Windows.Forms.CheckBox chkPlaintext;
        private System.Windows.Forms.CheckBox chkOnePassword;
        private System.Windows.Forms.TableLayoutPanel tlpLayerContent;
        private System.Windows.Forms.GroupBox gbxLayerPinsDAQ;
        private System.Windows.Forms.Panel pnlLayerAllPins;
        private System.Windows.Forms.GroupBox gbxLayerSuperPin;
        private PinCtrl pinSuperPin;
        private GardeVik.LabelOverlay lblHintUnprotected;
        private PinChangeCtrl pinDAQ;
        private System.Windows.Forms.GroupBox gbxLayerPinsCAL;
        private PinChangeCtrl pinCAL;
        private System.Windows.Forms.GroupBox gbxLayerPinsPGM;
        private PinChangeCtrl pinPGM;
        private System.Windows.Forms.GroupBox gbxLayerPinsCOMMON;
        private PinChangeCtrl pinALL;
        private System.Windows.Forms.Panel pnlLayerOnePin;
        private System.Windows.Forms.Panel pnlLayerPins;



    }
}
