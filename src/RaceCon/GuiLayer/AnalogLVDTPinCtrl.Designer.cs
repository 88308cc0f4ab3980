namespace RaceCon.GuiLayer
{
  partial class AnalogLVDTPinCtrl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    // Dispose is overridden in class

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.pnlPinSettings = new GardeVik.HeaderPanel();
      this.lblVoltageValue = new System.Windows.Forms.Label();
      this.lblFrequencyValue = new System.Windows.Forms.Label();
      this.pnlSensorSettings = new GardeVik.HeaderPanel();
      this.lblOffsetValue = new System.Windows.Forms.Label();
      this.lblSensitivityValue = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
      this.pnlHeader.SuspendLayout();
      this.pnlPinSettings.SuspendLayout();
      this.pnlSensorSettings.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlHeader
      // 
      this.pnlHeader.Controls.Add( this.pnlSensorSettings );
      this.pnlHeader.Controls.Add( this.pnlPinSettings );
      this.pnlHeader.Controls.SetChildIndex( this.pnlAdjustment, 0 );
      this.pnlHeader.Controls.SetChildIndex( this.pnlPinSettings, 0 );
      this.pnlHeader.Controls.SetChildIndex( this.pnlSensorSettings, 0 );
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.ForeColor = System.Drawing.Color.Black;
      label1.Location = new System.Drawing.Point( 8, 37 );
      label1.Name = "lblFreqency";
      label1.Size = new System.Drawing.Size( 57, 13 );
      label1.TabIndex = 28;
      label1.Text = "Frequency";
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.ForeColor = System.Drawing.Color.Black;
      label3.Location = new System.Drawing.Point( 8, 64 );
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size( 35, 13 );
      label3.TabIndex = 34;
      label3.Text = "Offset";
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.ForeColor = System.Drawing.Color.Black;
      label2.Location = new System.Drawing.Point( 8, 37 );
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size( 54, 13 );
      label2.TabIndex = 28;
      label2.Text = "Sensitivity";
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.ForeColor = System.Drawing.Color.Black;
      label4.Location = new System.Drawing.Point( 8, 62 );
      label4.Name = "lblVoltage";
      label4.Size = new System.Drawing.Size( 79, 13 );
      label4.TabIndex = 34;
      label4.Text = "Primary voltage";
      // 
      // pnlPinSettings
      // 
      this.pnlPinSettings.Controls.Add( label1 );
      this.pnlPinSettings.Controls.Add( this.lblFrequencyValue );
      this.pnlPinSettings.Controls.Add( label4 );
      this.pnlPinSettings.Controls.Add( this.lblVoltageValue );
      this.pnlPinSettings.ForeColor = System.Drawing.SystemColors.AppWorkspace;
      this.pnlPinSettings.LabelText = "Pin settings";
      this.pnlPinSettings.Location = new System.Drawing.Point( 10, 274 );
      this.pnlPinSettings.Name = "pnlPinSettings";
      this.pnlPinSettings.Size = new System.Drawing.Size( 273, 95 );
      this.pnlPinSettings.TabIndex = 49;
      // 
      // lblVoltageValue
      // 
      this.lblVoltageValue.AutoSize = true;
      this.lblVoltageValue.Location = new System.Drawing.Point( 93, 62 );
      this.lblVoltageValue.Name = "lblVoltageValue";
      this.lblVoltageValue.Size = new System.Drawing.Size( 33, 13 );
      this.lblVoltageValue.TabIndex = 35;
      this.lblVoltageValue.Text = "value";
      // 
      // lblFrequencyValue
      // 
      this.lblFrequencyValue.AutoSize = true;
      this.lblFrequencyValue.Location = new System.Drawing.Point( 93, 37 );
      this.lblFrequencyValue.Name = "lblFrequencyValue";
      this.lblFrequencyValue.Size = new System.Drawing.Size( 33, 13 );
      this.lblFrequencyValue.TabIndex = 33;
      this.lblFrequencyValue.Text = "value";
      // 
      // pnlSensorSettings
      // 
      this.pnlSensorSettings.Controls.Add( label2 );
      this.pnlSensorSettings.Controls.Add( this.lblSensitivityValue );
      this.pnlSensorSettings.Controls.Add( label3 );
      this.pnlSensorSettings.Controls.Add( this.lblOffsetValue );
      this.pnlSensorSettings.ForeColor = System.Drawing.SystemColors.AppWorkspace;
      this.pnlSensorSettings.LabelText = "Sensor settings";
      this.pnlSensorSettings.Location = new System.Drawing.Point( 10, 375 );
      this.pnlSensorSettings.Name = "pnlSensorSettings";
      this.pnlSensorSettings.Size = new System.Drawing.Size( 273, 98 );
      this.pnlSensorSettings.TabIndex = 50;
      this.pnlSensorSettings.Visible = false;
      // 
      // lblOffsetValue
      // 
      this.lblOffsetValue.AutoSize = true;
      this.lblOffsetValue.Location = new System.Drawing.Point( 71, 64 );
      this.lblOffsetValue.Name = "lblOffsetValue";
      this.lblOffsetValue.Size = new System.Drawing.Size( 62, 13 );
      this.lblOffsetValue.TabIndex = 35;
      this.lblOffsetValue.Text = "OffsetValue";
      // 
      // lblSensitivityValue
      // 
      this.lblSensitivityValue.AutoSize = true;
      this.lblSensitivityValue.Location = new System.Drawing.Point( 71, 37 );
      this.lblSensitivityValue.Name = "lblSensitivityValue";
      this.lblSensitivityValue.Size = new System.Drawing.Size( 81, 13 );
      this.lblSensitivityValue.TabIndex = 33;
      this.lblSensitivityValue.Text = "SensitivityValue";
      // 
      // AnalogLVDTPinCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "AnalogLVDTPinCtrl";
      this.pnlHeader.ResumeLayout( false );
      this.pnlPinSettings.ResumeLayout( false );
      this.pnlPinSettings.PerformLayout();
      this.pnlSensorSettings.ResumeLayout( false );
      this.pnlSensorSettings.PerformLayout();
      this.ResumeLayout( false );
    }

    #endregion

    private GardeVik.HeaderPanel pnlPinSettings;
    private System.Windows.Forms.Label lblFrequencyValue;
    private GardeVik.HeaderPanel pnlSensorSettings;
    private System.Windows.Forms.Label lblSensitivityValue;
    private System.Windows.Forms.Label lblOffsetValue;
    private System.Windows.Forms.Label lblVoltageValue;
  }
}
