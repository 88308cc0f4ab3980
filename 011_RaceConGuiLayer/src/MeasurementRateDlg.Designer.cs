namespace RaceCon.GuiLayer
{
    partial class MeasurementRateDlg
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.msrErrorProvider1 = new GardeVik.MSRErrorProvider(this.components);
            this.tltErr = new System.Windows.Forms.ToolTip(this.components);
            this.lblChannels = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtActual = new System.Windows.Forms.TextBox();
            this.cbDesiredRate = new GardeVik.MSRComboBox();
            this.lstChannels = new GardeVik.MSRSearchableListBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tltErr
            // 
            this.tltErr.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.tltErr.ToolTipTitle = "Invalid input";
            // 
            // lblChannels
            // 
            this.lblChannels.AutoSize = true;
            this.lblChannels.Location = new System.Drawing.Point(4, 44);
            this.lblChannels.Name = "lblChannels";
            this.lblChannels.Size = new System.Drawing.Size(88, 13);
            this.lblChannels.TabIndex = 0;
            this.lblChannels.Text = "Linked channels:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 262;
            this.label1.Text = "Actual:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Desired:";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.txtActual);
            this.groupBox1.Controls.Add(this.cbDesiredRate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(181, 60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(253, 118);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Measurement rate";
            // 
            // txtActual
            // 
            this.txtActual.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtActual.Enabled = false;
            this.txtActual.Location = new System.Drawing.Point(6, 88);
            this.txtActual.Name = "txtActual";
            this.txtActual.ReadOnly = true;
            this.txtActual.Size = new System.Drawing.Size(241, 20);
            this.txtActual.TabIndex = 265;
            // 
            // cbDesiredRate
            // 
            this.cbDesiredRate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDesiredRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDesiredRate.Location = new System.Drawing.Point(6, 38);
            this.cbDesiredRate.Name = "cbDesiredRate";
            this.cbDesiredRate.Size = new System.Drawing.Size(241, 21);
            this.cbDesiredRate.TabIndex = 1;
            this.cbDesiredRate.SelectedIndexChanged += new System.EventHandler(this.cbDesiredRate_SelectedIndexChanged);
            // 
            // lstChannels
            // 
            this.lstChannels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstChannels.Location = new System.Drawing.Point(7, 60);
            this.lstChannels.Margin = new System.Windows.Forms.Padding(1);
            this.lstChannels.Name = "lstChannels";
            this.lstChannels.SearchActive = false;
            this.lstChannels.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstChannels.Size = new System.Drawing.Size(170, 190);
            this.lstChannels.TabIndex = 1;
            this.lstChannels.SelectedIndexChanged += new System.EventHandler(this.lstChannels_SelectedIndexChanged);
            // 
            // MeasurementRateDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 315);
            this.Controls.Add(this.lstChannels);
            this.Controls.Add(this.lblChannels);
            this.Controls.Add(this.groupBox1);
            this.DescriptionText = "Select new desired Measurement rate for the selected channel.";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(201, 100);
            this.Name = "MeasurementRateDlg";
            this.Text = "Measurement rate settings";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.lblChannels, 0);
            this.Controls.SetChildIndex(this.lstChannels, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private GardeVik.MSRErrorProvider msrErrorProvider1;
        private System.Windows.Forms.ToolTip tltErr;
        private System.Windows.Forms.Label lblChannels;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private GardeVik.MSRComboBox cbDesiredRate;
        private System.Windows.Forms.TextBox txtActual;
        private GardeVik.MSRSearchableListBox lstChannels;
    }
}
