#region Using directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion Using directives

namespace RaceCon.GuiLayer
{
    partial class MeasurementRateChangeDlg
    {
        private IContainer components = null;
        private Panel panel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Location = new System.Drawing.Point(16, 86);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(924, 376);
            this.panel1.TabIndex = 257;
            // 
            // MeasurementRateChangeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Buttons = GardeVik.DialogForm.ButtonsType.Cancel | GardeVik.DialogForm.ButtonsType.OK;
            this.ClientSize = new System.Drawing.Size(955, 541);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(973, 588);
            this.Name = "MeasurementRateChangeDlg";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.Text = "MeasurementRateChangeDlg";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
