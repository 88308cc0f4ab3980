using GardeVik;
using static GardeVik.DialogForm;

namespace RaceCon.GuiLayer
{
    partial class CloneEcuDlg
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Buttons = ButtonsType.OK | ButtonsType.Cancel | ButtonsType.ButtonHelp;
            this.ClientSize = new System.Drawing.Size(550, 407);
            this.DescriptionText = "PlaceHolder";
            this.DisabledButtons = true;
            this.HeaderText = "Clone ... ecu";
            this.MinimumSize = new System.Drawing.Size(542, 441);
            this.Name = "CloneEcuDlg";
            this.Text = "Clone ECU";
            this.ButtonClicked += new System.EventHandler(this.CloneEcuDlg_ButtonClicked);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
