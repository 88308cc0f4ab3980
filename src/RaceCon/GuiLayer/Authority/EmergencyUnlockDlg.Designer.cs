using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Authority
{
    partial class EmergencyUnlockDlg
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
            this.gbxLayerHash = new System.Windows.Forms.GroupBox();
            this.btnCopyToClipboard = new System.Windows.Forms.Button();
            this.lblHash = new System.Windows.Forms.Label();
            this.gbxLayerOneTimeKey = new System.Windows.Forms.GroupBox();
            this.pnlDetails = new GardeVik.HeaderPanel();
            this.pnlLayerDetails = new System.Windows.Forms.Panel();
            this.chkResetSP = new System.Windows.Forms.CheckBox();
            this.chkResetPinPGM = new System.Windows.Forms.CheckBox();
            this.chkResetPinCAL = new System.Windows.Forms.CheckBox();
            this.chkResetPinDAQ = new System.Windows.Forms.CheckBox();
            this.pinOneTimeKey = new RaceCon.GuiLayer.Authority.PinCtrl();
            this.chkResetPinSuperPin = new System.Windows.Forms.CheckBox();
            this.gbxLayerHash.SuspendLayout();
            this.gbxLayerOneTimeKey.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.pnlLayerDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxLayerHash
            // 
            this.gbxLayerHash.AutoSize = true;
            this.gbxLayerHash.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxLayerHash.Controls.Add(this.btnCopyToClipboard);
            this.gbxLayerHash.Controls.Add(this.lblHash);
            this.gbxLayerHash.Location = new System.Drawing.Point(12, 67);
            this.gbxLayerHash.Name = "gbxLayerHash";
            this.gbxLayerHash.Padding = new System.Windows.Forms.Padding(0);
            this.gbxLayerHash.Size = new System.Drawing.Size(371, 85);
            this.gbxLayerHash.TabIndex = 0;
            this.gbxLayerHash.TabStop = false;
            this.gbxLayerHash.Text = "Unlock-ID";
            // 
            // btnCopyToClipboard
            // 
            this.btnCopyToClipboard.AutoSize = true;
            this.btnCopyToClipboard.Location = new System.Drawing.Point(262, 49);
            this.btnCopyToClipboard.Margin = new System.Windows.Forms.Padding(0);
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Size = new System.Drawing.Size(99, 23);
            this.btnCopyToClipboard.TabIndex = 1;
            this.btnCopyToClipboard.Text = "Copy to clipboard";
            this.btnCopyToClipboard.UseVisualStyleBackColor = true;
            this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
            // 
            // lblHash
            // 
            this.lblHash.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHash.Location = new System.Drawing.Point(10, 23);
            this.lblHash.Margin = new System.Windows.Forms.Padding(10);
            this.lblHash.Name = "lblHash";
            this.lblHash.Size = new System.Drawing.Size(351, 16);
            this.lblHash.TabIndex = 0;
            this.lblHash.Text = "<Value>";
            // 
            // gbxLayerOneTimeKey
            // 
            this.gbxLayerOneTimeKey.AutoSize = true;
            this.gbxLayerOneTimeKey.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxLayerOneTimeKey.Controls.Add(this.pnlDetails);
            this.gbxLayerOneTimeKey.Controls.Add(this.pinOneTimeKey);
            this.gbxLayerOneTimeKey.Controls.Add(this.chkResetPinSuperPin);
            this.gbxLayerOneTimeKey.Location = new System.Drawing.Point(12, 158);
            this.gbxLayerOneTimeKey.Name = "gbxLayerOneTimeKey";
            this.gbxLayerOneTimeKey.Padding = new System.Windows.Forms.Padding(5, 5, 10, 0);
            this.gbxLayerOneTimeKey.Size = new System.Drawing.Size(374, 235);
            this.gbxLayerOneTimeKey.TabIndex = 1;
            this.gbxLayerOneTimeKey.TabStop = false;
            this.gbxLayerOneTimeKey.Text = "OneTime KEY";
            this.gbxLayerOneTimeKey.SizeChanged += new System.EventHandler(this.gbxLayerOneTimeKey_SizeChanged);
            // 
            // pnlDetails
            // 
            this.pnlDetails.BackColor = System.Drawing.SystemColors.Control;
            this.pnlDetails.Controls.Add(this.pnlLayerDetails);
            this.pnlDetails.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.pnlDetails.LabelBackColor = System.Drawing.SystemColors.Control;
            this.pnlDetails.LabelText = "Details";
            this.pnlDetails.Location = new System.Drawing.Point(10, 98);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Size = new System.Drawing.Size(351, 121);
            this.pnlDetails.TabIndex = 2;
            // 
            // pnlLayerDetails
            // 
            this.pnlLayerDetails.BackColor = System.Drawing.Color.White;
            this.pnlLayerDetails.Controls.Add(this.chkResetSP);
            this.pnlLayerDetails.Controls.Add(this.chkResetPinPGM);
            this.pnlLayerDetails.Controls.Add(this.chkResetPinCAL);
            this.pnlLayerDetails.Controls.Add(this.chkResetPinDAQ);
            this.pnlLayerDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLayerDetails.Location = new System.Drawing.Point(0, 20);
            this.pnlLayerDetails.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLayerDetails.Name = "pnlLayerDetails";
            this.pnlLayerDetails.Padding = new System.Windows.Forms.Padding(10);
            this.pnlLayerDetails.Size = new System.Drawing.Size(351, 101);
            this.pnlLayerDetails.TabIndex = 8;
            // 
            // chkResetSP
            // 
            this.chkResetSP.AutoSize = true;
            this.chkResetSP.Location = new System.Drawing.Point(10, 76);
            this.chkResetSP.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.chkResetSP.Name = "chkResetSP";
            this.chkResetSP.Size = new System.Drawing.Size(125, 17);
            this.chkResetSP.TabIndex = 3;
            this.chkResetSP.Text = "Reset also SuperPIN";
            this.chkResetSP.UseVisualStyleBackColor = true;
            this.chkResetSP.CheckedChanged += new System.EventHandler(this.chkResetPin_CheckedChanged);
            // 
            // chkResetPinPGM
            // 
            this.chkResetPinPGM.AutoSize = true;
            this.chkResetPinPGM.Location = new System.Drawing.Point(10, 54);
            this.chkResetPinPGM.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.chkResetPinPGM.Name = "chkResetPinPGM";
            this.chkResetPinPGM.Size = new System.Drawing.Size(158, 17);
            this.chkResetPinPGM.TabIndex = 2;
            this.chkResetPinPGM.Text = "Reset also PIN Flash (PGM)";
            this.chkResetPinPGM.UseVisualStyleBackColor = true;
            this.chkResetPinPGM.CheckedChanged += new System.EventHandler(this.chkResetPin_CheckedChanged);
            // 
            // chkResetPinCAL
            // 
            this.chkResetPinCAL.AutoSize = true;
            this.chkResetPinCAL.Location = new System.Drawing.Point(10, 32);
            this.chkResetPinCAL.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.chkResetPinCAL.Name = "chkResetPinCAL";
            this.chkResetPinCAL.Size = new System.Drawing.Size(178, 17);
            this.chkResetPinCAL.TabIndex = 1;
            this.chkResetPinCAL.Text = "Reset also PIN Calibration (CAL)";
            this.chkResetPinCAL.UseVisualStyleBackColor = true;
            this.chkResetPinCAL.CheckedChanged += new System.EventHandler(this.chkResetPin_CheckedChanged);
            // 
            // chkResetPinDAQ
            // 
            this.chkResetPinDAQ.AutoSize = true;
            this.chkResetPinDAQ.Location = new System.Drawing.Point(10, 10);
            this.chkResetPinDAQ.Margin = new System.Windows.Forms.Padding(0);
            this.chkResetPinDAQ.Name = "chkResetPinDAQ";
            this.chkResetPinDAQ.Size = new System.Drawing.Size(196, 17);
            this.chkResetPinDAQ.TabIndex = 0;
            this.chkResetPinDAQ.Text = "Reset also PIN Measurement (DAQ)";
            this.chkResetPinDAQ.UseVisualStyleBackColor = true;
            this.chkResetPinDAQ.CheckedChanged += new System.EventHandler(this.chkResetPin_CheckedChanged);
            // 
            // pinOneTimeKey
            // 
            this.pinOneTimeKey.AutoSize = true;
            this.pinOneTimeKey.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinOneTimeKey.Location = new System.Drawing.Point(12, 18);
            this.pinOneTimeKey.Margin = new System.Windows.Forms.Padding(0);
            this.pinOneTimeKey.Name = "pinOneTimeKey";
            this.pinOneTimeKey.PinName = "Key:";
            this.pinOneTimeKey.PinValue = "";
            this.pinOneTimeKey.Plaintext = true;
            this.pinOneTimeKey.Size = new System.Drawing.Size(349, 36);
            this.pinOneTimeKey.TabIndex = 0;
            // 
            // chkResetPinSuperPin
            // 
            this.chkResetPinSuperPin.AutoSize = true;
            this.chkResetPinSuperPin.Location = new System.Drawing.Point(12, 75);
            this.chkResetPinSuperPin.Name = "chkResetPinSuperPin";
            this.chkResetPinSuperPin.Size = new System.Drawing.Size(159, 17);
            this.chkResetPinSuperPin.TabIndex = 1;
            this.chkResetPinSuperPin.Text = "Reset also PIN(s)/SuperPIN";
            this.chkResetPinSuperPin.UseVisualStyleBackColor = true;
            this.chkResetPinSuperPin.CheckedChanged += new System.EventHandler(this.chkResetPinSuperPin_CheckedChanged);
            // 
            // EmergencyUnlockDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 449);
            this.Controls.Add(this.gbxLayerOneTimeKey);
            this.Controls.Add(this.gbxLayerHash);
            this.DescriptionText = "Unlock ECU in case of a problem (One Powercycle)";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HeaderText = "Emergency Unlock";
            this.MinimumSize = new System.Drawing.Size(201, 100);
            this.Name = "EmergencyUnlockDlg";
            this.Text = "ECU Protection";
            this.ButtonClicked += new System.EventHandler(this.EmergencyUnlockDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.gbxLayerHash, 0);
            this.Controls.SetChildIndex(this.gbxLayerOneTimeKey, 0);
            this.gbxLayerHash.ResumeLayout(false);
            this.gbxLayerHash.PerformLayout();
            this.gbxLayerOneTimeKey.ResumeLayout(false);
            this.gbxLayerOneTimeKey.PerformLayout();
            this.pnlDetails.ResumeLayout(false);
            this.pnlLayerDetails.ResumeLayout(false);
            this.pnlLayerDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GroupBox gbxLayerHash;
        private Button btnCopyToClipboard;
        private Label lblHash;
        private GroupBox gbxLayerOneTimeKey;
        private PinCtrl pinOneTimeKey;
        private CheckBox chkResetPinSuperPin;
        private CheckBox chkResetPinDAQ;
        private GardeVik.HeaderPanel pnlDetails;
        private Panel pnlLayerDetails;
        private CheckBox chkResetPinPGM;
        private CheckBox chkResetPinCAL;
        private CheckBox chkResetSP;
    }
}
