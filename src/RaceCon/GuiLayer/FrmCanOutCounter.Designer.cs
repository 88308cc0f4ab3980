#pragma warning disable IDE1006

// ReSharper disable IdentifierTypo
// ReSharper disable InconsistentNaming
namespace RaceCon.GuiLayer
{
    sealed partial class FrmCanOutCounter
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
            this.txtName = new System.Windows.Forms.TextBox();
            this.nudRightShift = new System.Windows.Forms.NumericUpDown();
            this.nudCounterStart = new System.Windows.Forms.NumericUpDown();
            this.nudCounterEnd = new System.Windows.Forms.NumericUpDown();
            System.Windows.Forms.Label lblName;
            System.Windows.Forms.Label lblRightShift;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.TableLayoutPanel tlpMain;
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            lblName = new System.Windows.Forms.Label();
            lblRightShift = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightShift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCounterStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCounterEnd)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new System.Drawing.Point(3, 5);
            lblName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(38, 13);
            lblName.TabIndex = 0;
            lblName.Text = "&Name:";
            // 
            // lblRightShift
            // 
            lblRightShift.AutoSize = true;
            lblRightShift.Location = new System.Drawing.Point(3, 31);
            lblRightShift.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblRightShift.Name = "lblRightShift";
            lblRightShift.Size = new System.Drawing.Size(57, 13);
            lblRightShift.TabIndex = 2;
            lblRightShift.Text = "Right shift:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 57);
            label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(70, 13);
            label1.TabIndex = 4;
            label1.Text = "Counter start:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 83);
            label2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(68, 13);
            label2.TabIndex = 6;
            label2.Text = "Counter end:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(lblName, 0, 0);
            tlpMain.Controls.Add(this.txtName, 1, 0);
            tlpMain.Controls.Add(lblRightShift, 0, 1);
            tlpMain.Controls.Add(this.nudRightShift, 1, 1);
            tlpMain.Controls.Add(label1, 0, 2);
            tlpMain.Controls.Add(this.nudCounterStart, 1, 2);
            tlpMain.Controls.Add(label2, 0, 3);
            tlpMain.Controls.Add(this.nudCounterEnd, 1, 3);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 4;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(217, 104);
            tlpMain.TabIndex = 0;
            // 
            // txtName
            // 
            this.txtName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtName.Location = new System.Drawing.Point(79, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(135, 20);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.UpdateFromUI);
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            // 
            // nudRightShift
            // 
            this.nudRightShift.Location = new System.Drawing.Point(79, 29);
            this.nudRightShift.Name = "nudRightShift";
            this.nudRightShift.Size = new System.Drawing.Size(113, 20);
            this.nudRightShift.TabIndex = 3;
            this.nudRightShift.ValueChanged += new System.EventHandler(this.UpdateFromUI);
            // 
            // nudCounterStart
            // 
            this.nudCounterStart.Location = new System.Drawing.Point(79, 55);
            this.nudCounterStart.Name = "nudCounterStart";
            this.nudCounterStart.Size = new System.Drawing.Size(113, 20);
            this.nudCounterStart.TabIndex = 5;
            this.nudCounterStart.ValueChanged += new System.EventHandler(this.UpdateFromUI);
            // 
            // nudCounterEnd
            // 
            this.nudCounterEnd.Location = new System.Drawing.Point(79, 81);
            this.nudCounterEnd.Name = "nudCounterEnd";
            this.nudCounterEnd.Size = new System.Drawing.Size(113, 20);
            this.nudCounterEnd.TabIndex = 7;
            this.nudCounterEnd.ValueChanged += new System.EventHandler(this.UpdateFromUI);
            // 
            // FrmCanOutCounter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(tlpMain);
            this.Name = "FrmCanOutCounter";
            this.Size = new System.Drawing.Size(217, 104);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCounterStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCounterEnd)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code

        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.NumericUpDown nudRightShift;
        private System.Windows.Forms.NumericUpDown nudCounterStart;
        private System.Windows.Forms.NumericUpDown nudCounterEnd;
    }
}
