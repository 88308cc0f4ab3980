namespace RaceCon.GuiLayer
{
    partial class MultiAppDlg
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbxApps = new System.Windows.Forms.CheckedListBox();
            this.lblErrorMultiApp = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbxApps
            // 
            this.lbxApps.CheckOnClick = true;
            this.lbxApps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxApps.FormattingEnabled = true;
            this.lbxApps.Location = new System.Drawing.Point(0, 59);
            this.lbxApps.Name = "lbxApps";
            this.lbxApps.Size = new System.Drawing.Size(555, 274);
            this.lbxApps.TabIndex = 257;
            this.lbxApps.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbxApps_ItemCheck);
            // 
            // lblErrorMultiApp
            // 
            this.lblErrorMultiApp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblErrorMultiApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorMultiApp.Location = new System.Drawing.Point(0, 59);
            this.lblErrorMultiApp.Name = "lblErrorMultiApp";
            this.lblErrorMultiApp.Size = new System.Drawing.Size(555, 274);
            this.lblErrorMultiApp.TabIndex = 258;
            this.lblErrorMultiApp.Text = "Error Refresh";
            this.lblErrorMultiApp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MultiAppDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Buttons = GardeVik.DialogForm.ButtonsType.Close;
            this.ClientSize = new System.Drawing.Size(555, 386);
            this.Controls.Add(this.lblErrorMultiApp);
            this.Controls.Add(this.lbxApps);
            this.MinimumSize = new System.Drawing.Size(350, 250);
            this.Name = "MultiAppDlg";
            this.Text = "MultiAppDlg";
            this.ButtonClicked += new System.EventHandler(this.MultiAppDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.lbxApps, 0);
            this.Controls.SetChildIndex(this.lblErrorMultiApp, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckedListBox lbxApps;
        private System.Windows.Forms.Label lblErrorMultiApp;
    }
}
