namespace RaceCon.GuiLayer
{
    sealed partial class PinSelectDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.cbxPin = new GardeVik.ComboBoxImage();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(25, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Pin:";
            // 
            // cbxPin
            // 
            this.cbxPin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxPin.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbxPin.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxPin.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxPin.DropDownHeight = 212;
            this.cbxPin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPin.FormattingEnabled = true;
            this.cbxPin.IntegralHeight = false;
            this.cbxPin.Location = new System.Drawing.Point(13, 73);
            this.cbxPin.Name = "cbxPin";
            this.cbxPin.Size = new System.Drawing.Size(388, 21);
            this.cbxPin.TabIndex = 2;
            this.cbxPin.Sorted = true;
            // 
            // PinSelectDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 266);
            this.Controls.Add(this.cbxPin);
            this.Controls.Add(this.label3);
            this.DescriptionText = "Select the pin to which the sensor shall connected to.";
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(304, 221);
            this.Name = "PinSelectDlg";
            this.Text = "Select Pin";
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.cbxPin, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label3;
        private GardeVik.ComboBoxImage cbxPin;
    }
}
