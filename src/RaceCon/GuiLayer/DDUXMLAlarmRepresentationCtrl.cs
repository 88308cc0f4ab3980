/*
 * Builds a panel for editing an alarm's display: a reset mode and a blink mode picked from
 * drop-down lists filled from enum descriptions, plus three timing values in seconds, each a spin
 * box paired with a check box. The constructor first lets InitializeComponent create and lay out
 * the controls, then fills the lists and attaches tooltips. setTimingValues clamps incoming
 * numbers into each spin box's range before assigning them. Callers read the selections and values
 * straight from the internal control fields.
 */
using System;
using System.Windows.Forms;
using static RaceCon.FileWriter.DDUXMLSupport.DDUXMLDisplay;

namespace RaceCon.GuiLayer
{
    internal sealed partial class DDUXMLAlarmRepresentationCtrl : UserControl
    {
        public DDUXMLAlarmRepresentationCtrl()
        {
            InitializeComponent();

            // This must run after InitializeComponent, which creates the combo boxes; before that
            // the fields are null.
            cmbResetMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(VisMode)));
            // The first VisMode description is dropped, so a combo index is one less than the
            // matching position in the enum's description array.
            cmbResetMode.Items.RemoveAt(0);
            // All blink descriptions are kept, so here a combo index equals the position in the
            // description array, unlike the reset-mode list.
            cmbBlinkMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(BlinkModes)));

            // Each check box gets the same tooltip as its spin box, so either one shows the same
            // help.
            toolTip.SetToolTip(cmbResetMode, App.Properties.Resources.strToolTipResetMode);
            // The tooltip was created with the components container, so Dispose releases it along
            // with the control.
            toolTip.SetToolTip(cmbBlinkMode, App.Properties.Resources.strToolTipBlinkMode);
            toolTip.SetToolTip(nudMinDispTime, App.Properties.Resources.strToolTipMinDisplayTime);
            toolTip.SetToolTip(chbMinDispTime, App.Properties.Resources.strToolTipMinDisplayTime);
            toolTip.SetToolTip(nudAutoResetTime, App.Properties.Resources.strToolTipAutoResetTime);
            toolTip.SetToolTip(chbAutoResetTime, App.Properties.Resources.strToolTipAutoResetTime);
            toolTip.SetToolTip(nudRetriggerTime, App.Properties.Resources.strToolTipRetriggerTime);
            toolTip.SetToolTip(chbRetriggerTime, App.Properties.Resources.strToolTipRetriggerTime);
        }

        /// <summary>
        /// Only the values are set. The check boxes and the Enabled state of the spin boxes are
        /// left as they are.
        /// </summary>
        internal void setTimingValues(int minDispTime, int autoResetTime, int retriggerTime)
        {
            // Setting NumericUpDown.Value outside Minimum..Maximum throws
            // ArgumentOutOfRangeException, so each value is clamped first. With the designer
            // Maximum of 65, 100 becomes 65 and a value below Minimum becomes Minimum.
            nudMinDispTime.Value = Math.Min(Math.Max(nudMinDispTime.Minimum, minDispTime), nudMinDispTime.Maximum);
            // The int argument converts implicitly to decimal for Math.Max, so the clamped result
            // is a decimal that Value accepts directly; for example -5 becomes Minimum.
            nudAutoResetTime.Value = Math.Min(Math.Max(nudAutoResetTime.Minimum, autoResetTime), nudAutoResetTime.Maximum);
            nudRetriggerTime.Value = Math.Min(Math.Max(nudRetriggerTime.Minimum, retriggerTime), nudRetriggerTime.Maximum);
        }
    }

    internal partial class DDUXMLAlarmRepresentationCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ToolTip toolTip;
        /// <summary>
        /// These are internal rather than private so the owning code can read the selected indexes,
        /// check states and values directly.
        /// </summary>
        internal ComboBox cmbResetMode;
        internal ComboBox cmbBlinkMode;
        /// <summary>
        /// Each spin box starts disabled at Value 0 with Maximum 65; nothing here enables it.
        /// </summary>
        internal GardeVik.MSRNumericUpDown nudMinDispTime;
        internal GardeVik.MSRNumericUpDown nudAutoResetTime;
        internal GardeVik.MSRNumericUpDown nudRetriggerTime;
        internal CheckBox chbMinDispTime;
        internal CheckBox chbAutoResetTime;
        internal CheckBox chbRetriggerTime;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never ran; otherwise it holds the
            // tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the child controls added to Controls.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbResetMode = new System.Windows.Forms.ComboBox();
            this.cmbBlinkMode = new System.Windows.Forms.ComboBox();
            this.nudMinDispTime = new GardeVik.MSRNumericUpDown();
            this.nudAutoResetTime = new GardeVik.MSRNumericUpDown();
            this.nudRetriggerTime = new GardeVik.MSRNumericUpDown();
            this.chbMinDispTime = new System.Windows.Forms.CheckBox();
            this.chbAutoResetTime = new System.Windows.Forms.CheckBox();
            this.chbRetriggerTime = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.Label lblResetMode = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinDispTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoResetTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetriggerTime)).BeginInit();
            this.SuspendLayout();
            // 
            // lblResetMode
            // 
            lblResetMode.AutoSize = true;
            lblResetMode.Location = new System.Drawing.Point(3, 9);
            lblResetMode.Name = "lblResetMode";
            lblResetMode.Size = new System.Drawing.Size(67, 13);
            lblResetMode.TabIndex = 0;
            lblResetMode.Text = "&Reset mode:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 36);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(62, 13);
            label1.TabIndex = 2;
            label1.Text = "&Blink mode:";
            // 
            // cmbResetMode
            // 
            this.cmbResetMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbResetMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResetMode.Location = new System.Drawing.Point(151, 6);
            this.cmbResetMode.Name = "cmbResetMode";
            this.cmbResetMode.Size = new System.Drawing.Size(134, 21);
            this.cmbResetMode.TabIndex = 1;
            // 
            // cmbBlinkMode
            // 
            this.cmbBlinkMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBlinkMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBlinkMode.Location = new System.Drawing.Point(151, 33);
            this.cmbBlinkMode.Name = "cmbBlinkMode";
            this.cmbBlinkMode.Size = new System.Drawing.Size(134, 21);
            this.cmbBlinkMode.TabIndex = 3;
            // 
            // nudMinDispTime
            // 
            this.nudMinDispTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudMinDispTime.Enabled = false;
            this.nudMinDispTime.Location = new System.Drawing.Point(151, 60);
            this.nudMinDispTime.Maximum = new decimal(new int[] {
            65,
            0,
            0,
            0});
            this.nudMinDispTime.Name = "nudMinDispTime";
            this.nudMinDispTime.Size = new System.Drawing.Size(134, 20);
            this.nudMinDispTime.TabIndex = 5;
            this.nudMinDispTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // nudAutoResetTime
            // 
            this.nudAutoResetTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudAutoResetTime.Enabled = false;
            this.nudAutoResetTime.Location = new System.Drawing.Point(151, 87);
            this.nudAutoResetTime.Maximum = new decimal(new int[] {
            65,
            0,
            0,
            0});
            this.nudAutoResetTime.Name = "nudAutoResetTime";
            this.nudAutoResetTime.Size = new System.Drawing.Size(134, 20);
            this.nudAutoResetTime.TabIndex = 7;
            this.nudAutoResetTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // nudRetriggerTime
            // 
            this.nudRetriggerTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudRetriggerTime.Enabled = false;
            this.nudRetriggerTime.Location = new System.Drawing.Point(151, 113);
            this.nudRetriggerTime.Maximum = new decimal(new int[] {
            65,
            0,
            0,
            0});
            this.nudRetriggerTime.Name = "nudRetriggerTime";
            this.nudRetriggerTime.Size = new System.Drawing.Size(134, 20);
            this.nudRetriggerTime.TabIndex = 9;
            this.nudRetriggerTime.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // chbMinDispTime
            // 
            this.chbMinDispTime.AutoSize = true;
            this.chbMinDispTime.Location = new System.Drawing.Point(6, 61);
            this.chbMinDispTime.Name = "chbMinDispTime";
            this.chbMinDispTime.Size = new System.Drawing.Size(141, 17);
            this.chbMinDispTime.TabIndex = 4;
            this.chbMinDispTime.Text = "Minimum display time [s]:";
            this.chbMinDispTime.UseVisualStyleBackColor = true;
            // 
            // chbAutoResetTime
            // 
            this.chbAutoResetTime.AutoSize = true;
            this.chbAutoResetTime.Location = new System.Drawing.Point(6, 88);
            this.chbAutoResetTime.Name = "chbAutoResetTime";
            this.chbAutoResetTime.Size = new System.Drawing.Size(115, 17);
            this.chbAutoResetTime.TabIndex = 6;
            this.chbAutoResetTime.Text = "Auto reset after [s]:";
            this.chbAutoResetTime.UseVisualStyleBackColor = true;
            // 
            // chbRetriggerTime
            // 
            this.chbRetriggerTime.AutoSize = true;
            this.chbRetriggerTime.Location = new System.Drawing.Point(6, 114);
            this.chbRetriggerTime.Name = "chbRetriggerTime";
            this.chbRetriggerTime.Size = new System.Drawing.Size(131, 17);
            this.chbRetriggerTime.TabIndex = 8;
            this.chbRetriggerTime.Text = "Retrigger lock time [s]:";
            this.chbRetriggerTime.UseVisualStyleBackColor = true;
            // 
            // DDUXMLAlarmRepresentationCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chbRetriggerTime);
            this.Controls.Add(this.chbAutoResetTime);
            this.Controls.Add(this.chbMinDispTime);
            this.Controls.Add(this.nudRetriggerTime);
            this.Controls.Add(this.nudAutoResetTime);
            this.Controls.Add(this.nudMinDispTime);
            this.Controls.Add(this.cmbBlinkMode);
            this.Controls.Add(label1);
            this.Controls.Add(this.cmbResetMode);
            this.Controls.Add(lblResetMode);
            this.Name = "DDUXMLAlarmRepresentationCtrl";
            this.Size = new System.Drawing.Size(288, 150);
            ((System.ComponentModel.ISupportInitialize)(this.nudMinDispTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoResetTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetriggerTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
