namespace RaceCon.GuiLayer.Authority
{
    partial class FeatureUnlockDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxLayerFeature = new System.Windows.Forms.GroupBox();
            this.pinFeature = new RaceCon.GuiLayer.Authority.PinCtrl();
            this.gbxLayerFeature.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxLayerFeature
            // 
            this.gbxLayerFeature.Controls.Add(this.pinFeature);
            this.gbxLayerFeature.Location = new System.Drawing.Point(12, 68);
            this.gbxLayerFeature.Name = "gbxLayerFeature";
            this.gbxLayerFeature.Padding = new System.Windows.Forms.Padding(10, 20, 12, 0);
            this.gbxLayerFeature.Size = new System.Drawing.Size(374, 73);
            this.gbxLayerFeature.TabIndex = 1;
            this.gbxLayerFeature.TabStop = false;
            this.gbxLayerFeature.Text = "<Name of feature>";
            // 
            // pinFeature
            // 
            this.pinFeature.AutoSize = true;
            this.pinFeature.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pinFeature.Location = new System.Drawing.Point(13, 23);
            this.pinFeature.Margin = new System.Windows.Forms.Padding(0);
            this.pinFeature.Name = "pinFeature";
            this.pinFeature.PinName = "Requested KEY:";
            this.pinFeature.PinValue = "";
            this.pinFeature.Plaintext = true;
            this.pinFeature.Size = new System.Drawing.Size(349, 36);
            this.pinFeature.TabIndex = 2;
            // 
            // FeatureUnlockDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(398, 202);
            this.Controls.Add(this.gbxLayerFeature);
            this.DescriptionText = "Unlock specified feature.";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HeaderText = "Unlock Feature";
            this.MinimumSize = new System.Drawing.Size(201, 100);
            this.Name = "FeatureUnlockDlg";
            this.ShowFooter = true;
            this.ShowHeader = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ButtonClicked += new System.EventHandler(this.FeatureUnlockDlg_ButtonClicked);
            this.Text = "ECU Protection";
            this.Controls.SetChildIndex(this.gbxLayerFeature, 0);
            this.gbxLayerFeature.ResumeLayout(false);
            this.gbxLayerFeature.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxLayerFeature;
        private PinCtrl pinFeature;
    }
}
