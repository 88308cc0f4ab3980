using System.Windows.Forms;
using System.ComponentModel;
using GardeVik;

namespace RaceCon.GuiLayer
{
    partial class ActionWaitUntilDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.ComboBox cmbOperator;
        private GardeVik.ComboBoxEdit cmbInputChannel;
        private MSRComboBox cmbDesiredMeasRate;
        private MSRNumericUpDown nudTimeout;
        private GardeVik.ComboBoxEdit cmbCompareChannel;
        private MSRNumericalTextBox tbConstantValue;
        private System.Windows.Forms.RadioButton rbConstantValue;
        private System.Windows.Forms.RadioButton rbMeasuredValue;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.tbConstantValue = new MSRNumericalTextBox();
            this.rbMeasuredValue = new System.Windows.Forms.RadioButton();
            this.rbConstantValue = new System.Windows.Forms.RadioButton();
            this.cmbOperator = new System.Windows.Forms.ComboBox();
            this.cmbCompareChannel = new GardeVik.ComboBoxEdit();
            this.cmbInputChannel = new GardeVik.ComboBoxEdit();
            this.cmbDesiredMeasRate = new MSRComboBox();
            this.nudTimeout = new MSRNumericUpDown();
            System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label msLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label measRateLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox = new System.Windows.Forms.GroupBox();
            groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(9, 240);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(48, 13);
            label9.TabIndex = 6;
            label9.Text = "&Timeout:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(6, 32);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(51, 13);
            label5.TabIndex = 2;
            label5.Text = "&Operator:";
            // 
            // msLabel
            // 
            msLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            msLabel.AutoSize = true;
            msLabel.Location = new System.Drawing.Point(412, 258);
            msLabel.Name = "label2";
            msLabel.Size = new System.Drawing.Size(20, 13);
            msLabel.TabIndex = 8;
            msLabel.Text = "ms";
            // 
            // measRateLabel
            // 
            measRateLabel.AutoSize = true;
            measRateLabel.Location = new System.Drawing.Point(10, 114);
            measRateLabel.Name = "label3";
            measRateLabel.Size = new System.Drawing.Size(133, 13);
            measRateLabel.TabIndex = 3;
            measRateLabel.Text = "Desired &measurement rate:";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(9, 65);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(75, 13);
            label10.TabIndex = 1;
            label10.Text = "&Input channel:";
            // 
            // groupBox
            // 
            groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            groupBox.Controls.Add(this.tbConstantValue);
            groupBox.Controls.Add(this.rbMeasuredValue);
            groupBox.Controls.Add(this.rbConstantValue);
            groupBox.Controls.Add(this.cmbOperator);
            groupBox.Controls.Add(label5);
            groupBox.Controls.Add(this.cmbCompareChannel);
            groupBox.Location = new System.Drawing.Point(12, 157);
            groupBox.Name = "groupBox1";
            groupBox.Size = new System.Drawing.Size(419, 80);
            groupBox.TabIndex = 5;
            groupBox.TabStop = false;
            groupBox.Text = "Comparing against";
            // 
            // tbConstantValue
            // 
            this.tbConstantValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbConstantValue.Location = new System.Drawing.Point(63, 49);
            this.tbConstantValue.Name = "tbConstantValue";
            this.tbConstantValue.Size = new System.Drawing.Size(350, 20);
            this.tbConstantValue.TabIndex = 5;
            this.tbConstantValue.TextChanged += new System.EventHandler(this.TbConstantValueTextChanged);
            // 
            // rbMeasuredValue
            // 
            this.rbMeasuredValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbMeasuredValue.AutoSize = true;
            this.rbMeasuredValue.Location = new System.Drawing.Point(312, 19);
            this.rbMeasuredValue.Name = "rbMeasuredValue";
            this.rbMeasuredValue.Size = new System.Drawing.Size(101, 17);
            this.rbMeasuredValue.TabIndex = 1;
            this.rbMeasuredValue.TabStop = true;
            this.rbMeasuredValue.Text = "&Measured value";
            this.rbMeasuredValue.UseVisualStyleBackColor = true;
            this.rbMeasuredValue.CheckedChanged += new System.EventHandler(this.TbValueCheckedChanged);
            // 
            // rbConstantValue
            // 
            this.rbConstantValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbConstantValue.AutoSize = true;
            this.rbConstantValue.Location = new System.Drawing.Point(184, 19);
            this.rbConstantValue.Name = "rbConstantValue";
            this.rbConstantValue.Size = new System.Drawing.Size(96, 17);
            this.rbConstantValue.TabIndex = 0;
            this.rbConstantValue.TabStop = true;
            this.rbConstantValue.Text = "&Constant value";
            this.rbConstantValue.UseVisualStyleBackColor = true;
            this.rbConstantValue.CheckedChanged += new System.EventHandler(this.TbValueCheckedChanged);
            // 
            // cmbOperator
            // 
            this.cmbOperator.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbOperator.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOperator.Location = new System.Drawing.Point(6, 48);
            this.cmbOperator.Name = "cmbOperator";
            this.cmbOperator.Size = new System.Drawing.Size(51, 21);
            this.cmbOperator.TabIndex = 3;
            // 
            // cmbCompareChannel
            // 
            this.cmbCompareChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCompareChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbCompareChannel.EditingControlDataGridView = null;
            this.cmbCompareChannel.EditingControlFormattedValue = null;
            this.cmbCompareChannel.EditingControlRowIndex = 0;
            this.cmbCompareChannel.EditingControlValueChanged = false;
            this.cmbCompareChannel.Location = new System.Drawing.Point(63, 47);
            this.cmbCompareChannel.MnemonicControl = label10;
            this.cmbCompareChannel.Name = "cmbCompareChannel";
            this.cmbCompareChannel.Size = new System.Drawing.Size(350, 22);
            this.cmbCompareChannel.TabIndex = 4;
            this.cmbCompareChannel.UseLabelTooltip = true;
            this.cmbCompareChannel.EditButton_Clicked += new System.EventHandler(this.CmbInputChannelEditButtonClicked);
            this.cmbCompareChannel.ValueChanged += new System.EventHandler(this.CmbCompareChannelValueChanged);
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInputChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbInputChannel.EditingControlDataGridView = null;
            this.cmbInputChannel.EditingControlFormattedValue = null;
            this.cmbInputChannel.EditingControlRowIndex = 0;
            this.cmbInputChannel.EditingControlValueChanged = false;
            this.cmbInputChannel.Location = new System.Drawing.Point(12, 82);
            this.cmbInputChannel.MnemonicControl = label10;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new System.Drawing.Size(420, 22);
            this.cmbInputChannel.TabIndex = 2;
            this.cmbInputChannel.UseLabelTooltip = true;
            this.cmbInputChannel.EditButton_Clicked += new System.EventHandler(this.CmbInputChannelEditButtonClicked);
            this.cmbInputChannel.ValueChanged += new System.EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // cmbDesiredMeasRate
            // 
            this.cmbDesiredMeasRate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDesiredMeasRate.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbDesiredMeasRate.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbDesiredMeasRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDesiredMeasRate.Location = new System.Drawing.Point(12, 130);
            this.cmbDesiredMeasRate.MnemonicControl = measRateLabel;
            this.cmbDesiredMeasRate.Name = "cmbDesiredMeasRate";
            this.cmbDesiredMeasRate.Size = new System.Drawing.Size(420, 21);
            this.cmbDesiredMeasRate.Sorted = true;
            this.cmbDesiredMeasRate.TabIndex = 4;
            // 
            // nudTimeout
            // 
            this.nudTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.nudTimeout.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTimeout.Location = new System.Drawing.Point(12, 256);
            this.nudTimeout.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudTimeout.Name = "nudTimeout";
            this.nudTimeout.Size = new System.Drawing.Size(394, 20);
            this.nudTimeout.TabIndex = 7;
            this.nudTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudTimeout.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // ActionWaitUntilDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 340);
            this.Controls.Add(groupBox);
            this.Controls.Add(this.nudTimeout);
            this.Controls.Add(this.cmbDesiredMeasRate);
            this.Controls.Add(measRateLabel);
            this.Controls.Add(label10);
            this.Controls.Add(this.cmbInputChannel);
            this.Controls.Add(msLabel);
            this.Controls.Add(label9);
            this.DescriptionText = "Select a channel and an operator. Set the values for condition and timeout.";
            this.MinimumSize = new System.Drawing.Size(453, 374);
            this.Name = "ActionWaitUntilDlg";
            this.Controls.SetChildIndex(label9, 0);
            this.Controls.SetChildIndex(msLabel, 0);
            this.Controls.SetChildIndex(this.cmbInputChannel, 0);
            this.Controls.SetChildIndex(label10, 0);
            this.Controls.SetChildIndex(measRateLabel, 0);
            this.Controls.SetChildIndex(this.cmbDesiredMeasRate, 0);
            this.Controls.SetChildIndex(this.nudTimeout, 0);
            this.Controls.SetChildIndex(groupBox, 0);
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
