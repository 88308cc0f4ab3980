namespace RaceCon.GuiLayer
{
    partial class SetDateTimeDlg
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

        #region Windows Form-Designer-generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.sheetDateTime = new RaceCon.GuiLayer.SetDateTimeSheet();
            this.SuspendLayout();
            // 
            // sheetDateTime
            // 
            this.sheetDateTime.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sheetDateTime.BackColor = System.Drawing.SystemColors.Control;
            this.sheetDateTime.Location = new System.Drawing.Point(12, 67);
            this.sheetDateTime.Name = "sheetDateTime";
            this.sheetDateTime.Size = new System.Drawing.Size(399, 171);
            this.sheetDateTime.TabIndex = 3;
            // 
            // SetDateTimeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Buttons = GardeVik.DialogForm.ButtonsType.OkCancel;
            this.ClientSize = new System.Drawing.Size(423, 292);
            this.Controls.Add(this.sheetDateTime);
            this.DescriptionText = "Use the \'set\' buttons to configure the logger\'s recording date & time.";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HeaderText = "Sets the date & time on a logger device.";
            this.MinimumSize = new System.Drawing.Size(429, 324);
            this.Name = "SetDateTimeDlg";
            this.Controls.SetChildIndex(this.sheetDateTime, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private SetDateTimeSheet sheetDateTime;
    }
}
