namespace RaceCon.GuiLayer.Authority
{
	partial class PinChangeCtrl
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

		#region Komponenten-Designer generierter Code
        /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.tlpPins = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLayerNewPin = new System.Windows.Forms.Panel();
            this.pinNewPin = new RaceCon.GuiLayer.Authority.PinCtrl();
            this.pinRetypedPin = new RaceCon.GuiLayer.Authority.PinCtrl();
            this.pnlLayerExistingPin = new System.Windows.Forms.Panel();
            this.pinExistingPin = new RaceCon.GuiLayer.Authority.PinCtrl();
            this.tlpPins.SuspendLayout();
            this.pnlLayerNewPin.SuspendLayout();
            this.pnlLayerExistingPin.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpPins
            // 
            this.tlpPins.AutoSize = true;
            this.tlpPins.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpPins.ColumnCount = 1;
            this.tlpPins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPins.Controls.Add(this.pnlLayerNewPin, 0, 1);
            this.tlpPins.Controls.Add(this.pnlLayerExistingPin, 0, 0);
            this.tlpPins.Location = new System.Drawing.Point(0, 0);
            this.tlpPins.Margin = new System.Windows.Forms.Padding(0);
            this.tlpPins.Name = "tlpPins";
            this.tlpPins.RowCount = 2;
            this.tlpPins.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPins.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpPins.Size = new System.Drawing.Size(349, 122);
            this.tlpPins.TabIndex = 1;
            // 
            // pnlLayerNewPin
            // 
            this.pnlLayerNewPin.AutoSize = true;
            this.pnlLayerNewPin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLayerNewPin.Controls.Add(this.pinNewPin);
            this.pnlLayerNewPin.Controls.Add(this.pinRetypedPin);
            this.pnlLayerNewPin.Location = new System.Drawing.Point(0, 46);
            this.pnlLayerNewPin.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLayerNewPin.Name = "pnlLayerNewPin";
            this.pnlLayerNewPin.Size = new System.Drawing.Size(349, 76);
            this.pnlLayerNewPin.TabIndex = 3;
            // 
            // pinNewPin
            // 
            this.pinNewPin.AutoSize = true;
            this.pinNewPin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinNewPin.Location = new System.Drawing.Point(0, 0);
            this.pinNewPin.Margin = new System.Windows.Forms.Padding(0);
            this.pinNewPin.Name = "pinNewPin";
            this.pinNewPin.PinName = "New:";
            this.pinNewPin.PinValue = "";
            this.pinNewPin.Plaintext = false;
            this.pinNewPin.Size = new System.Drawing.Size(349, 36);
            this.pinNewPin.TabIndex = 1;
            // 
            // pinRetypedPin
            // 
            this.pinRetypedPin.AutoSize = true;
            this.pinRetypedPin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinRetypedPin.Location = new System.Drawing.Point(0, 40);
            this.pinRetypedPin.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.pinRetypedPin.Name = "pinRetypedPin";
            this.pinRetypedPin.PinName = "Retype:";
            this.pinRetypedPin.PinValue = "";
            this.pinRetypedPin.Plaintext = false;
            this.pinRetypedPin.Size = new System.Drawing.Size(349, 36);
            this.pinRetypedPin.TabIndex = 2;
            // 
            // pnlLayerExistingPin
            // 
            this.pnlLayerExistingPin.AutoSize = true;
            this.pnlLayerExistingPin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLayerExistingPin.Controls.Add(this.pinExistingPin);
            this.pnlLayerExistingPin.Location = new System.Drawing.Point(0, 0);
            this.pnlLayerExistingPin.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLayerExistingPin.Name = "pnlLayerExistingPin";
            this.pnlLayerExistingPin.Size = new System.Drawing.Size(349, 46);
            this.pnlLayerExistingPin.TabIndex = 1;
            // 
            // pinExistingPin
            // 
            this.pinExistingPin.AutoSize = true;
            this.pinExistingPin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinExistingPin.Location = new System.Drawing.Point(0, 0);
            this.pinExistingPin.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.pinExistingPin.Name = "pinExistingPin";
            this.pinExistingPin.PinName = "Exisiting:";
            this.pinExistingPin.PinValue = "";
            this.pinExistingPin.Plaintext = false;
            this.pinExistingPin.Size = new System.Drawing.Size(349, 36);
            this.pinExistingPin.TabIndex = 0;
            // 
            // PinChangeCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tlpPins);
            this.Name = "PinChangeCtrl";
            this.Size = new System.Drawing.Size(349, 122);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.PinChangeCtrl_Validating);
            this.tlpPins.ResumeLayout(false);
            this.tlpPins.PerformLayout();
            this.pnlLayerNewPin.ResumeLayout(false);
            this.pnlLayerNewPin.PerformLayout();
            this.pnlLayerExistingPin.ResumeLayout(false);
            this.pnlLayerExistingPin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        private System.Windows.Forms.Panel pnlLayerNewPin;
        private PinCtrl pinNewPin;
        private PinCtrl pinRetypedPin;
        private System.Windows.Forms.Panel pnlLayerExistingPin;
        private PinCtrl pinExistingPin;
        private System.Windows.Forms.TableLayoutPanel tlpPins;		
    }
}
