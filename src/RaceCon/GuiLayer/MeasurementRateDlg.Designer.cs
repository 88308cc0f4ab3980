#region Using directives

using GardeVik;
using System.ComponentModel;
using System.Windows.Forms;

#endregion Using directives

namespace RaceCon.GuiLayer
{
    partial class MeasurementRateDlg
    {
        private IContainer components = null;

        private ComboBox cbDesiredRate;

        private TextBox txtActual;

        private MSRSearchableListBox lstChannels;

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
            this.txtActual = new System.Windows.Forms.TextBox();
            this.cbDesiredRate = new System.Windows.Forms.ComboBox();
            this.lstChannels = new MSRSearchableListBox();
            Label lblChannels = new Label();
            Label label1 = new Label();
            Label label2 = new Label();
            TableLayoutPanel tlpMain = new TableLayoutPanel();
            Label label3 = new System.Windows.Forms.Label();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 262);
            // 
            // lblChannels
            // 
            lblChannels.AutoSize = true;
            lblChannels.Location = new System.Drawing.Point(13, 10);
            lblChannels.Name = "lblChannels";
            lblChannels.Size = new System.Drawing.Size(88, 13);
            lblChannels.TabIndex = 0;
            lblChannels.Text = "Linked channels:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(210, 55);
            label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(40, 13);
            label1.TabIndex = 2;
            label1.Text = "Actual:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(210, 28);
            label2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(46, 13);
            label2.TabIndex = 0;
            label2.Text = "Desired:";
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 3;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            tlpMain.Controls.Add(this.txtActual, 2, 2);
            tlpMain.Controls.Add(label3, 1, 0);
            tlpMain.Controls.Add(label1, 1, 2);
            tlpMain.Controls.Add(this.cbDesiredRate, 2, 1);
            tlpMain.Controls.Add(lblChannels, 0, 0);
            tlpMain.Controls.Add(label2, 1, 1);
            tlpMain.Controls.Add(this.lstChannels, 0, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 37);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(566, 225);
            tlpMain.TabIndex = 0;
            // 
            // txtActual
            // 
            this.txtActual.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtActual.Enabled = false;
            this.txtActual.Location = new System.Drawing.Point(262, 53);
            this.txtActual.Name = "txtActual";
            this.txtActual.ReadOnly = true;
            this.txtActual.Size = new System.Drawing.Size(291, 20);
            this.txtActual.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            tlpMain.SetColumnSpan(label3, 2);
            label3.Location = new System.Drawing.Point(210, 10);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(98, 13);
            label3.TabIndex = 2;
            label3.Text = "Measurement rate::";
            // 
            // cbDesiredRate
            // 
            this.cbDesiredRate.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbDesiredRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDesiredRate.Location = new System.Drawing.Point(262, 26);
            this.cbDesiredRate.Name = "cbDesiredRate";
            this.cbDesiredRate.Size = new System.Drawing.Size(291, 21);
            this.cbDesiredRate.TabIndex = 1;
            this.cbDesiredRate.SelectedIndexChanged += new System.EventHandler(cbDesiredRate_SelectedIndexChanged);
            // 
            // lstChannels
            // 
            this.lstChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstChannels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstChannels.IntegralHeight = false;
            this.lstChannels.ItemHeight = 18;
            this.lstChannels.Location = new System.Drawing.Point(13, 26);
            this.lstChannels.Name = "lstChannels";
            tlpMain.SetRowSpan(this.lstChannels, 2);
            this.lstChannels.SearchActive = false;
            this.lstChannels.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstChannels.Size = new System.Drawing.Size(191, 186);
            this.lstChannels.TabIndex = 1;
            this.lstChannels.SelectedIndexChanged += new System.EventHandler(lstChannels_SelectedIndexChanged);
            // 
            // MeasurementRateDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(566, 315);
            this.Controls.Add(tlpMain);
            this.DescriptionText = "Select the desired Measurement rate for selected channel(s).";
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(582, 354);
            this.Name = "MeasurementRateDlg";
            this.Text = "Measurement rate settings";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
