using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal sealed partial class GroupSettingsCtrlC60ECU : GroupSettingsCtrlBase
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
            this.grpRecording = new System.Windows.Forms.GroupBox();
            this.tbxConditionSource = new System.Windows.Forms.TextBox();
            this.lblConditionSource = new System.Windows.Forms.Label();
            this.nudPretrigger = new GardeVik.NumericUpDownEx();
            this.lblPretrigger = new System.Windows.Forms.Label();
            this.cmbTrueRate = new GardeVik.MSRComboBox();
            this.lblTrueRate = new System.Windows.Forms.Label();
            this.cmbCondition = new GardeVik.ComboBoxEdit();
            this.lblCondition = new System.Windows.Forms.Label();
            this.cmbRate = new GardeVik.MSRComboBox();
            this.lblRate = new System.Windows.Forms.Label();
            this.chkNotLogged = new System.Windows.Forms.CheckBox();
            this.pnlGroupSettings.SuspendLayout();
            this.grpRecording.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPretrigger)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlGroupSettings
            // 
            this.pnlGroupSettings.Controls.Add(this.chkNotLogged);
            this.pnlGroupSettings.Controls.Add(this.grpRecording);
            this.pnlGroupSettings.Controls.SetChildIndex(this.grpRecording, 0);
            this.pnlGroupSettings.Controls.SetChildIndex(this.chkNotLogged, 0);
            this.pnlGroupSettings.Controls.SetChildIndex(this.panel1, 0);
            this.pnlGroupSettings.Controls.SetChildIndex(this.lbGroupSettings, 0);
            // 
            // grpRecording
            // 
            this.grpRecording.Controls.Add(this.tbxConditionSource);
            this.grpRecording.Controls.Add(this.lblConditionSource);
            this.grpRecording.Controls.Add(this.nudPretrigger);
            this.grpRecording.Controls.Add(this.lblPretrigger);
            this.grpRecording.Controls.Add(this.cmbTrueRate);
            this.grpRecording.Controls.Add(this.lblTrueRate);
            this.grpRecording.Controls.Add(this.cmbCondition);
            this.grpRecording.Controls.Add(this.cmbRate);
            this.grpRecording.Controls.Add(this.lblCondition);
            this.grpRecording.Controls.Add(this.lblRate);
            this.grpRecording.Location = new System.Drawing.Point(12, 62);
            this.grpRecording.Name = "grpRecording";
            this.grpRecording.Size = new System.Drawing.Size(150, 226);
            this.grpRecording.TabIndex = 8;
            this.grpRecording.TabStop = false;
            this.grpRecording.Text = "Recording";
            // 
            // tbxConditionSource
            // 
            this.tbxConditionSource.Location = new System.Drawing.Point(6, 77);
            this.tbxConditionSource.Name = "tbxConditionSource";
            this.tbxConditionSource.ReadOnly = true;
            this.tbxConditionSource.Size = new System.Drawing.Size(138, 20);
            this.tbxConditionSource.TabIndex = 17;
            // 
            // lblConditionSource
            // 
            this.lblConditionSource.AutoSize = true;
            this.lblConditionSource.Location = new System.Drawing.Point(6, 61);
            this.lblConditionSource.Name = "lblConditionSource";
            this.lblConditionSource.Size = new System.Drawing.Size(91, 13);
            this.lblConditionSource.TabIndex = 16;
            this.lblConditionSource.Text = "C&ondition Source:";
            // 
            // nudPretrigger
            // 
            this.nudPretrigger.Location = new System.Drawing.Point(6, 156);
            this.nudPretrigger.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.nudPretrigger.Name = "nudPretrigger";
            this.nudPretrigger.Size = new System.Drawing.Size(138, 20);
            this.nudPretrigger.TabIndex = 15;
            this.nudPretrigger.Validated += new System.EventHandler(this.nudPretrigger_Validated);
            // 
            // lblPretrigger
            // 
            this.lblPretrigger.AutoSize = true;
            this.lblPretrigger.Location = new System.Drawing.Point(6, 140);
            this.lblPretrigger.Name = "lblPretrigger";
            this.lblPretrigger.Size = new System.Drawing.Size(77, 13);
            this.lblPretrigger.TabIndex = 14;
            this.lblPretrigger.Text = "&Pretrigger (ms):";
            // 
            // cmbTrueRate
            // 
            this.cmbTrueRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cmbTrueRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTrueRate.Location = new System.Drawing.Point(6, 195);
            this.cmbTrueRate.MnemonicControl = this.lblTrueRate;
            this.cmbTrueRate.Name = "cmbTrueRate";
            this.cmbTrueRate.Size = new System.Drawing.Size(138, 21);
            this.cmbTrueRate.TabIndex = 13;
            this.cmbTrueRate.SelectedIndexChanged += new System.EventHandler(this.cmbTrueRate_SelectedIndexChanged);
            // 
            // lblTrueRate
            // 
            this.lblTrueRate.AutoSize = true;
            this.lblTrueRate.Location = new System.Drawing.Point(3, 179);
            this.lblTrueRate.Name = "lblTrueRate";
            this.lblTrueRate.Size = new System.Drawing.Size(53, 13);
            this.lblTrueRate.TabIndex = 12;
            this.lblTrueRate.Text = "&True rate:";
            // 
            // cmbCondition
            // 
            this.cmbCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cmbCondition.BackColor = System.Drawing.Color.Transparent;
            this.cmbCondition.Location = new System.Drawing.Point(6, 116);
            this.cmbCondition.MnemonicControl = this.lblCondition;
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(138, 21);
            this.cmbCondition.TabIndex = 11;
            this.cmbCondition.EditButton_Clicked += new System.EventHandler(this.cmbCondition_EditButton_Clicked);
            this.cmbCondition.DropDown += new System.EventHandler(this.cmbCondition_DropDown);
            this.cmbCondition.ValueChanged += new System.EventHandler(this.cmbCondition_ValueChanged);
            // 
            // lblCondition
            // 
            this.lblCondition.AutoSize = true;
            this.lblCondition.Location = new System.Drawing.Point(6, 100);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Size = new System.Drawing.Size(54, 13);
            this.lblCondition.TabIndex = 10;
            this.lblCondition.Text = "&Condition:";
            // 
            // cmbRate
            // 
            this.cmbRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cmbRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRate.Location = new System.Drawing.Point(6, 37);
            this.cmbRate.MnemonicControl = this.lblRate;
            this.cmbRate.Name = "cmbRate";
            this.cmbRate.Size = new System.Drawing.Size(138, 21);
            this.cmbRate.TabIndex = 9;
            this.cmbRate.SelectedIndexChanged += new System.EventHandler(this.cmbRate_SelectedIndexChanged);
            // 
            // lblRate
            // 
            this.lblRate.AutoSize = true;
            this.lblRate.Location = new System.Drawing.Point(6, 21);
            this.lblRate.Name = "lblRate";
            this.lblRate.Size = new System.Drawing.Size(33, 13);
            this.lblRate.TabIndex = 8;
            this.lblRate.Text = "&Rate:";
            // 
            // chkNotLogged
            // 
            this.chkNotLogged.AutoSize = true;
            this.chkNotLogged.Location = new System.Drawing.Point(12, 33);
            this.chkNotLogged.Name = "chkNotLogged";
            this.chkNotLogged.Size = new System.Drawing.Size(76, 17);
            this.chkNotLogged.TabIndex = 9;
            this.chkNotLogged.Text = "&not logged";
            this.chkNotLogged.UseVisualStyleBackColor = true;
            this.chkNotLogged.CheckedChanged += new System.EventHandler(this.chkNotLogged_CheckedChanged);
            // 
            // GroupSettingsCtrlC60ECU
            // 
            this.Name = "GroupSettingsCtrlC60ECU";
            this.pnlGroupSettings.ResumeLayout(false);
            this.pnlGroupSettings.PerformLayout();
            this.grpRecording.ResumeLayout(false);
            this.grpRecording.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPretrigger)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpRecording;
        private GardeVik.MSRComboBox cmbTrueRate;
        private System.Windows.Forms.Label lblTrueRate;
        private GardeVik.ComboBoxEdit cmbCondition;
        private System.Windows.Forms.Label lblCondition;
        private GardeVik.MSRComboBox cmbRate;
        private System.Windows.Forms.Label lblRate;
        private System.Windows.Forms.CheckBox chkNotLogged;
        private GardeVik.NumericUpDownEx nudPretrigger;
        private System.Windows.Forms.Label lblPretrigger;
        private System.Windows.Forms.Label lblConditionSource;
        private System.Windows.Forms.TextBox tbxConditionSource;
    }
}
