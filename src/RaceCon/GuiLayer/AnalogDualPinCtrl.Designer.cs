namespace RaceCon.GuiLayer
{
  partial class AnalogDualPinCtrl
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
      this.lblPullupValue = new System.Windows.Forms.Label();
      this.lblInputTypeValue = new System.Windows.Forms.Label();
      this.lblElectricalGainValue = new System.Windows.Forms.Label();
      this.lblElectricalOffsetValue = new System.Windows.Forms.Label();
      this.pnlSensorSettings = new GardeVik.HeaderPanel();
      this.lblOffsetValue = new System.Windows.Forms.Label();
      this.lblSensitivityValue = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
      this.pnlHeader.SuspendLayout();
      this.pnlPinSettings.SuspendLayout();
      this.pnlSensorSettings.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlHeader
      // 
      this.pnlHeader.Controls.Add( this.pnlSensorSettings );
      this.pnlHeader.Controls.Add( this.pnlPinSettings );
      this.pnlHeader.Controls.SetChildIndex( this.pnlPinSettings, 0 );
      this.pnlHeader.Controls.SetChildIndex( this.pnlSensorSettings, 0 );
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.ForeColor = System.Drawing.Color.Black;
      label3.Location = new System.Drawing.Point( 8, 108 );
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size( 61, 13 );
      label3.TabIndex = 36;
      label3.Text = "Input range";
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.ForeColor = System.Drawing.Color.Black;
      label2.Location = new System.Drawing.Point( 8, 84 );
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size( 73, 13 );
      label2.TabIndex = 35;
      label2.Text = "Electrical gain";
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.ForeColor = System.Drawing.Color.Black;
      label1.Location = new System.Drawing.Point( 8, 61 );
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size( 54, 13 );
      label1.TabIndex = 34;
      label1.Text = "Input type";
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.ForeColor = System.Drawing.Color.Black;
      label4.Location = new System.Drawing.Point( 8, 37 );
      label4.Name = "label4";
      label4.Size = new System.Drawing.Size( 38, 13 );
      label4.TabIndex = 28;
      label4.Text = "PullUp";
      // 
      // label5
      // 
      label5.AutoSize = true;
      label5.ForeColor = System.Drawing.Color.Black;
      label5.Location = new System.Drawing.Point( 8, 64 );
      label5.Name = "label5";
      label5.Size = new System.Drawing.Size( 35, 13 );
      label5.TabIndex = 34;
      label5.Text = "Offset";
      // 
      // label9
      // 
      label9.AutoSize = true;
      label9.ForeColor = System.Drawing.Color.Black;
      label9.Location = new System.Drawing.Point( 8, 37 );
      label9.Name = "label6";
      label9.Size = new System.Drawing.Size( 54, 13 );
      label9.TabIndex = 28;
      label9.Text = "Sensitivity";
      // 
      // pnlPinSettings
      // 
      this.pnlPinSettings.Controls.Add( this.lblElectricalOffsetValue );
      this.pnlPinSettings.Controls.Add( this.lblElectricalGainValue );
      this.pnlPinSettings.Controls.Add( this.lblInputTypeValue );
      this.pnlPinSettings.Controls.Add( label3 );
      this.pnlPinSettings.Controls.Add( label2 );
      this.pnlPinSettings.Controls.Add( label1 );
      this.pnlPinSettings.Controls.Add( this.lblPullupValue );
      this.pnlPinSettings.Controls.Add( label4 );
      this.pnlPinSettings.ForeColor = System.Drawing.SystemColors.AppWorkspace;
      this.pnlPinSettings.LabelText = "Pin settings";
      this.pnlPinSettings.Location = new System.Drawing.Point( 10, 274 );
      this.pnlPinSettings.Name = "pnlPinSettings";
      this.pnlPinSettings.Size = new System.Drawing.Size( 273, 135 );
      this.pnlPinSettings.TabIndex = 49;
      // 
      // lblPullupValue
      // 
      this.lblPullupValue.AutoSize = true;
      this.lblPullupValue.Location = new System.Drawing.Point( 103, 37 );
      this.lblPullupValue.Name = "lblPullupValue";
      this.lblPullupValue.Size = new System.Drawing.Size( 63, 13 );
      this.lblPullupValue.TabIndex = 33;
      this.lblPullupValue.Text = "Pullup";
      // 
      // lblInputTypeValue
      // 
      this.lblInputTypeValue.AutoSize = true;
      this.lblInputTypeValue.Location = new System.Drawing.Point( 103, 61 );
      this.lblInputTypeValue.Name = "lblInputTypeValue";
      this.lblInputTypeValue.Size = new System.Drawing.Size( 82, 13 );
      this.lblInputTypeValue.TabIndex = 37;
      this.lblInputTypeValue.Text = "InputTypeValue";
      // 
      // lblElectricalGainValue
      // 
      this.lblElectricalGainValue.AutoSize = true;
      this.lblElectricalGainValue.Location = new System.Drawing.Point( 105, 84 );
      this.lblElectricalGainValue.Name = "lblElectricalGainValue";
      this.lblElectricalGainValue.Size = new System.Drawing.Size( 99, 13 );
      this.lblElectricalGainValue.TabIndex = 38;
      this.lblElectricalGainValue.Text = "ElectricalGainValue";
      // 
      // lblElectricalOffsetValue
      // 
      this.lblElectricalOffsetValue.AutoSize = true;
      this.lblElectricalOffsetValue.Location = new System.Drawing.Point( 105, 108 );
      this.lblElectricalOffsetValue.Name = "lblElectricalOffsetValue";
      this.lblElectricalOffsetValue.Size = new System.Drawing.Size( 105, 13 );
      this.lblElectricalOffsetValue.TabIndex = 39;
      this.lblElectricalOffsetValue.Text = "ElectricalOffsetValue";
      // 
      // pnlSensorSettings
      // 
      this.pnlSensorSettings.Controls.Add( label9 );
      this.pnlSensorSettings.Controls.Add( this.lblSensitivityValue );
      this.pnlSensorSettings.Controls.Add( label5 );
      this.pnlSensorSettings.Controls.Add( this.lblOffsetValue );
      this.pnlSensorSettings.ForeColor = System.Drawing.SystemColors.AppWorkspace;
      this.pnlSensorSettings.LabelText = "Sensor settings";
      this.pnlSensorSettings.Location = new System.Drawing.Point( 10, 415 );
      this.pnlSensorSettings.Name = "pnlSensorSettings";
      this.pnlSensorSettings.Size = new System.Drawing.Size( 273, 98 );
      this.pnlSensorSettings.TabIndex = 50;
      this.pnlSensorSettings.Visible = false;
      // 
      // lblOffsetValue
      // 
      this.lblOffsetValue.AutoSize = true;
      this.lblOffsetValue.Location = new System.Drawing.Point( 103, 64 );
      this.lblOffsetValue.Name = "lblOffsetValue";
      this.lblOffsetValue.Size = new System.Drawing.Size( 62, 13 );
      this.lblOffsetValue.TabIndex = 35;
      this.lblOffsetValue.Text = "OffsetValue";
      // 
      // lblSensitivityValue
      // 
      this.lblSensitivityValue.AutoSize = true;
      this.lblSensitivityValue.Location = new System.Drawing.Point( 103, 37 );
      this.lblSensitivityValue.Name = "lblSensitivityValue";
      this.lblSensitivityValue.Size = new System.Drawing.Size( 81, 13 );
      this.lblSensitivityValue.TabIndex = 33;
      this.lblSensitivityValue.Text = "SensitivityValue";
      // 
      // AnalogDualPinCtrl
      // 
      this.Name = "AnalogDualPinCtrl";
      this.pnlHeader.ResumeLayout( false );
      this.pnlPinSettings.ResumeLayout( false );
      this.pnlPinSettings.PerformLayout();
      this.pnlSensorSettings.ResumeLayout( false );
      this.pnlSensorSettings.PerformLayout();
      this.ResumeLayout( false );
    }

    #endregion

    private System.Windows.Forms.Label lblPullupValue;
    private System.Windows.Forms.Label lblElectricalOffsetValue;
    private System.Windows.Forms.Label lblElectricalGainValue;
    private System.Windows.Forms.Label lblInputTypeValue;
    private System.Windows.Forms.Label lblOffsetValue;
    private System.Windows.Forms.Label lblSensitivityValue;
    private GardeVik.HeaderPanel pnlSensorSettings;
    private GardeVik.HeaderPanel pnlPinSettings;
  }
}
