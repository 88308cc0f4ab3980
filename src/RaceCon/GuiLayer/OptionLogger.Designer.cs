using GardeVik;

namespace RaceCon.GuiLayer
{
    partial class OptionLogger
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbSamplingRateUnit = new System.Windows.Forms.ComboBox();
            this.gbRecording = new System.Windows.Forms.GroupBox();
            this.lblSamplingRateUnit = new System.Windows.Forms.Label();
            this.PromptBeforeOverwritingMeasurementData = new System.Windows.Forms.CheckBox();
            this.cmdTelemetryNameConflictDefaultTask = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.nudDiagRangeMax = new MSRNumericUpDown();
            this.nudDiagRangeMin = new MSRNumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gbDownloadCOnf = new System.Windows.Forms.GroupBox();
            this.gbPins = new System.Windows.Forms.GroupBox();
            this.gbRecording.SuspendLayout();
            this.gbDownloadCOnf.SuspendLayout();
            this.gbPins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMin)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSamplingRateUnit
            // 
            this.cmbSamplingRateUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSamplingRateUnit.Location = new System.Drawing.Point(159, 19);
            this.cmbSamplingRateUnit.Name = "cmbSamplingRateUnit";
            this.cmbSamplingRateUnit.Size = new System.Drawing.Size(105, 21);
            this.cmbSamplingRateUnit.TabIndex = 1;
            // 
            // gbRecording
            // 
            this.gbRecording.Controls.Add(this.lblSamplingRateUnit);
            this.gbRecording.Controls.Add(this.cmbSamplingRateUnit);
            this.gbRecording.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbRecording.Location = new System.Drawing.Point(0, 92);
            this.gbRecording.Name = "gbRecording";
            this.gbRecording.Padding = new System.Windows.Forms.Padding(0, 100, 0, 0);
            this.gbRecording.Size = new System.Drawing.Size(356, 50);
            this.gbRecording.TabIndex = 1;
            this.gbRecording.TabStop = false;
            this.gbRecording.Text = "Data recording";
            // 
            // lblSamplingRateUnit
            // 
            this.lblSamplingRateUnit.AutoSize = true;
            this.lblSamplingRateUnit.Location = new System.Drawing.Point(6, 22);
            this.lblSamplingRateUnit.Name = "lblSamplingRateUnit";
            this.lblSamplingRateUnit.Size = new System.Drawing.Size(94, 13);
            this.lblSamplingRateUnit.TabIndex = 0;
            this.lblSamplingRateUnit.Text = "Sampling rate &unit:";
            // 
            // PromptBeforeOverwritingMeasurementData
            // 
            this.PromptBeforeOverwritingMeasurementData.AutoSize = true;
            this.PromptBeforeOverwritingMeasurementData.Location = new System.Drawing.Point(9, 19);
            this.PromptBeforeOverwritingMeasurementData.Name = "PromptBeforeOverwritingMeasurementData";
            this.PromptBeforeOverwritingMeasurementData.Size = new System.Drawing.Size(280, 17);
            this.PromptBeforeOverwritingMeasurementData.TabIndex = 0;
            this.PromptBeforeOverwritingMeasurementData.Text = "&Always show the \u0027overwrite measurement data\u0027 prompt";
            // 
            // cmdTelemetryNameConflictDefaultTask
            // 
            this.cmdTelemetryNameConflictDefaultTask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdTelemetryNameConflictDefaultTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdTelemetryNameConflictDefaultTask.FormattingEnabled = true;
            this.cmdTelemetryNameConflictDefaultTask.Items.AddRange(new object[] {
            "Ask everytime",
            "Append the name of the source device",
            "Do not append the name of the source device"});
            this.cmdTelemetryNameConflictDefaultTask.Location = new System.Drawing.Point(9, 61);
            this.cmdTelemetryNameConflictDefaultTask.Name = "cmdTelemetryNameConflictDefaultTask";
            this.cmdTelemetryNameConflictDefaultTask.Size = new System.Drawing.Size(339, 21);
            this.cmdTelemetryNameConflictDefaultTask.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 45);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(198, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "&Default task on telemetry name conflicts:";
            // 
            // nudDiagRangeMax
            // 
            this.nudDiagRangeMax.Location = new System.Drawing.Point(159, 45);
            this.nudDiagRangeMax.Name = "nudDiagRangeMax";
            this.nudDiagRangeMax.Size = new System.Drawing.Size(77, 20);
            this.nudDiagRangeMax.TabIndex = 4;
            this.nudDiagRangeMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudDiagRangeMin
            // 
            this.nudDiagRangeMin.Location = new System.Drawing.Point(159, 19);
            this.nudDiagRangeMin.Name = "nudDiagRangeMin";
            this.nudDiagRangeMin.Size = new System.Drawing.Size(77, 20);
            this.nudDiagRangeMin.TabIndex = 1;
            this.nudDiagRangeMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(242, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(22, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "mV";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(242, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(22, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "mV";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Maximum monitoring limit:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Minimum monitoring limit:";
            // 
            // gbDownloadCOnf
            // 
            this.gbDownloadCOnf.Controls.Add(this.PromptBeforeOverwritingMeasurementData);
            this.gbDownloadCOnf.Controls.Add(this.cmdTelemetryNameConflictDefaultTask);
            this.gbDownloadCOnf.Controls.Add(this.label5);
            this.gbDownloadCOnf.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbDownloadCOnf.Location = new System.Drawing.Point(0, 0);
            this.gbDownloadCOnf.Name = "gbDownloadCOnf";
            this.gbDownloadCOnf.Size = new System.Drawing.Size(356, 92);
            this.gbDownloadCOnf.TabIndex = 0;
            this.gbDownloadCOnf.TabStop = false;
            this.gbDownloadCOnf.Text = "Send configuration";
            // 
            // gbPins
            // 
            this.gbPins.Controls.Add(this.label4);
            this.gbPins.Controls.Add(this.label3);
            this.gbPins.Controls.Add(this.nudDiagRangeMax);
            this.gbPins.Controls.Add(this.nudDiagRangeMin);
            this.gbPins.Controls.Add(this.label2);
            this.gbPins.Controls.Add(this.label1);
            this.gbPins.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbPins.Location = new System.Drawing.Point(0, 142);
            this.gbPins.Name = "gbPins";
            this.gbPins.Size = new System.Drawing.Size(356, 74);
            this.gbPins.TabIndex = 2;
            this.gbPins.TabStop = false;
            this.gbPins.Text = "Pin diagnosis defaults";
            // 
            // OptionLogger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbPins);
            this.Controls.Add(this.gbRecording);
            this.Controls.Add(this.gbDownloadCOnf);
            this.Name = "OptionLogger";
            this.Size = new System.Drawing.Size(356, 222);
            this.gbRecording.ResumeLayout(false);
            this.gbRecording.PerformLayout();
            this.gbDownloadCOnf.ResumeLayout(false);
            this.gbDownloadCOnf.PerformLayout();
            this.gbPins.ResumeLayout(false);
            this.gbPins.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDiagRangeMin)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox cmbSamplingRateUnit;
        private System.Windows.Forms.Label lblSamplingRateUnit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbDownloadCOnf;
        private System.Windows.Forms.GroupBox gbPins;
        private System.Windows.Forms.GroupBox gbRecording;
        private MSRNumericUpDown nudDiagRangeMin;
        private MSRNumericUpDown nudDiagRangeMax;
        private System.Windows.Forms.CheckBox PromptBeforeOverwritingMeasurementData;
        private System.Windows.Forms.ComboBox cmdTelemetryNameConflictDefaultTask;
    }
}
